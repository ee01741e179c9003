/*
 * Stops the inherited breathing scale while the object is being dragged, and restarts it when the
 * drag ends by setting isActive and starting ScaleAction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class NotDragDoScaleLoop : BreathingScale, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        UnActive();
    }

    public void OnDrag(PointerEventData eventData)
    {
        UnActive();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isActive = true;
        StartCoroutine(ScaleAction());
    }
}
