using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Extensions;

namespace Jalnovik.IxlaLix.Inputs
{
    /// <summary>
    /// Wraps a MudSelect&lt;T&gt; inside an SRichInputField. The labelling parameters from
    /// SRichInputBase go to the field, and the select parameters below are forwarded to the inner
    /// select on every render. When the caller omits Margin, Dense or Variant, they follow the
    /// current app theme. Style always gets a leading minimum width.
    /// </summary>
    public class SRichSelect<T> : SRichInputBase
    {
        /// <summary>
        /// Used as the render key of the inner MudSelect. When it is null, Value is used instead,
        /// so each change of Value gives the inner select a new key. Blazor then disposes that
        /// select and builds a fresh one instead of updating it. Supply a stable Key to keep the
        /// same instance and its internal state across value changes.
        /// </summary>
        [Parameter] public object Key { get; set; }
        
        #region Aping MudSelect

        /// <summary>
        /// Gets or sets the error id of the MudSelectExtended.
        /// </summary>
        [Parameter]
        public string ErrorId { get; set; } = null;

        /// <summary>
        /// Gets or sets the helper id of the MudSelectExtended.
        /// </summary>
        [Parameter]
        public string HelperId { get; set; } = null;

        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        [Parameter]
        public T Value { get; set; }

        /// <summary>
        /// List of selected values when using <see cref="MudSelect{T}.MultiSelection" />
        /// </summary>
        [Parameter]
        public IEnumerable<T> SelectedValues { get; set; }

        /// <summary>
        /// Gets or sets whether the MudSelectExtended is disabled.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        private int? _counter = null;
        /// <summary>
        /// Gets or sets if a character counter is displayed. Setting it to 0 will disable the counter.
        /// </summary>
        [Parameter]
        public int? Counter { get => _counter; set => _counter = value; }
        
        /// <summary>
        /// Gets or sets the maximum length of the MudSelectExtended, if defined.
        /// </summary>
        [Parameter]
        public int MaxLength { get; set; } = 524288;

        /// <summary>
        /// Gets or sets the pattern passed to the input.
        /// </summary>
        [Parameter]
        public string Pattern { get; set; } = null;

        /// <summary>
        /// If true, validation errors are displayed and the Error bool will be set
        /// </summary>
        [Parameter]
        public bool Error { get; set; }

        /// <summary>
        /// Gets or sets the error message of the MudSelectExtended.
        /// </summary>
        [Parameter]
        public string ErrorText { get; set; }

        /// <summary>
        /// Accepts an expression pointing to the MudSelectExtended's value to use through the MudSelectExtended's Form context.
        /// </summary>
        /// <example>
        /// <code>
        ///   &lt;MudSelectExtended For="() => model.Country" /&gt;
        /// </code>
        /// </example>
        [Parameter]
        public Expression<Func<T>> For { get; set; }

        /// <summary>
        /// Gets or sets whether the MudSelectExtended is required.
        /// </summary>
        [Parameter]
        public bool Required { get; set; }

        /// <summary>
        /// Gets or sets the error message if a required MudSelectExtended doesn't have a value.
        /// </summary>
        [Parameter]
        public string RequiredError { get; set; } = "Required";

        /// <summary>
        /// A function to execute.
        /// </summary>
        [Parameter]
        public object Validation { get; set; }

        #endregion
        #region Aping MudBaseInput

        /// <summary>
        /// The Adornment if used, positioned at start or end of input.
        /// </summary>
        [Parameter]
        public Adornment Adornment { get; set; } = Adornment.End;

        /// <summary>
        /// Gets or sets whether the select should focus when rendered.
        /// Works only if Disabled is false.
        /// </summary>
        [Parameter]
        public bool AutoFocus { get; set; }

        /// <summary>
        /// The Icon if Adornment is set.
        /// </summary>
        [Parameter]
        public string AdornmentIcon { get; set; } = null;

