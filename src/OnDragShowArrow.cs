/*
 * Sends a show message for the arrow with arrowTag on pointer down or drag start, and a hide
 * message on drag end or pointer up. With once set, the first press or drag start clears canShow,
 * so later presses send no show message, though hide messages are still sent each time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

//当被拖动的时候显示箭头
public class OnDragShowArrow : UIBase
{
    public ArrowCharacterTag arrowTag;

    public bool once;

    private bool canShow = true;

    #region 对外接口
    //开始拖拽，在被拖动的时候应该做的动作
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        if (canShow)
        {
            SendMsg(new ArrowCharacter_ShowMsg(arrowTag));
        }

        if (once)
        {
            canShow = false;
        }
    }

    //鼠标或者手指按下的时候做的动作
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        if (canShow)
        {
            SendMsg(new ArrowCharacter_ShowMsg(arrowTag));
        }

        if (once)
        {
            canShow = false;
        }
    }

    //结束拖拽，在没有被拖动的时候应该做的动作
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        SendMsg(new ArrowCharacter_HideMsg(arrowTag));
    }

    //鼠标或者手指松开的时候，在没有被拖动的时候应该做的动作
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        SendMsg(new ArrowCharacter_HideMsg(arrowTag));
    }

    #endregion
}
