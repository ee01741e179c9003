/*
 * Shakes the object sideways while it is pressed or dragged, and returns it to its resting place
 * on release. PlayAction saves the resting localPosition and sets isAction. Each LateUpdate then
 * adds value to x, with value stepping by rate/100 and turning back once its size passes range.
 * StopAction restores the saved position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class OnDragShock : UIBase
{
    //是否抖动
    public bool isAction;

    //抖动范围
    public float range;

    //抖动速率
    public float rate;

    //内部使用的变量
    private float value;

    private int dir = 1;

    private Vector3 startPos;

    public void Update()
    {
    }

    public void LateUpdate()
    {
        if (isAction)
        {
            // With range 2 and rate 50, value steps 0.5 per frame up to 2.5; the next frame clamps
            // it to 2, flips dir and steps to 1.5.
            if (Mathf.Abs(value) > range)
            {
                value = range * dir;

                dir *= -1;

            }

            value += dir * rate/100;

            // value is added every frame, so it works as a per-frame step, not as a fixed offset.
            transform.localPosition += new Vector3(value, 0, 0);
        }
    }

    #region 对外接口
    //开始拖拽，在被拖动的时候应该做的动作
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        PlayAction();
    }

    //鼠标和手指按下的动作
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        PlayAction();
    }

    //结束拖拽，在没有被拖动的时候应该做的动作
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        StopAction();
    }

    //鼠标或者手指松开的时候，在没有被拖动的时候应该做的动作
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        StopAction();
    }
    #endregion


    /// <summary>
    /// Keeps the resting localPosition, which StopAction puts back; a second call while shaking
    /// keeps the first.
    /// </summary>
    public void PlayAction()
    {
        if (!isAction)
            startPos = transform.localPosition;
        isAction = true;

        value = 0;
    }

    public void StopAction()
    {
        if (isAction)
            transform.localPosition = startPos;
        isAction = false;

        value = 0;
    }
}
