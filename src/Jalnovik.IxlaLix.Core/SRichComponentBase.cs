using Microsoft.AspNetCore.Components;
using Jalnovik.IxlaLix.Core.UserPreferences;

namespace Jalnovik.IxlaLix.Core;

/// <summary>
/// Base of the SRich components: gives them the user's UI preferences.
/// </summary>
public abstract class SRichComponentBase : ComponentBase
{
    /// <summary>
    /// The user's UI preferences, registered by the host.
    /// </summary>
    [Inject]
    public UserUIPreferences UserUIPreferences { get; set; } = default!;
}
