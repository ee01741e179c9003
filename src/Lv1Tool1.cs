/*
 * A comb tool. Ending its drag sends message 3155 and stops the combing sound. When its tool
 * action fires, it forces its own drag to end, disables raycasts on its Image and stops the sound
 * as well.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Lv1Tool1 : ActionToolCharacter
{

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
		SendMsg(new MsgBase(3155));
        SendMsg(new StopAudioMsg("combing"));
    }
    protected override void OnHoverSomething(Collider2D col)
    {
        base.OnHoverSomething(col);
    }

    protected override void OnToolActionCall(params object[] objs)
    {
        // Ends the drag through UGUIDrag and then blocks raycasts, so the comb drops and cannot be
        // picked up again.
        this.GetComponent<UGUIDrag>().OnEndDrag(new PointerEventData(EventSystem.current));
        GetComponent<UnityEngine.UI.Image>().raycastTarget = false;

        SendMsg(new StopAudioMsg("combing"));
    }
}
