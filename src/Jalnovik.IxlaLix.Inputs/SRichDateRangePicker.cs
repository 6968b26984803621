using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Jalnovik.IxlaLix.Inputs;

#pragma warning disable CS1591

/// <summary>
/// Wraps MudDateRangePicker in an SRichInputField and forwards its parameters. Margin and Variant
/// follow the app theme, and FirstDayOfWeek follows Culture unless each is passed explicitly.
/// </summary>
public class SRichDateRangePicker : SRichInputBase
{
    private MudDateRangePicker mudComponentRef;

    /// <summary>
    /// Owned by the parent. A new selection comes back only through DateRangeChanged, and this
    /// component does not store it.
    /// </summary>
    [Parameter]
    public DateRange DateRange { get; set; }
    [Parameter]
    public bool AllowDisabledDatesInRange { get; set; }
    /// <summary>
    /// Defaults to true here and is forwarded unchanged to MudDateRangePicker.
    /// </summary>
    [Parameter]
    public bool AllowDisabledDatesInCount { get; set; } = true;
    /// <summary>
    /// Text/value for the DatePicker. This will be synchronized after you select a date or press ESC to close. 
    /// </summary>
    [Parameter]
    public string Text { get; set; }

    /// <summary>
    /// If true, disables elements on the picker.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }
    /// <summary>
    /// If true, makes the associated input field invalid.
    /// </summary>
    [Parameter]
    public bool Error { get; set; }
    /// <summary>
    /// def.: null; The id of the element containing a custom ErrorText message. Use for screenreader accessibility.
    /// </summary>
    [Parameter]
    public string ErrorId { get; set; } = null;
    /// <summary>
    /// An error message to display when the control's value is invalid.
    /// </summary>
    [Parameter]
    public string ErrorText { get; set; }

    /// <summary>
    ///  Form validation only:  Binds the Date to the form model so that validation via DataAnnotations works.
    /// </summary>
    [Parameter]
    public Expression<Func<DateTime?>> For { get; set; }

    /// <summary>
    /// An additional check to determine if the given value should be disabled or not. Called once for each day in the current calendar month. Make sure this function is stable, otherwise performance may slow down.
    /// </summary>
    [Parameter]
    public Func<DateTime, bool> IsDateDisabledFunc { get; set; } = null;

    /// <summary>
    /// Forwarded unchanged; no check against MinDate is made here.
    /// </summary>
    [Parameter]
    public DateTime? MaxDate { get; set; }
    /// <summary>
    /// Forwarded unchanged; no check against MaxDate is made here.
    /// </summary>
    [Parameter]
    public DateTime? MinDate { get; set; }
    /// <summary>
    /// If true, user input is required before form submission.
    /// </summary>
    [Parameter]
    public bool Required { get; set; }

    /// <summary>
    /// An error message to display when the control is empty on submit and required = true.
    /// </summary>
    [Parameter]
    public string RequiredError { get; set; } = "Required";
    /// <summary>
    ///  Form validation only:  If specified, the input validates against this delegate, rither single or List<...>
    /// </summary>
    [Parameter]
    public object Validation { get; set; }
    /// <summary>
    /// def.: Adornment.End; Applies a start or end adornment to the input element which renders as an input prefix or suffix.
    /// </summary>
    [Parameter]
    public Adornment Adornment { get; set; } = Adornment.End;
    /// <summary>
    /// def.:  "<path d=\"M0 0h24v24H0z\" fill=\"none\"/>  <path d=\"M17 12h-5v5h5v-5zM16 1v2H8V1H6v2H5c-1.11 0-1.99.9-1.99 2L3 19c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2h-1V1h-2zm3 18H5V8h14v11z\"/>";
    /// Icon to be used for adornments or the picker toggle button.
    /// <code>IconAdornment</code> (alternative):  If this is set, you must also set <code>Adornment</code> to Adornment.Start or Adornment.End.
    /// </summary>
    [Parameter]
    public string AdornmentIcon { get; set; } = Icons.Material.Filled.Event;

    /// <summary>
    /// def.: calls users provided <code>Converter</code> function; Converts Date to and from a string.
    /// Will be used to set/get the .DateRange (start/end) or .Text.
    /// You may want to use this if you wish to add your own formatting to the Date string.
    /// </summary>
    [Parameter]
    public MudBlazor.Converter<DateTime?, string> Converter { get; set; } = new();

