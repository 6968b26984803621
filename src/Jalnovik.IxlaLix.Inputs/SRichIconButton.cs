/*
 * Wraps a MudIconButton in an SRichInputField so it shares the primary, secondary and hint text
 * layout. Its own button parameters and any unmatched attributes are forwarded to the inner
 * button. When the parent omits them, SetParametersAsync refills Variant from the user's theme and
 * HtmlTag with "button", before the base assigns the values that were passed. OnParametersSet then
 * switches HtmlTag to "a" when Href is set. Clicks are forwarded to the inherited OnClick
 * callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Jalnovik.IxlaLix.Core;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

#nullable disable

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// MudIconButton with label, detail, and hint support.
/// </summary>
public class SRichIconButton : SRichInputBase
{
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree once the inner button has rendered, and
    /// null before that.
    /// </summary>
    private MudIconButton mudComponentRef;

    [Parameter]
    public string Icon { get; set; } = null;


    [Parameter]
    public bool ClickPropagation { get; set; }
    [Parameter]
    public bool Disabled { get; set; }


    [Parameter]
    public ButtonType ButtonType { get; set; } = ButtonType.Button;
    [Parameter]
    public string Href { get; set; } = null;

    [Parameter]
    public string HtmlTag { get; set; } = "button";

    [Parameter]
    public string Rel { get; set; }

    [Parameter]
    public string Target { get; set; } = null;

    [Parameter]
    public Color Color { get; set; } = MudGlobal.ButtonDefaults.Color;

    [Parameter]
    public bool DropShadow { get; set; } = true;

    [Parameter]
    public Edge Edge { get; set; } = Edge.False;

    [Parameter]
    public bool Ripple { get; set; } = true;

    [Parameter]
    public Size Size { get; set; } = Size.Medium;

    /// <summary>
    /// This initializer is replaced on every parameter pass that lacks Variant, so the theme's
    /// FormVariant is used unless the parent sets one.
    /// </summary>
    [Parameter]
    public Variant Variant { get; set; } = MudGlobal.InputDefaults.Variant;

    [Parameter]
    public string Style { get; set; } = null;

    [Parameter]
    public string Class { get; set; } = null;

    /// <summary>
    /// Collects attributes the parent passes that match no parameter, and hands them to the inner
    /// MudIconButton unchanged.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> UserAttributes { get; set; } = new Dictionary<string, object>();

    [Parameter]
    public object Tag { get; set; }

    [Parameter]
    public string ButtonText { get; set; }

    /// <summary>
    /// Sets HtmlTag to "a" automatically when Href is provided.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // This runs after parameters are assigned, so a non-blank Href overrides even an explicit
        // HtmlTag.
        if (!string.IsNullOrWhiteSpace(Href))
        {
            HtmlTag = "a";
        }
    }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Only set UI pref variant settings if no explicit variant provided in parameters
        var variantWasSet = parameters.TryGetValue<Variant>("Variant", out _);
        // The theme is read again on each pass, so a theme change reaches buttons whose parent
        // never set Variant.
        if (!variantWasSet)
        {
            Variant = UserUIPreferences.CurrentAppTheme.FormVariant;
        }
        // HtmlTag is reset when omitted because OnParametersSet may have set it to "a" on an
        // earlier pass. Without the reset, clearing Href would leave the button rendered as a
        // link.
        if (!parameters.TryGetValue<string>("HtmlTag", out _))
        {
            HtmlTag = "button";
        }

        // The base call assigns the passed parameters over the defaults set above, then runs
        // OnParametersSet.
        await base.SetParametersAsync(parameters).ConfigureAwait(false);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SRichInputField>(0);
        builder.AddComponentParameter(1, "PrimaryText", PrimaryText);
        builder.AddComponentParameter(2, "SecondaryText", SecondaryText);
        builder.AddComponentParameter(3, "HintText", HintText);
        builder.AddComponentParameter(4, "HintTextColor", HintTextColor);
        builder.AddComponentParameter(5, "ShowDivider", ShowDivider);
        builder.AddComponentParameter(6, "DisableRowBreakpoint", true);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(fieldContent =>
        {
            fieldContent.OpenComponent<MudIconButton>(8);
            fieldContent.AddComponentParameter(9, "ClickPropagation", ClickPropagation);
            fieldContent.AddComponentParameter(10, "Disabled", Disabled);
            fieldContent.AddComponentParameter(11, "Icon", Icon);
            fieldContent.AddComponentParameter(12, "ButtonType", ButtonType);
            fieldContent.AddComponentParameter(13, "Href", Href);
            fieldContent.AddComponentParameter(14, "HtmlTag", HtmlTag);
            fieldContent.AddComponentParameter(15, "Rel", Rel);
            fieldContent.AddComponentParameter(16, "Target", Target);
            fieldContent.AddComponentParameter(17, "Color", Color);
            fieldContent.AddComponentParameter(18, "DropShadow", DropShadow);
            fieldContent.AddComponentParameter(19, "Edge", Edge);
            fieldContent.AddComponentParameter(20, "Ripple", Ripple);
            fieldContent.AddComponentParameter(21, "Size", Size);
            fieldContent.AddComponentParameter(22, "Variant", Variant);
            fieldContent.AddComponentParameter(23, "Class", Class);
            fieldContent.AddComponentParameter(24, "Style", Style);
            fieldContent.AddComponentParameter(25, "Tag", Tag);
            fieldContent.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            fieldContent.AddComponentParameter(27, "UserAttributes", UserAttributes);
            fieldContent.AddComponentReferenceCapture(28, value => mudComponentRef = (MudIconButton)value);
            fieldContent.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
