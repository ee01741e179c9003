using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// The same drag for world sprites (with a collider to be pressed on), plus events at the begin and
/// the end of each drag. An end by disabling raises no end event.
/// </summary>
public class SpriteDrag : UGUIDrag
{
    public event UnityAction<SpriteDrag> OnBeginDragAction;
    public event UnityAction<SpriteDrag> OnEndDragAction;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            return;
        }
        base.OnEndDrag(eventData);
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this);
        }
    }
}
