using MudBlazor;

namespace Jalnovik.IxlaLix.Core;

/// <summary>
/// The form settings of the current theme and the font scale steps.
/// </summary>
public class AppTheme
{
    /// <summary>
    /// The font scales a user can step through, ascending; 1.0 is 100%.
    /// </summary>
    public static float[] FontScaleSteps { get; } = [0.8f, 0.9f, 1.0f, 1.1f, 1.25f, 1.5f];

    public Variant FormVariant { get; set; } = MudGlobal.InputDefaults.Variant;

    public bool ElementDense { get; set; }

    public Variant ButtonVariant { get; set; } = Variant.Text;

    public bool ButtonDropShadow { get; set; } = true;

    /// <summary>
    /// The index of the step nearest to the scale.
    /// </summary>
    public static int GetStepIndex(float scale)
    {
        var index = 0;
        for (var i = 1; i < FontScaleSteps.Length; i++)
        {
            if (Math.Abs(FontScaleSteps[i] - scale) < Math.Abs(FontScaleSteps[index] - scale))
                index = i;
        }
        return index;
    }

    /// <summary>
    /// The scale of a step, the index clamped to the steps.
    /// </summary>
    public static float GetScaleForStep(int step) => FontScaleSteps[Math.Clamp(step, 0, FontScaleSteps.Length - 1)];
}
