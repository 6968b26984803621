/*
 * Renders a labelled font-size picker inside an SRichInputField, made of a slider over the indexes
 * of AppTheme.FontScaleSteps and a reset button. The Value scale from the parent is turned into a
 * step index for the slider. A slider move goes back through StepIndex, which converts the step to
 * a scale, saves it to UserUIPreferences as the system or content font scale according to
 * FontSizeType, and reports it through ValueChanged. Reset follows the same path with a fixed
 * scale of 1.0 and then raises OnReset.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Jalnovik.IxlaLix.Core;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

#nullable disable

namespace Jalnovik.IxlaLix.Inputs
{

    /// <summary>
    /// A specialized UI text sizing control with a step slider and a reset button.
    /// The reset button is disabled while the text size is at 100%; every change is stored in the user preferences.
    /// </summary>
    public class SRichFontControl : SRichInputBase
    {
        /// <summary>
        /// Selects whether the system font scale or the content font scale is affected.
        /// </summary>
        [Parameter]
        public FontSizeType FontSizeType { get; set; } = FontSizeType.System;

        /// <summary>
        /// The current font scale value (1.0 = 100%).
        /// </summary>
        [Parameter]
        public float Value { get; set; } = 1.0f;

        [Parameter]
        public EventCallback<float> ValueChanged { get; set; }

        [Parameter]
        public EventCallback OnReset { get; set; }

        [Parameter]
        public EventCallback OnIncrease { get; set; }

        [Parameter]
        public EventCallback OnDecrease { get; set; }

        [Parameter]
        public bool IsModified { get; set; } = false;
        [Parameter]
        public bool CanIncrease { get; set; }
        [Parameter]
        public bool CanDecrease { get; set; }

        private static int MinStep => 0;
        /// <summary>
        /// Highest slider index: with N entries in FontScaleSteps the slider runs from 0 to N - 1,
        /// one notch per stored scale.
        /// </summary>
        private static int MaxStep => AppTheme.FontScaleSteps.Length - 1;

        private int StepIndex
        {
            get { return AppTheme.GetStepIndex(Value); }
            set
            {
                var scale = AppTheme.GetScaleForStep(value);

                // Any FontSizeType other than System writes the content scale entry.
                if (FontSizeType == FontSizeType.System)
                    UserUIPreferences.SetSystemFontScale(scale);
                else
                    UserUIPreferences.SetContentFontScale(scale);

                // Value itself is not assigned here, so the slider position and the reset button's
                // state follow only once the parent binds the new scale back.
                ValueChanged.InvokeAsync(scale);
            }
        }


        /// <summary>
        /// Builds one label per step so the array lines up with the tick marks. The checks run in
        /// order, so a first step equal to 1.0 would read Tiny. For five steps with 1.0 in the
        /// middle, the labels are Tiny, empty, 100%, empty, Huge.
        /// </summary>
        private static string[] BuildTickLabels()
        {
            return AppTheme.FontScaleSteps.Select(v => 
            {
                // A 0.001 tolerance is used instead of ==, so small float rounding in the stored
                // steps still matches.
                if (Math.Abs(v - AppTheme.FontScaleSteps.First()) < 0.001f) return "Tiny";
                if (Math.Abs(v - 1.0f) < 0.001f) return "100%";
                if (Math.Abs(v - AppTheme.FontScaleSteps.Last()) < 0.001f) return "Huge";
                return string.Empty;
            }).ToArray();
        }

        /// <summary>
        /// Shows the bubble as a percentage rather than the raw index, so a step whose scale is
        /// 1.25 reads 125%.
        /// </summary>
        private static RenderFragment<MudBlazor.SliderContext<int>> FormatValueLabelContent => (context) => builder =>
        {
            var scale = AppTheme.GetScaleForStep(context.Value);
            builder.AddContent(0, $"{Math.Round(scale * 100)}%");
        };

        /// <summary>
        /// Saves 1.0 to the same preference entry that StepIndex writes. ValueChanged is awaited
        /// before OnReset, so the parent's handler for the new value has finished when the reset
        /// handler runs.
        /// </summary>
        public async Task ResetAsync()
        {
            var resetScale = 1.0f;

            if (FontSizeType == FontSizeType.System)
                UserUIPreferences.SetSystemFontScale(resetScale);
            else
                UserUIPreferences.SetContentFontScale(resetScale);

            await ValueChanged.InvokeAsync(resetScale);

            if (OnReset.HasDelegate)
            {
                await OnReset.InvokeAsync();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SRichInputField>(0);
            builder.AddComponentParameter(1, "PrimaryText", PrimaryText);
            builder.AddComponentParameter(2, "SecondaryText", SecondaryText);
            builder.AddComponentParameter(3, "DisableRowBreakpoint", true);
            builder.AddComponentParameter(4, "Row", false);
            builder.AddComponentParameter(5, "ShowDivider", ShowDivider);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(fieldContent =>
            {
                fieldContent.OpenComponent<MudStack>(7);
                fieldContent.AddComponentParameter(8, "Row", true);
                fieldContent.AddComponentParameter(9, "Style", "min-width: 190px; width: 100%;");
                fieldContent.AddComponentParameter(10, "Class", "pb-4 pl-4");
                fieldContent.AddAttribute(11, "ChildContent", (RenderFragment)(stackContent =>
                {
                    stackContent.OpenComponent<MudSlider<int>>(12);
                    stackContent.AddComponentParameter(13, "Min", MinStep);
                    stackContent.AddComponentParameter(14, "Max", MaxStep);
                    stackContent.AddComponentParameter(15, "Step", 1);
                    stackContent.AddComponentParameter(16, "Value", StepIndex);
                    // Slider moves go through the StepIndex setter, which saves and reports the
                    // new scale.
                    stackContent.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<int>(this, v => StepIndex = v));
                    // Immediate makes the slider report values while it is dragged, so each step
                    // passed is saved, not only the one it is released on.
                    stackContent.AddComponentParameter(18, "Immediate", true);
                    stackContent.AddComponentParameter(19, "TickMarks", true);
                    stackContent.AddComponentParameter(20, "TickMarkLabels", BuildTickLabels());
                    stackContent.AddComponentParameter(21, "ValueLabel", true);
                    stackContent.AddComponentParameter(22, "ValueLabelContent", FormatValueLabelContent);
                    stackContent.AddComponentParameter(23, "Size", Size.Small);
                    stackContent.AddComponentParameter(24, "Color", Color.Primary);
                    stackContent.CloseComponent();

                    stackContent.OpenComponent<MudIconButton>(26);
                    stackContent.AddComponentParameter(27, "Size", Size.Small);
                    stackContent.AddComponentParameter(28, "Variant", UserUIPreferences.CurrentAppTheme.ButtonVariant);
                    stackContent.AddComponentParameter(29, "DropShadow", UserUIPreferences.CurrentAppTheme.ButtonDropShadow);
                    stackContent.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetAsync));
                    // The reset button is disabled when the scale is within 0.001 of 1.0, where a
                    // reset would change nothing.
                    stackContent.AddComponentParameter(31, "Disabled", Math.Abs(Value - 1.0f) < 0.001f);
                    stackContent.AddComponentParameter(32, "Icon", Icons.Material.Filled.Refresh);
                    stackContent.CloseComponent();
                }));
                fieldContent.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
