using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Globalization;
using Jalnovik.IxlaLix.Core.UserPreferences;

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// A slider to select a value. Note that the sliders value, validation and behaviour is configurable.
/// </summary>
/// <seealso cref="Jalnovik.IxlaLix.Inputs.SRichInputBase" />
/// <typeparam name="T">The type of the value (double, float, int, etc.). Must be a struct.</typeparam>
public class SRichSlider<T> : SRichInputBase where T : struct, System.Numerics.INumber<T>
{
    /// <summary>
    /// Called when parameters are set.
    /// Prefixes the style with a minimum width, unless it already has it.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // Idempotent: once Style starts with the prefix it is left alone. "height:4px" becomes
        // "min-width:80px;height:4px". Style's initializer comes from the RangeSlider defaults, so
        // that default is prefixed too when the caller passes no Style.
        if (Style?.StartsWith("min-width:80px") != true)
            Style = string.IsNullOrEmpty(Style) ? "min-width:80px" : "min-width:80px;" + Style;
    }

    /// <summary>
    /// Called when parameters are supplied.
    /// Set the MudSlider variant if our Variant wasn't already set.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Whether Variant was passed is checked by name, not by value. An explicit Variant is kept
        // even when it equals the initializer.
        var variantWasSet = parameters.TryGetValue<Variant>(nameof(Variant), out _);
        if (!variantWasSet)
        {
            // This runs before every render, including the first. When Variant is omitted, the
            // theme's FormVariant replaces the property initializer and is re-read on each parent
            // render.
            Variant = UserUIPreferences.CurrentAppTheme.FormVariant;
        }
        
        // Must follow the fallback so a supplied Variant overwrites it.
        await base.SetParametersAsync(parameters).ConfigureAwait(false);
    }

    /// <summary>
    /// Renders the slider inside the input field.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so Blazor's diff can match frames across renders.
        // Keep them constant and unique.
        builder.OpenComponent<SRichInputField>(0);
        builder.AddComponentParameter(1, "PrimaryText", PrimaryText);
        builder.AddComponentParameter(2, "SecondaryText", SecondaryText);
        builder.AddComponentParameter(3, "HintText", HintText);
        builder.AddComponentParameter(4, "HintTextColor", HintTextColor);
        builder.AddComponentParameter(5, "ShowDivider", ShowDivider);
        builder.AddComponentParameter(6, "DisableRowBreakpoint", DisableRowBreakpoint);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudSlider<T>>(8);
            // Both forms of the value and both callbacks are forwarded. The caller binds the form
            // it uses, and the other keeps its default, which is null or zero.
            content.AddComponentParameter(9, "NullableValue", NullableValue);
            content.AddComponentParameter(10, "Value", Value);
            content.AddComponentParameter(11, "Max", Max);
            content.AddComponentParameter(12, "Min", Min);
            content.AddComponentParameter(13, "Step", Step);
            content.AddComponentParameter(14, "ChildContent", ChildContent);
            content.AddComponentParameter(15, "Disabled", Disabled);
            content.AddComponentParameter(16, "Immediate", Immediate);
            content.AddComponentParameter(17, "Color", Color);
            content.AddComponentParameter(18, "Culture", Culture);
            content.AddComponentParameter(19, "Size", Size);
            content.AddComponentParameter(20, "TickMarkLabels", TickMarkLabels);
            content.AddComponentParameter(21, "TickMarks", TickMarks);
            content.AddComponentParameter(22, "ValueLabel", ValueLabel);
            content.AddComponentParameter(23, "ValueLabelContent", ValueLabelContent);
            content.AddComponentParameter(24, "ValueLabelFormat", ValueLabelFormat);
            content.AddComponentParameter(25, "Variant", Variant);
            content.AddComponentParameter(26, "Vertical", Vertical);
            content.AddComponentParameter(27, "Class", Class);
            content.AddComponentParameter(28, "Style", Style);
            content.AddComponentParameter(29, "Tag", Tag);
            content.AddComponentParameter(30, "NullableValueChanged", EventCallback.Factory.Create<T?>(this, NullableValueChanged));
            content.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<T>(this, ValueChanged));
            content.AddComponentParameter(32, "UserAttributes", UserAttributes);
            // Only set once the inner slider has rendered, so it is null before the first render
            // completes. Must stay after all parameters of the component.
            content.AddComponentReferenceCapture(33, reference => mudComponentRef = (MudSlider<T>)reference);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
    
    /// <summary>
    /// Reference to the inner slider component.
    /// </summary>
    private MudSlider<T>? mudComponentRef;

    /// <summary>
    /// The value to be edited.
    /// </summary>
    [Parameter]
    public T Value { get; set; } = default!;

    /// <summary>
    /// The value to be edited if the value is nullable.
    /// </summary>
    [Parameter]
    public T? NullableValue { get; set; }

    /// <summary>
    /// The maximum value of the slider.
    /// </summary>
    [Parameter]
    public T Max { get; set; } = T.CreateTruncating(100);

    /// <summary>
    /// The minimum value of the slider
    /// </summary>
    [Parameter]
    public T Min { get; set; }

    /// <summary>
    /// The steps at which the slider moves. Must be a non-negative value.
    /// </summary>
    [Parameter]
    public T Step { get; set; } = T.One;

    /// <summary>
    /// Disables the slider if set to true.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// If true, updates the value immediately when the thumb moves.
    /// </summary>
    [Parameter]
    public bool Immediate { get; set; }

    /// <summary>
    /// The color of the slider. It supports the theme colors.
    /// </summary>
    [Parameter]
    public MudBlazor.Color Color { get; set; } = SRichMudGlobal.JsonDefaults.RangeSlider.Color;

    /// <summary>
    /// A culture information for formatting and parsing the value.
    /// </summary>
    [Parameter]
    public CultureInfo Culture { get; set; } = SRichMudGlobal.JsonDefaults.RangeSlider.Culture;

    /// <summary>
    /// The size of the slider.
    /// </summary>
    [Parameter]
    public Size Size { get; set; } = SRichMudGlobal.JsonDefaults.RangeSlider.Size;

    /// <summary>
    /// The labels for tick marks, if there are any.
    /// </summary>
    [Parameter]
    public string[]? TickMarkLabels { get; set; }

    /// <summary>
    /// If true, tick marks with labels will be displayed.
    /// </summary>
    [Parameter]
    public bool TickMarks { get; set; }

    /// <summary>
    /// Show the value label, always as tooltip.
    /// </summary>
    [Parameter]
    public bool ValueLabel { get; set; }

    /// <summary>
    /// Custom Markup to replace the value label with a custom one.
    /// </summary>
    [Parameter]
    public RenderFragment<SliderContext<T>>? ValueLabelContent { get; set; }

    /// <summary>
    /// The format with which to display the value label. Supports "C", "D", "E", "F", "G", "N", "P", "R" and "X". Default is no formatting.
    /// </summary>
    [Parameter]
    public string? ValueLabelFormat { get; set; }

    /// <summary>
    /// If true, the slider will be vertical.
    /// </summary>
    [Parameter]
    public bool Vertical { get; set; }

    /// <summary>
    /// The variant to use.
    /// </summary>
    [Parameter]
    public Variant Variant { get; set; } = SRichMudGlobal.JsonDefaults.RangeSlider.Variant;

    /// <summary>
    /// Inline styles for the slider.
    /// </summary>
    [Parameter]
    public string? Style { get; set; } = SRichMudGlobal.JsonDefaults.RangeSlider.Style;

    /// <summary>
    /// CSS class names, separated by space.
    /// </summary>
    [Parameter]
    public string? Class { get; set; } = SRichMudGlobal.JsonDefaults.RangeSlider.Class;

    /// <summary>
    /// An unmatched parameter will be added to this dictionary.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object?> UserAttributes { get; set; } = [];

    /// <summary>
    /// Component Tag
    /// </summary>
    /// <remarks>
    /// If you want to use custom component, just pass it in here
    /// </remarks>
    [Parameter]
    public object? Tag { get; set; }

    /// <summary>
    /// Fires when nullable value changed (i.e. the user has released the slider).
    /// </summary>
    [Parameter]
    public EventCallback<T?> NullableValueChanged { get; set; }

    /// <summary>
    /// Fires when the value changed (i.e. the user has released the slider).
    /// </summary>
    [Parameter]
    public EventCallback<T> ValueChanged { get; set; }

    /// <summary>
    /// Button Text
    /// </summary>
    [Parameter]
    public string? ButtonText { get; set; }
}
