/*
 * Fades dstTarget's CanvasGroup to DragingAlpha on pointer down or drag start, and back to
 * normalAlpha on drag end or pointer up, each over fadeTime seconds. Start adds a CanvasGroup when
 * dstTarget has none, and removes this component when either target is unset. Each new fade kills
 * the running tween first, so only the latest state drives the alpha.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


public class OnDragCanvasFade : CharacterBase
{
    public GameObject srcTarget;

    public GameObject dstTarget;
    
    public float fadeTime;

    [Range(0f,1f)]
    public float normalAlpha;

    [Range(0f, 1f)]
    public float DragingAlpha;

    private CanvasGroup dstCanvas;

    //更改透明度的动作
    private Tweener action;

	// Use this for initialization
	void Start ()
	{
	    if (srcTarget == null || dstTarget == null)
	    {
	        Debug.Log(this.gameObject.name + " the src gameobject or dst gameobject is null!");

	        // Only this component is removed; the GameObject stays.
	        Destroy(this);

	        return;
	    }

	    dstCanvas = dstTarget.GetComponent<CanvasGroup>();
	    if (dstCanvas == null)
	    {
	        dstCanvas = dstTarget.AddComponent<CanvasGroup>();
	    }
	}
	
    #region 对外接口
    //鼠标或者手指按下，在被拖动的时候应该做的动作
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        DargAction();
    }
    
    //开始拖拽，在被拖动的时候应该做的动作
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        DargAction();
    }

    //结束拖拽，在没有被拖动的时候应该做的动作
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        NormalAction();
    }

    //鼠标或者手指松开的时候，在没有被拖动的时候应该做的动作
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        NormalAction();
    }

    #endregion
    

    //非拖拽情况下所做的行为
    void NormalAction()
    {
        // Killing the old tween keeps a press and a release from both driving alpha at once; the
        // new fade starts from wherever the killed one left the alpha.
        if (action != null)
        {
            action.Kill();
        }

        action = dstCanvas.DOFade(normalAlpha, fadeTime);
    }

    //拖拽情况下所做的行为
    void DargAction()
    {
        if (action != null)
        {
            action.Kill();
        }

        action = dstCanvas.DOFade(DragingAlpha, fadeTime);
    }
}