    /// <summary>
    /// def.: CultureInfo.InvariantCulture; The culture (currency and decimal separators) to use on the input.
    /// </summary>
    [Parameter]
    public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;

    /// <summary>
    /// If true, the associated input field can be cleared.
    /// </summary>
    [Parameter]
    public bool Clearable { get; set; }

    /// <summary>
    /// The filter applied to the date to customise it. Used to add text to a day such as $ or *.
    /// </summary>
    [Parameter]
    public Func<DateTime, string>? AdditionalDateClassesFunc { get; set; }

    /// <summary>
    /// def.: false; Example: true
    /// </summary>
    [Parameter]
    public bool AutoClose { get; set; }
    /// <summary>
    /// The first weekday shown in the date picker.
    /// </summary>
    [Parameter]
    public DayOfWeek? FirstDayOfWeek { get; set; }
    /// <summary>
    /// The date string DatePickerView for reading/updating the string (for input form).
    /// </summary>
    [Parameter]
    public string DateFormat { get; set; }
    /// <summary>
    /// Forwarded unchanged to MudDateRangePicker.
    /// </summary>
    [Parameter]
    public bool Editable { get; set; }
    [Parameter]
    public string HelperText { get; set; }
    [Parameter]
    public bool HelperTextOnFocus { get; set; }
    [Parameter]
    public bool ImmediateText { get; set; }
    /// <summary>
    /// Fixes the day of the selected dates to the given value.
    /// </summary>
    [Parameter]
    public int? FixDay { get; set; }
    /// <summary>
    /// Fixes the month of the selected dates to the given value.
    /// </summary>
    [Parameter]
    public int? FixMonth { get; set; }
    /// <summary>
    /// Fixes the year of the selected dates to the given value.
    /// </summary>
    [Parameter]
    public int? FixYear { get; set; }
    /// <summary>
    /// def.: null; Input mask to use, <code>StringMask</code>or <code>RegexMask</code>.
    /// When a mask is given the placeholder is automatically set to the mask pattern.
    /// </summary>
    [Parameter]
    public IMask Mask { get; set; }
    /// <summary>
    /// null:  The minimum allowable range as a number of days.  Will let you select <= MinDays.
    /// To have a minimum range of a fortnight, you'd set this to 14.
    /// If MinDays is 14, selecting 1st of month has end of 14th day.
    /// </summary>
    [Parameter]
    public int? MinDays { get; set; }
    /// <summary>
    /// null:  The maximum allowable range as a number of days.  Will let you select >= MaxDays.
    /// To have a maximum range of a fortnight, you'd set this to 14.
    /// If MaxDays is 14, selecting 1st of month has end of 14th day.
    /// </summary>
    [Parameter]
    public int? MaxDays { get; set; }
    /// <summary>
    ///  Defines the <code>modal</code> state. When true, the menu is always open and there is an overlay over the screen. 
    ///  When the menu is closed, the picker closes as well.
    /// </summary>
    [Parameter]
    public bool Modal { get; set; } = true;
    /// <summary>
    /// def.: PickerVariant.Inline; The picker opens as Popover  (PickerVariant.Inline - similar to the old version, popping out of the sides) or as a Modal/Dialog.
    /// </summary>
    [Parameter]
    public PickerVariant PickerVariant { get; set; } = PickerVariant.Inline;
    /// <summary>
    /// def.: DateTime.MinValue; The Date the picker will find when if no date is set.
    /// </summary>
    [Parameter]
    public DateTime? PickerMonth { get; set; } = DateTime.MinValue;
    /// <summary>
    /// Raised when the picker closes.
    /// </summary>
    [Parameter]
    public EventCallback PickerClosed { get; set; }
    /// <summary>
    /// Raised when the picker opens.
    /// </summary>
    [Parameter]
    public EventCallback PickerOpened { get; set; }
    /// <summary>
    /// Label displayed above the input element when focused.
    /// </summary>
    [Parameter]
    public string Label { get; set; }
    /// <summary>
    /// PlaceHolder (input text description).
    /// </summary>
    [Parameter]
    public string Placeholder { get; set; }
    /// <summary>
    /// PlaceHolder (input text description) for end of range.
    /// </summary>
    [Parameter]
    public string PlaceholderEnd { get; set; }
    /// <summary>
    /// PlaceHolder (input text description) for start of range.
    /// </summary>
    [Parameter]
    public string PlaceholderStart { get; set; }