        /// <summary>
        /// If Adornment is set to Text or Start, this string is used.
        /// </summary>
        [Parameter]
        public string AdornmentText { get; set; } = null;

        /// <summary>
        /// If true, the input grows with the amount of text entered.
        /// </summary>
        [Parameter]
        public bool AutoGrow { get; set; }

        /// <summary>
        /// Gets or sets whether the MudSelectExtended is clearable.
        /// </summary>
        [Parameter]
        public bool Clearable { get; set; }

        /// <summary>
        /// Gets or sets the comparer to use for value comparison, defaults to EqualityComparer{T}.Default.
        /// </summary>
        [Parameter]
        public IEqualityComparer<T> Comparer { get; set; }

        /// <summary>
        /// Gets or sets a converter for a value binding, this allows other types to be used in the input
        /// where you do not have to create a Func. Converter has two type parameters T and U, T is the format
        /// in the field while U is the type of the binding and the type you want to use in your code.
        /// </summary>
        [Parameter]
        public MudBlazor.Converter<T, string> Converter { get; set; } = new();

        /// <summary>
        /// Gets or sets the culture supplied to any parsing whithin the SelectInput component.
        /// Example: DateTime parsing.
        /// </summary>
        [Parameter]
        public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;

        /// <summary>
        /// The context delimiter used to set the text property based on provided selected Text in SelectMulti Mode
        /// Default: ", "
        /// </summary>
        [Parameter]
        public string Delimiter { get; set; } = ", ";

        /// <summary>
        /// Allows customization of dropdown appearance and behavior.
        /// </summary>
        [Parameter]
        public DropdownSettings DropdownSettings { get; set; } = new DropdownSettings();

        /// <summary>
        /// The format of the date if type is date. (i.e. "dd-MM-yyyy") Default: null
        /// </summary>
        [Parameter]
        public string Format { get; set; } = null;

        /// <summary>
        /// Gets or sets the HelperID text, usually displayed under the input.
        /// </summary>
        [Parameter]
        public string HelperText { get; set; }

        /// <summary>
        /// Only shows HelperText when focused.
        /// </summary>
        [Parameter]
        public bool HelperTextOnFocus { get; set; }

        /// <summary>
        /// If true, the bound value is set after each keystroke/input. If false, the bound value is
        /// updated on change event (similar to html input) which occurs after focusing out of
        /// the textbox. Immediate is not applicable to InputTypes Date, Time, Color.
        /// </summary>
        [Parameter]
        public bool Immediate { get; set; }

        /// <summary>
        /// id used for the input tag of this MudSelectExtended.
        /// </summary>
        [Parameter]
        public string InputId { get; set; }

        /// <summary>
        /// The current input mode for the input.
        /// Default: InputMode .Text
        /// </summary>
        [Parameter]
        public InputMode InputMode { get; set; } = InputMode.text;

        /// <summary>
        /// The input as of HTML defaults to "text", other values for type are "password","date","datetime-local","month","time","week","number","range".
        /// Default: InputType .Text
        /// </summary>
        [Parameter]
        public InputType InputType { get; set; } = InputType.Text;

        /// <summary>
        /// If true, the default action of keydown events is prevented.
        /// </summary>
        [Parameter]
        public bool KeyDownPreventDefault { get; set; }

        /// <summary>
        /// If true, the default action of keyup events is prevented.
        /// </summary>
        [Parameter]
        public bool KeyUpPreventDefault { get; set; }

        /// <summary>
        /// Gets or sets the label of the MudSelectExtended.
        /// </summary>
        [Parameter]
        public string Label { get; set; }

        /// <summary>
        /// The minimum number of lines the input will reserve space for. Default: 1.
        /// </summary>
        [Parameter]
        public int Lines { get; set; } = 1;

        /// <summary>
        /// MultiSelectionTextFunc overrides default behavior of displaying of selected items.
        /// Only applicable in multiselection mode.
        /// </summary>
        [Parameter]
        public Func<List<string>, string> MultiSelectionTextFunc { get; set; } = null;

