/// <summary>
/// Scene init / start as heard by the audio player (LvBase sends 18009 then 18010).
/// </summary>
public enum Msg_Common : ushort
{
    Init = 18009,
    Start = 18010
}
