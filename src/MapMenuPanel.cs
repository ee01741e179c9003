/*
 * Drives the map's corner menu: the rate and home buttons play a click sound and open the rating
 * panel or load the home scene, while the menu button toggles a secondary button group. The toggle
 * lives in menuAction, which starts as ShowSecoundMenu; each show or hide coroutine clears it for
 * the 0.3 s slide, so clicks during the motion do nothing, then sets it to the opposite action.
 * InitPanelBtn runs from Start and fills every button field the handlers use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class MapMenuPanel : PanelBase {

	UIBehaivour rateBtn;
	UIBehaivour homeBtn;
	UIBehaivour menuBtn;
    UnityAction menuAction;
    UIBehaivour secondMenuBtns;

	void Start () {
        InitPanelBtn();
	}

    private void InitPanelBtn()
    {
        rateBtn = GetUIBehaivorByName("RateBtn");
        homeBtn = GetUIBehaivorByName("HomeBtn");
        menuBtn = GetUIBehaivorByName("MenuBtn");
        secondMenuBtns = GetUIBehaivorByName("Btns");

        rateBtn.AddButtonListener(OnRateBtnClick);
        homeBtn.AddButtonListener(OnHomeBtnClick);
        menuBtn.AddButtonListener(OnMenuBtnClick);
        menuAction = ShowSecoundMenu;
    }

  

    private void OnRateBtnClick()
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None));
        PanelBase.OpenPanel<RatePanel>("RateUsPanel_Why", PanelLayer.Tips);
    }

    private void OnHomeBtnClick()
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None));
        LoadScene.LoadSceneStart("HomeScene", "LoadingPanel");
    }

	private void OnMenuBtnClick()
    {
        if (menuAction != null) menuAction();
    }

    private void ShowSecoundMenu()
    {
        StartCoroutine(ShowSecoundMenuAction());
    }

    IEnumerator ShowSecoundMenuAction()
    {
        menuAction = null;
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None));
        // Local Y 0 is the shown position; the hide coroutine moves the group back to 300.
        yield return secondMenuBtns.GetRectTransform().DOLocalMoveY(0f, 0.3f).WaitForCompletion();
        menuAction = HideSecooundMenu;
    }

    private void HideSecooundMenu()
    {
        StartCoroutine(HideSecoundMenuAction());
    }

    IEnumerator HideSecoundMenuAction()
    {
        menuAction = null;
        SendMsg(new PlayAudioMsg("Closebtn", AudioPlayTag.None));
        yield return secondMenuBtns.GetRectTransform().DOLocalMoveY(300f, 0.3f).WaitForCompletion();
        menuAction = ShowSecoundMenu;
    }
}
