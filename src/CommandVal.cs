/// <summary>
/// Lv5 tool sequence start / end (UI family). Constants, so `new MsgBase(CommandVal.start)` needs no cast.
/// </summary>
public static class CommandVal
{
    public const ushort start = 3160;
    public const ushort complete = 3161;
}