        /// <summary>
        /// If true, validation only occurs once the value has been changed.
        /// </summary> 
        [Parameter]
        public bool OnlyValidateIfDirty { get; set; }

        /// <summary>
        /// The short hint displayed in the input before the user enters a value.
        /// </summary>
        [Parameter]
        public string Placeholder { get; set; }

        /// <summary>
        /// The interval after which typed quick search text is reset.
        /// </summary>
        [Parameter]
        public TimeSpan QuickSearchInterval { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// If true, the MudSelectExtended is read-only.
        /// </summary>
        [Parameter]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// If true, controls that the selected Value is in a valid range of the MudSelect, triggering a validation error.
        /// </summary>
        [Parameter]
        public bool Strict { get; set; }

        /// <summary>
        /// If true, the textfield fits the width of its content.
        /// </summary>
        [Parameter]
        public bool FitContent { get; set; }

        /// <summary>
        /// If true, the textfield contents span the whole width.
        /// </summary>
        [Parameter]
        public bool FullWidth { get; set; }

        /// <summary>
        /// Can be set to a <see cref="Typo"/> value to change label and input font.
        /// </summary>
        [Parameter]
        public Typo Typo { get; set; }

        /// <summary>
        /// TextUpdateSuppression makes sure that text field always has the same value as the bound Text
        /// property, which it does not if for example an implemented Autocomplete sets a dynamic mask.
        /// In this case, TextUpdateSuppression would stop the browser from updating the text in the text field.
        /// </summary>
        [Parameter]
        public bool TextUpdateSuppression { get; set; } = true;

        /// <summary>
        /// Sets the aria-label of the adornment
        /// </summary>
        [Parameter]
        public string AdornmentAriaLabel { get; set; } = null;

        /// <summary>
        /// The color of the adornment if used. Has no effect if mudTextField is used as part of mudInputControl.
        /// </summary>
        [Parameter]
        public Color AdornmentColor { get; set; } = Color.Default;

        /// <summary>
        /// Custom clear icon
        /// </summary>
        [Parameter]
        public string ClearIcon { get; set; } =
            Icons.Material.Filled.Clear;

        /// <summary>
        /// Custom popover close icon
        /// </summary>
        [Parameter]
        public string CloseIcon { get; set; } =
            Icons.Material.Filled.ArrowDropUp;

        /// <summary>
        /// The size of the Clearable Icon
        /// </summary>
        [Parameter]
        public Size IconSize { get; set; } = Size.Medium;

        /// <summary>
        /// Override the CSS for the input tag.
        /// </summary>
        [Parameter]
        public string InputClass { get; set; } = null;

        /// <summary>
        /// If true, the textfield's label floats on top of the input when not focused and has text or is otherwise adorned.
        /// </summary>
        [Parameter]
        public bool ShrinkLabel { get; set; } = MudGlobal.InputDefaults.ShrinkLabel;

        /// <summary>
        /// The Margin, can be Dense or Normal (default).
        /// </summary>
        [Parameter]
        public Margin Margin { get; set; } = MudGlobal.InputDefaults.Margin;

        /// <summary>
        /// Custom open select menu icon
        /// </summary>
        [Parameter]
        public string OpenIcon { get; set; } =
            Icons.Material.Filled.ArrowDropDown;

        /// <summary>
        /// CSS classes applied to the outer element.
        /// </summary>
        [Parameter]
        public string OuterClass { get; set; } = null;

        /// <summary>
        /// Determines the dropdown width relative to the input element.
        /// </summary>
        [Parameter]
        public DropdownWidth RelativeWidth { get; set; } = DropdownWidth.Relative;

        /// <summary>
        /// If true, the textfield is displayed with an underline.
        /// </summary>
        [Parameter]
        public bool Underline { get; set; } = true;

        /// <summary>
        /// The variant style used for the MudSelectExtended, default is Text.
        /// </summary>
        [Parameter]
        public Variant Variant { get; set; } = MudGlobal.InputDefaults.Variant;

        /// <summary>
        /// Show an overlay dimming the lower layers when the popover opens.
        /// </summary>
        [Parameter]
        public bool Modal { get; set; } = MudGlobal.PopoverDefaults.ModalOverlay;

        /// <summary>
        /// Runs after every parameter pass. Once Style starts with the prefix it is left alone, so
        /// later renders that supply no new Style don't stack the prefix twice.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // Only the exact leading text counts. "color:red" becomes "min-width:80px;color:red",
            // and null or empty becomes "min-width:80px". "min-width: 80px" with a space still
            // gets prefixed. Later inline declarations win, so a caller's own min-width anywhere
            // in Style overrides the 80px.
            if (Style?.StartsWith("min-width:80px") != true)
                Style = string.IsNullOrEmpty(Style) ? "min-width:80px" : "min-width:80px;" + Style;
        }

