/*
 * A tool that finishes on its first hover: it ends its own drag and stops taking raycasts, so it
 * cannot be dragged again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Lv1Tool3 : ToolBase
{

    protected override void OnHover(Collider2D[] col)
    {
        base.OnHover(col);
        this.GetComponent<UGUIDrag>().OnEndDrag(new PointerEventData(EventSystem.current));
        GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
        
    }
}
