using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;

namespace IxlaLix.WebApi;

/// <summary>
/// Calls into the browser's web APIs.
/// </summary>
[SupportedOSPlatform("browser")]
public static partial class WebApiUtils
{
    /// <summary>
    /// Writes the text to the browser clipboard.
    /// </summary>
    [JSImport("globalThis.navigator.clipboard.writeText")]
    public static partial void WriteClipboardText(string text);
}
