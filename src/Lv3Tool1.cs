/*
 * Before the base tool action runs, ends the current drag with a synthetic pointer event and stops
 * the image from catching raycasts, so it cannot be dragged again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Lv3Tool1 : ActionToolCharacter
{
    protected override void OnToolActionCall(params object[] objs)
    {
        GetComponent<UGUIDrag>().OnEndDrag(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        GetComponent<Image>().raycastTarget = false;
        base.OnToolActionCall(objs);
    }
}