    /// <summary>
    /// Readonly mode (can still be clicked to open).
    /// </summary>
    [Parameter]
    public bool ReadOnly { get; set; }
    /// <summary>
    /// If <code>false</code>, clicking and dragging on the month field to change values doesn't change day/month/year.
    /// Defaults to <code>true</code>.
    /// </summary>
    [Parameter]
    public bool DragEffect { get; set; } = true;

    [Parameter]
    /// <summary>
    /// "aria-label" for the input used in DatePickers.
    /// </summary>
    public string AdornmentAriaLabel { get; set; } = null;
    /// <summary>
    /// def.: Color.Default; Allows changing color on the textfield.
    /// </summary>
    [Parameter]
    public Color AdornmentColor { get; set; } = Color.Default;
    /// <summary>
    /// Forwarded unchanged; pairs with TransformOrigin to place the popover.
    /// </summary>
    [Parameter]
    public Origin AnchorOrigin { get; set; } = Origin.BottomLeft;
    /// <summary>
    /// The Size of the Icon/Adornment.
    /// </summary>
    [Parameter]
    public Size IconSize { get; set; } = Size.Medium;
    /// <summary>
    /// def.: OverflowBehavior.FlipOnOpen  Re-orientate the menu if it is overflowing out of the user's view.
    /// </summary>
    [Parameter]
    public OverflowBehavior OverflowBehavior { get; set; } = OverflowBehavior.FlipOnOpen;
    /// <summary>
    /// def:. DropdownWidth.Ignore: Width of the drop-down (popover) menu.
    /// </summary>
    [Parameter]
    public DropdownWidth RelativeWidth { get; set; } = DropdownWidth.Ignore;
    [Parameter]
    /// <summary>
    /// def.: false; If true, the Label will always shrink even if the Value is empty.
    /// </summary>
    public bool ShrinkLabel { get; set; } = MudGlobal.InputDefaults.ShrinkLabel;
    /// <summary>
    /// Replaced from the app theme on every parameter set in which the parent does not pass it, so
    /// this initializer does not survive the first pass.
    /// </summary>
    [Parameter]
    public Margin Margin { get; set; } = MudGlobal.InputDefaults.Margin;
    /// <summary>
    /// Forwarded unchanged; pairs with AnchorOrigin to place the popover.
    /// </summary>
    [Parameter]
    public Origin TransformOrigin { get; set; } = Origin.TopLeft;
    [Parameter]
    /// <summary>
    /// <code>def.: true</code>; If <code>true</code>, places an underline below the associated input field. Note that underline should only be <code>false</code> with a <code>variant</code> set to either <code>Variant.Filled</code> or <code>Variant.outlined</code>.
    /// </summary>
    public bool Underline { get; set; } = true;
    /// <summary>
    /// Variant distinguishing the visual appearance of the underlying picker <code>Textfield</code>.
    /// </summary>
    [Parameter]
    public Variant Variant { get; set; } = MudGlobal.InputDefaults.Variant;
    /// <summary>
    /// The delay in milliseconds between selecting a date and closing the picker if <code>AutoClose</code> is enabled.
    /// <code>def.: 100mS</code>
    /// </summary>
    [Parameter]
    public int ClosingDelay { get; set; } = 100;
    [Parameter]
    public IEnumerable<MudColor> Palette { get; set; }
    /// <summary>
    /// Add icons/colours for the actions at the bottom of the picker.
    /// </summary>
    [Parameter]
    public RenderFragment<MudPicker<DateTime?>> PickerActions { get; set; }
    /// <summary>
    /// <code>def.: 2 (months)</code>How many months to display at once. Use <code>MaxMonthColumns</code> to change how many columns to use to display the months.
    /// </summary>
    [Parameter]
    public int DisplayMonths { get; set; } = 2;
    /// <summary>
    /// <code>def.: OpenTo.Year</code>; To show date, month or year first.
    /// </summary>
    [Parameter]
    public OpenTo OpenTo { get; set; } = OpenTo.Year;
    /// <summary>
    /// Optional CSS class for the actions toolbar.
    /// </summary>
    [Parameter]
    public string ActionsClass { get; set; }
    /// <summary>
    /// def.: Color.Primary  Color of the rendered popover component/text.
    /// </summary>
    [Parameter]
    public Color Color { get; set; } = Color.Primary;
    /// <summary>
    /// def.: null Set the elevation for the Paper element (card) surrounding the popped-up date selection.
    /// </summary>
    [Parameter]
    public int? Elevation { get; set; }
    /// <summary>
    /// Maximum number of month columns. 
    /// </summary>
    [Parameter]
    public int? MaxMonthColumns { get; set; }
    /// <summary>
    /// def.:  "<path d=\"M0 0h24v24H0z\" fill=\"none\"/>  <path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6z\"/>";
    /// Advance the picker to the next month (in the date range picker).
    /// </summary>
    [Parameter]
    public string NextIcon { get; set; } = Icons.Material.Filled.ChevronRight;
    /// <summary>
    /// def.:  "<path d=\"M0 0h24v24H0z\" fill=\"none\"/>  <path d=\"M15.41 7.41L14 6l-6 6 6 6 1.41-1.41L10.83 12z\"/>";
    /// Advance the picker to the previous month (in the date range picker).
    /// </summary>
    [Parameter]
    public string PreviousIcon { get; set; } = Icons.Material.Filled.ChevronLeft;
    /// <summary>
    /// def.: Orientation.Portrait.  Orientation of the picker layout (portrait or landscape).
    /// </summary>
    [Parameter]
    public Orientation Orientation { get; set; } = Orientation.Portrait;
    /// <summary>
    /// Show the toolbar (to advance the date row range forwards/backwards).
    /// </summary>
    [Parameter]
    public bool ShowToolbar { get; set; } = true;
    /// <summary>
    /// Optional CSS class for the picker toolbar.
    /// </summary>
    [Parameter]
    public string ToolbarClass { get; set; }
    /// <summary>
    /// <code>def.: start of month </code>The month to start on if no date is given.
    /// </summary>
    [Parameter]
    public DateTime? StartMonth { get; set; }
    /// <summary>
    /// Display the numbers of the weeks in the month.
    /// </summary>
    [Parameter]
    public bool ShowWeekNumbers { get; set; }
    /// <summary>
    /// The format string to use for the title of the Date picker pop-up.
    /// </summary>
    [Parameter]
    public string TitleDateFormat { get; set; }

