/*
 * When its tool action fires, forces UGUIDrag's end-drag handling with a fresh event. It also
 * turns off raycasts so the tool takes no further pointer input.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Lv5Tool2 : ActionToolCharacter
{
    protected override void OnToolActionCall(params object[] objs)
    {
        base.OnToolActionCall(objs);

        GetComponent<UGUIDrag>().OnEndDrag(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        GetComponent<Image>().raycastTarget = false;
    }
}
