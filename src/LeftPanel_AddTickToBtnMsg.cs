using UnityEngine;

/// <summary>
/// Ticks a tool's button on the left tool panel. toolIndex is 1-based; popPos may be null.
/// </summary>
public class LeftPanel_AddTickToBtnMsg : MsgBase
{
    public const ushort Msg_ID = 3171;
    public int toolIndex;
    public Transform popPos;

    public LeftPanel_AddTickToBtnMsg(int toolIndex, Transform popPos)
    {
        msgID = Msg_ID;
        this.toolIndex = toolIndex;
        this.popPos = popPos;
    }
}