        /// <summary>
        /// Theme fallbacks depend on whether a parameter was passed, not on its value. A caller
        /// that passes Margin.Normal explicitly keeps it even when the theme is dense.
        /// </summary>
        public override async Task SetParametersAsync(ParameterView parameters)
        {
            var marginWasSet = parameters.TryGetValue("Margin", out Margin _);
            var denseWasSet = parameters.TryGetValue("Dense", out bool _);
            var variantWasSet = parameters.TryGetValue("Variant", out Variant _);

            // This runs before every render, including the first. An omitted Margin, Dense or
            // Variant therefore always follows the current theme, and the Margin and Variant
            // initializers never reach the inner select.
            if (!marginWasSet)
                Margin = UserUIPreferences.CurrentAppTheme.ElementDense ? Margin.Dense : Margin.Normal;

            // Dense reads the same theme flag as Margin, so field spacing and item padding switch
            // together.
            if (!denseWasSet)
                Dense = UserUIPreferences.CurrentAppTheme.ElementDense;
            
            if (!variantWasSet)
                Variant = UserUIPreferences.CurrentAppTheme.FormVariant;
            
            // Must stay after the fallbacks so that supplied parameters overwrite them. Moving it
            // above would let the theme replace values the caller passed explicitly.
            await base.SetParametersAsync(parameters).ConfigureAwait(false);
        }

        #endregion

        /// <summary>
        /// Function to convert the MudSelectExtended's Value to a string for display.
        /// </summary>
        [Parameter]
        public Func<T, string> ToStringFunc
        {
            get => toStringFunc;
            set
            {
                // This is a reference comparison. Re-supplying the same delegate leaves Converter
                // untouched, but a new lambda instance from a parent render counts as a change and
                // rebuilds it.
                if (toStringFunc == value)
                    return;
                toStringFunc = value;
                // Assigning a different function replaces Converter with a new one and discards
                // any Converter set before. A null function falls back to x?.ToString() for the
                // converter. The getter still returns null, and that null is what gets forwarded
                // to the inner select.
                Converter = new() { SetFunc = toStringFunc ?? (x => x?.ToString()) };
            }
        }
        /// <summary>
        /// Returns null for a null value instead of throwing.
        /// </summary>
        private Func<T, string> toStringFunc = (x => x?.ToString());

        /// <summary>
        /// The point of the input the select menu is anchored to.
        /// </summary>
        [Parameter]
        public Origin AnchorOrigin { get; set; } = Origin.BottomLeft;

        /// <summary>
        /// Icon that is being shown when a MudSelectItem is selected to indicate the result.
        /// </summary>
        [Parameter]
        public string CheckedIcon { get; set; } =
            Icons.Material.Filled.CheckBox;

        /// <summary>
        /// Icon that is being shown when a MudSelectItem is not selected to indicate the result.
        /// </summary>
        [Parameter]
        public string UncheckedIcon { get; set; } =
            Icons.Material.Filled.CheckBoxOutlineBlank;

