/// <summary>
/// Pairs a tool with the trigger characters it acts on; None reaches only targets tagged None.
/// </summary>
public enum TiggerCharacterTag
{
    None,
    TiggerCharacterTag_1,
    TiggerCharacterTag_2,
    TiggerCharacterTag_3,
    TiggerCharacterTag_4,
    TiggerCharacterTag_5,
    TiggerCharacterTag_6,
    TiggerCharacterTag_7,
    TiggerCharacterTag_8,
    TiggerCharacterTag_9,
    TiggerCharacterTag_10,
    TiggerCharacterTag_11,
    TiggerCharacterTag_12
}
