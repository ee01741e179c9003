/*
 * Runs the makeup-choice popup. Five main toggles pick a category, and each category has its own
 * button list that slides in and out of one scroll view. Picking a button sets that category's
 * sprite on its tool image, plays a particle burst and marks the category done. Closing sends all
 * five tool sprites in one ToolActionMsg(2). panelState_Mian is the shared current category index
 * read by the toggle, the button handler and the show/hide coroutines.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Lv3Tool2Panel : PopPanelBase
{
    public GameObject ps;

    private UnityEngine.Events.UnityAction onCompelte;

    /// <summary>
    /// Index 0 to 4 of the category currently shown. It indexes toolUI, btnContents, mainBtn and
    /// completeCount.
    /// </summary>
    private int panelState_Mian;
    private List<UIBehaivour> mainBtn;
    private List<UIBehaivour> btnContents;
    private UIBehaivour scrollRect;
    private UIBehaivour[] toolUI;
    private UIBehaivour closeBtn;

    private int curType;

    [SerializeField]
    public RectTransform Character;
    [SerializeField]
    public RectTransform Frame;
    bool[] completeCount;

    /// <summary>
    /// Button indices that trigger the two praise voice lines. Each is cleared to -1 once its line
    /// has played.
    /// </summary>
    int audio_1;
    int audio_2;

    void Start()
    {
        InitBtns();
        SendMsg(new PlayAudioMsg("3 - I need to look my best today!"));
        audio_1 = Random.Range(0, 5);
        audio_2 = Random.Range(0, 5);
        // The two indices must differ: if both rolled 3, audio_2 becomes 4, and a roll of 4 wraps
        // to 0.
        if (audio_1 == audio_2)
        {
            audio_2 = (audio_2 + 1) % 5;
        }
    }

    /// <summary>
    /// Looks up UI pieces by fixed names. The five main toggles and the five content lists are
    /// matched to categories by their 1-based name suffix.
    /// </summary>
    void InitBtns()
    {
        mainBtn = new List<UIBehaivour>();
        for (int i = 0; i < 5; i++)
        {
            mainBtn.Add(GetUIBehaivorByName("MainBtn_" + (i + 1)));
            mainBtn[i].AddToggleListener(MainToggleCallBack);
        }

        btnContents = new List<UIBehaivour>();

        for (int i = 0; i < 5; i++)
        {
            btnContents.Add(GetUIBehaivorByName("BtnContent_" + (i + 1)));
            btnContents[i].AddChildButtonCallBack(BtnContentsChildBtnCall);
            btnContents[i].SetChildImageRaycstTarget(false);
        }

        scrollRect = GetUIBehaivorByName("ScrollView");
        toolUI = new UIBehaivour[5];

        toolUI[0] = GetUIBehaivorByName("Brow_tool");
        toolUI[1] = GetUIBehaivorByName("EyesShadow_tool");
        toolUI[2] = GetUIBehaivorByName("Liner_tool");
        toolUI[3] = GetUIBehaivorByName("Blusher_tool");
        toolUI[4] = GetUIBehaivorByName("Mouse_tool");

        closeBtn = GetUIBehaivorByName("Lv3Tool2CloseBtn");
        closeBtn.AddButtonListener(OnCloseBtnClick);

        completeCount = new bool[5];
    }

    private void OnCloseBtnClick()
    {
        Close();
    }

    private void MainToggleCallBack(bool b, MonoBehaviour mono)
    {
        if (!b) return;

        // Drops the eight characters of "MainBtn_", so MainBtn_3 gives index 2. Untoggle events
        // and reselecting the current category do nothing.
        string str = mono.name.Substring(8);
        int index = int.Parse(str) - 1;
        if (index != panelState_Mian)
        {
            StartCoroutine(OnMainToggleAction(index));
        }
    }

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        // The third init parameter is taken as the completion action. Any other type leaves
        // onCompelte null.
        onCompelte = initParams[2] as UnityEngine.Events.UnityAction;
    }

    /// <summary>
    /// 每个类型的 按钮被点击,要做的动作
    /// </summary>
    /// <param name="item"></param>
    private void BtnContentsChildBtnCall(MonoBehaviour item)
    {
        // The part of the name after its first four characters must parse as an integer. That
        // number picks the sprite variant and is matched against the voice indices.
        string str = item.name.Substring(4);

        int index = int.Parse(str);

        if (audio_1 == index)
        {
            SendMsg(new PlayAudioMsg("4 - I like this!"));
            audio_1 = -1;
        }
        else if (audio_2 == index)
        {
            SendMsg(new PlayAudioMsg("5 - Gorgeous"));
            audio_2 = -1;
        }

        // For example, category 1 with button 3 loads the preloaded sprite "eyeshadow3".
        string spriteName = GetFrontName(panelState_Mian) + index;

        Sprite sp = PreloadingData.GetPreLoadingData_Sprite(spriteName);

        toolUI[panelState_Mian].SetImageSprite(sp);

        toolUI[panelState_Mian].GetComponent<Image>().DOFade(1, 0.4f);

        // The star pulses only the first time a category is completed.
        if (!completeCount[panelState_Mian])
        {
            Transform st = mainBtn[panelState_Mian].transform.Find("Star");
            st.transform.DOScale(Vector3.one * 1f, 0.3f).OnComplete(() =>
            {
                st.transform.DOScale(Vector3.one * 0.5f, 0.5f);
            });
        }

        completeCount[panelState_Mian] = true;
        bool isIncomplete = false;
        for (int i = 0; i < completeCount.Length; i++)
        {
            if (!completeCount[i])
            {
                isIncomplete = true;
                break;
            }
        }

        // The close button moves to y -30 only when every category has a sprite.
        if (!isIncomplete)
        {
            closeBtn.GetRectTransform().DOAnchorPosY(-30, 0.5f);
        }

        // The particle copy is parented to the tool image, scaled to 0.3 and destroyed after five
        // seconds.
        GameObject ob = GameObject.Instantiate(ps, toolUI[panelState_Mian].transform);
        ob.SetActive(true);
        ob.transform.localPosition = Vector3.zero;
        ob.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None));
        ob.GetComponent<ParticleSystem>().Play();
        Destroy(ob, 5);
    }

    private string GetFrontName(int panelState)
    {
        string pFront = string.Empty;
        switch (panelState)
        {
            case 0:
                pFront = "brow";
                break;
            case 1:
                pFront = "eyeshadow";
                break;
            case 2:
                pFront = "liner";
                break;
            case 3:
                pFront = "blusher";
                break;
            case 4:
                pFront = "lip";
                break;
        }

        return pFront;
    }

    /// <summary>
    /// Plays the opening in sequence: the backdrop fades to 0.6, the character and then the frame
    /// slide to x 0, and the current category's list is shown before showCallBack runs.
    /// </summary>
    protected override IEnumerator PopShowAction()
    {
        yield return GetComponent<Image>().DOFade(0.6f, 0.5f).WaitForCompletion();
        yield return Character.DOAnchorPosX(0, 0.5f).WaitForCompletion();
        SendMsg(new PlayAudioMsg("Pop"));
        yield return Frame.DOAnchorPosX(0, 0.5f).WaitForCompletion();
        yield return ShowTopBtns(panelState_Mian);
        if (showCallBack != null) showCallBack();
    }

    private Tweener tw_Show;
    private Tweener tw_Close;

    private IEnumerator ShowTopBtns(int panelState)
    {
        // Waits until InitBtns has filled btnContents and any earlier show tween has ended, so two
        // lists never slide in at once.
        while (btnContents == null || tw_Show != null)
            yield return new WaitForSeconds(0.1f);
        SendMsg(new PlayAudioMsg("LeftPanelIn"));
        btnContents[panelState].GetRectTransform().anchoredPosition = new Vector2(0, 0);
        // The list is reset to the origin and its Item child starts 1500 to the right, then slides
        // to x 0. Buttons become clickable and the scroll view switches content only after the
        // slide ends.
        btnContents[panelState].transform.Find("Item").GetComponent<RectTransform>().anchoredPosition = new Vector2(1500, 0);
        tw_Show = btnContents[panelState].transform.Find("Item").GetComponent<RectTransform>().DOAnchorPosX(0, 0.3f);

        yield return tw_Show.WaitForCompletion();

        tw_Show = null;

        btnContents[panelState].SetChildImageRaycstTarget(true);
        scrollRect.ChangeContent(btnContents[panelState].GetRectTransform());
    }

    private IEnumerator HideTopBtns(int panelState)
    {
        while (btnContents == null || tw_Close != null)
            yield return new WaitForSeconds(0.1f);

        // Slides the old list down to y -150 and makes its buttons unclickable once it is hidden.
        tw_Close = btnContents[panelState].GetRectTransform().DOAnchorPosY(-150, 0.3f);

        yield return tw_Close.WaitForCompletion();
        tw_Close = null;
        btnContents[panelState].SetChildImageRaycstTarget(false);
    }

    private IEnumerator OnMainToggleAction(int index)
    {
        int last = panelState_Mian;
        // The index is updated before the hide, so a toggle made during the swap is compared
        // against the new category.
        panelState_Mian = index;
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None));
        yield return HideTopBtns(last);
        yield return ShowTopBtns(index);
    }

    protected override IEnumerator OnCloseAction()
    {
        SendMsg(new PlayAudioMsg("Closebtn", AudioPlayTag.None));
        yield return BackGroundPanel.GetComponent<RectTransform>().DOAnchorPosX(1000, 0.5f).WaitForCompletion();
        yield return GetComponent<Image>().DOFade(0, 0.2f).WaitForCompletion();
        // All five tool images are sent, even for categories that were never chosen.
        SendMsg(new ToolActionMsg(2, toolUI[0].GetSpriteFormImage(), toolUI[1].GetSpriteFormImage(), toolUI[2].GetSpriteFormImage(), toolUI[3].GetSpriteFormImage(), toolUI[4].GetSpriteFormImage()));

        bool isIncomplete = false;
        for (int i = 0; i < completeCount.Length; i++)
        {
            if (!completeCount[i])
            {
                isIncomplete = true;
                break;
            }
        }

        // The completion action runs only when all five categories are done. closeCallBack runs
        // either way, and then the panel destroys itself.
        if (!isIncomplete && onCompelte != null)
        {
            onCompelte();
        }

        if (closeCallBack != null) closeCallBack();
        Destroy(gameObject);
    }
}
