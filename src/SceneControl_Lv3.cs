/*
 * Runs the level script as one coroutine. LvStart loads the dialogue lines, waits on the preface
 * panel and an optional scene lock, brings the character in and hands control to the base level
 * loop. It then waits until OnAllComplete invokes allComplete before running EndAction.
 * OnToolComplete adds voice lines for tools 4 and 5 on top of the base handling. EndAction plays
 * the closing scene of background fades, animator states and a scripted TalkPanel dialogue, then
 * opens the reward panel, records the level and loads the map scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Lv3
/// </summary>
public class SceneControl_Lv3 : LvBase
{
    public Transform endRoot;
    public Animator staff;
    public Animator megan;
    public Animator leslie;

    public SpriteRenderer BG1;
    public SpriteRenderer BG2;
    public SpriteRenderer BG3;
    public SpriteRenderer BG4;

    /// <summary>
    /// Filled asynchronously by the XML reader started in LvStart; EndAction reads it much later.
    /// </summary>
    LinesReader lines;

    //角色进入后开始
    public Transform characterTrans;

    public ParticleSystem ps;

    //入场锁
    public GameObject scenelock;

    /// <summary>
    /// LvStart attaches a handler here to release its final wait; OnAllComplete invokes it.
    /// </summary>
    UnityEngine.Events.UnityAction allComplete;

    protected override IEnumerator LvStart()
    {
        //读取对话xml
        StartCoroutine(XMLReadHelper.ReadLinesOfXml("CharacterLines_XML", reader =>
        {
            lines = reader;
        }));
        bool goOn = false;
        //开启任务面板
        PanelBase.OpenPanel<PrefacePanel>("PrefacePanel", PanelLayer.Tips, 0, new UnityEngine.Events.UnityAction(() =>
        {

        }), new UnityEngine.Events.UnityAction(() =>
        {
            goOn = true;
        }));

        // Polled every 0.1 s until the panel's second callback sets goOn.
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }


        if (scenelock != null)
        {
            scenelock.SetActive(true);

            // Unity's == null is true once the lock object is destroyed, so this loop waits for
            // that destruction.
            while (scenelock != null)
            {
                yield return new WaitForSeconds(0.1f);
            }

        }

        //出场
        SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.Once, false, callBack: null));
        yield return characterTrans.DOLocalMoveX(0.7f, 0.8f).WaitForCompletion();

        SendMsg(new PlayAudioMsg("1 - I'm so nervous", AudioPlayTag.Once, false, callBack: null));

        //记录可操作工具
        SendMsg(new MsgBase(3135));


        yield return new WaitForSeconds(2f);


        // The rest of LvStart runs only after the base level sequence finishes.
        yield return base.LvStart();
        // Attached after base.LvStart returns, and goOn is reset so the earlier preface flag can't
        // end this wait.
        allComplete += () =>
        {
            goOn = true;
        };
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return  EndAction();




    }

    protected override void OnToolComplete(int toolIndex)
    {
        base.OnToolComplete(toolIndex);
        // Other tool indices get only the base handling.
        if (toolIndex == 4)
        {
            SendMsg(new PlayAudioMsg("7 - Wow", AudioPlayTag.Once, false, callBack: null));

        }
    else if (toolIndex == 5)
        { 

            SendMsg(new PlayAudioMsg("8 - That's what I'm talking about", AudioPlayTag.Once, false, callBack: null));
        }
    }

    protected override void OnAllComplete()
    {
        base.OnAllComplete();
        // Does nothing when no handler has been attached yet.
        if (allComplete != null)
            allComplete();
    }

    protected IEnumerator EndAction()
    {
        SendMsg(new MsgBase(3155));
        staff.gameObject.SetActive(true);
        megan.gameObject.SetActive(true);
        leslie.gameObject.SetActive(true);

      

        //预加载头像still1
        int pVal = 1;

        Sprite g2sp = PreloadingData.GetPreLoadingData_Sprite("g2");
        Sprite lsp = PreloadingData.GetPreLoadingData_Sprite("Leslie1");
        Sprite mNameSp = PreloadingData.GetPreLoadingData_Sprite("Megan_Name");
        Sprite lNameSp = PreloadingData.GetPreLoadingData_Sprite("Leslie_Name");
        yield return new WaitForSeconds(2f);
       // 9 - Come on Megan, you can do this!
        SendMsg(new PlayAudioMsg("9 - Come on Megan, you can do this!", AudioPlayTag.Once, false, callBack: null));
        yield return new WaitForSeconds(2f);
        SendMsg(new MsgBase(3136));
        characterTrans.DOMoveX(7f, 1.2f);

        yield return new WaitForSeconds(1.5f);

        //背景
        BG1.DOFade(1f, 0.7f);
        BG2.DOFade(1f, 0.7f);
        BG3.DOFade(1f, 0.7f);
        yield return new WaitForSeconds(0.7f);

        SendMsg(new PlayAudioMsg("crowd", AudioPlayTag.Once, false, volume:2));

        staff.SetInteger("State", 1);
        yield return WaitPlayOrSkip(staff, 0);

        yield return new WaitForSeconds(0.2f);

        endRoot.DOLocalMoveX(-6.35f, 1.5f);
        yield return new WaitForSeconds(3f);

        yield return BG4.DOFade(1f, 0.8f).WaitForCompletion();
        megan.transform.DOLocalMoveX(2.5f, 0.8f);
        leslie.transform.DOLocalMoveX(2.5f, 0.8f);

        yield return new WaitForSeconds(0.8f);


        // Defaults to 1 s and becomes the clip length whenever audiocb reports a clip. It is read
        // when each WaitPlayOrSkip call is made, so each wait uses the latest length reported by
        // then.
        float time = 1;
        AudioCallBack audiocb = new AudioCallBack();
        audiocb.backAudioIndex += (index, clip) =>
        {
            time = clip.length;
        };

        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(15, callBack: audiocb), g2sp, mNameSp));

        megan.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(time);


        // The BL layer weight is 1 for the current speaker and 0 otherwise, so only the speaking
        // animator plays that layer.
        megan.SetLayerWeight(megan.GetLayerIndex("BL"), 0);
        leslie.SetLayerWeight(leslie.GetLayerIndex("BL"), 1);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(16, callBack: audiocb), lsp, lNameSp));
        leslie.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(time);


        leslie.SetLayerWeight(leslie.GetLayerIndex("BL"), 0);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(17, callBack: audiocb), g2sp, mNameSp));
        megan.SetLayerWeight(megan.GetLayerIndex("BL"), 1);
        megan.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(time);

        megan.SetLayerWeight(megan.GetLayerIndex("BL"), 0);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(18, callBack: audiocb), lsp, lNameSp));
        leslie.SetLayerWeight(leslie.GetLayerIndex("BL"), 1);
        leslie.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(time);



        // Passes null as the name sprite for this line.
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(19, callBack: audiocb), lsp,null));
        leslie.SetInteger("State", pVal);
        leslie.SetLayerWeight(leslie.GetLayerIndex("BL"), 1);
        yield return WaitPlayOrSkip(time);
        leslie.SetLayerWeight(leslie.GetLayerIndex("BL"), 0);


        SendMsg(new TalkPanel_SayMsg(lines.GetLines(20, callBack: audiocb), g2sp, mNameSp));
        megan.SetInteger("State", pVal++);
        megan.SetLayerWeight(megan.GetLayerIndex("BL"), 1);
        yield return WaitPlayOrSkip(time);

        megan.SetLayerWeight(megan.GetLayerIndex("BL"), 0);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(21, callBack: audiocb), lsp, lNameSp));
        leslie.SetInteger("State", pVal++);
            leslie.SetLayerWeight(leslie.GetLayerIndex("BL"), 1);
        yield return WaitPlayOrSkip(time);
        leslie.SetLayerWeight(leslie.GetLayerIndex("BL"), 0);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(22, callBack: audiocb), g2sp, mNameSp));
        megan.SetInteger("State", pVal++);
        megan.SetLayerWeight(megan.GetLayerIndex("BL"), 1);
        yield return WaitPlayOrSkip(time);

        megan.SetLayerWeight(megan.GetLayerIndex("BL"), 0);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(23, callBack: audiocb), lsp, lNameSp));
        leslie.SetInteger("State", pVal++);
        leslie.SetLayerWeight(leslie.GetLayerIndex("BL"), 1);
        yield return WaitPlayOrSkip(time);

        leslie.SetLayerWeight(leslie.GetLayerIndex("BL"), 0);
        // Set before pVal is incremented, so both animators get state 9.
        leslie.SetInteger("State", pVal);
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(24, callBack: audiocb), g2sp, mNameSp));
        megan.SetInteger("State", pVal++);
        megan.SetLayerWeight(megan.GetLayerIndex("BL"), 1);
        yield return WaitPlayOrSkip(time);

        yield return new WaitForSeconds(0.5f);
        bool goOn = false;

        SendMsg(new PlayAudioMsg("particles3", AudioPlayTag.Once, false));
        ps.Play();
        //开启奖励面板
        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Tips, 0, null, new UnityEngine.Events.UnityAction(() =>
        {
            goOn = true;
        }));
        goOn = false;
        // Waits for the reward panel's callback before the level is recorded.
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // The level result is recorded before the scene load starts.
        LvManager.LvComplete(2, 3);
        //在开始加载关卡
        LoadScene.LoadSceneStart("MapScene", "LoadingPanel");

    }



}
