/// <summary>
/// Pairs a paint tool with the paint checker it draws on.
/// </summary>
public enum PaintCheckerCharacterTag
{
    None,
    PaintCheckerCharacterTag_1,
    PaintCheckerCharacterTag_2,
    PaintCheckerCharacterTag_3
}
