using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Globalization;
using System.Linq.Expressions;

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// A switch allows the user to toggle a value.
/// </summary>
/// <seealso cref="Jalnovik.IxlaLix.Inputs.SRichInputBase" />
public class SRichSwitch<T> : SRichInputBase
{
    /// <summary>
    /// Button Text
    /// </summary>
    [Parameter]
    public string? ButtonText { get; set; }
    
    /// <summary>
    /// Called when parameters are supplied.
    /// Set the MudSwitch variant if our Variant wasn't already set.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // The properties always hold some value, so only the incoming ParameterView shows whether
        // the caller supplied one. Defaults are applied only when it did not.
        var variantWasSet = parameters.TryGetValue<Variant>(nameof(Variant), out _);
        var disableRowBreakpointWasSet  = parameters.TryGetValue<bool>(nameof(DisableRowBreakpoint), out _);
        if (!variantWasSet)
        {
            // Read again on every parameter pass while the caller omits Variant, so the theme's
            // form variant replaces the MudGlobal value from the initializer.
            Variant = UserUIPreferences.CurrentAppTheme.FormVariant;
        }

        if (!disableRowBreakpointWasSet)
        {
            DisableRowBreakpoint = true;
        }

        // Defaults go in first. The base call then assigns every supplied parameter, so an
        // explicit value always overwrites them.
        await base.SetParametersAsync(parameters).ConfigureAwait(false);
    }

    /// <summary>
    /// Reference to the inner switch component.
    /// </summary>
    private MudSwitch<T>? mudComponentRef;
    
    /// <summary>
    /// Click action - toggle the value
    /// </summary>
    public async Task ToggleAsync()
    {
        // Only bool and bool? are toggled. For any other T this method returns without changing
        // Value or raising ValueChanged, so clicking the field does nothing.
        if (typeof(T) == typeof(bool))
        {
            bool newValue = !Convert.ToBoolean(Value);
            // The detour through object is needed because the compiler cannot convert bool to an
            // open T. At run time T is bool here, so the unboxing succeeds.
            Value = (T)(object)newValue;
            // Value is assigned before notifying, so this component shows the new state at once. A
            // parent binding then supplies its own value on the next parameter pass.
            await ValueChanged.InvokeAsync(Value).ConfigureAwait(false);
        }
        else if (typeof(T) == typeof(bool?))
        {
            bool? current = Value as bool?;
            // Null counts as false, so a null value becomes true. A click never produces null,
            // giving the cycle null → true → false → true.
            bool? newValue = !(current ?? false);
            Value = (T)(object)newValue;
            await ValueChanged.InvokeAsync(Value).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Renders the switch inside the input field; clicking the field toggles the value.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SRichInputField>(0);
        // Parameter names here are string literals. Blazor throws at render time if a name has no
        // matching parameter on the target component, so a rename there must be repeated by hand.
        builder.AddComponentParameter(1, "PrimaryText", PrimaryText);
        builder.AddComponentParameter(2, "SecondaryText", SecondaryText);
        builder.AddComponentParameter(3, "HintText", HintText);
        builder.AddComponentParameter(4, "HintTextColor", HintTextColor);
        // ToggleAsync does not check Disabled or ReadOnly itself. The field learns whether the
        // switch is editable only through this flag.
        builder.AddComponentParameter(5, "ActivationAreaEnabled", !Disabled && !ReadOnly);
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleAsync));
        builder.AddComponentParameter(7, "ShowDivider", ShowDivider);
        builder.AddComponentParameter(8, "DisableRowBreakpoint", DisableRowBreakpoint);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudSwitch<T>>(10);
            content.AddComponentParameter(11, "Value", Value);
            content.AddComponentParameter(12, "Error", Error);
            content.AddComponentParameter(13, "ErrorId", ErrorId);
            content.AddComponentParameter(14, "ErrorText", ErrorText);
            content.AddComponentParameter(15, "For", For);
            content.AddComponentParameter(16, "Required", Required);
            content.AddComponentParameter(17, "RequiredError", RequiredError);
            content.AddComponentParameter(18, "Validation", Validation);
            content.AddComponentParameter(19, "ChildContent", ChildContent);
            content.AddComponentParameter(38, "Converter", Converter);
            content.AddComponentParameter(20, "Culture", Culture);
            content.AddComponentParameter(21, "Disabled", Disabled);
            content.AddComponentParameter(22, "ReadOnly", ReadOnly);
            // The inner switch stops its click from bubbling by default. If this is turned off,
            // one click on the switch can also reach the field's OnClick and run ToggleAsync,
            // changing the value twice and leaving it where it started.
            content.AddComponentParameter(23, "StopClickPropagation", StopClickPropagation);
            content.AddComponentParameter(24, "Color", Color);
            content.AddComponentParameter(25, "Label", Label);
            content.AddComponentParameter(26, "LabelPlacement", LabelPlacement);
            content.AddComponentParameter(27, "Ripple", Ripple);
            content.AddComponentParameter(28, "Size", Size);
            content.AddComponentParameter(29, "ThumbIcon", ThumbIcon);
            content.AddComponentParameter(30, "ThumbIconColor", ThumbIconColor);
            content.AddComponentParameter(31, "UncheckedColor", UncheckedColor);
            content.AddComponentParameter(32, "Class", Class);
            content.AddComponentParameter(33, "Style", Style);
            content.AddComponentParameter(34, "Tag", Tag);
            content.AddComponentParameter(35, "UserAttributes", UserAttributes);
            // When the inner switch changes its own value, only the parent's callback is invoked.
            // Unlike in ToggleAsync, Value is not assigned here, so the shown state follows the
            // parent's binding.
            content.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<T>(this, ValueChanged));
            // Holds null until the first render completes and is refreshed on later renders.
            content.AddComponentReferenceCapture(37, reference => mudComponentRef = (MudSwitch<T>)reference);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
    
    /// <summary>
    /// The value to be edited.
    /// </summary>
    [Parameter]
    public T Value { get; set; } = default!;

    /// <summary>
    /// Id of the input label element.
    /// Used for accessibility to identify the element describing the input.
    /// </summary>
    [Parameter]
    public string? ErrorId { get; set; } = null;

    /// <summary>
    /// If true, switch will display an error state.
    /// </summary>
    [Parameter]
    public bool Error { get; set; }

    /// <summary>
    /// Error message that is displayed when Error is true.
    /// </summary>
    [Parameter]
    public string? ErrorText { get; set; }

    /// <summary>
    /// Defines an expression used by the form component to validate the input property.
    /// </summary>
    [Parameter]
    public Expression<Func<T>> For { get; set; } = default!;

    /// <summary>
    /// Marks the switch as required; The input ErrorText etc get a red styling.
    /// </summary>
    [Parameter]
    public bool Required { get; set; }

    /// <summary>
    /// Error message that is displayed when not satisfying the required constraint.
    /// </summary>
    [Parameter]
    public string? RequiredError { get; set; } = "Required";

    /// <summary>
    /// Validation that is performed on the input value.
    /// </summary>
    /// <remarks>
    /// If it's a string, then it is used as a regular expression.
    /// If it's a method with one parameter of type T and returns a string, then this string will be treated as an error if it's not null or empty.
    /// </remarks>
    [Parameter]
    public object? Validation { get; set; }

    /// <summary>
    /// The Converter to use.
    /// </summary>
    [Parameter]
    public MudBlazor.Converter<T, bool?> Converter { get; set; } = new BoolConverter<T>();

    /// <summary>
    /// A culture info for parsing and formatting the value.
    /// </summary>
    [Parameter]
    public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;

    /// <summary>
    /// Disables the switch if set to true.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// If true, the switch cannot be changed by the user. Use this to show the user the state of the switch.
    /// </summary>
    [Parameter]
    public bool ReadOnly { get; set; }

    /// <summary>
    /// if true, the click event of the enclosing element will not be triggered when clicked or pressed.
    /// </summary>
    [Parameter]
    public bool StopClickPropagation { get; set; } = true;

    /// <summary>
    /// Pass label text, if empty no label space is reserved.
    /// </summary>
    [Parameter]
    public string? Label { get; set; }

    /// <summary>
    /// Label Placement, default is Right.
    /// </summary>
    [Parameter]
    public Placement LabelPlacement { get; set; } = Placement.Right;

    /// <summary>
    /// The color of the switch in (un)checked state. It supports the theme colors.
    /// </summary>
    [Parameter]
    public Color Color { get; set; } = Color.Primary;

    /// <summary>
    /// If true, the button will have a ripple effect when clicked.
    /// </summary>
    [Parameter]
    public bool Ripple { get; set; } = true;

    /// <summary>
    /// The size of the switch itself. Possible values are Small, Medium and Large.
    /// </summary>
    [Parameter]
    public Size Size { get; set; } = Size.Medium;

    /// <summary>
    /// Optional thumb icon.
    /// </summary>
    [Parameter]
    public string? ThumbIcon { get; set; } = null;

    /// <summary>
    /// The color of the thumb icon if set.
    /// </summary>
    [Parameter]
    public Color ThumbIconColor { get; set; } = Color.Default;

    /// <summary>
    /// The color of the switch in unchecked state. It supports the theme colors.
    /// </summary>
    [Parameter]
    public Color UncheckedColor { get; set; } = Color.Default;

    /// <summary>
    /// The variant of the switch.
    /// </summary>
    [Parameter]
    public Variant Variant { get; set; } = MudGlobal.InputDefaults.Variant;

    /// <summary>
    /// Inline styles for the switch
    /// </summary>
    [Parameter]
    public string? Style { get; set; } = null;

    /// <summary>
    /// CSS class names, separated by spaces.
    /// </summary>
    /// <example>
    /// ma-4 pa-3
    /// </example>
    [Parameter]
    public string? Class { get; set; } = null;

    /// <summary>
    /// An unmatched parameter will be added to this dictionary.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object?> UserAttributes { get; set; } = [];

    /// <summary>
    /// Component Tag, you can pass here custom component for example
    /// </summary>
    [Parameter]
    public object? Tag { get; set; }

    /// <summary>
    /// Fires when the value changed.
    /// </summary>
    [Parameter]
    public EventCallback<T> ValueChanged { get; set; }
}
