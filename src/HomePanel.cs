/*
 * Drives the home menu. Start finds the buttons, wires their handlers, shrinks them to zero scale
 * and sets up the mute state. Message 3004 then runs PanelBegin, which pops the buttons in one by
 * one before starting music and the title. Start shows particles and loads the opening scene; Shop
 * and FaceBook open panels; the privacy button opens a URL after a delay; and the music toggle
 * stores and sends the mute state. The sound setting lives in GlobalData under AudioOpen, where 0
 * means muted.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class HomePanel : PanelBase
{
    public string PrvacyPolicyURL;
    public string FaceBookURL;
    public Particle2DUGUI ps;

    private Transform StartBtn;
    private Transform ShopBtn;
    private Transform MusicTog;
    private Transform PrvacyPolicyBtn;
    private Transform FaceBookBtn;
    private Transform title;
    public HomePanel()
    {

    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case 3004:
                StartCoroutine(PanelBegin());
                break;
        }
    }

    private void Start()
    {
        StartBtn = GetUIBehaivorByName("StartBtn").transform;
        ShopBtn = GetUIBehaivorByName("ShopBtn").transform;
        MusicTog = GetUIBehaivorByName("MuiscTog").transform;
        FaceBookBtn = GetUIBehaivorByName("FaceBookBtn").transform;
        PrvacyPolicyBtn = GetUIBehaivorByName("PrvacyPolicyBtn").transform;
        title = GetUIBehaivorByName("TitleIma").transform;
        GetUIBehaivorByName("FaceBookBtn").AddButtonListener(OnFacebookBtnClick);
        GetUIBehaivorByName("MuiscTog").AddToggleListener(OnMuiscTogClick);
        GetUIBehaivorByName("ShopBtn").AddButtonListener(OnShopBtnClick);
        GetUIBehaivorByName("StartBtn").AddButtonListener(OnStartBtnClick);
        GetUIBehaivorByName("PrvacyPolicyBtn").AddButtonListener(PrvacyPolicyOpenURL);

        //sacle
        StartBtn.localScale = new Vector3(0, 0, 1);
        ShopBtn.localScale = new Vector3(0, 0, 1);
        MusicTog.localScale = new Vector3(0, 0, 1);
        FaceBookBtn.localScale = new Vector3(0, 0, 1);
        PrvacyPolicyBtn.localScale = new Vector3(0, 0, 1);
        title.localScale = new Vector3(0, 0, 1);

        msgIDs = new ushort[] { 3004 };
        RegistSelf(this, msgIDs);

        // On first run AudioInit is 0, so sound is switched on and both keys are stored. Later, an
        // AudioOpen of 0 sets the toggle on, because in OnMuiscTogClick a toggle that is on means
        // muted.
        if (GlobalData.GetInt("AudioInit") == 0)
        {
            GlobalData.SetInt("AudioOpen", 1);
            GlobalData.SetInt("AudioInit", 1);
            SendMsg(new SetMuteMsg(false));
        }
        if (GlobalData.GetInt("AudioOpen") == 0)
        {
            GetUIBehaivorByName("MuiscTog").SetToggleIsOn(true);
        }
    }

    /// <summary>
    /// After 0.4 s, starts a BtnShow every 0.2 s without waiting for the previous one. Each BtnShow
    /// takes about 1.2 s, so the pops overlap. The BreathingScale and LoopSnake components are
    /// enabled only when the Start button's animation ends.
    /// </summary>
    IEnumerator PanelBegin()
    {
        yield return new WaitForSeconds(0.4f);

        StartCoroutine(BtnShow(FaceBookBtn, delegate { }));
        yield return new WaitForSeconds(0.2f);

        StartCoroutine(BtnShow(MusicTog, delegate { })); 
        yield return new WaitForSeconds(0.2f);

        StartCoroutine(BtnShow(ShopBtn, delegate { }));
        yield return new WaitForSeconds(0.2f);

        StartCoroutine(BtnShow(PrvacyPolicyBtn, delegate { })); 
        yield return new WaitForSeconds(0.2f);

        StartCoroutine(BtnShow(StartBtn, delegate
        {
            PrvacyPolicyBtn.GetComponent<BreathingScale>().enabled = true;
            StartBtn.GetComponent<LoopSnake>().enabled = true;
            StartBtn.GetComponent<BreathingScale>().enabled = true;
        }));
        yield return new WaitForSeconds(0.2f);

        SendMsg(new PlayAudioMsg("1 - Hollywood Contract Love", AudioPlayTag.Once, false, 1f, null));

        StartCoroutine(BtnShow(title, delegate { }));
    }

    /// <summary>
    /// Bounces the scale through 1.2, 0.8, 1.15, 0.85 and 1.05 to 1 over 0.9 s, waits another 0.3
    /// s, then invokes the callback if one was given.
    /// </summary>
    IEnumerator BtnShow(Transform btn,UnityAction onCompleteCallback = null)
    {
        SendMsg(new PlayAudioMsg("Pop", AudioPlayTag.None, false, 1f, null));
        yield return btn.DOScale(new Vector3(1.2f, 1.2f), 0.2f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(0.8f, 0.8f), 0.2f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(1.15f, 1.15f), 0.15f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(0.85f, 0.85f), 0.15f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(1.05f, 1.05f), 0.1f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(1f, 1f), 0.1f).WaitForCompletion();
        yield return new WaitForSeconds(0.3f);

        if(onCompleteCallback != null)onCompleteCallback();
    }

    private void PrvacyPolicyOpenURL()
    {
        StartCoroutine(LateOpenURL(PrvacyPolicyURL));
    }

    /// <summary>
    /// The 0.4 s wait lets the click sound start before the URL is opened.
    /// </summary>
    private IEnumerator LateOpenURL(string url)
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        yield return new WaitForSeconds(0.4f);
        Application.OpenURL(url);
    }

    public void OnStartBtnClick(MonoBehaviour src)
    {
        // Disabling raycasts on the button, and then on its children, stops a second tap from
        // starting another load.
        GetUIBehaivorByName("StartBtn").SetImageRaycastTarget(false);
        StartCoroutine(StartBtnAction());
    }

    IEnumerator StartBtnAction()
    {
        SendMsg(new PlayAudioMsg("shine", AudioPlayTag.Once, false, 1f, null));
        StartBtn.GetComponent<UIBehaivour>().SetChildImageRaycstTarget(false);
        ps.Play();
        yield return new WaitForSeconds(1f);
        LoadScene.LoadSceneStart("OpeningScene", "LoadingPanel");
        ps.Stop(false);
    }

    void OnFacebookBtnClick(MonoBehaviour src)
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        PanelBase.OpenPanel<RatePanel>("RateUsPanel_Why", PanelLayer.Tips);
    }

    void OnMuiscTogClick(bool b,MonoBehaviour src)
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        // b is true when the toggle is on, which stores AudioOpen 0 and mutes.
        if (b)
        {
            GlobalData.SetInt("AudioOpen", 0);
            SendMsg(new SetMuteMsg(true));
        }
        else
        {
            GlobalData.SetInt("AudioOpen", 1);
            SendMsg(new SetMuteMsg(false));
        }
    }

    void OnShopBtnClick(MonoBehaviour src)
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        PanelBase.OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips);
    }
}
