using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Fades this Image, and its CanvasGroup if one exists, to DragAlpha on press or drag start, and
/// back to startAlpha on release and on the click that follows it.
/// </summary>
public class OnDragImageFade : UIBase
{
    [Range(0f, 1f)]
    public float startAlpha;

    [Range(0f, 1f)]
    public float DragAlpha;

    private Image image;

    private CanvasGroup canvasGroup;

	// Use this for initialization
	void Start ()
	{
	    // An Image on this object is required. The CanvasGroup is optional.
	    image = GetComponent<Image>();

	    var color = image.color;
        // Applies startAlpha at once, so the resting alpha does not depend on the Image colour set
        // in the editor.
        color.a = startAlpha;
        image.color = color;

	    canvasGroup = GetComponent<CanvasGroup>();

        if(canvasGroup!=null)
        {
            canvasGroup.alpha = color.a;
        }
	}

    #region External
    //开始拖拽，在被拖动的时候应该做的动作
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        OnDragBeginAction();
    }

    //单击的时候的行为
    public override void OnPointerClick(PointerEventData eventData)
    {
        // Unity sends the click after pointer-up, so a plain tap ends at startAlpha.
        base.OnPointerClick(eventData);

        OnDragEndAction();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        OnDragBeginAction();
    }

    //结束拖拽，在没有被拖动的时候应该做的动作
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        OnDragEndAction();
    }

    //鼠标或者手指松开的时候，在没有被拖动的时候应该做的动作
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        OnDragEndAction();
    }
    #endregion


    //开始拖拽的动作
    void OnDragBeginAction()
    {
        // Earlier fades are not killed. Each call starts new 0.2 second fades toward the same
        // alpha.
        image.DOFade(DragAlpha, 0.2f);

        if(canvasGroup!=null)
        {
            canvasGroup.DOFade(DragAlpha, 0.2f);
        }
    }

    //停止拖拽的动作
    void OnDragEndAction()
    {
        image.DOFade(startAlpha, 0.2f);

        if (canvasGroup != null)
        {
            canvasGroup.DOFade(startAlpha, 0.2f);
        }
    }
}
