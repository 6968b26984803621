/*
 * Wraps a MudBlazor date picker inside an SRichInputField row and forwards most of its own
 * parameters unchanged to the inner MudDatePicker. SetParametersAsync runs before the base class
 * assigns incoming parameters. When the caller leaves out Margin, Variant or FirstDayOfWeek, it
 * fills them in from the app theme and the culture. OnParametersSet then forces a minimum width
 * into Style, and the first render picks the calendar month to show and re-renders. PickerMonth is
 * shared state: it is written on first render and whenever the inner picker reports a month
 * change, so the next render passes down the month the user is viewing.
 */
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using MudBlazor.Extensions;
using MudBlazor.Utilities;

namespace Jalnovik.IxlaLix.Inputs;

/// <summary>
/// Parameters are plain auto-properties. The behaviour sits in the lifecycle overrides below, and
/// the inner picker's events reach the caller through the callbacks built in BuildRenderTree.
/// </summary>
public class SRichDatePicker : SRichInputBase
{
    /// <summary>
    /// Set by the reference capture when the inner MudDatePicker renders, so it is null until the
    /// first render has run.
    /// </summary>
    private MudBlazor.MudDatePicker mudComponentRef;

    [Parameter]
    public DateTime? Date { get; set; }

    [Parameter]
    public string ErrorId { get; set; } = null;

    [Parameter]
    public Func<DateTime, bool> IsDateDisabledFunc {get; set;} = null;

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public IMask Mask { get; set; }

    [Parameter]
    public bool Error { get; set; }

    [Parameter]
    public string ErrorText { get; set; }

    [Parameter]
    public Expression<Func<DateTime?>> For { get; set; }

    [Parameter]
    public DateTime? MaxDate { get; set; }

    [Parameter]
    public DateTime? MinDate { get; set; }

    [Parameter]
    public bool Required { get; set; }

    [Parameter]
    public string RequiredError { get; set; } = "Required";

    [Parameter]
    public string Text { get; set; }

    [Parameter]
    public object Validation { get; set; }
    [Parameter]
    public Adornment Adornment { get; set; } = Adornment.End;

    [Parameter]
    public string AdornmentIcon { get; set; } = Icons.Material.Filled.Event;

    [Parameter]
    public MudBlazor.Converter<DateTime?, string> Converter { get; set; } = new MudBlazor.Converter<DateTime?, string>();

    [Parameter]
    public bool Clearable { get; set; }

    /// <summary>
    /// Gets or sets the culture info to use for parsing and formatting.
    /// </summary>
    [Parameter]
    public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;

    /// <summary>
    /// Gets or sets the (parsing and) displaying format (e.g.
    /// <![CDATA[
    /// <MudDatePicker DateFormat="dd.MM.yyyy" />
    /// <MudDatePicker DateFormat="MM/dd/yyyy" />
    /// ]]>
    /// </summary>
    [Parameter]
    public string DateFormat { get; set; }

    [Parameter]
    public bool Editable { get; set; }

    [Parameter]
    public bool Modal { get; set; } = true;

    [Parameter]
    public string HelperText { get; set; }

    [Parameter]
    public bool HelperTextOnFocus { get; set; }

