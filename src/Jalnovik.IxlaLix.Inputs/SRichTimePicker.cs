namespace Jalnovik.IxlaLix.Inputs
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq.Expressions;
	using System.Threading.Tasks;
	using Microsoft.AspNetCore.Components;
	using Microsoft.AspNetCore.Components.Rendering;
	using Microsoft.AspNetCore.Components.Web;
	using Microsoft.Extensions.Logging;
	using MudBlazor;
	using MudBlazor.Utilities;

	
	/// <summary>
	/// A JalnovikRich version of the MudBlazor TimePicker.
	/// </summary>
	public class SRichTimePicker : SRichInputBase
	{
		/// <summary>
		/// Filled by the reference capture in BuildTimePicker once the inner MudTimePicker renders;
		/// it is null until the first render.
		/// </summary>
		MudTimePicker mudComponentRef;

		
		/// <summary>
		/// The ID of the error text element.
		/// </summary>
		[Parameter] public string ErrorId { get; set; } = null;
		
		
		/// <summary>
		/// Error message displayed when value was empty but is required.
		/// </summary>
		[Parameter] public string RequiredError { get; set; } = "Required";
		
		
		/// <summary>
		/// The displayed value of the TextField.
		/// </summary>
		[Parameter] public string Text { get; set; }
		
		
		/// <summary>
		/// If true, disables the input field.
		/// </summary>
		[Parameter] public bool Disabled { get; set; }
		
		
		/// <summary>
		/// If no mask is provided, the MaskedInput takes the full input value as viewValue
		/// </summary>
		[Parameter] public IMask Mask { get; set; }

		/// <summary>
		/// If true, the input is shown in an error state.
		/// </summary>
		[Parameter] public bool Error { get; set; }

		/// <summary>
		/// The error text shown when the input is in an error state.
		/// </summary>
		[Parameter] public string ErrorText { get; set; }

		/// <summary>
		/// The bound field, used for validation and the label.
		/// </summary>
		[Parameter] public Expression<Func<TimeSpan?>> For { get; set; }

		/// <summary>
		/// If true, a value must be entered.
		/// </summary>
		[Parameter] public bool Required { get; set; }

		/// <summary>
		/// The validation applied to the value.
		/// </summary>
		[Parameter] public object Validation { get; set; }

		/// <summary>
		/// If true, a button to clear the value is shown.
		/// </summary>
		[Parameter] public bool Clearable { get; set; }
	    
		/// <summary>
		/// The position of the adornment icon. Note: Adornment must not be set to "None".
		/// </summary>
		[Parameter] public Adornment Adornment { get; set; } = Adornment.End;
		
		
		/// <summary>
		/// The icon to use for the adornment.Note: Adornment must not be set to "None".
		/// </summary>
		[Parameter] public string AdornmentIcon { get; set; } = Icons.Material.Filled.AccessTime;
		
		
		/// <summary>
		/// Convert from Value to the bound time representation.
		/// </summary>
		[Parameter] public MudBlazor.Converter<TimeSpan?, string> Converter { get; set; } = new();
	    
		/// <summary>
		/// Gets or sets the culture info.
		/// </summary>
		[Parameter] public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;

		/// <summary>
		/// If true, the picker is shown modally.
		/// </summary>
		[Parameter] public bool Modal { get; set; } = true;
	    
		/// <summary>
		/// If true, the time can be typed into the text field.
		/// </summary>
		[Parameter] public bool Editable { get; set; }
	    
		/// <summary>
		/// The time value of Picker component within a bind-Time attribute.
		/// </summary>
		[Parameter] public TimeSpan? Time { get; set; }
	    
		/// <summary>
		/// The helper text shown below the input.
		/// </summary>
		[Parameter] public string HelperText { get; set; } = null;
	    
		/// <summary>
		/// Display helper text only when the picker is focused.
		/// </summary>
		[Parameter] public bool HelperTextOnFocus { get; set; }
	    
		/// <summary>
		/// If true, the time will be updated after every keystroke. Otherwise, the time will updated after keystroke `enter` or losing focus.
		/// </summary>
		[Parameter] public bool ImmediateText { get; set; }

		/// <summary>
		/// The Label text.
		/// </summary>
		[Parameter] public string Label { get; set; }
	    
		/// <summary>
		/// If true, the picker will use AM/PM with 12 hour clock. If false, it will be 24 hour time.
		/// </summary>
		[Parameter] public bool AmPm { get; set; }
	    
		/// <summary>
		/// The Placeholder text.
		/// </summary>
		[Parameter] public string Placeholder { get; set; }
	    
		/// <summary>
		/// If true, the TextField input becomes readonly.
		/// </summary>
		[Parameter] public bool ReadOnly { get; set; }
	    
		/// <summary>
		/// The time format of the clock face (and the TextField, if Editable). AmPm is 'hh:mm tt'.
		/// </summary>
		[Parameter] public string TimeFormat { get; set; }

		/// <summary>
		/// SetParametersAsync picks one of these from AmPm on every parameter set. A TimeFormat
		/// passed in the same set still wins, because the base call assigns the parameters
		/// afterwards.
		/// </summary>
		private const string Format24Hours = "HH:mm";
		private const string Format12Hours = "hh:mm tt";

		
		/// <summary>
		/// AriaLabel for the adornment button.
		/// </summary>
		[Parameter] public string AdornmentAriaLabel { get; set; } = null;
		
		
		/// <summary>
		/// Custom action content shown in the picker.
		/// </summary>
		[Parameter] public RenderFragment<MudPicker<TimeSpan?>> PickerActions { get; set; }

		
		/// <summary>
		/// The color of the component. It supports the theme colors.
		/// </summary>
		[Parameter] public Color AdornmentColor { get; set; } = Color.Default;
		
		
		/// <summary>
		/// The point of the input which the popover is attached to.
		/// </summary>
		[Parameter] public Origin AnchorOrigin { get; set; } = Origin.BottomLeft;

		
		/// <summary>
		/// Icon size.
		/// </summary>
		[Parameter] public Size IconSize { get; set; } = Size.Medium;

		/// <summary>
		/// How the popover behaves when it would overflow the screen.
		/// </summary>
		[Parameter] public OverflowBehavior OverflowBehavior { get; set; } = OverflowBehavior.FlipOnOpen;

		/// <summary>
		/// How the width of the popover relates to the width of the input.
		/// </summary>
		[Parameter] public DropdownWidth RelativeWidth { get; set; } = DropdownWidth.Ignore;

		
		/// <summary>
		/// If true, the label is always shrunk.
		/// </summary>
		[Parameter] public bool ShrinkLabel { get; set; } = MudGlobal.InputDefaults.ShrinkLabel;
		
		
		/// <summary>
		/// The margin applied to the input, if any.
		/// </summary>
		[Parameter] public Margin Margin { get; set; } = MudGlobal.InputDefaults.Margin;
		
		
		/// <summary>
		/// This sets the origin “tail” of the popup. The tail will point to the same point as the anchorOrigin.
		/// </summary>
		[Parameter] public Origin TransformOrigin { get; set; } = Origin.TopLeft;
		
		
		/// <summary>
		/// Shows an underline below the textfield.
		/// </summary>
		[Parameter] public bool Underline { get; set; } = true;
		
		
		/// <summary>
		/// Timepicker variant: text, outlined, or filled.
		/// </summary>
		[Parameter] public Variant Variant { get; set; } = MudGlobal.InputDefaults.Variant;

		



		//--------------------------------------------------------------------------------------
		// from Mud
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private int? fixDay = null;
		
		
		/// <summary>
		/// Defines minute selection step.
		/// </summary>
		[Parameter] public int MinuteSelectionStep { get; set; } = 1;

		
		/// <summary>
		/// The delay, in milliseconds (ms), between when a keydown event occurs and the timepicker is closed. Useful when you also want to trigger submit.
		/// </summary>
		[Parameter] public int ClosingDelay { get; set; } = 100;

		
		/// <summary>
		/// Number of calendar months to render.
		/// </summary>
		[Parameter] public int DisplayMonths { get; set; } = 1;
		
		
		/// <summary>
		/// Fixes the day, if set.
		/// </summary>
		[Parameter] public int? FixDay
		{
			get => fixDay;
			set => fixDay = value;
		}

		
		/// <summary>
		/// Fixes the month, if set.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private int? fixMonth = null;
		[Parameter] public int? FixMonth
		{
			get => fixMonth;
			set => fixMonth = value;
		}

		
		/// <summary>
		/// Fixes the year, if set.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private int? fixYear = null;
		[Parameter] public int? FixYear
		{
			get => fixYear;
			set => fixYear = value;
		}

		
		/// <summary>
		/// Which parts of the time can be edited.
		/// </summary>
		[Parameter] public TimeEditMode TimeEditMode { get; set; } = TimeEditMode.Normal;
		
		
		/// <summary>
		/// The icon for next.
		/// </summary>
		[Parameter] public string NextIcon { get; set; } = Icons.Material.Filled.ChevronRight;
		
		
		/// <summary>
		/// The icon for previous.
		/// </summary>
		[Parameter] public string PreviousIcon { get; set; } = Icons.Material.Filled.ChevronLeft;
		
		
		/// <summary>
		/// The orientation of the PickerToolBar
		/// </summary>
		[Parameter] public Orientation Orientation { get; set; } = Orientation.Portrait;

		/// <summary>
		/// If true, the toolbar of the picker is shown.
		/// </summary>
		[Parameter] public bool ShowToolbar { get; set; } = true;
		
		
		/// <summary>
		/// Override the classnames of the PickerToolBar.
		/// </summary>
		[Parameter] public string ToolbarClass { get; set; } = null;
		
		
		/// <summary>
		/// End user defined inline style for the component.
		/// </summary>
		[Parameter] public string Style { get; set; } = null;
		
		
		/// <summary>
		/// End user defined custom classes for the component.
		/// </summary>
		[Parameter] public string Class { get; set; } = null;

		/// <summary>
		/// Additional attributes passed on to the picker.
		/// </summary>
		[Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> UserAttributes { get; set; } = new Dictionary<string, object>();

		
		/// <summary>
		/// When true, the user can scrub the timepicker hands to select different hours or minutes.
		/// </summary>
		[Parameter] public bool DragEffect { get; set; } = true;
		
		
		/// <summary>
		/// Select the color for the time picker.
		/// </summary>
		[Parameter] public Color Color { get; set; } = Color.Primary;
		
		
		/// <summary>
		/// On entering the time picker, the mode it will default to.
		/// </summary>
		[Parameter] public OpenTo OpenTo { get; set; } = OpenTo.Minutes;
		
		
	    
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private int? maxMonthColumns = null;
		
		
		/// <summary>
		/// Specify how many columns (12 months) to stretch across on wide enough displays
		/// </summary>
		[Parameter] public int? MaxMonthColumns
		{
			get => maxMonthColumns;
			set => maxMonthColumns = value;
		}
		
		
		/// <summary>
		/// The variant of the picker: inline, dialog or static.
		/// </summary>
		[Parameter] public PickerVariant PickerVariant { get; set; }
		

		/// <summary>
		/// If true, the popover has rounded corners.
		/// </summary>
		[Parameter] public bool Rounded { get; set; }
		
		
		/// <summary>
		/// If set to true, the picker will not have rounded corners Supersedes the Rounded parameter. 
		/// </summary>
		[Parameter] public bool Square { get; set; }
		
		
		/// <summary>
		/// User-defined data for the component.
		/// </summary>
		[Parameter] public object Tag { get; set; }

		
		/// <summary>
		/// Invoked when the popover is closed.
		/// </summary>
		[Parameter] public EventCallback PickerClosed { get; set; }
		
		
		/// <summary>
		/// Invoked when the popover is opened.
		/// </summary>
		[Parameter] public EventCallback PickerOpened { get; set; }
		
		
		/// <summary>
		/// Invoked when the selected time has changed.
		/// </summary>
		[Parameter] public EventCallback<TimeSpan?> TimeChanged { get; set; }
		
		
		/// <summary>
		/// Invoked when the text has changed.
		/// </summary>
		[Parameter] public EventCallback<string> TextChanged { get; set; }


		/// <summary>
		/// Adds custom classes to the day buttons, if specified.
		/// </summary>
		[Parameter] public Func<DateTime, string> AdditionalDateClassesFunc { get; set; }
		
		/// <summary>
		/// Automatically close the picker after selection
		/// </summary>
		[Parameter] public bool AutoClose { get; set; }

		/// <summary>
		/// The day of the week displayed in the first column of the calendar
		/// </summary>
		[Parameter] public DayOfWeek? FirstDayOfWeek { get; set; }

		/// <summary>
		/// The colors offered for selection.
		/// </summary>
		[Parameter] public IEnumerable<MudColor> Palette { get; set; }
		
		
		/// <summary>
		/// The CSS class to apply to the actions
		/// </summary>
		[Parameter] public string ActionsClass { get; set; }
		
		
		/// <summary>
		/// Change the elevation for the picker.
		/// </summary>
		[Parameter] public int? Elevation { get; set; }
		
		
		/// <summary>
		/// For multiple month columns, which month to displace (defaults to the range's first date or Today)
		/// </summary>
		[Parameter] public DateTime? PickerMonth { get; set; }
		
		
		/// <summary>
		/// Shows the week number column to the left side of the calendar
		/// </summary>
		[Parameter] public bool ShowWeekNumbers { get; set; }
		
		
		/// <summary>
		/// The month the calendar starts on.
		/// </summary>
		[Parameter] public DateTime? StartMonth { get; set; }
		
		
		/// <summary>
		/// The data format for title
		/// </summary>
		[Parameter] public string TitleDateFormat { get; set; }




		/// <summary>
		/// Runs after every parameter set. A Style the parent did not pass again still carries the
		/// prefix from the last pass, and the StartsWith check keeps it from gaining the prefix
		/// twice.
		/// </summary>
		protected override void OnParametersSet()
		{
			base.OnParametersSet();
			
			// Example: "color:red" becomes "min-width:80px;color:red", and a null or empty Style
			// becomes "min-width:80px". A Style that already starts with the prefix is left as it
			// is.
			if (Style?.StartsWith("min-width:80px") != true)
				Style = string.IsNullOrEmpty(Style) ? "min-width:80px" : "min-width:80px;" + Style;
		}

		
		/// <summary>
		/// Enable initial defaults for Margin and Variant if not set by the user.
		/// </summary>
		/// <param name="parameters">The landing place for all parameters to the component which will include this component.</param>
		/// <returns>A task that completes when the parameters have been set</returns>
		public override Task SetParametersAsync(ParameterView parameters)
		{
			// These checks read the incoming ParameterView, because at this point the properties
			// still hold the previous set's values.
			var marginWasSet = parameters.TryGetValue<Margin>(nameof(Margin), out _);
			var variantWasSet = parameters.TryGetValue<Variant>(nameof(Variant), out _);
			// When AmPm is absent from this set, the current property is used, so the format
			// follows the last AmPm given. Before any value is given it is false, which gives
			// "HH:mm".
			var amPm = parameters.TryGetValue<bool>(nameof(AmPm), out var amPmValue) ? amPmValue : AmPm;

			// The theme defaults are written before the base call, so an explicit Margin or
			// Variant in the same set overwrites them. They are applied again on each set that
			// omits them, so a theme change shows on the next parameter set.
			if (!marginWasSet)
			{
				Margin = UserUIPreferences.CurrentAppTheme.ElementDense ? Margin.Dense : Margin.Normal;
			}

			if (!variantWasSet)
			{
				Variant = UserUIPreferences.CurrentAppTheme.FormVariant;
			}

			// This always runs, so a TimeFormat from an earlier set is replaced unless the parent
			// passes it again.
			TimeFormat = amPm ? Format12Hours : Format24Hours;
			
			return base.SetParametersAsync(parameters);
		}

		/// <summary>
		/// Wraps the picker in SRichInputField so it gets the shared label, hint and divider
		/// layout. The picker itself goes in as ChildContent.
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
			// BuildTimePicker runs inside the field's render, so its sequence numbers continue
			// from 8. They must stay constant literals for Blazor's diffing.
			builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildTimePicker);
			builder.CloseComponent();
		}

		private void BuildTimePicker(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudTimePicker>(8);
			builder.AddComponentParameter(9, "Time", Time);
			builder.AddComponentParameter(10, "Error", Error);
			builder.AddComponentParameter(11, "ErrorId", ErrorId);
			builder.AddComponentParameter(12, "ErrorText", ErrorText);
			builder.AddComponentParameter(13, "For", For);
			builder.AddComponentParameter(14, "Required", Required);
			builder.AddComponentParameter(15, "RequiredError", RequiredError);
			builder.AddComponentParameter(16, "Validation", Validation);
			builder.AddComponentParameter(17, "Adornment", Adornment);
			builder.AddComponentParameter(18, "AdornmentIcon", AdornmentIcon);
			builder.AddComponentParameter(19, "AmPm", AmPm);
			builder.AddComponentParameter(20, "Clearable", Clearable);
			builder.AddComponentParameter(21, "Culture", Culture);
			builder.AddComponentParameter(22, "Disabled", Disabled);
			builder.AddComponentParameter(23, "Editable", Editable);
			builder.AddComponentParameter(24, "HelperText", HelperText);
			builder.AddComponentParameter(25, "HelperTextOnFocus", HelperTextOnFocus);
			builder.AddComponentParameter(26, "ImmediateText", ImmediateText);
			builder.AddComponentParameter(27, "Label", Label);
			builder.AddComponentParameter(28, "Mask", Mask);
			builder.AddComponentParameter(29, "Modal", Modal);
			builder.AddComponentParameter(30, "PickerVariant", PickerVariant);
			builder.AddComponentParameter(31, "Placeholder", Placeholder);
			builder.AddComponentParameter(32, "ReadOnly", ReadOnly);
			builder.AddComponentParameter(33, "TimeFormat", TimeFormat);
			builder.AddComponentParameter(34, "AdornmentAriaLabel", AdornmentAriaLabel);
			builder.AddComponentParameter(35, "AdornmentColor", AdornmentColor);
			builder.AddComponentParameter(36, "AnchorOrigin", AnchorOrigin);
			builder.AddComponentParameter(37, "IconSize", IconSize);
			builder.AddComponentParameter(38, "Margin", Margin);
			builder.AddComponentParameter(39, "OverflowBehavior", OverflowBehavior);
			builder.AddComponentParameter(40, "RelativeWidth", RelativeWidth);
			builder.AddComponentParameter(41, "ShrinkLabel", ShrinkLabel);
			builder.AddComponentParameter(42, "TransformOrigin", TransformOrigin);
			builder.AddComponentParameter(43, "Underline", Underline);
			builder.AddComponentParameter(44, "Variant", Variant);
			builder.AddComponentParameter(45, "AutoClose", AutoClose);
			builder.AddComponentParameter(46, "ClosingDelay", ClosingDelay);
			builder.AddComponentParameter(47, "MinuteSelectionStep", MinuteSelectionStep);
			builder.AddComponentParameter(48, "OpenTo", OpenTo);
			builder.AddComponentParameter(49, "PickerActions", PickerActions);
			builder.AddComponentParameter(50, "TimeEditMode", TimeEditMode);
			builder.AddComponentParameter(51, "ActionsClass", ActionsClass);
			builder.AddComponentParameter(52, "Color", Color);
			builder.AddComponentParameter(53, "Elevation", Elevation);
			builder.AddComponentParameter(54, "Orientation", Orientation);
			builder.AddComponentParameter(55, "Rounded", Rounded);
			builder.AddComponentParameter(56, "ShowToolbar", ShowToolbar);
			builder.AddComponentParameter(57, "Square", Square);
			builder.AddComponentParameter(58, "ToolbarClass", ToolbarClass);
			// The class always gets this prefix. With a null Class the result is "s-rich-textfield
			// " with a trailing space.
			builder.AddComponentParameter(59, "Class", "s-rich-textfield " + Class);
			builder.AddComponentParameter(60, "Style", Style);
			builder.AddComponentParameter(61, "Tag", Tag);
			builder.AddComponentParameter(62, "UserAttributes", UserAttributes);
			builder.AddComponentParameter(63, "TimeChanged", TimeChanged);
			// The callback is created with this component as its receiver, so this component
			// re-renders after a click.
			builder.AddComponentParameter(64, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
			builder.AddComponentParameter(65, "PickerClosed", PickerClosed);
			builder.AddComponentParameter(66, "PickerOpened", PickerOpened);
			builder.AddComponentParameter(68, "TextChanged", TextChanged);
			// Blazor accepts attributes only directly after a component frame, so the reference
			// capture must come after every parameter.
			builder.AddComponentReferenceCapture(67, reference => mudComponentRef = (MudTimePicker)reference);
			builder.CloseComponent();
		}
	}
}
