using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags a UI tool with the pointer. Each frame of a drag the colliders in dropRayCastMask under
/// the tool's point (child "Point", else the tool) go to the tool's OnHover(Collider2D[]), or once
/// to OnHoverOut when there are none left, and each hit object gets OnHover(tool). Release sends
/// OnDrop the same way and flies the tool back to where the drag began. Disabling it ends the
/// drag without drop or return, so a tool that takes over its own motion keeps it.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public LayerMask dropRayCastMask = Physics2D.DefaultRaycastLayers;

    protected bool isDrag;
    private bool isHover;
    private Vector3 offset;
    private Vector3 startPos;
    private Tweener backTween;

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        // A grab during the fly-back keeps the first start position.
        if (backTween != null)
        {
            backTween.Kill();
        }
        else
        {
            startPos = transform.localPosition;
        }
        backTween = null;
        isDrag = true;
        isHover = false;
        offset = transform.position - PointerToWorld(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDrag)
        {
            transform.position = PointerToWorld(eventData.position) + offset;
        }
    }

    /// <summary>
    /// Ends the drag now, also when called by a tool in the middle of one; a second call, or one
    /// without a drag, does nothing.
    /// </summary>
    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            return;
        }
        isDrag = false;
        Collider2D[] cols = GetHits();
        if (cols.Length > 0)
        {
            Send("OnDrop", cols);
        }
        else if (isHover)
        {
            gameObject.SendMessage("OnHoverOut", SendMessageOptions.DontRequireReceiver);
        }
        isHover = false;
        backTween = transform.DOLocalMove(startPos, 0.3f).OnComplete(() =>
        {
            backTween = null;
        });
    }

    void Update()
    {
        if (!isDrag)
        {
            return;
        }
        Collider2D[] cols = GetHits();
        if (cols.Length > 0)
        {
            isHover = true;
            Send("OnHover", cols);
        }
        else if (isHover)
        {
            isHover = false;
            gameObject.SendMessage("OnHoverOut", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnDisable()
    {
        isDrag = false;
    }

    /// <summary>
    /// The tool hears first; every hit object still hears this frame even if the tool ended the drag.
    /// </summary>
    private void Send(string methodName, Collider2D[] cols)
    {
        gameObject.SendMessage(methodName, cols, SendMessageOptions.DontRequireReceiver);
        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i] != null)
            {
                cols[i].gameObject.SendMessage(methodName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private Collider2D[] GetHits()
    {
        Transform point = transform.Find("Point");
        if (point == null)
        {
            point = transform;
        }
        List<Collider2D> cols = new List<Collider2D>(Physics2D.OverlapPointAll(point.position, dropRayCastMask));
        cols.RemoveAll(c => c.gameObject == gameObject);
        return cols.ToArray();
    }

    private Vector3 PointerToWorld(Vector2 screenPos)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(screenPos);
        pos.z = transform.position.z;
        return pos;
    }
}
