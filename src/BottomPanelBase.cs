/*
 * A pop-up panel that names its background before base initialisation and, when shown, fades in
 * from transparent over 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BottomPanelBase : PopPanelBase 
{
    #region private field
    #endregion

    #region viue field

    #endregion

    #region unity method
    #endregion

    #region protected override method
    
    protected override void OnInit(params object[] initParams)
    {
        // The background name is assigned before base.OnInit runs, so the value is in place during
        // base initialisation.
        panelBGName = "BottomToolPanelBG";
        base.OnInit(initParams);
    }

    protected override IEnumerator PopShowAction()
    {
        // Adds a CanvasGroup if the panel has none, so the whole panel's alpha can be tweened.
        CanvasGroup cav = this.GetAndAddComponent<CanvasGroup>();
        cav.alpha = 0;
        yield return cav.DOFade(1f, 0.3f).WaitForCompletion();
        //可以开始对Item进行播放动画
        SendMsg(new MsgBase(24004));
    }
    #endregion

    #region private method
    #endregion

    #region interface methot
    #endregion

    #region property
    #endregion
}
