using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A tap on a world sprite raises onClick. The sprite's collider gates it: while the collider is
/// off, taps are ignored.
/// </summary>
public class SpriteTouch : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        Collider2D col = GetComponent<Collider2D>();
        if (col != null && !col.enabled)
        {
            return;
        }
        onClick.Invoke();
    }
}