    [Parameter]
    public bool ImmediateText { get; set; }

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public string Placeholder { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    [Parameter]
    public Func<DateTime, string> AdditionalDateClassesFunc { get; set; }

    /// <summary>
    /// The variant of the date picker. Can be 'Static', 'Inline' and 'Dialog'.
    /// </summary>
    [Parameter]
    public PickerVariant PickerVariant { get; set; }

    [Parameter]
    public string AdornmentAriaLabel { get; set; } = null;

    /// <summary>
    /// Determines the color of the Adornment.
    /// </summary>
    [Parameter]
    public Color AdornmentColor { get; set; } = Color.Default;

    /// <summary>
    /// Determines the anchor point of the dropdown Position.
    /// </summary>
    [Parameter]
    public Origin AnchorOrigin { get; set; } = Origin.BottomLeft;

    /// <summary>
    /// Icon size of the select dropdown arrow.
    /// </summary>
    [Parameter]
    public Size IconSize { get; set; } = Size.Medium;

    [Parameter]
    public OverflowBehavior OverflowBehavior { get; set; } = OverflowBehavior.FlipOnOpen;

    /// <summary>
    /// Sets the relative width of the dropdown.
    /// </summary>
    [Parameter]
    public DropdownWidth RelativeWidth { get; set; } = DropdownWidth.Ignore;

    [Parameter]
    public bool ShrinkLabel { get; set; } = MudGlobal.InputDefaults.ShrinkLabel;

    /// <summary>
    /// This initializer holds only until a parameter pass that omits Margin, because
    /// SetParametersAsync then replaces it with Dense or Normal from the current app theme.
    /// </summary>
    [Parameter]
    public Margin Margin { get; set; } = MudGlobal.InputDefaults.Margin;

    /// <summary>
    /// This sets the transform origin of the <see cref="MudPopover"/> that is contained in this component.
    /// </summary>
    [Parameter]
    public Origin TransformOrigin { get; set; } = Origin.TopLeft;

    /// <summary>
    /// Show input with underline style.
    /// </summary>
    [Parameter]
    public bool Underline { get; set; } = true;

    /// <summary>
    /// Like Margin, this is overwritten on every parameter pass that omits it, here with the
    /// theme's FormVariant.
    /// </summary>
    [Parameter]
    public Variant Variant { get; set; } = MudGlobal.InputDefaults.Variant;

    [Parameter]
    public bool AutoClose { get; set; }

    /// <summary>
    /// Closing delay, ms
    /// </summary>
    [Parameter]
    public int ClosingDelay { get; set; } = 100;


    /// <summary>
    /// Where the date picker dropdown opens to (month/year).
    /// </summary>
    [Parameter]
    public OpenTo OpenTo { get; set; } = OpenTo.Year;

    [Parameter]
    public bool DragEffect { get; set; } = true;

    /// <summary>
    /// The first visible month in the calendar.
    /// </summary>
    [Parameter]
    public DateTime? PickerMonth { get; set; } = default(DateTime);

    [Parameter]
    public Color Color { get; set; } = Color.Primary;

    /// <summary>
    /// When the caller omits it, each parameter pass fills it from the culture's
    /// DateTimeFormat.FirstDayOfWeek. With the default invariant culture that is Sunday.
    /// </summary>
    [Parameter]
    public DayOfWeek? FirstDayOfWeek { get; set; }

    [Parameter]
    public int? FixDay { get; set; }

    [Parameter]
    public int? FixMonth { get; set; }

    [Parameter]
    public int? FixYear { get; set; }

    /// <summary>
    /// The number of months displayed in the calendar.
    /// </summary>
    [Parameter]
    public int DisplayMonths { get; set; } = 1;

    [Parameter]
    public IEnumerable<MudColor> Palette { get; set; }

    /// <summary>
    /// Official picker actions. Overrides the Clear and Today buttons.
    /// </summary>
    [Parameter]
    public RenderFragment<MudPicker<DateTime?>> PickerActions { get; set; }

    [Parameter]
    public string NextIcon { get; set; } = Icons.Material.Filled.ChevronRight;

    [Parameter]
    public string PreviousIcon { get; set; } = Icons.Material.Filled.ChevronLeft;

    [Parameter]
    public Orientation Orientation { get; set; } = Orientation.Portrait;

    /// <summary>
    /// Show the week numbers at the left border of the calendar.
    /// </summary>
    [Parameter]
    public bool ShowWeekNumbers { get; set; }

    /// <summary>
    ///  Whether or not to show the year/month/day toolbar above the date selector.
    /// </summary>
    [Parameter]
    public bool ShowToolbar { get; set; } = true;

    /// <summary>
    /// The month which is initially displayed. When not set, Date or the current date is used.
    /// </summary>
    [Parameter]
    public DateTime? StartMonth { get; set; }

    [Parameter]
    public string TitleDateFormat { get; set; }

    [Parameter]
    public string ToolbarClass { get; set; } = null;

    [Parameter]
    public string ActionsClass { get; set; }

    [Parameter]
    public int? Elevation { get; set; }

    /// <summary>
    /// Maximum number of month columns for horizontal layout of more than one month (DisplayMonths > 1).
    /// </summary>
    [Parameter]
    public int? MaxMonthColumns { get; set; }

    [Parameter]
    public bool Rounded { get; set; }

    /// <summary>
    /// Removes any rounded borders.
    /// </summary>
    [Parameter]
    public bool Square { get; set; }

    /// <summary>
    /// The value actually passed down gets min-width:80px prepended in OnParametersSet.
    /// </summary>
    [Parameter] public string Style { get; set; } = null;

    /// <summary>
    /// Appended after the fixed w-100 w-sm-auto classes when forwarded. A null Class leaves just
    /// those two classes followed by a trailing space.
    /// </summary>
    [Parameter] public string Class { get; set; } = null;

    [Parameter] public object Tag { get; set; }

    /// <summary>
    /// Collects any attribute that matches no parameter and forwards the whole dictionary to the
    /// inner picker as its UserAttributes.
    /// </summary>
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> UserAttributes { get; set; } = new();

    /// <summary>
    /// Callback when the dropdown has closed.
    /// </summary>
    [Parameter]
    public EventCallback PickerClosed
    {
        get;
        set;
    }

    /// <summary>
    /// Callback when the picker has opened.
    /// </summary>
    [Parameter]
    public EventCallback PickerOpened {get;set;}

    /// <summary>
    /// Handed to the inner picker. This component never writes Date itself, so the next render
    /// forwards whatever Date the parent last supplied.
    /// </summary>
    [Parameter]
    public EventCallback<DateTime?> DateChanged { get; set; }

    /// <summary>
    /// Raised only after PickerMonth has been updated locally by the wrapper built in
    /// BuildRenderTree.
    /// </summary>
    [Parameter]
    public EventCallback<DateTime?> PickerMonthChanged { get; set; }

    /// <summary>
    /// Forwarded unchanged to the inner picker's TextChanged.
    /// </summary>
    [Parameter]
    public EventCallback<string> TextChanged { get; set; }

    /// <summary>
    /// Runs after each parameter assignment, so Style here is whatever the parent last passed and
    /// the prefix is applied to that value.
    /// </summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // The StartsWith check skips values already beginning with the exact prefix. A null Style
        // becomes min-width:80px, and color:red becomes min-width:80px;color:red. A spelling such
        // as min-width: 80px with a space does not match and gets a second prefix.
        if (Style?.StartsWith("min-width:80px") != true)
            Style = string.IsNullOrEmpty(Style) ? "min-width:80px" : "min-width:80px;" + Style;
    }