        /// <summary>
        /// Icon that is being shown at the "Select All" checkbox to indicate the result.
        /// Shows if some of the items are selected.
        /// </summary>
        [Parameter]
        public string IndeterminateIcon { get; set; } =
            Icons.Material.Filled.IndeterminateCheckBox;

        /// <summary>
        /// The list-CSS is being applied to the list of selectable options.
        /// </summary>
        [Parameter]
        public string ListClass { get; set; }

        /// <summary>
        /// Max-Height of the displayed select popup in pixels or any other valid css unit
        /// </summary>
        [Parameter]
        public int MaxHeight { get; set; } = 300;

        /// <summary>
        /// The PopoverCSS is being applied to the selectable options popover (MudPopover with css class .mud-popover).
        /// </summary>
        [Parameter]
        public string PopoverClass { get; set; }

        /// <summary>
        /// The "Select All" checkbox text.
        /// </summary>
        [Parameter]
        public string SelectAllText { get; set; } = "Select all";

        /// <summary>
        /// The point on the menu that will be anchored to the anchorOrigin on the parent.
        /// </summary>
        [Parameter]
        public Origin TransformOrigin { get; set; } = Origin.TopLeft;

        /// <summary>
        /// If true, scrolling is locked while the select menu is open.
        /// </summary>
        [Parameter]
        public bool LockScroll { get; set; }

        /// <summary>
        /// If true, multiple values can be selected.
        /// </summary>
        [Parameter]
        public bool MultiSelection { get; set; }

        /// <summary>
        /// If true, displays a "Select All" checkbox for all options above the list box when multi selection.
        /// </summary>
        [Parameter]
        public bool SelectAll { get; set; }

        /// <summary>
        /// Select CSS style.
        /// </summary>
        [Parameter] public string Style { get; set; } = null;

        /// <summary>
        /// Select Class.
        /// </summary>
        [Parameter] public string Class { get; set; } = null;

        /// <summary>
        /// Unmatched attributes passed to the select element.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> UserAttributes { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// If true, compacts the select item vertical padding.
        /// </summary>
        [Parameter]
        public bool Dense { get; set; }

        /// <summary>
        /// The tag that comes with the event callback.
        /// </summary>
        [Parameter]
        public object Tag { get; set; } = null;

        /// <summary>
        /// Fired when the popover is closed.
        /// </summary>
        [Parameter] public EventCallback OnClose { get; set; }

        /// <summary>
        /// Fired when the popover is opened.
        /// </summary>
        [Parameter] public EventCallback OnOpen { get; set; }

        /// <summary>
        /// Fires when the Adornment icon is clicked.
        /// </summary>
        [Parameter] public EventCallback<MouseEventArgs> OnAdornmentClick { get; set; }

        /// <summary>
        /// Gets or sets the event callback for focus lost events
        /// </summary>
        [Parameter] public EventCallback<FocusEventArgs> OnBlur { get; set; }

        /// <summary>
        /// Fired whenever the clear text button is clicked.
        /// </summary>
        [Parameter] public EventCallback<MouseEventArgs> OnClearButtonClick { get; set; }

        /// <summary>
        /// Gets or sets the event callback raised after each keystroke. Use Immediate="true" to change @bind event to oninput.
        /// </summary>
        [Parameter] public EventCallback<ChangeEventArgs> OnInternalInputChanged { get; set; }

        /// <summary>
        /// Gets or sets the event callback for KeyDown events.
        /// </summary>
        [Parameter] public EventCallback<KeyboardEventArgs> OnKeyDown { get; set; }

        /// <summary>
        /// Gets or sets the event callback for KeyUp events.
        /// </summary>
        [Parameter] public EventCallback<KeyboardEventArgs> OnKeyUp { get; set; }

        /// <summary>
        /// Event triggered each time the value change and provides the new selected values.
        /// </summary>
        [Parameter]
        public EventCallback<IEnumerable<T>> SelectedValuesChanged { get; set; }
        
