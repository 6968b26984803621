namespace Jalnovik.IxlaLix.Core;

/// <summary>
/// Which font scale a font control changes.
/// </summary>
public enum FontSizeType
{
    System,
    Content
}
