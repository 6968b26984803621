/*
 * Holds static, settable range slider defaults under JsonDefaults, so reassigning one changes it
 * for every reader in the process.
 */
using System.Globalization;
using MudBlazor;

namespace Jalnovik.IxlaLix.Core.UserPreferences;

/// <summary>
/// Defaults of the SRich components, equal to MudBlazor's own.
/// </summary>
public static class SRichMudGlobal
{
    public static class JsonDefaults
    {
        public static class RangeSlider
        {
            public static Color Color { get; set; } = Color.Primary;
            /// <summary>
            /// Invariant culture behaves the same under any user locale.
            /// </summary>
            public static CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;
            public static Size Size { get; set; } = Size.Small;
            public static Variant Variant { get; set; } = Variant.Text;
            public static string? Style { get; set; }
            public static string? Class { get; set; }
        }
    }
}