    /// <summary>
    /// Always ends up with "min-width:80px" in front after OnParametersSet. For example,
    /// "width:200px" becomes "min-width:80px;width:200px".
    /// </summary>
    [Parameter]
    public string Style { get; set; } = null;
    /// <summary>
    /// Appended after "s-rich-textfield " when rendered; a null value leaves only that class.
    /// </summary>
    [Parameter]
    public string Class { get; set; } = null;
    /// <summary>
    /// Forwarded unchanged; Square is a separate parameter that is also forwarded.
    /// </summary>
    [Parameter]
    public bool Rounded { get; set; }
    /// <summary>
    /// def.: false; <code>true</code> = dialog box sharp shoulders without rounding.
    /// </summary>
    [Parameter]
    public bool Square { get; set; }
    /// <summary>
    /// User attributes to be injected into the Blazor element (user validation field).
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> UserAttributes { get; set; } = new();
    /// <summary>
    /// Arbitrary user data attached to the component.
    /// </summary>
    [Parameter]
    public object Tag { get; set; }

    /// <summary>
    /// Passed straight through to MudDateRangePicker. The parent must pass the new DateRange back
    /// for the selection to stay shown.
    /// </summary>
    [Parameter]
    public EventCallback<DateRange> DateRangeChanged { get; set; }

    /// <summary>
    /// Forwarded directly. Unlike the single date picker, this component keeps no copy of the
    /// visible month, and it passes StartMonth to the inner picker rather than PickerMonth.
    /// </summary>
    [Parameter]
    public EventCallback<DateTime?> PickerMonthChanged { get; set; }
    /// <summary>
    /// Returns the value from user data entry.
    /// </summary>
    [Parameter]
    public EventCallback<string> TextChanged { get; set; }

