/*
 * When dropped over a collider, ends the drag, disables raycasts on the image and, after 0.8
 * seconds, reports this tool's mission point at the first hit collider. Starting a drag or
 * pressing the pointer sends RefreshScreenMsg.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Lv3Tool4 : ToolBase
{
    protected override void OnHover(Collider2D[] col)
    {
        base.OnHover(col);
        GetComponent<UGUIDrag>().OnEndDrag(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        GetComponent<Image>().raycastTarget = false;
        StartCoroutine(LateCallAction(() =>
        {
            SendMsg(new SceneCharacter_AddMissionPointMsg(toolIndex, col[0].transform, 1));
        }, 0.8f));
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        SendMsg(new RefreshScreenMsg());
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        SendMsg(new RefreshScreenMsg());
    }
}
