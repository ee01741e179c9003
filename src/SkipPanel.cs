/*
 * Holds the skip button. Start hides it at zero scale and wires its click to a button sound plus
 * OpeningControl.SkipCurrAction; ShowSkipBtn pops it into view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 跳过按钮
/// </summary>
public class SkipPanel : PanelBase
{
    public OpeningControl opc;
    UIBehaivour skipBtn;
    void Start()
    {
        skipBtn = GetUIBehaivorByName("SkipBtn");

        skipBtn.AddButtonListener(OnSkipBtnClick);
        skipBtn.transform.localScale = new Vector3(0, 0, 1);
    }
    public void ShowSkipBtn()
    {
        // Overshoots to 1.1 in 0.2 s, then settles at 1 in another 0.2 s; Vector3.one also
        // restores z from 0 to 1.
        skipBtn.transform.DOScale(new Vector3(1.1f, 1.1f, 0), 0.2f).OnComplete(() =>
        {
            skipBtn.transform.DOScale(Vector3.one, 0.2f);
        });
    }

    public void OnSkipBtnClick()
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f));
        opc.SkipCurrAction();
    }
}
