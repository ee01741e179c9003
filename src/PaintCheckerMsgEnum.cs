/// <summary>
/// Paint stroke IDs, received by PaintCheckerCharacter (character family, clear of TiggerCharacter's IDs).
/// </summary>
public enum PaintCheckerMsgEnum : ushort
{
    Drawing = 15201,
    EndDraw,
    ClickDraw,
    ChangeTexture,
    ChangeColor
}
