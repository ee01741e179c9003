using UnityEngine.EventSystems;

/// <summary>
/// The touch area of a tip: TipsTouchPanel_ActiveTouchPanelMsg turns it on and
/// TipsTouchPanel_UnactiveTouchPanelMsg off. While on, drags on it go out to the trigger
/// characters as 15123 (begin), 15122 (dragging) and 15124 (end).
/// </summary>
public class TipsTouchPanel : MonoBase
{
    private bool isActive;

    void Start()
    {
        msgIDs = new ushort[] { TipsTouchPanel_ActiveTouchPanelMsg.Msg_ID, TipsTouchPanel_UnactiveTouchPanelMsg.Msg_ID };
        RegistSelf(this, msgIDs);
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        isActive = tmpMsg.msgID == TipsTouchPanel_ActiveTouchPanelMsg.Msg_ID;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        SendTouchMsg(15123);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        SendTouchMsg(15122);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        SendTouchMsg(15124);
    }

    private void SendTouchMsg(ushort msgID)
    {
        if (isActive)
        {
            SendMsg(new MsgBase(msgID));
        }
    }
}
