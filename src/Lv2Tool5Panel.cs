/*
 * A popup for choosing a flower. The first drag on the flower fades the flower and three petals
 * away. A bottom frame and a scroll view then slide in, and only after that are the Item1 to Item5
 * buttons wired. Each item sets flowerState from its button name and shows that flower sprite. The
 * tick button sends flowerState to the callback received in OnInit and closes the panel.
 * flowerState is -1 before the take-apart ends, 0 afterwards, and the item number once one is
 * picked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

using UnityEngine.UI;

public class Lv2Tool5Panel : PopPanelBase
{

    UIBehaivour flower;
    UIBehaivour petal1;
    UIBehaivour petal2;
    UIBehaivour petal3;
    UIBehaivour bottomFrame;
    UIBehaivour lv2Tool5ScrollView;
    public Particle2DUGUI ps;
    /// <summary>
    /// Set on the first flower drag and never cleared, so the take-apart animation runs only once.
    /// </summary>
    private bool isAction;

    private UnityAction<int> recvStateCB;
    private int flowerState = -1;

    void Start()
    {
        InitPanel();
    }

    void InitPanel()
    {
        flower = GetUIBehaivorByName("Flower");
        petal1 = GetUIBehaivorByName("Petal1");
        petal2 = GetUIBehaivorByName("Petal2");
        petal3 = GetUIBehaivorByName("Petal3");
        bottomFrame = GetUIBehaivorByName("BottomFrame");
        lv2Tool5ScrollView = GetUIBehaivorByName("Lv2Tool5ScrollView");
        // The tick button is live from the start, so it can report -1 or 0.
        GetUIBehaivorByName("TickBtn").AddButtonListener(OnTickClick);

        flower.GetComponent<OnClickEvent>().OnDragBegin.AddListener(()=> 
        {
            if (!isAction)
            {
                isAction = true;
                StartCoroutine(FlowerMoveOut());
            }
            
        });
    }

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        // Slot 2 holds the UnityAction<int> that Lv2Tool5 passes in.
        recvStateCB = initParams[2] as UnityAction<int>;
    }

    void InitBtn()
    {
        // These are wired only when FlowerMoveOut ends, so no flower can be picked before the
        // panel is cleared.
        GetUIBehaivorByName("Item1").AddButtonListener(OnBtnClick);
        GetUIBehaivorByName("Item2").AddButtonListener(OnBtnClick);
        GetUIBehaivorByName("Item3").AddButtonListener(OnBtnClick);
        GetUIBehaivorByName("Item4").AddButtonListener(OnBtnClick);
        GetUIBehaivorByName("Item5").AddButtonListener(OnBtnClick);
    }

    IEnumerator FlowerMoveOut()
    {
        SendMsg(new PlayAudioMsg("pick", AudioPlayTag.None));
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_3));
        RectTransform rt = flower.GetRectTransform();
        rt.DOAnchorPos(rt.anchoredPosition + new Vector2(30, 90), 1f);
        // The flower drifts up by (30, 90) while fading, and only the 1 s fade is awaited.
        yield return flower.GetComponent<Image>().DOFade(0, 1f).WaitForCompletion();
        SendMsg(new PlayAudioMsg("pick", AudioPlayTag.None));
        rt = petal1.GetRectTransform();
        rt.DOAnchorPos(rt.anchoredPosition + new Vector2(-30, 30), 0.5f);
        petal1.GetComponent<Image>().DOFade(0, 0.5f);
        rt.DOLocalRotate(new Vector3(0, 0, 40), 0.4f);
        SendMsg(new PlayAudioMsg("pick", AudioPlayTag.None));
        rt = petal2.GetRectTransform();
        rt.DOAnchorPos(rt.anchoredPosition + new Vector2(-30, -20), 0.5f);
        petal2.GetComponent<Image>().DOFade(0, 0.5f);
        rt.DOLocalRotate(new Vector3(0, 0, -20), 0.4f);
        SendMsg(new PlayAudioMsg("pick", AudioPlayTag.None));
        rt = petal3.GetRectTransform();
        rt.DOAnchorPos(rt.anchoredPosition + new Vector2(30, 60), 0.5f);
        // This tween is not yielded, so the coroutine moves on at once. The 0.6 s wait below
        // outlasts the 0.5 s petal tweens.
        petal3.GetComponent<Image>().DOFade(0, 0.5f).WaitForCompletion();
        rt.DOLocalRotate(new Vector3(0, 0, 40), 0.4f);
        yield return new WaitForSeconds(0.6f);
        rt = bottomFrame.GetRectTransform();
        // The frame slides to y 75, then the scroll view slides in to x 0. Each slide is awaited.
        yield return rt.DOAnchorPosY(75, 0.5f).WaitForCompletion();
        SendMsg(new PlayAudioMsg("LeftPanelIn",AudioPlayTag.Once));
        rt = lv2Tool5ScrollView.GetRectTransform();
        yield return rt.DOAnchorPosX(0f, 0.5f).WaitForCompletion();
        flowerState = 0;
        // flowerState becomes 0 just before the items go live, so closing now tells the vase to
        // hide its flower.
        InitBtn();
    }


    private void OnBtnClick(MonoBehaviour mono)
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once));
        // Takes the text after the first four characters of the button name, so Item3 gives 3. A
        // name with no number there makes int.Parse throw.
        flowerState = int.Parse(mono.name.Substring(4));
        Sprite sp = PreloadingData.GetPreLoadingData_Sprite("Flower" + flowerState.ToString());
        // Resetting the position to (0, 150) and the colour to white undoes the drift and fade
        // from FlowerMoveOut.
        flower.GetRectTransform().anchoredPosition = new Vector2(0, 150);
        flower.SetImageSprite(sp);
        flower.SetImageColor(Color.white);
        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None));
        ps.Play();
    }

    void OnTickClick()
    {
        if (recvStateCB != null)
        {
            // The callback gets whatever state is current, even if no item was chosen.
            recvStateCB(flowerState);
        }
        Close();
    }

    protected override IEnumerator PopShowAction()
    {
        yield return base.PopShowAction();
        // The arrow hint shown here is hidden again when the flower is first dragged.
        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_3));
        SendMsg(new PlayAudioMsg("9 - A little preparation for tomorrow", AudioPlayTag.Once));
    }

}
