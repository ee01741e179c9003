/// <summary>
/// Pairs a tool with the trigger characters it acts on; None reaches only targets tagged None.
/// </summary>
public enum TiggerCharacterTag
{
    None,
    TiggerCharacterTag_1,
    TiggerCharacterTag_2,
    TiggerCharacterTag_5
}