    /// <summary>
    /// Prefixes Style with "min-width:80px" unless it already starts with it. The check keeps the
    /// prefix from repeating when the parent omits Style and the prefixed value from the last pass
    /// is still stored.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (this.Style?.StartsWith("min-width:80px") != true)
            this.Style = string.IsNullOrEmpty(Style) ? "min-width:80px" : "min-width:80px;" + this.Style;
    }
    /// <summary>
    /// Defaults are filled before the base applies the incoming values, so explicit parameters
    /// overwrite them. Omitted parameters are recomputed from the theme and culture on every pass.
    /// </summary>
    public async override Task SetParametersAsync(ParameterView parameters)
    {
        bool marginWasSet = parameters.TryGetValue<Margin>("Margin", out _);
        bool variantWasSet = parameters.TryGetValue<Variant>("Variant", out _);
        bool firstDayOfWeekWasSet = parameters.TryGetValue<DayOfWeek?>("FirstDayOfWeek", out _);
        // TryGetValue only tells whether the parent supplied Margin in this set; the value is
        // discarded.
        if (!marginWasSet)
        {
            // A dense app theme gives Margin.Dense; otherwise Margin.Normal is used.
            this.Margin = this.UserUIPreferences.CurrentAppTheme.ElementDense ? Margin.Dense : Margin.Normal;
        }
        if (!variantWasSet)
        {
            // Without an explicit Variant, the picker follows the current app theme's FormVariant.
            this.Variant = this.UserUIPreferences.CurrentAppTheme.FormVariant;
        }
        if (!firstDayOfWeekWasSet)
        {
            // Uses the incoming Culture when present, because this.Culture still holds the
            // previous or default value at this point. With only the InvariantCulture default, the
            // week starts on Sunday.
            this.FirstDayOfWeek = (parameters.TryGetValue<CultureInfo>("Culture", out var culture) ? culture : this.Culture).DateTimeFormat.FirstDayOfWeek;
        }
        await base.SetParametersAsync(parameters).ConfigureAwait(false);
    }

    /// <summary>
    /// Sequence numbers are fixed per call site, because Blazor's diffing matches frames by them.
    /// The picker's own numbers continue from 8 so they do not collide with the wrapper's.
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
        builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildPicker);
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the inner MudDateRangePicker as the field's child content. Every callback is
    /// rewrapped with this component as receiver, so handling it re-renders this component.
    /// </summary>
    private void BuildPicker(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDateRangePicker>(8);
        builder.AddComponentParameter(9, "DateRange", DateRange);
        builder.AddComponentParameter(10, "AllowDisabledDatesInCount", AllowDisabledDatesInCount);
        builder.AddComponentParameter(11, "AllowDisabledDatesInRange", AllowDisabledDatesInRange);
        builder.AddComponentParameter(12, "Error", Error);
        builder.AddComponentParameter(13, "ErrorId", ErrorId);
        builder.AddComponentParameter(14, "ErrorText", ErrorText);
        builder.AddComponentParameter(15, "For", For);
        builder.AddComponentParameter(16, "IsDateDisabledFunc", IsDateDisabledFunc);
        builder.AddComponentParameter(17, "MaxDate", MaxDate);
        builder.AddComponentParameter(18, "MinDate", MinDate);
        builder.AddComponentParameter(19, "Required", Required);
        builder.AddComponentParameter(20, "RequiredError", RequiredError);
        builder.AddComponentParameter(21, "Validation", Validation);
        builder.AddComponentParameter(22, "Adornment", Adornment);
        builder.AddComponentParameter(23, "AdornmentIcon", AdornmentIcon);
        builder.AddComponentParameter(24, "Clearable", Clearable);
        builder.AddComponentParameter(25, "Culture", Culture);
        builder.AddComponentParameter(26, "DateFormat", DateFormat);
        builder.AddComponentParameter(27, "Disabled", Disabled);
        builder.AddComponentParameter(28, "Editable", Editable);
        builder.AddComponentParameter(29, "HelperText", HelperText);
        builder.AddComponentParameter(30, "HelperTextOnFocus", HelperTextOnFocus);
        builder.AddComponentParameter(31, "ImmediateText", ImmediateText);
        builder.AddComponentParameter(32, "Label", Label);
        builder.AddComponentParameter(33, "Mask", Mask);
        builder.AddComponentParameter(34, "MinDays", MinDays);
        builder.AddComponentParameter(35, "MaxDays", MaxDays);
        builder.AddComponentParameter(36, "Modal", Modal);
        builder.AddComponentParameter(37, "PickerVariant", PickerVariant);
        builder.AddComponentParameter(38, "Placeholder", Placeholder);
        builder.AddComponentParameter(39, "PlaceholderStart", PlaceholderStart);
        builder.AddComponentParameter(40, "PlaceholderEnd", PlaceholderEnd);
        builder.AddComponentParameter(41, "ReadOnly", ReadOnly);
        builder.AddComponentParameter(42, "AdditionalDateClassesFunc", AdditionalDateClassesFunc);
        builder.AddComponentParameter(43, "AdornmentAriaLabel", AdornmentAriaLabel);
        builder.AddComponentParameter(44, "AdornmentColor", AdornmentColor);
        builder.AddComponentParameter(45, "AnchorOrigin", AnchorOrigin);
        builder.AddComponentParameter(46, "IconSize", IconSize);
        builder.AddComponentParameter(47, "Margin", Margin);
        builder.AddComponentParameter(48, "OverflowBehavior", OverflowBehavior);
        builder.AddComponentParameter(49, "RelativeWidth", RelativeWidth);
        builder.AddComponentParameter(50, "ShrinkLabel", ShrinkLabel);
        builder.AddComponentParameter(51, "TransformOrigin", TransformOrigin);
        builder.AddComponentParameter(52, "Underline", Underline);
        builder.AddComponentParameter(53, "Variant", Variant);
        builder.AddComponentParameter(54, "AutoClose", AutoClose);
        builder.AddComponentParameter(55, "ClosingDelay", ClosingDelay);
        builder.AddComponentParameter(56, "DisplayMonths", DisplayMonths);
        builder.AddComponentParameter(57, "FirstDayOfWeek", FirstDayOfWeek);
        builder.AddComponentParameter(58, "FixDay", FixDay);
        builder.AddComponentParameter(59, "FixMonth", FixMonth);
        builder.AddComponentParameter(60, "FixYear", FixYear);
        builder.AddComponentParameter(61, "OpenTo", OpenTo);
        builder.AddComponentParameter(62, "PickerActions", PickerActions);
        builder.AddComponentParameter(63, "ShowWeekNumbers", ShowWeekNumbers);
        builder.AddComponentParameter(64, "StartMonth", StartMonth);
        builder.AddComponentParameter(65, "TitleDateFormat", TitleDateFormat);
        builder.AddComponentParameter(66, "ActionsClass", ActionsClass);
        builder.AddComponentParameter(67, "Color", Color);
        builder.AddComponentParameter(68, "Elevation", Elevation);
        builder.AddComponentParameter(69, "MaxMonthColumns", MaxMonthColumns);
        builder.AddComponentParameter(70, "NextIcon", NextIcon);
        builder.AddComponentParameter(71, "Orientation", Orientation);
        builder.AddComponentParameter(72, "PreviousIcon", PreviousIcon);
        builder.AddComponentParameter(73, "Rounded", Rounded);
        builder.AddComponentParameter(74, "ShowToolbar", ShowToolbar);
        builder.AddComponentParameter(75, "Square", Square);
        builder.AddComponentParameter(76, "ToolbarClass", ToolbarClass);
        // The fixed "s-rich-textfield" class always comes first; the caller's classes follow it.
        builder.AddComponentParameter(77, "Class", "s-rich-textfield " + Class);
        builder.AddComponentParameter(78, "Style", Style);
        builder.AddComponentParameter(79, "Tag", Tag);
        builder.AddComponentParameter(80, "UserAttributes", UserAttributes);
        builder.AddComponentParameter(81, "DateRangeChanged", EventCallback.Factory.Create(this, DateRangeChanged));
        // The click handler comes from the base class and is attached to the inner picker as its
        // OnClick callback.
        builder.AddComponentParameter(82, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        builder.AddComponentParameter(83, "PickerClosed", EventCallback.Factory.Create(this, PickerClosed));
        builder.AddComponentParameter(84, "PickerMonthChanged", EventCallback.Factory.Create(this, PickerMonthChanged));
        builder.AddComponentParameter(85, "PickerOpened", EventCallback.Factory.Create(this, PickerOpened));
        builder.AddComponentParameter(87, "TextChanged", EventCallback.Factory.Create(this, TextChanged));
        builder.AddComponentReferenceCapture(86, value => mudComponentRef = (MudDateRangePicker)value);
        builder.CloseComponent();
    }
}

#pragma warning restore CS1591
