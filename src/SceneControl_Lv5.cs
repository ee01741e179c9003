/*
 * Runs level 5 as one coroutine: an intro cutscene, a play phase driven by tool callbacks, an
 * ending cutscene, and a reward popup, after which it records completion and loads the map scene.
 * LvStart runs OPAction, GameAction and EndAction in that order, and each one finishes before the
 * next starts. The `lines` reader is filled by a callback from the XML read that LvStart starts,
 * and every dialogue step reads from it. GameAction waits on `isGameComplete`, which only the
 * OnAllComplete override sets. The ending fades two material arrays with DOTween, and OnDestroy
 * restores their starting alpha values.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SceneControl_Lv5 : LvBase
{
    /// <summary>
    /// Intro root. It slides left on X twice, and its children BG1, BG2 and BG3 are faded out
    /// between the two moves.
    /// </summary>
    public Transform aRoot;
    public Animator staff;
    public Animator megan;
    public Animator victoria;
    public Animator coffice;
    /// <summary>
    /// Assigned by the XML read callback started in LvStart. Every TalkPanel_SayMsg in the intro
    /// and ending takes its text from here.
    /// </summary>
    private LinesReader lines;
    public GameObject opBg;
    public GameObject gameBg;
    public GameObject edBg;
    /// <summary>
    /// EDBG_2 fades in while the scene switches from game to ending. EDBG_3 is switched on by a
    /// timed callback during the final ED_Two animation.
    /// </summary>
    public Image EDBG_2, EDBG_3;
    public Transform gameCharacter;
    /// <summary>
    /// Faded to alpha 0 when the ending swaps to ED_Two. OnDestroy sets them back to alpha 1.
    /// </summary>
    public Material[] EdActionMate_Step1;
    /// <summary>
    /// Faded to alpha 1 in the same swap. OnDestroy sets them back to alpha 0.
    /// </summary>
    public Material[] EdActionMate_Step2;
    public ParticleSystem ps;
    /// <summary>
    /// Black overlay that fades in and out to hide the switch from the game background to the
    /// ending background.
    /// </summary>
    public CanvasGroup EDBlack;
    public GameObject leftPanel;
    /// <summary>
    /// If assigned, OPAction activates it and then waits until it is destroyed. Unity's overloaded
    /// == reports a destroyed object as null, and that is what ends the wait.
    /// </summary>
    public GameObject sceneLock;
    /// <summary>
    /// Set only by OnAllComplete. GameAction checks it every 0.1 s.
    /// </summary>
    private bool isGameComplete = false;
    public Animator ED_Megan, ED_Kyle, ED_Board, ED_Two;

    protected override IEnumerator LvStart()
    {
        gameBg.SetActive(false);
        edBg.SetActive(false);
        // The read is started as a separate coroutine and is not waited on. The callback stores
        // the reader into `lines` whenever it finishes.
        base.StartCoroutine(XMLReadHelper.ReadLinesOfXml("CharacterLines_XML", delegate (LinesReader reader)
        {            lines = reader;
        }));
        // The three phases run strictly in sequence. GameAction destroys opBg, which the intro
        // uses, and then destroys gameBg once the ending background is showing.
        yield return OPAction();
        yield return GameAction();
        yield return EndAction();
        yield return new WaitForSeconds(1.5f);
        bool goOn = false;
        SendMsg(new PlayAudioMsg("particles2", AudioPlayTag.Once, false, 1, null));
        ps.Play();
        // The last delegate sets goOn, which releases the polling loop below. The loop checks
        // every 0.1 s.
        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Tips, 0, null, delegate (PanelBase panel)
        {
            goOn = true;
        });
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Completion is recorded before the scene load, so the map scene starts with this level
        // already marked.
        LvManager.LvComplete(4,5);
        LoadScene.LoadSceneStart("MapScene", "LoadingPanel", 0);
    }
    protected IEnumerator OPAction()
    {
        leftPanel.SetActive(false);
        // Portrait and name sprites for Megan and Victoria, passed to TalkPanel_SayMsg. Passing
        // null instead of a name sprite shows a line without a name plate.
        Sprite msp = PreloadingData.GetPreLoadingData_Sprite("g2");
        Sprite mNamesp = PreloadingData.GetPreLoadingData_Sprite("Megan_Name");
        Sprite vsp = PreloadingData.GetPreLoadingData_Sprite("victora");
        Sprite vNamesp = PreloadingData.GetPreLoadingData_Sprite("Victoria_Name");
        bool goOn = false;
        // The second delegate sets goOn, and the intro waits here until it fires.
        PanelBase.OpenPanel<PrefacePanel>("PrefacePanel", PanelLayer.Tips, 0, delegate ()
        {

        }, delegate {
            goOn = true;
        });
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (sceneLock != null)
        {
            sceneLock.SetActive(true);
            while (sceneLock != null)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        // The base level start only runs after the preface panel and the optional scene lock have
        // been cleared.
        yield return base.LvStart();
        SendMsg(new PlayAudioMsg("crowd", AudioPlayTag.Once, false, 1, null));
        yield return new WaitForSeconds(1);
        staff.SetInteger("State", 2);
        // Uses the base class's wait helper on layer 0 of the staff animator.
        yield return WaitPlayOrSkip(staff, 0, null);
        aRoot.DOLocalMoveX(-5.4f, 1);
        yield return new WaitForSeconds(1.4f);

        // The three background layers fade over 0.5 s while the root moves again after the 0.5 s
        // wait.
        aRoot.Find("BG3").GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
        aRoot.Find("BG2").GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
        aRoot.Find("BG1").GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
        float timer = 0;
        // GetLines(25, cb) reports the voice clip through backAudioIndex, which stores its length
        // in timer. WaitPlayOrSkip(timer) below uses that value, so if the callback has not run by
        // then, timer is still 0.
        AudioCallBack cb = new AudioCallBack();
        cb.backAudioIndex += delegate (int i, AudioClip clip)
        {
            timer = clip.length;
        };
        yield return new WaitForSeconds(0.5f);
        aRoot.DOLocalMoveX(-6.35f, 1);
        yield return new WaitForSeconds(0.7f);
        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(25, cb), msp, null));
        megan.SetInteger("State", 51);
        yield return WaitPlayOrSkip(timer);
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(70, cb), msp, null));
        yield return WaitPlayOrSkip(timer);

        // The heel sound is stopped explicitly once the walk ends.
        SendMsg(new PlayAudioMsg("high_heels", AudioPlayTag.Once, true, 1, null));
        // The move tween lasts 2 s, but the walk flag is cleared after about 1.6 s, once State 1
        // has been set.
        victoria.transform.DOLocalMoveX(1.8f, 2);
        victoria.SetBool("Walk", true);
        yield return new WaitForSeconds(1.5f);
        victoria.SetInteger("State", 1);
        yield return new WaitForSeconds(0.1f);
        victoria.SetBool("Walk",false);
        SendMsg(new StopAudioMsg("high_heels"));
        yield return new WaitForSeconds(0.2f);
        coffice.SetBool("Play", true);
        yield return new WaitForSeconds(0.4f);

        SendMsg(new PlayBGMMsg("4 - Lv5"));
        megan.SetInteger("State", 53);
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(26,true), msp, mNamesp));
        yield return WaitPlayOrSkip(megan, megan.GetLayerIndex("BL"));
        
        // Reparenting makes the coffee object follow Megan from here on, including her final
        // DOMoveX(13) exit.
        coffice.transform.SetParent(megan.transform);
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(27,true),vsp, vNamesp));
        victoria.SetInteger("State", 4);
        yield return WaitPlayOrSkip(victoria, victoria.GetLayerIndex("BL"));

        SendMsg(new PlayAudioMsg("high_heels", AudioPlayTag.Once, true, 1, null));
        // This 6 s walk outlives the 2 s wait below. OnComplete stops the walk flag and the heel
        // sound on its own, after the coroutine has moved on.
        victoria.transform.DOLocalMoveX(16.8f, 6).OnComplete(delegate {
            victoria.SetBool("Walk",false);
            SendMsg(new StopAudioMsg("high_heels"));
        });
        victoria.SetBool("Walk", true);
        yield return new WaitForSeconds(2f);

        SendMsg(new TalkPanel_CloseMsg());
        yield return new WaitForSeconds(1.5f);

        // The think panel is opened with the TalkPanel type, so it receives the same Say and Close
        // messages. No portrait is passed.
        PanelBase.OpenPanel<TalkPanel>("ThinkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(28,true)));
        megan.SetInteger("State", 55);
        yield return WaitPlayOrSkip(megan, megan.GetLayerIndex("BL"));
        SendMsg(new TalkPanel_CloseMsg());
        yield return new WaitForSeconds(1f);
        // The intro ends only when Megan has finished moving off to X = 13.
        yield return megan.transform.DOMoveX(13, 1).WaitForCompletion();
    }
    protected IEnumerator GameAction()
    {
        leftPanel.SetActive(true);
        // Hidden until the ending swaps the Step1 materials for the Step2 ones.
        ED_Two.gameObject.SetActive(false);
        gameBg.SetActive(true);
        // Every sprite is made transparent first, so the 1 s fade-in starts from alpha 0 whatever
        // alpha it was saved with.
        SpriteRenderer[] sps = gameBg.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sps.Length; i++)
        {
            sps[i].color = new Color(1, 1, 1, 0);
        }
        for (int i = 0; i < sps.Length; i++)
        {
            sps[i].DOFade(1, 1);
        }
        yield return new WaitForSeconds(1);
        yield return gameCharacter.DOLocalMoveX(0.7f, 0.4f).WaitForCompletion();
        // Broadcasts the start command. After this, progress arrives through OnToolComplete, and
        // then OnAllComplete sets isGameComplete.
        SendMsg(new MsgBase(CommandVal.start));
        DestroyImmediate(opBg);
        while (!isGameComplete)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1.5f);
        SendMsg(new PlayAudioMsg("5 - I'm ready to go!", AudioPlayTag.Once, false, 1, null));
        yield return new WaitForSeconds(1.5f);
        SendMsg(new MsgBase(CommandVal.complete));
        gameCharacter.DOMoveX(7, 1.2f);
        yield return new WaitForSeconds(1.3f);

        // Alpha is reset to 0 before the fade, so the overlay always goes from clear to black in
        // 0.4 s.
        EDBlack.gameObject.SetActive(true);
        EDBlack.alpha = 0;
        yield return EDBlack.DOFade(1, 0.4f).WaitForCompletion();
        edBg.SetActive(true);
        // Sprites are collected again just before the fade-out, rather than reusing the array from
        // the start of the phase.
        sps = gameBg.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sps.Length; i++)
        {
            sps[i].DOFade(0, 1);
        }
        EDBG_2.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        yield return EDBlack.DOFade(0, 0.4f).WaitForCompletion();
        // gameBg is destroyed only after the overlay has faded back out, so the 1 s sprite
        // fade-out runs while everything is hidden.
        DestroyImmediate(gameBg);
        leftPanel.SetActive(false);

    }
    protected override void OnAllComplete()
    {
        isGameComplete = true;
    }
    /// <summary>
    /// Base handling runs first. Tools 1 and 3 also play a voice line; tools 1 to 4 each send a
    /// ToolActionMsg with their index. Tool 5 and any other index get nothing beyond the base call.
    /// </summary>
    protected override void OnToolComplete(int toolIndex)
    {
        base.OnToolComplete(toolIndex);
        if (toolIndex == 1)
        {
            SendMsg(new PlayAudioMsg("1 - tough luck, ugh", AudioPlayTag.Once, false, 1, null));
            SendMsg(new ToolActionMsg(1));
        }
        else if (toolIndex == 2)
        {
            SendMsg(new ToolActionMsg(2));
        }
        else if (toolIndex == 3)
        {
            SendMsg(new PlayAudioMsg("2 - Stains are gone!", AudioPlayTag.Once, false, 1, null));
            SendMsg(new ToolActionMsg(3));
        }
        else if (toolIndex == 4)
        {
            SendMsg(new ToolActionMsg(4));
        }
        else if (toolIndex == 5)
        {
        }
    }
    /// <summary>
    /// Makes the voice line play only on the first tool 4 drag. The hair dryer sound plays on every
    /// drag.
    /// </summary>
    bool tool4audio = false;
    public void Tool4DragBeginAudio()
    {
        SendMsg(new PlayAudioMsg("hair_dryer", AudioPlayTag.Once, false, 1, null));
        if (tool4audio)
            return;
        tool4audio = true;
        SendMsg(new PlayAudioMsg("3 - Help me get my hair done", AudioPlayTag.Once, false, 1, null));
        return;
    }
    /// <summary>
    /// Stops the looping dryer sound started by Tool4DragBeginAudio.
    /// </summary>
    public void Tool4DragEndAudio()
    {
        SendMsg(new StopAudioMsg("hair_dryer"));
    }
    protected IEnumerator EndAction()
    {
        Sprite ksp = PreloadingData.GetPreLoadingData_Sprite("Kyle");
        Sprite ksp_name = PreloadingData.GetPreLoadingData_Sprite("Kyle_Name");
        Sprite msp = PreloadingData.GetPreLoadingData_Sprite("g2");
        Sprite msp_name = PreloadingData.GetPreLoadingData_Sprite("Megan_Name");
        
        int pval = 1;
        int lval = 29;

        SendMsg(new PlayBGMMsg("1 - Home + Lv3 + Scene 5 + Lv7"));
        yield return new WaitForSeconds(1);
        ED_Megan.transform.DOLocalMoveX(-2.61f, 0.5f);
        yield return new WaitForSeconds(0.3f);
        ED_Kyle.transform.DOLocalMoveX(-4.28f, 0.5f);
        yield return new WaitForSeconds(0.4f);
        yield return new WaitForSeconds(0.4f);

        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        float timer = 0;
        // SendMsg has to fill clipMsg.clip before it returns, because its length is read on the
        // very next line to time the wait. The index [0] takes the first audio name listed for the
        // line.
        GetAudioClipMsg clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        ED_Megan.SetInteger("State", pval++);
        // 0.4 s is added after each of the first two lines, giving the animation time to settle.
        // Later lines wait only the clip length.
        yield return WaitPlayOrSkip(timer + 0.4f);

        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), ksp, ksp_name));
        ED_Kyle.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer + 0.4f);

        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        ED_Megan.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer );

        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), ksp, ksp_name));
        ED_Kyle.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer );
        
        SendMsg(new TalkPanel_CloseMsg());
        yield return new WaitForSeconds(0.6f);
        PanelBase.OpenPanel<TalkPanel>("ThinkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true)));
        ED_Megan.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer);
        yield return new WaitForSeconds(0.2f);

        SendMsg(new TalkPanel_CloseMsg());
        // The clapper board slides in to -7.3, plays its animation, and after 1.4 s slides out to
        // -17. No dialogue runs during this.
        SendMsg(new PlayAudioMsg("clapper_board", AudioPlayTag.Once, false, 1, null));
        yield return ED_Board.transform.DOLocalMoveX(-7.3f, 1).WaitForCompletion();
        yield return new WaitForSeconds(0.2f);
        ED_Board.SetBool("Play", true);
        yield return new WaitForSeconds(0.8f);
        
        yield return new WaitForSeconds(0.6f);
        yield return ED_Board.transform.DOLocalMoveX(-17, 1).WaitForCompletion();

        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        ED_Megan.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer);

        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), ksp, ksp_name));
        ED_Kyle.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer );

        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        ED_Megan.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer );

        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), ksp, ksp_name));
        ED_Kyle.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer );

        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        ED_Megan.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer );
        SendMsg(new TalkPanel_CloseMsg());
        
        yield return new WaitForSeconds(0.3f);
        PanelBase.OpenPanel<TalkPanel>("ThinkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        ED_Megan.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer);
        SendMsg(new TalkPanel_CloseMsg());
        
        yield return new WaitForSeconds(0.3f);
        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), ksp, ksp_name));
        // Both animators get the same State value before a single increment. With pval = 12 here,
        // Megan and Kyle both receive 12, and the next step uses 13.
        ED_Megan.SetInteger("State", pval);
        ED_Kyle.SetInteger("State", pval++);
        
        yield return WaitPlayOrSkip(timer);
        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        ED_Megan.SetInteger("State", pval++);
        
        yield return WaitPlayOrSkip(timer);
        // Crossfade: the Step1 materials fade out while ED_Two appears and the Step2 materials
        // fade in, both over 0.4 s.
        MaterialsFade(EdActionMate_Step1, 0, 0.4f);
        ED_Two.gameObject.SetActive(true);
        MaterialsFade(EdActionMate_Step2, 1f, 0.4f);
        yield return new WaitForSeconds(0.2f);
        SendMsg(new TalkPanel_CloseMsg());
        
        yield return new WaitForSeconds(0.3f);
        
        PanelBase.OpenPanel<TalkPanel>("ThinkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        ED_Two.SetInteger("State", pval++);
        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        yield return WaitPlayOrSkip(timer);
        yield return new WaitForSeconds(0.1f);
        SendMsg(new TalkPanel_CloseMsg());
        yield return new WaitForSeconds(0.3f);
        // This State change, 15 in the trace, has no dialogue line of its own. It plays after the
        // think panel has closed.
        ED_Two.SetInteger("State", pval++);

        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), ksp, ksp_name));
        yield return WaitPlayOrSkip(timer);
        yield return new WaitForSeconds(0.1f);
        SendMsg(new TalkPanel_CloseMsg());
        yield return new WaitForSeconds(0.3f);

        PanelBase.OpenPanel<TalkPanel>("ThinkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        ED_Two.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer);
        yield return new WaitForSeconds(0.1f);
        SendMsg(new TalkPanel_CloseMsg());
        yield return new WaitForSeconds(0.3f);

        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front);
        yield return new WaitForSeconds(0.1f);
        clipMsg = new GetAudioClipMsg(lines.GetAudioName(lval)[0]);
        SendMsg(clipMsg);
        timer = clipMsg.clip.length;
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), msp, msp_name));
        ED_Two.SetInteger("State", pval++);
        yield return WaitPlayOrSkip(timer);
        yield return new WaitForSeconds(0.3f);
        // This last line has no clip lookup. The wait below follows ED_Two's BL layer instead of
        // an audio length.
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(lval++,true), ksp, ksp_name));
        ED_Two.SetInteger("State", pval++);
        // WaitPlayOrSkip receives this dictionary and runs each callback according to its key. The
        // 0.15 entry closes the talk panel and the 0.8 entry shows EDBG_3.
        Dictionary<float, UnityAction> action = new Dictionary<float, UnityAction>();
        action.Add(0.8f, delegate {
            EDBG_3.gameObject.SetActive(true);
        });

        action.Add(0.15f, delegate
        {
            SendMsg(new TalkPanel_CloseMsg());
        });
        yield return WaitPlayOrSkip(ED_Two, ED_Two.GetLayerIndex("BL"),action);
        yield return new WaitForSeconds(0.8f);
    }
    /// <summary>
    /// Tweens each material's _Color to white with alpha val over dt seconds, so any RGB tint
    /// becomes white. An empty array starts no tweens.
    /// </summary>
    void MaterialsFade(Material[] mates,float val,float dt)
    {
        for (int i = 0; i < mates.Length; i++)
        {
            Color c = new Color(1, 1, 1, val);
            mates[i].DOColor(c, "_Color", dt);
        }
    }
    /// <summary>
    /// Restores the alpha values that the ending tweens changed: Step1 back to 1 and Step2 back to
    /// 0.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < EdActionMate_Step1.Length; i++)
        {
            EdActionMate_Step1[i].SetColor("_Color", new Color(1, 1, 1, 1f));
        }
        for (int i = 0; i < EdActionMate_Step2.Length; i++)
        {
            EdActionMate_Step2[i].SetColor("_Color", new Color(1, 1, 1, 0f));
        }
    }
}