    /// <summary>
    /// Read only on the first render, and only when neither StartMonth nor Date is set, to supply
    /// the current local date.
    /// </summary>
    [Inject]
    protected TimeProvider TimeProvider { get; set; }

    /// <summary>
    /// On the first render, chooses which month the calendar opens on. StateHasChanged is needed
    /// because PickerMonth changes after the inner picker has already rendered with the default
    /// value. Without it, the new month would not reach the picker until some other re-render.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        if (firstRender)
        {
            // Precedence is StartMonth, then Date, then the local date from TimeProvider. For
            // example, with no StartMonth and a Date on the 17th of a month, PickerMonth becomes
            // the first of that month through StartOfMonth with the current Culture.
            var date = StartMonth ?? Date ?? TimeProvider.GetLocalNow().Date;
            PickerMonth = date.StartOfMonth(Culture);
            StateHasChanged();
        }
    }

    /// <summary>
    /// Defaults are assigned before the base call on purpose. The base then writes only the
    /// parameters actually supplied, so a caller's explicit Margin, Variant or FirstDayOfWeek
    /// overwrites these defaults, while omitted ones keep them.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // TryGetValue only tests whether the parent passed the parameter in this call, and the
        // values are discarded. A parameter omitted now is re-defaulted even if an earlier call
        // supplied it.
        var marginWasSet = parameters.TryGetValue<Margin>("Margin", out _);
        var variantWasSet = parameters.TryGetValue<Variant>("Variant", out _);
        var firstDayOfWeekWasSet = parameters.TryGetValue<DayOfWeek?>("FirstDayOfWeek", out _);
        if (!marginWasSet)
        {
            // The theme is read on each parameter pass that omits Margin, mapping ElementDense
            // true to Dense and false to Normal.
            Margin = UserUIPreferences.CurrentAppTheme.ElementDense ?  Margin.Dense : Margin.Normal;
        }

        if (!variantWasSet)
        {
            Variant = UserUIPreferences.CurrentAppTheme.FormVariant;
        }
        if (!firstDayOfWeekWasSet)
        {
            // Prefers a Culture arriving in this same call over the current property. Setting
            // Culture while omitting FirstDayOfWeek therefore yields the new culture's first day.
            // Otherwise the existing Culture, invariant by default, decides.
            FirstDayOfWeek = (parameters.TryGetValue<CultureInfo>("Culture", out var culture) ? culture : Culture).DateTimeFormat.FirstDayOfWeek;
        }
        await base.SetParametersAsync(parameters).ConfigureAwait(false);
    }

    /// <summary>
    /// Renders SRichInputField with the base-class texts and places the MudDatePicker inside its
    /// ChildContent. The sequence numbers are fixed literals so Blazor's diff can match frames
    /// between renders.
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
        // ChildContent is a lambda, so it reads this component's current property values whenever
        // SRichInputField renders its child content.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudDatePicker>(8);
            content.AddComponentParameter(9, "Date", Date);
            content.AddComponentParameter(10, "Error", Error);
            content.AddComponentParameter(11, "ErrorId", ErrorId);
            content.AddComponentParameter(12, "ErrorText", ErrorText);
            content.AddComponentParameter(13, "For", For);
            content.AddComponentParameter(14, "IsDateDisabledFunc", IsDateDisabledFunc);
            content.AddComponentParameter(15, "MaxDate", MaxDate);
            content.AddComponentParameter(16, "MinDate", MinDate);
            content.AddComponentParameter(17, "Required", Required);
            content.AddComponentParameter(18, "RequiredError", RequiredError);
            content.AddComponentParameter(19, "Validation", Validation);
            content.AddComponentParameter(20, "Adornment", Adornment);
            content.AddComponentParameter(21, "AdornmentIcon", AdornmentIcon);
            content.AddComponentParameter(22, "Clearable", Clearable);
            content.AddComponentParameter(23, "Culture", Culture);
            content.AddComponentParameter(24, "DateFormat", DateFormat);
            content.AddComponentParameter(25, "Disabled", Disabled);
            content.AddComponentParameter(26, "Editable", Editable);
            content.AddComponentParameter(27, "HelperText", HelperText);
            content.AddComponentParameter(28, "HelperTextOnFocus", HelperTextOnFocus);
            content.AddComponentParameter(29, "ImmediateText", ImmediateText);
            content.AddComponentParameter(30, "Label", Label);
            content.AddComponentParameter(31, "Mask", Mask);
            content.AddComponentParameter(32, "Modal", Modal);
            content.AddComponentParameter(33, "PickerVariant", PickerVariant);
            content.AddComponentParameter(34, "Placeholder", Placeholder);
            content.AddComponentParameter(35, "ReadOnly", ReadOnly);
            content.AddComponentParameter(36, "AdditionalDateClassesFunc", AdditionalDateClassesFunc);
            content.AddComponentParameter(37, "AdornmentAriaLabel", AdornmentAriaLabel);
            content.AddComponentParameter(38, "AdornmentColor", AdornmentColor);
            content.AddComponentParameter(39, "AnchorOrigin", AnchorOrigin);
            content.AddComponentParameter(40, "IconSize", IconSize);
            content.AddComponentParameter(41, "Margin", Margin);
            content.AddComponentParameter(42, "OverflowBehavior", OverflowBehavior);
            content.AddComponentParameter(43, "RelativeWidth", RelativeWidth);
            content.AddComponentParameter(44, "ShrinkLabel", ShrinkLabel);
            content.AddComponentParameter(45, "TransformOrigin", TransformOrigin);
            content.AddComponentParameter(46, "Underline", Underline);
            content.AddComponentParameter(47, "Variant", Variant);
            content.AddComponentParameter(48, "AutoClose", AutoClose);
            content.AddComponentParameter(49, "ClosingDelay", ClosingDelay);
            content.AddComponentParameter(50, "DisplayMonths", DisplayMonths);
            content.AddComponentParameter(51, "FirstDayOfWeek", FirstDayOfWeek);
            content.AddComponentParameter(52, "FixDay", FixDay);
            content.AddComponentParameter(53, "FixMonth", FixMonth);
            content.AddComponentParameter(54, "FixYear", FixYear);
            content.AddComponentParameter(55, "OpenTo", OpenTo);
            content.AddComponentParameter(56, "PickerActions", PickerActions);
            content.AddComponentParameter(57, "ShowWeekNumbers", ShowWeekNumbers);
            content.AddComponentParameter(58, "TitleDateFormat", TitleDateFormat);
            content.AddComponentParameter(59, "ActionsClass", ActionsClass);
            content.AddComponentParameter(60, "Color", Color);
            content.AddComponentParameter(61, "Elevation", Elevation);
            content.AddComponentParameter(62, "MaxMonthColumns", MaxMonthColumns);
            content.AddComponentParameter(63, "NextIcon", NextIcon);
            content.AddComponentParameter(64, "Orientation", Orientation);
            content.AddComponentParameter(65, "PreviousIcon", PreviousIcon);
            content.AddComponentParameter(66, "Rounded", Rounded);
            content.AddComponentParameter(67, "ShowToolbar", ShowToolbar);
            content.AddComponentParameter(68, "Square", Square);
            content.AddComponentParameter(69, "ToolbarClass", ToolbarClass);
            // The fixed classes always come first, so a caller's Class adds to them rather than
            // replacing them.
            content.AddComponentParameter(70, "Class", "w-100 w-sm-auto " + Class);
            content.AddComponentParameter(71, "Style", Style);
            content.AddComponentParameter(72, "Tag", Tag);
            content.AddComponentParameter(73, "UserAttributes", UserAttributes);
            content.AddComponentParameter(74, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, DateChanged));
            content.AddComponentParameter(76, "PickerMonth", PickerMonth);
            // Stores the month before notifying the caller. A later re-render of this component
            // then passes down the month the user navigated to. Without this, the stale
            // PickerMonth could send the calendar back to the earlier month.
            content.AddComponentParameter(77, "PickerMonthChanged", EventCallback.Factory.Create<DateTime?>(this, month => { PickerMonth = month; return PickerMonthChanged.InvokeAsync(month); }));
            content.AddComponentParameter(78, "TextChanged", EventCallback.Factory.Create<string>(this, TextChanged));
            // The reference capture is added after every parameter because Blazor only accepts a
            // component's attributes directly after the component frame, before any other frames.
            content.AddComponentReferenceCapture(75, value => mudComponentRef = (MudDatePicker)value);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
