/*
 * Turns pointer input into UnityEvents. Pointer down and pointer up fire the drag-begin and
 * drag-end events, drag fires OnDragEvent, and a click fires OnClick and the OnClick_BackSelf C#
 * event. The BackMono variants also pass this component and the pointer data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class OnClickEvent : MonoBase
{
    public UnityEvent OnClick = new UnityEvent();
    public UnityEvent OnDragBegin = new UnityEvent();
    public BackMonoUnityEvent OnDragBegin_BackMono = new BackMonoUnityEvent();

    public UnityEvent OnDragEnd = new UnityEvent();
    public BackMonoUnityEvent OnDragEnd_BackMono = new BackMonoUnityEvent();

    public BackMonoUnityEvent OnDragEvent = new BackMonoUnityEvent();

    public override void ProcessEvent(MsgBase tmpMsg)
    {

    }

    public event OnClick_BackSelfEvent OnClick_BackSelf;

    public override void OnDrag(PointerEventData eventData)
    {
        if (OnDragEvent != null)
            OnDragEvent.Invoke(this, eventData);
    }

    /// <summary>
    /// Drag-begin fires on pointer down rather than at an actual drag start, so a plain tap fires
    /// begin and end as well as click.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (OnDragBegin != null)
            OnDragBegin.Invoke();
        if (OnDragBegin_BackMono != null)
            OnDragBegin_BackMono.Invoke(this, eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        if (OnDragEnd != null)
            OnDragEnd.Invoke();
        if (OnDragEnd_BackMono != null)
            OnDragEnd_BackMono.Invoke(this, eventData);

    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        if (OnClick != null)
            OnClick.Invoke();

        if (OnClick_BackSelf != null)
        {
            OnClick_BackSelf(this);
        }
    }
}

/// <summary>
/// Non-generic event type whose listeners receive the sending component and the pointer data.
/// </summary>
public class BackMonoUnityEvent : UnityEvent<MonoBehaviour, PointerEventData>
{

}