        /// <summary>
        /// Event triggered each time the value change and provides the new selected value.
        /// </summary>
        [Parameter]
        public EventCallback<T> ValueChanged { get; set; }

        /// <summary>
        /// Set by the reference capture after the inner select renders. It is null until the first
        /// render completes. It is re-pointed whenever a key change recreates the inner select.
        /// </summary>
        private MudSelect<T> mudComponentRef;

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames across renders.
        /// Keep them constant and unique within each fragment when adding parameters.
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
            // The inner select is passed as the field's ChildContent, so it renders in whatever
            // slot SRichInputField gives its content.
            builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(select =>
            {
                select.OpenComponent<MudSelect<T>>(8);
                select.AddComponentParameter(9, "SelectedValues", SelectedValues);
                select.AddComponentParameter(10, "Value", Value);
                select.AddComponentParameter(11, "Counter", Counter);
                select.AddComponentParameter(12, "Error", Error);
                select.AddComponentParameter(13, "ErrorId", ErrorId);
                select.AddComponentParameter(14, "ErrorText", ErrorText);
                select.AddComponentParameter(15, "For", For);
                select.AddComponentParameter(16, "HelperId", HelperId);
                select.AddComponentParameter(17, "MaxLength", MaxLength);
                select.AddComponentParameter(18, "Pattern", Pattern);
                select.AddComponentParameter(19, "Required", Required);
                select.AddComponentParameter(20, "RequiredError", RequiredError);
                select.AddComponentParameter(21, "Validation", Validation);
                select.AddComponentParameter(22, "Adornment", Adornment);
                select.AddComponentParameter(23, "AdornmentIcon", AdornmentIcon);
                select.AddComponentParameter(24, "AdornmentText", AdornmentText);
                select.AddComponentParameter(25, "AutoFocus", AutoFocus);
                select.AddComponentParameter(26, "Clearable", Clearable);
                select.AddComponentParameter(27, "Comparer", Comparer);
                select.AddComponentParameter(28, "Culture", Culture);
                select.AddComponentParameter(29, "Delimiter", Delimiter);
                select.AddComponentParameter(30, "Disabled", Disabled);
                select.AddComponentParameter(31, "DropdownSettings", DropdownSettings);
                select.AddComponentParameter(32, "Format", Format);
                select.AddComponentParameter(33, "HelperText", HelperText);
                select.AddComponentParameter(34, "HelperTextOnFocus", HelperTextOnFocus);
                select.AddComponentParameter(35, "Immediate", Immediate);
                select.AddComponentParameter(36, "InputId", InputId);
                select.AddComponentParameter(37, "InputMode", InputMode);
                select.AddComponentParameter(38, "KeyDownPreventDefault", KeyDownPreventDefault);
                select.AddComponentParameter(39, "KeyUpPreventDefault", KeyUpPreventDefault);
                select.AddComponentParameter(40, "Label", Label);
                select.AddComponentParameter(41, "Lines", Lines);
                select.AddComponentParameter(42, "MultiSelectionTextFunc", MultiSelectionTextFunc);
                select.AddComponentParameter(43, "OnlyValidateIfDirty", OnlyValidateIfDirty);
                select.AddComponentParameter(44, "Placeholder", Placeholder);
                select.AddComponentParameter(45, "QuickSearchInterval", QuickSearchInterval);
                select.AddComponentParameter(46, "ReadOnly", ReadOnly);
                select.AddComponentParameter(47, "Strict", Strict);
                select.AddComponentParameter(48, "TextUpdateSuppression", TextUpdateSuppression);

                select.AddComponentParameter(49, "AdornmentAriaLabel", AdornmentAriaLabel);
                select.AddComponentParameter(50, "AdornmentColor", AdornmentColor);
                select.AddComponentParameter(51, "ClearIcon", ClearIcon);
                select.AddComponentParameter(52, "CloseIcon", CloseIcon);
                // These are sent as true regardless of this component's own FitContent and
                // FullWidth parameters.
                select.AddComponentParameter(53, "FitContent", true);
                select.AddComponentParameter(54, "FullWidth", true);
                select.AddComponentParameter(55, "IconSize", IconSize);
                select.AddComponentParameter(56, "InputClass", InputClass);
                select.AddComponentParameter(57, "Margin", Margin);
                select.AddComponentParameter(58, "OpenIcon", OpenIcon);
                select.AddComponentParameter(59, "OuterClass", OuterClass);
                select.AddComponentParameter(60, "RelativeWidth", RelativeWidth);
                select.AddComponentParameter(61, "ShrinkLabel", ShrinkLabel);
                select.AddComponentParameter(62, "Typo", Typo);
                select.AddComponentParameter(63, "Underline", Underline);
                select.AddComponentParameter(64, "Variant", Variant);

                select.AddComponentParameter(65, "LockScroll", LockScroll);
                select.AddComponentParameter(66, "Modal", Modal);
                select.AddComponentParameter(67, "MultiSelection", MultiSelection);
                select.AddComponentParameter(68, "SelectAll", SelectAll);
                select.AddComponentParameter(69, "ToStringFunc", ToStringFunc);

                select.AddComponentParameter(70, "AnchorOrigin", AnchorOrigin);
                select.AddComponentParameter(71, "CheckedIcon", CheckedIcon);
                select.AddComponentParameter(72, "Dense", Dense);
                select.AddComponentParameter(73, "IndeterminateIcon", IndeterminateIcon);
                select.AddComponentParameter(74, "ListClass", ListClass);
                select.AddComponentParameter(75, "MaxHeight", MaxHeight);
                select.AddComponentParameter(76, "PopoverClass", PopoverClass);
                select.AddComponentParameter(77, "SelectAllText", SelectAllText);
                select.AddComponentParameter(78, "TransformOrigin", TransformOrigin);
                select.AddComponentParameter(79, "UncheckedIcon", UncheckedIcon);

                select.AddComponentParameter(80, "Class", Class);
                select.AddComponentParameter(81, "Style", Style);
                select.AddComponentParameter(82, "Tag", Tag);
                select.AddComponentParameter(83, "UserAttributes", UserAttributes);

                // Each callback is forwarded so the caller's handler runs when the inner select
                // raises the event. A callback the caller never assigned stays a no-op.
                select.AddComponentParameter(84, "OnClose", EventCallback.Factory.Create(this, OnClose));
                select.AddComponentParameter(85, "OnOpen", EventCallback.Factory.Create(this, OnOpen));
                select.AddComponentParameter(86, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAdornmentClick));
                select.AddComponentParameter(87, "OnBlur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlur));
                select.AddComponentParameter(88, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClearButtonClick));
                select.AddComponentParameter(89, "OnInternalInputChanged", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInternalInputChanged));
                select.AddComponentParameter(90, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
                select.AddComponentParameter(91, "OnKeyUp", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyUp));
                select.AddComponentParameter(92, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<T>>(this, SelectedValuesChanged));
                // With two-way binding, the parent's updated Value comes back here on the next
                // render. Without a Key, that also changes the inner select's key.
                select.AddComponentParameter(93, "ValueChanged", EventCallback.Factory.Create<T>(this, ValueChanged));

                // Wrapped in a new fragment so the caller's ChildContent, the select items,
                // renders inside the inner MudSelect.
                select.AddComponentParameter(94, "ChildContent", (RenderFragment)(content => content.AddContent(95, ChildContent)));
                // Keys are compared with Equals, so an equal Value keeps the same key and the
                // instance survives. When T is a value type, Value is boxed here.
                select.SetKey(Key ?? Value);
                // Must stay after every AddComponentParameter call for this component. Blazor
                // rejects parameters added after a non-attribute frame.
                select.AddComponentReferenceCapture(96, component => mudComponentRef = (MudSelect<T>)component);
                select.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
