using UnityEngine;

/// <summary>
/// Tells the pop-tips panel which sprite to show; sprite may be null.
/// </summary>
public class ChangePopTipsSripteMsg : MsgBase
{
    public const ushort Msg_ID = 3170;
    public Sprite sprite;

    public ChangePopTipsSripteMsg(Sprite sp)
    {
        msgID = Msg_ID;
        sprite = sp;
    }
}
