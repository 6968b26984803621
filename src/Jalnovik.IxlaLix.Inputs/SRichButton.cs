#nullable disable

using MudBlazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Jalnovik.IxlaLix.Inputs
{
    /// <summary>
    /// Wraps a MudButton in an SRichInputField so a button sits in the same labelled row layout as
    /// the other inputs. The label texts come from SRichInputBase, and the button itself is
    /// rendered as the field's child content.
    /// </summary>
    public class SRichButton : SRichInputBase
    {
        MudButton mudComponentRef;

        /// <summary>
        /// If true, click events will propagate up through nested buttons.
        /// </summary>
        [Parameter]
        public bool ClickPropagation { get; set; }


        /// <summary>
        /// If true, the button will be disabled.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// The icon shown after the button text.
        /// </summary>
        [Parameter]
        public string EndIcon { get; set; } = null;

        /// <summary>
        /// The icon shown before the button text.
        /// </summary>
        [Parameter]
        public string StartIcon { get; set; } = null;

        /// <summary>
        /// Defines the button HTML type attribute if used like a regular HTML button.
        /// </summary>
        [Parameter]
        public ButtonType ButtonType { get; set; } = ButtonType.Button;

        /// <summary>
        /// If set, renders an anchor tag linking to this address instead of a button tag.
        /// </summary>
        [Parameter]
        public string Href { get; set; } = null;

        /// <summary>
        /// Allow for the creation of different elements. Defaults to Button when no Href is received.
        /// </summary>
        [Parameter]
        public string HtmlTag { get; set; } = "button";

        /// <summary>
        /// See: https://developer.mozilla.org/en/docs/Web/HTML/Attributes/rel
        /// </summary>
        [Parameter]
        public string Rel { get; set; }

        /// <summary>
        /// This attribute is a synonym for the TargetAttribute. It
        /// depends on the environment what it will do, but with an
        /// anchor tag most browsers regard a value _blank as load
        /// in a new tab or window.
        /// </summary>
        [Parameter]
        public string Target { get; set; } = null;

        /// <summary>
        /// The color of the input button. The adornment inside the button will also use this setting as its color.
        /// </summary>
        [Parameter]
        public Color Color { get; set; } = MudGlobal.ButtonDefaults.Color;

        /// <summary>
        /// If true, allocate the remaining space in the parent container to the button.
        /// </summary>
        [Parameter]
        public bool FullWidth { get; set; }

        /// <summary>
        /// If true, the button will have a drop-shadow
        /// </summary>
        [Parameter]
        public bool DropShadow { get; set; } = true;

        /// <summary>
        /// Custom classnames applied to the icon element
        /// </summary>
        [Parameter]
        public string IconClass { get; set; } = null;

        /// <summary>
        /// The color of the component. It supports the theme colors.
        /// </summary>
        [Parameter]
        public Color IconColor { get; set; } = Color.Inherit;

        /// <summary>
        /// The size of the icon.
        /// </summary>
        [Parameter]
        public Size? IconSize { get; set; }

        /// <summary>
        /// If true, the Button will have a ripple effect when clicked.
        /// </summary>
        [Parameter]
        public bool Ripple { get; set; } = true;

        /// <summary>
        /// The size of the button.
        /// </summary>
        [Parameter]
        public Size Size { get; set; } = Size.Medium;

        /// <summary>
        /// A tag object.
        /// </summary>
        [Parameter]
        public object Tag { get; set; }

        /// <summary>
        /// The variant to use.
        /// </summary>
        [Parameter]
        public Variant Variant { get; set; } = MudGlobal.InputDefaults.Variant;

        /// <summary>
        /// Used as the button caption only when ChildContent is null. Any ChildContent takes
        /// precedence and this text is then ignored.
        /// </summary>
        [Parameter]
        public string ButtonText { get; set; }

        /// <summary>
        /// Always ends up with "min-width:80px" in front after OnParametersSet. For example,
        /// "color:red" becomes "min-width:80px;color:red".
        /// </summary>
        [Parameter]
        public string Style { get; set; } = null;

        /// <summary>
        /// Passed to MudButton unchanged, with no prefix classes added.
        /// </summary>
        [Parameter]
        public string Class { get; set; } = null;


        /// <summary>
        /// Unmatched attributes to inject.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> UserAttributes { get; set; } = new Dictionary<string, object>();


        /// <summary>
        /// Normalises parameters after every parameter set. It runs after SetParametersAsync has
        /// restored the defaults, so the Href check below sees the reset HtmlTag.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            // The StartsWith check stops the prefix from piling up when the parent omits Style and
            // this property still holds the already prefixed value from the last pass. A null or
            // empty Style gives just "min-width:80px".
            if (this.Style?.StartsWith("min-width:80px") != true)
                this.Style = String.IsNullOrEmpty(this.Style) ? "min-width:80px" : "min-width:80px;" + this.Style;

            // Clicks are meant to reach MudButton only through the OnClick callback built in
            // BuildButton. A captured "onclick" or "OnClick" attribute would otherwise also be
            // forwarded through UserAttributes, so both spellings are dropped.
            if (this.UserAttributes.ContainsKey("onclick"))
                this.UserAttributes.Remove("onclick");
            if (this.UserAttributes.ContainsKey("OnClick"))
                this.UserAttributes.Remove("OnClick");

            // Any non-blank Href turns the element into an anchor, even if the parent passed an
            // explicit HtmlTag.
            if (!String.IsNullOrWhiteSpace(this.Href))
                this.HtmlTag = "a";

        }

        /// <summary>
        /// Fills the defaults before the base applies the incoming values. Anything the parent
        /// passes then overwrites them, and anything it leaves out is reset on every pass instead
        /// of keeping an older value.
        /// </summary>
        public override async Task SetParametersAsync(ParameterView parameters)
        {
            // TryGetValue here only reports whether the parent supplied the parameter in this set;
            // the value itself is discarded.
            var variantWasSet    = parameters.TryGetValue(nameof(Variant), out Variant _);
            var disableRowBreakpointWasSet = parameters.TryGetValue(nameof(DisableRowBreakpoint), out bool _);

            // Without an explicit Variant, the button follows the current app theme's FormVariant.
            if (!variantWasSet)
                this.Variant = this.UserUIPreferences.CurrentAppTheme.FormVariant;
            // When the parent does not pass DisableRowBreakpoint, this component forces it to
            // true.
            if (!disableRowBreakpointWasSet)
                this.DisableRowBreakpoint = true;
            // Resetting to "button" undoes the "a" set in OnParametersSet, so a later render
            // without Href gets a button tag back.
            if (!parameters.TryGetValue(nameof(HtmlTag), out string _))
                this.HtmlTag = "button";

            // call the base class
            await base.SetParametersAsync(parameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Sequence numbers are fixed per call site, because Blazor's diffing matches frames by
        /// them. Keep each one constant when editing rather than renumbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SRichInputField>(0);
            builder.AddComponentParameter(1, "PrimaryText", this.PrimaryText);
            builder.AddComponentParameter(2, "SecondaryText", this.SecondaryText);
            builder.AddComponentParameter(3, "HintText", this.HintText);
            builder.AddComponentParameter(4, "HintTextColor", this.HintTextColor);
            builder.AddComponentParameter(5, "ShowDivider", this.ShowDivider);
            builder.AddComponentParameter(6, "DisableRowBreakpoint", this.DisableRowBreakpoint);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)this.BuildButton);
            builder.CloseComponent();
        }

        void BuildButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(8);
            builder.AddComponentParameter(9, "ClickPropagation", this.ClickPropagation);
            builder.AddComponentParameter(10, "Disabled", this.Disabled);
            builder.AddComponentParameter(11, "EndIcon", this.EndIcon);
            builder.AddComponentParameter(12, "StartIcon", this.StartIcon);
            builder.AddComponentParameter(13, "ButtonType", this.ButtonType);
            builder.AddComponentParameter(14, "Href", this.Href);
            builder.AddComponentParameter(15, "HtmlTag", this.HtmlTag);
            builder.AddComponentParameter(16, "Rel", this.Rel);
            builder.AddComponentParameter(17, "Target", this.Target);
            builder.AddComponentParameter(18, "Color", this.Color);
            builder.AddComponentParameter(19, "DropShadow", this.DropShadow);
            builder.AddComponentParameter(20, "FullWidth", this.FullWidth);
            builder.AddComponentParameter(21, "IconClass", this.IconClass);
            builder.AddComponentParameter(22, "IconColor", this.IconColor);
            builder.AddComponentParameter(23, "IconSize", this.IconSize);
            builder.AddComponentParameter(24, "Ripple", this.Ripple);
            builder.AddComponentParameter(25, "Size", this.Size);
            builder.AddComponentParameter(26, "Variant", this.Variant);
            builder.AddComponentParameter(27, "Class", this.Class);
            builder.AddComponentParameter(28, "Style", this.Style);
            builder.AddComponentParameter(29, "Tag", this.Tag);
            builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.AddComponentParameter(31, "UserAttributes", this.UserAttributes);
            builder.AddAttribute(32, "ChildContent", (RenderFragment)(content =>
            {
                // ChildContent wins over ButtonText; when ChildContent is null, a null ButtonText
                // renders no text.
                if (this.ChildContent != null)
                    content.AddContent(33, this.ChildContent);
                else
                    content.AddContent(34, this.ButtonText);
            }));
            builder.AddComponentReferenceCapture(35, reference => this.mudComponentRef = (MudButton)reference);
            builder.CloseComponent();
        }

    }
}
