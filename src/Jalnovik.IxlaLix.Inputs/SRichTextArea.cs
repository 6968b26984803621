/*
 * Renders a MudBlazor MudInput<T> inside an SRichInputField row, so one component gives both the
 * labelled row layout and the text input. SetParametersAsync fills in the Margin and Variant
 * defaults before the base class applies the incoming parameters. OnParametersSet then puts a
 * fixed width rule in front of Style. BuildRenderTree passes the row texts inherited from
 * SRichInputBase to SRichInputField. It renders the MudInput as that field's child content and
 * forwards almost every parameter and callback to it unchanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Jalnovik.IxlaLix.Core.Inputs;
using System.Globalization;
using System.Linq.Expressions;

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// T is the type of the bound value; Converter turns it into the string shown in the input and
/// parses edits back into T.
/// </summary>
public class SRichTextArea<T> : SRichInputBase
{
    /// <summary>
    /// Set by the reference capture in BuildRenderTree each time the inner MudInput is rendered, so
    /// it stays null until the first render has finished.
    /// </summary>
    private MudBlazor.MudInput<T>? mudComponentRef;

    [Parameter]
    public T? Value { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public int? Counter { get; set; }

    [Parameter]
    public bool Error { get; set; }

    [Parameter]
    public string? ErrorText { get; set; }

    [Parameter]
    public Expression<Func<T>>? For { get; set; }

    [Parameter]
    public string? ErrorId { get; set; } = null;

    [Parameter]
    public string? HelperId { get; set; } = null;

    [Parameter]
    public int MaxLength { get; set; } = 524288;

    [Parameter]
    public string? Pattern { get; set; } = null;

    [Parameter]
    public bool Required { get; set; }

    [Parameter]
    public string? RequiredError { get; set; } = "Required";

    [Parameter]
    public object? Validation { get; set; }


    [Parameter]
    public MudBlazor.Adornment Adornment { get; set; } = MudBlazor.Adornment.None;

    [Parameter]
    public string? AdornmentIcon { get; set; } = null;

    [Parameter]
    public string? AdornmentText { get; set; } = null;

    /// <summary>
    /// Forwarded to MudInput with sequence number 66, which sits outside the otherwise ascending
    /// run of numbers.
    /// </summary>
    [Parameter]
    public MudBlazor.Converter<T, string> Converter { get; set; } = new MudBlazor.DefaultConverter<T>();

    [Parameter]
    public CultureInfo? Culture { get; set; } = CultureInfo.InvariantCulture;

    [Parameter]
    public bool AutoFocus { get; set; }

    [Parameter]
    public bool AutoGrow { get; set; }

    [Parameter]
    public bool Clearable { get; set; }

    [Parameter]
    public string? Format { get; set; } = null;

    [Parameter]
    public string? HelperText { get; set; }

    [Parameter]
    public bool HelperTextOnFocus { get; set; }

    [Parameter]
    public bool Immediate { get; set; }

    [Parameter]
    public string? InputId { get; set; }

    [Parameter]
    public MudBlazor.InputMode InputMode { get; set; } = MudBlazor.InputMode.text;

    [Parameter]
    public MudBlazor.InputType InputType { get; set; } = MudBlazor.InputType.Text;

    [Parameter]
    public bool KeyDownPreventDefault { get; set; }

    [Parameter]
    public bool KeyUpPreventDefault { get; set; }

    [Parameter]
    public string? Label { get; set; }

    [Parameter]
    public int Lines { get; set; } = 3;

    [Parameter]
    public int MaxLines { get; set; } = 5;

    [Parameter]
    public bool OnlyValidateIfDirty { get; set; }

    [Parameter]
    public string? Placeholder { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    [Parameter]
    public bool TextUpdateSuppression { get; set; } = true;

    [Parameter]
    public bool FullWidth { get; set; }

    [Parameter]
    public MudBlazor.Typo Typo { get; set; }

    [Parameter]
    public string? AdornmentAriaLabel { get; set; } = null;

    [Parameter]
    public MudBlazor.Color AdornmentColor { get; set; } = MudBlazor.Color.Default;

    [Parameter]
    public string ClearIcon { get; set; } = MudBlazor.Icons.Material.Filled.Clear;

    [Parameter]
    public MudBlazor.Size IconSize { get; set; } = MudBlazor.Size.Medium;

    [Parameter]
    public object? Tag { get; set; } = null;

    [Parameter]
    public bool ShrinkLabel { get; set; } = MudBlazor.MudGlobal.InputDefaults.ShrinkLabel;

    /// <summary>
    /// This initializer is overwritten in SetParametersAsync whenever the caller omits Margin, so
    /// in practice the default comes from the theme's density setting, not from MudGlobal.
    /// </summary>
    [Parameter]
    public MudBlazor.Margin Margin { get; set; } = MudBlazor.MudGlobal.InputDefaults.Margin;

    [Parameter]
    public bool Underline { get; set; } = true;

    /// <summary>
    /// Overwritten with Outlined in SetParametersAsync whenever the caller omits Variant, so this
    /// MudGlobal default does not reach the input.
    /// </summary>
    [Parameter]
    public MudBlazor.Variant Variant { get; set; } = MudBlazor.MudGlobal.InputDefaults.Variant;

    [Parameter]
    public EventCallback<MouseEventArgs> OnAdornmentClick { get; set; }

    [Parameter]
    public EventCallback<FocusEventArgs> OnBlur { get; set; }

    [Parameter]
    public EventCallback<MouseEventArgs> OnClearButtonClick { get; set; }

    [Parameter]
    public EventCallback<ChangeEventArgs> OnInternalInputChanged { get; set; }

    [Parameter]
    public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }

    [Parameter]
    public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }

    [Parameter]
    public string? Style { get; set; } = null;

    [Parameter]
    public string? Class { get; set; } = null;

    /// <summary>
    /// Catches every attribute that matches no declared parameter and hands the dictionary as-is to
    /// the inner input's UserAttributes.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object?> UserAttributes { get; set; } = new Dictionary<string, object?>();

    /// <summary>
    /// The inner input raises this when its text is committed, but the component never writes Value
    /// itself. The parent must bind Value and ValueChanged for an edit to come back as the next
    /// Value.
    /// </summary>
    [Parameter]
    public EventCallback<T?> ValueChanged { get; set; }

    /// <summary>
    /// Runs after each parameter set, so Style may already hold the prefixed value from an earlier
    /// pass.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // The StartsWith test stops the prefix from being added twice when Style keeps its earlier
        // value. A null Style makes the null-conditional yield null, which is not true, so it
        // still gets the prefix. Example: null or "" becomes "min-width:80px; width: 100%", and
        // "color:red" becomes "min-width:80px; width: 100%; color:red".
        if (Style?.StartsWith("min-width:80px; width: 100%") != true)
            Style = string.IsNullOrEmpty(Style) ?
                "min-width:80px; width: 100%":
                $"min-width:80px; width: 100%; {Style}";
    }

    /// <summary>
    /// The check for presence looks only at the parameters in this call. If a parent stops passing
    /// Margin or Variant, the default is put back on the next update. The defaults must be set
    /// before base.SetParametersAsync, because that call goes on to OnParametersSet and to
    /// rendering.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // The out values are discarded; only whether the name was supplied matters here, since
        // base.SetParametersAsync assigns the supplied value itself.
        var marginWasSet = parameters.TryGetValue(nameof(Margin), out MudBlazor.Margin _);
        var variantWasSet = parameters.TryGetValue(nameof(Variant), out MudBlazor.Variant _);

        if (!marginWasSet)
        {
            // A dense app theme gives Margin.Dense; any other theme gives Margin.Normal.
            Margin = UserUIPreferences.CurrentAppTheme.ElementDense
                ? MudBlazor.Margin.Dense
                : MudBlazor.Margin.Normal;
        }
        if (!variantWasSet)
        {
            Variant = MudBlazor.Variant.Outlined;
        }

        await base.SetParametersAsync(parameters).ConfigureAwait(false);
    }

    /// <summary>
    /// Each sequence number is a fixed literal, so Blazor's diff can match the same frame between
    /// renders. A new parameter needs a number not yet used, such as one above 67, and existing
    /// numbers should not be changed.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        // The outer row only receives the text and layout values from SRichInputBase. Everything
        // about the input itself goes to the nested MudInput.
        builder.OpenComponent<SRichInputField>(0);
        builder.AddComponentParameter(1, nameof(SRichInputField.PrimaryText),
            PrimaryText);
        builder.AddComponentParameter(2, nameof(SRichInputField.SecondaryText),
            SecondaryText);
        builder.AddComponentParameter(3, nameof(SRichInputField.HintText),
            HintText);
        builder.AddComponentParameter(4, nameof(SRichInputField.HintTextColor),
            HintTextColor);
        builder.AddComponentParameter(5, nameof(SRichInputField.ShowDivider),
            ShowDivider);
        builder.AddComponentParameter(6, nameof(SRichInputField.DisableRowBreakpoint),
            DisableRowBreakpoint);
        // ChildContent is built again from the current property values on every render, so changed
        // parameters reach the inner input through this fragment.
        builder.AddAttribute(7, nameof(SRichInputField.ChildContent),
            (RenderFragment)(content =>
            {
                content.OpenComponent<MudBlazor.MudInput<T>>(8);
                content.AddComponentParameter(9, nameof(MudBlazor.MudInput<T>.Value),
                    Value);
                content.AddComponentParameter(10, nameof(MudBlazor.MudInput<T>.Counter),
                    Counter);
                content.AddComponentParameter(11, nameof(MudBlazor.MudInput<T>.Error),
                    Error);
                content.AddComponentParameter(12, nameof(MudBlazor.MudInput<T>.ErrorId),
                    ErrorId);
                content.AddComponentParameter(13, nameof(MudBlazor.MudInput<T>.ErrorText),
                    ErrorText);
                content.AddComponentParameter(14, nameof(MudBlazor.MudInput<T>.For),
                    For);
                content.AddComponentParameter(15, nameof(MudBlazor.MudInput<T>.HelperId),
                    HelperId);
                content.AddComponentParameter(16, nameof(MudBlazor.MudInput<T>.MaxLength),
                    MaxLength);
                content.AddComponentParameter(17, nameof(MudBlazor.MudInput<T>.Pattern),
                    Pattern);
                content.AddComponentParameter(18, nameof(MudBlazor.MudInput<T>.Required),
                    Required);
                content.AddComponentParameter(19, nameof(MudBlazor.MudInput<T>.RequiredError),
                    RequiredError);
                content.AddComponentParameter(20, nameof(MudBlazor.MudInput<T>.Validation),
                    Validation);
                content.AddComponentParameter(21, nameof(MudBlazor.MudInput<T>.Adornment),
                    Adornment);
                content.AddComponentParameter(22, nameof(MudBlazor.MudInput<T>.AdornmentIcon),
                    AdornmentIcon);
                content.AddComponentParameter(23, nameof(MudBlazor.MudInput<T>.AdornmentText),
                    AdornmentText);
                content.AddComponentParameter(24, nameof(MudBlazor.MudInput<T>.AutoFocus),
                    AutoFocus);
                content.AddComponentParameter(25, nameof(MudBlazor.MudInput<T>.AutoGrow),
                    AutoGrow);
                content.AddComponentParameter(26, nameof(MudBlazor.MudInput<T>.Clearable),
                    Clearable);
                content.AddComponentParameter(66, nameof(MudBlazor.MudInput<T>.Converter),
                    Converter);
                content.AddComponentParameter(27, nameof(MudBlazor.MudInput<T>.Culture),
                    Culture);
                content.AddComponentParameter(28, nameof(MudBlazor.MudInput<T>.Disabled),
                    Disabled);
                content.AddComponentParameter(29, nameof(MudBlazor.MudInput<T>.HelperText),
                    HelperText);
                content.AddComponentParameter(30, nameof(MudBlazor.MudInput<T>.HelperTextOnFocus),
                    HelperTextOnFocus);
                content.AddComponentParameter(31, nameof(MudBlazor.MudInput<T>.Immediate),
                    Immediate);
                content.AddComponentParameter(32, nameof(MudBlazor.MudInput<T>.InputId),
                    InputId);
                content.AddComponentParameter(33, nameof(MudBlazor.MudInput<T>.InputMode),
                    InputMode);
                content.AddComponentParameter(34, nameof(MudBlazor.MudInput<T>.InputType),
                    InputType);
                content.AddComponentParameter(35, nameof(MudBlazor.MudInput<T>.KeyDownPreventDefault),
                    KeyDownPreventDefault);
                content.AddComponentParameter(36, nameof(MudBlazor.MudInput<T>.KeyUpPreventDefault),
                    KeyUpPreventDefault);
                content.AddComponentParameter(37, nameof(MudBlazor.MudInput<T>.Label),
                    Label);
                content.AddComponentParameter(38, nameof(MudBlazor.MudInput<T>.Lines),
                    Lines);
                content.AddComponentParameter(39, nameof(MudBlazor.MudInput<T>.MaxLines),
                    MaxLines);
                content.AddComponentParameter(40, nameof(MudBlazor.MudInput<T>.OnlyValidateIfDirty),
                    OnlyValidateIfDirty);
                content.AddComponentParameter(41, nameof(MudBlazor.MudInput<T>.Placeholder),
                    Placeholder);
                content.AddComponentParameter(42, nameof(MudBlazor.MudInput<T>.ReadOnly),
                    ReadOnly);
                content.AddComponentParameter(43, nameof(MudBlazor.MudInput<T>.TextUpdateSuppression),
                    TextUpdateSuppression);
                content.AddComponentParameter(44, nameof(MudBlazor.MudInput<T>.AdornmentAriaLabel),
                    AdornmentAriaLabel);
                content.AddComponentParameter(45, nameof(MudBlazor.MudInput<T>.AdornmentColor),
                    AdornmentColor);
                content.AddComponentParameter(46, nameof(MudBlazor.MudInput<T>.ClearIcon),
                    ClearIcon);
                // MudBlazor rich text fields are full width:
                content.AddComponentParameter(47, nameof(MudBlazor.MudInput<T>.FullWidth),
                    true);
                content.AddComponentParameter(48, nameof(MudBlazor.MudInput<T>.IconSize),
                    IconSize);
                content.AddComponentParameter(49, nameof(MudBlazor.MudInput<T>.Margin),
                    Margin);
                content.AddComponentParameter(50, nameof(MudBlazor.MudInput<T>.ShrinkLabel),
                    ShrinkLabel);
                content.AddComponentParameter(51, nameof(MudBlazor.MudInput<T>.Typo),
                    Typo);
                content.AddComponentParameter(52, nameof(MudBlazor.MudInput<T>.Underline),
                    Underline);
                content.AddComponentParameter(53, nameof(MudBlazor.MudInput<T>.Variant),
                    Variant);
                // The fixed class is always first. With a null Class the concatenation gives
                // "s-rich-textfield " with a trailing space, and with Class "wide" it gives
                // "s-rich-textfield wide".
                content.AddComponentParameter(54, nameof(MudBlazor.MudInput<T>.Class),
                    "s-rich-textfield " + Class);
                // By this point Style already carries the width prefix added in OnParametersSet.
                content.AddComponentParameter(55, nameof(MudBlazor.MudInput<T>.Style),
                    Style);
                content.AddComponentParameter(56, nameof(MudBlazor.MudInput<T>.Tag),
                    Tag);
                content.AddComponentParameter(57, nameof(MudBlazor.MudInput<T>.UserAttributes),
                    UserAttributes);
                // Each of the caller's callbacks is wrapped again as the event type MudInput
                // expects, so the caller's handler runs when the inner input raises that event.
                content.AddComponentParameter(58, nameof(MudBlazor.MudInput<T>.OnAdornmentClick),
                    EventCallback.Factory.Create<MouseEventArgs>(this, OnAdornmentClick));
                content.AddComponentParameter(59, nameof(MudBlazor.MudInput<T>.OnBlur),
                    EventCallback.Factory.Create<FocusEventArgs>(this, OnBlur));
                content.AddComponentParameter(60, nameof(MudBlazor.MudInput<T>.OnClearButtonClick),
                    EventCallback.Factory.Create<MouseEventArgs>(this, OnClearButtonClick));
                content.AddComponentParameter(61, nameof(MudBlazor.MudInput<T>.OnInternalInputChanged),
                    EventCallback.Factory.Create<ChangeEventArgs>(this, OnInternalInputChanged));
                content.AddComponentParameter(62, nameof(MudBlazor.MudInput<T>.OnKeyDown),
                    EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
                content.AddComponentParameter(63, nameof(MudBlazor.MudInput<T>.OnKeyUp),
                    EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyUp));
                // ValueChanged is declared as EventCallback<T?> but is passed through Create<T>,
                // the callback type that MudInput<T>.ValueChanged declares.
                content.AddComponentParameter(64, nameof(MudBlazor.MudInput<T>.ValueChanged),
                    EventCallback.Factory.Create<T>(this, ValueChanged));
                // Format is added only when it is set, so a null Format leaves MudInput's own
                // Format untouched instead of overriding it with null.
                if (Format is not null)
                    content.AddComponentParameter(67, nameof(MudBlazor.MudInput<T>.Format),
                        Format);
                // The captured object is cast to MudInput<T>, which matches the component opened
                // at sequence 8, so the cast holds for every capture.
                content.AddComponentReferenceCapture(65, value => { mudComponentRef = (MudBlazor.MudInput<T>)value; });
                content.CloseComponent();
            }));
        // This closes the SRichInputField opened at sequence 0, after the child content fragment
        // has been attached.
        builder.CloseComponent();
    }
}
