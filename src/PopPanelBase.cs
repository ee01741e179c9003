using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A pop-up. initParams: [0] showCallBack, run when PopShowAction ends; [1] closeCallBack (a
/// UnityAction, or a delegate taking the panel), run by OnCloseAction; [2..] the panel's own.
/// BackGroundPanel is the panel itself; nothing reads panelBGName, the name subclasses give theirs.
/// </summary>
public class PopPanelBase : PanelBase
{
    protected string panelBGName;
    protected GameObject BackGroundPanel;
    protected UnityAction showCallBack;
    protected UnityAction closeCallBack;

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        if (initParams.Length > 0)
            showCallBack = initParams[0] as UnityAction;
        if (initParams.Length > 1)
        {
            Delegate cb = initParams[1] as Delegate;
            if (cb is UnityAction)
                closeCallBack = (UnityAction)cb;
            else if (cb != null)
                closeCallBack = () => cb.DynamicInvoke(this);
        }
        BackGroundPanel = gameObject;
    }

    protected override void OnShowed()
    {
        StartCoroutine(PopShowAction());
    }

    protected override void OnClosed()
    {
        StartCoroutine(OnCloseAction());
    }

    protected virtual IEnumerator PopShowAction()
    {
        CanvasGroup canvas = GetAndAddComponent<CanvasGroup>();
        canvas.alpha = 0;
        yield return canvas.DOFade(1, 0.3f).WaitForCompletion();
        if (showCallBack != null)
            showCallBack();
    }

    protected virtual IEnumerator OnCloseAction()
    {
        CanvasGroup canvas = GetAndAddComponent<CanvasGroup>();
        yield return canvas.DOFade(0, 0.3f).WaitForCompletion();
        if (closeCallBack != null)
            closeCallBack();
        Destroy(gameObject);
    }
}
