namespace Jalnovik.IxlaLix.Core.UserPreferences;

/// <summary>
/// The user's UI preferences; a host registers it as a scoped service.
/// </summary>
public class UserUIPreferences
{
    public AppTheme CurrentAppTheme { get; set; } = new();

    public float SystemFontScale { get; private set; } = 1.0f;

    public float ContentFontScale { get; private set; } = 1.0f;

    public void SetSystemFontScale(float scale) => SystemFontScale = scale;

    public void SetContentFontScale(float scale) => ContentFontScale = scale;
}
