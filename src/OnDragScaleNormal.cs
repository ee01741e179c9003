using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;


//大小变化
public class OnDragScaleNormal : UIBase
{
    /// <summary>
    /// Resting size, read once at Start. Every release tweens back to it.
    /// </summary>
    private Vector2 size;

    private RectTransform rt;

    private Image image;

    // Use this for initialization
	void Start ()
	{
	    rt = GetComponent<RectTransform>();
	    image = GetComponent<Image>();

	    size = GetComponent<RectTransform>().sizeDelta;
	}

    #region 对外接口
    //开始拖拽，在被拖动的时候应该做的动作
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        OnDragBeginAction();
    }

    //鼠标或者手指按下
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


    /// <summary>
    /// SetNativeSize is used only to read the target size. The size before it is then restored so
    /// the 0.3 second tween grows from it. For example, resting 100x100 with a 200x150 sprite tweens
    /// from 100x100 to 200x150.
    /// </summary>
    void OnDragBeginAction()
    {
        var size0 = rt.sizeDelta;

        image.SetNativeSize();

        var size1 = rt.sizeDelta;

        rt.sizeDelta = size0;

        rt.DOSizeDelta(size1, 0.3f);
    }

    void OnDragEndAction()
    {
        rt.DOSizeDelta(size, 0.3f);
    }

}
