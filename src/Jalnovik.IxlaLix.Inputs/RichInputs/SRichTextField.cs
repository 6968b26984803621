/*
 * Renders a MudBlazor text field inside the shared SRichInputField row layout, exposing the
 * field's parameters and events again and passing them through on every render. SetParametersAsync
 * fills Margin and Variant from the current app theme when the caller leaves them out, and then
 * the base class applies the incoming parameters. OnParametersSet then puts a minimum width at the
 * front of Style. BuildRenderTree hands the layout values inherited from SRichInputBase to
 * SRichInputField and supplies the MudTextField<T> as its child content. Text, Mask, Format and
 * any unmatched attributes reach the inner field through one merged dictionary rather than as
 * fixed parameters.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Linq.Expressions;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components.Web;

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// Generic over the value type T that the inner MudTextField&lt;T&gt; binds. T also decides whether
/// Mask or Format is forwarded.
/// </summary>
public class SRichTextField<T> : SRichInputBase
{
    /// <summary>
    /// Holds the inner MudTextField&lt;T&gt; instance. The reference capture in BuildRenderTree
    /// assigns it, so it stays null until the first render has finished.
    /// </summary>
    private MudTextField<T> mudComponentRef;
    #region ==> MudBlazor Parameters <==

    #region from MudBaseInput
    [Parameter] public string ErrorId { get; set; } = null;
    [Parameter] public string HelperId { get; set; } = null;
    [Parameter] public int MaxLength { get; set; } = 524288;
    [Parameter] public string Pattern { get; set; } = null;
    [Parameter] public string RequiredError { get; set; } = "Required";

    #region from MudTextField<T>
    [Parameter] public Adornment Adornment { get; set; } = Adornment.None;
    [Parameter] public string AdornmentIcon { get; set; } = null;
    [Parameter] public string AdornmentText { get; set; } = null;
    /// <summary>
    /// Each component instance gets its own DefaultConverter&lt;T&gt;, which the inner field uses
    /// to turn T into display text and back.
    /// </summary>
    [Parameter] public MudBlazor.Converter<T, string> Converter { get; set; } = new MudBlazor.DefaultConverter<T>();
    [Parameter] public System.Globalization.CultureInfo Culture { get; set; } = System.Globalization.CultureInfo.InvariantCulture;
    [Parameter] public string Format { get; set; } = null;
    [Parameter] public InputMode InputMode { get; set; } = InputMode.text;
    [Parameter] public InputType InputType { get; set; } = InputType.Text;
    [Parameter] public int Lines { get; set; } = 1;
    [Parameter] public int MaxLines { get; set; } = 0;
    [Parameter] public bool TextUpdateSuppression { get; set; } = true;

    #region from TextField<T>
    [Parameter] public string AdornmentAriaLabel { get; set; } = null;
    [Parameter] public Color AdornmentColor { get; set; } = Color.Default;
    [Parameter] public string ClearIcon { get; set; } = Icons.Material.Filled.Clear;
    [Parameter] public Size IconSize { get; set; } = Size.Medium;
    /// <summary>
    /// These defaults read MudGlobal.InputDefaults once, when the component is constructed.
    /// </summary>
    [Parameter] public bool ShrinkLabel { get; set; } = MudBlazor.MudGlobal.InputDefaults.ShrinkLabel;

    #region from FormControlBase
    /// <summary>
    /// For Margin and Variant this initial value is replaced in SetParametersAsync whenever the
    /// caller does not pass the parameter, so the theme value takes precedence over the MudGlobal
    /// default.
    /// </summary>
    [Parameter] public Margin Margin { get; set; } = MudBlazor.MudGlobal.InputDefaults.Margin;
    [Parameter] public bool Underline { get; set; } = true;
    [Parameter] public Variant Variant { get; set; } = MudBlazor.MudGlobal.InputDefaults.Variant;

    #region from IMudStateHasStyle, IMudStateHasClass, INullable
    [Parameter] public string Style { get; set; } = null;
    [Parameter] public string Class { get; set; } = null;
    #endregion
    #endregion
    #endregion

    
    #endregion
    #endregion
    #endregion

    #region ==> Custom Parameters with parameter-chained values <==
    /// <summary>
    /// Value is handed to the inner field on each render, and edits come back only through
    /// ValueChanged. This component keeps no separate copy of the value.
    /// </summary>
    [Parameter] public T Value { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public IMask Mask { get; set; }
    [Parameter] public int? Counter { get; set; } = null;
    [Parameter] public bool Error { get; set; }
    [Parameter] public string ErrorText { get; set; }
    [Parameter] public Expression<Func<T>> For { get; set; }
    [Parameter] public bool Required { get; set; }
    [Parameter] public object Validation { get; set; }


    [Parameter] public bool AutoFocus { get; set; }
    [Parameter] public bool AutoGrow { get; set; }
    [Parameter] public bool Clearable { get; set; }
    [Parameter] public double DebounceInterval { get; set; }

    /// <summary>
    /// Receives every attribute the caller sets that matches no declared parameter.
    /// ForwardedMudParams copies these onto the inner field last.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> UserAttributes { get; set; } = new Dictionary<string, object>();
    #endregion

    #region ==> Private Properties <==
    /// <summary>
    /// Both checks depend only on T, so they are fixed for each closed generic type. With T =
    /// string, Mask is forwarded and Format is not; with T = int, it is the reverse.
    /// </summary>
    private static bool SupportsFormat => typeof(T) != typeof(string);
    private static bool SupportsMask => typeof(T) == typeof(string);

    /// <summary>
    /// A new dictionary is built on each access, and BuildRenderTree reads it once per render of
    /// the child content.
    /// </summary>
    private Dictionary<string, object> ForwardedMudParams
    {
        get
        {
            // Keys compare case-insensitively, so a captured attribute named "text" replaces the
            // "Text" entry set below instead of sitting beside it.
            var forwarded = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            // Text is added only when it is non-null, so a caller who never sets it leaves the
            // inner field's own Text untouched.
            if (Text is not null)
            {
                forwarded["Text"] = Text;
            }

            if (SupportsMask && Mask is not null)
            {
                forwarded["Mask"] = Mask;
            }

            // A Format that is null, empty or whitespace only, such as " " on a DateTime field, is
            // not forwarded at all.
            if (SupportsFormat && !string.IsNullOrWhiteSpace(Format))
            {
                forwarded["Format"] = Format;
            }

            // These entries are copied after the typed ones, so a caller attribute with the same
            // key overrides them. For example, passing mask as an unmatched attribute with T = int
            // still forwards it, because SupportsMask is checked only for the Mask parameter.
            if (UserAttributes is not null)
            {
                foreach (var kvp in UserAttributes)
                {
                    forwarded[kvp.Key] = kvp.Value;
                }
            }

            return forwarded;
        }
    }

    #endregion

    #region ==> Additional Mud Parameters <==
    [Parameter] public string HelperText { get; set; }

    [Parameter] public bool HelperTextOnFocus { get; set; }

    [Parameter] public bool Immediate { get; set; }

    [Parameter] public string InputId { get; set; }

    [Parameter] public bool KeyDownPreventDefault { get; set; }

    [Parameter] public bool KeyUpPreventDefault { get; set; }

    [Parameter] public string Label { get; set; }

    [Parameter] public bool OnlyValidateIfDirty { get; set; }

    [Parameter] public string Placeholder { get; set; }

    [Parameter] public bool ReadOnly { get; set; }

    /// <summary>
    /// FullWidth defaults to true, while the other added booleans default to false.
    /// </summary>
    [Parameter] public bool FullWidth { get; set; } = true;

    [Parameter] public Typo Typo { get; set; }

    [Parameter] public object Tag { get; set; }
    #endregion

    #region ==> Events <==

    [Parameter] public EventCallback<MouseEventArgs> OnAdornmentClick { get; set; }

    [Parameter] public EventCallback<FocusEventArgs> OnBlur { get; set; }

    [Parameter] public EventCallback<MouseEventArgs> OnClearButtonClick { get; set; }

    [Parameter] public EventCallback<string> OnDebounceIntervalElapsed { get; set; }

    [Parameter] public EventCallback<ChangeEventArgs> OnInternalInputChanged { get; set; }

    [Parameter] public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }

    [Parameter] public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }

    [Parameter] public EventCallback<T> ValueChanged { get; set; }

    [Parameter] public EventCallback<string> TextChanged { get; set; }
    #endregion
    /// <summary>
    /// Runs after the incoming parameters are assigned, so it sees the caller's Style and adjusts
    /// it before BuildRenderTree forwards it.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Style keeps its modified value when the parent does not pass Style again, so this
        // StartsWith check stops the prefix from being added twice on later parameter sets. For
        // example, "color:red" becomes "min-width:80px;color:red", and null or "" becomes
        // "min-width:80px". A style that already starts with exactly "min-width:80px" is left as
        // it is.
        if (Style?.StartsWith("min-width:80px") != true)
            Style = string.IsNullOrEmpty(Style) ? "min-width:80px" : "min-width:80px;" + Style;

    }

    /// <summary>
    /// The theme-derived values are set before base.SetParametersAsync, so any value the caller
    /// passed overwrites them. TryGetValue only reports whether the parameter is present in this
    /// ParameterView. The defaults are therefore read again from CurrentAppTheme on every parameter
    /// update in which the caller omits them.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        var marginWasSet = parameters.TryGetValue<MudBlazor.Margin>(nameof(Margin), out _);
        var variantWasSet = parameters.TryGetValue<MudBlazor.Variant>(nameof(Variant), out _);

        if (!marginWasSet)
        {
            // ElementDense true gives Margin.Dense, and false gives Margin.Normal.
            Margin = UserUIPreferences.CurrentAppTheme.ElementDense
                ? Margin.Dense
                : Margin.Normal;
        }
        if (!variantWasSet)
        {
            Variant = UserUIPreferences.CurrentAppTheme.FormVariant;
        }
        await base.SetParametersAsync(parameters).ConfigureAwait(false);
    }

    /// <summary>
    /// The outer SRichInputField receives only the row-layout values. Every text-field parameter
    /// goes to the nested MudTextField&lt;T&gt; built in the ChildContent fragment, which is added
    /// as an attribute rather than through AddComponentParameter.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SRichInputField>(0);
        builder.AddComponentParameter(1, "PrimaryText", PrimaryText);
        builder.AddComponentParameter(2, "SecondaryText", SecondaryText);
        builder.AddComponentParameter(3, "HintText", HintText);
        builder.AddComponentParameter(4, "HintTextColor", HintTextColor);
        builder.AddComponentParameter(5, "ShowDivider", ShowDivider);
        builder.AddComponentParameter(6, "DisableRowBreakpoint", DisableRowBreakpoint);
        // The lambda captures this, so each run of the fragment reads the component's current
        // property values.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudTextField<T>>(8);
            content.AddComponentParameter(10, "Value", Value);
            // EventCallback.Factory.Create, with this as the receiver, wraps the caller's callback
            // so the inner field can invoke it. The wrapper is rebuilt on each render.
            content.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<T>(this, ValueChanged));
            content.AddComponentParameter(9, "TextChanged", EventCallback.Factory.Create<string>(this, TextChanged));
            content.AddComponentParameter(68, "Converter", Converter);
            content.AddComponentParameter(12, "Counter", Counter);
            content.AddComponentParameter(13, "Error", Error);
            content.AddComponentParameter(14, "ErrorId", ErrorId);
            content.AddComponentParameter(15, "ErrorText", ErrorText);
            content.AddComponentParameter(16, "HelperId", HelperId);
            content.AddComponentParameter(17, "MaxLength", MaxLength);
            content.AddComponentParameter(18, "Pattern", Pattern);
            content.AddComponentParameter(19, "Required", Required);
            content.AddComponentParameter(20, "RequiredError", RequiredError);
            content.AddComponentParameter(21, "Validation", Validation);
            content.AddComponentParameter(22, "Adornment", Adornment);
            content.AddComponentParameter(23, "AdornmentIcon", AdornmentIcon);
            content.AddComponentParameter(24, "AdornmentText", AdornmentText);
            content.AddComponentParameter(25, "AutoFocus", AutoFocus);
            content.AddComponentParameter(26, "AutoGrow", AutoGrow);
            content.AddComponentParameter(27, "Clearable", Clearable);
            content.AddComponentParameter(28, "Culture", Culture);
            content.AddComponentParameter(29, "DebounceInterval", DebounceInterval);
            content.AddComponentParameter(30, "Disabled", Disabled);
            content.AddComponentParameter(31, "HelperText", HelperText);
            content.AddComponentParameter(32, "HelperTextOnFocus", HelperTextOnFocus);
            content.AddComponentParameter(33, "Immediate", Immediate);
            content.AddComponentParameter(34, "InputId", InputId);
            content.AddComponentParameter(35, "InputMode", InputMode);
            content.AddComponentParameter(36, "InputType", InputType);
            content.AddComponentParameter(37, "KeyDownPreventDefault", KeyDownPreventDefault);
            content.AddComponentParameter(38, "KeyUpPreventDefault", KeyUpPreventDefault);
            content.AddComponentParameter(39, "Label", Label);
            content.AddComponentParameter(40, "Lines", Lines);
            content.AddComponentParameter(41, "MaxLines", MaxLines);
            content.AddComponentParameter(42, "OnlyValidateIfDirty", OnlyValidateIfDirty);
            content.AddComponentParameter(43, "Placeholder", Placeholder);
            content.AddComponentParameter(44, "ReadOnly", ReadOnly);
            content.AddComponentParameter(45, "TextUpdateSuppression", TextUpdateSuppression);
            content.AddComponentParameter(46, "AdornmentAriaLabel", AdornmentAriaLabel);
            content.AddComponentParameter(47, "AdornmentColor", AdornmentColor);
            content.AddComponentParameter(48, "ClearIcon", ClearIcon);
            content.AddComponentParameter(49, "FullWidth", FullWidth);
            content.AddComponentParameter(50, "IconSize", IconSize);
            content.AddComponentParameter(51, "Margin", Margin);
            content.AddComponentParameter(52, "ShrinkLabel", ShrinkLabel);
            content.AddComponentParameter(53, "Typo", Typo);
            content.AddComponentParameter(54, "Underline", Underline);
            content.AddComponentParameter(55, "Variant", Variant);
            // The utility classes come first and the caller's Class is appended after them. When
            // Class is null, the result is "w-100 w-sm-auto " with a trailing space.
            content.AddComponentParameter(56, "Class", "w-100 w-sm-auto " + Class);
            // By this point Style already carries the min-width prefix added in OnParametersSet.
            content.AddComponentParameter(57, "Style", Style);
            content.AddComponentParameter(58, "Tag", Tag);
            content.AddComponentParameter(59, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAdornmentClick));
            content.AddComponentParameter(60, "OnBlur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlur));
            content.AddComponentParameter(61, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClearButtonClick));
            content.AddComponentParameter(62, "OnDebounceIntervalElapsed", EventCallback.Factory.Create<string>(this, OnDebounceIntervalElapsed));
            content.AddComponentParameter(63, "OnInternalInputChanged", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInternalInputChanged));
            content.AddComponentParameter(64, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
            content.AddComponentParameter(65, "OnKeyUp", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyUp));
            // Added after all the explicit parameters, this carries Text, Mask, Format and the
            // captured attributes from ForwardedMudParams.
            content.AddMultipleAttributes(66, ForwardedMudParams);
            // Runs when the renderer attaches the inner component. The cast holds because the
            // captured instance is the MudTextField<T> opened above.
            content.AddComponentReferenceCapture(67, reference => mudComponentRef = (MudTextField<T>)reference);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
