/// <summary>
/// Names which arrow a show / hide message is for.
/// </summary>
public enum ArrowCharacterTag
{
    None,
    ArrowCharacterTag_1,
    ArrowCharacterTag_2,
    ArrowCharacterTag_3,
    ArrowCharacterTag_4,
    ArrowCharacterTag_7,
    ArrowCharacterTag_8,
    ArrowCharacterTag_12
}
