/*
 * Drives the level flow as one coroutine: it loads the character lines, waits for the preface
 * panel and any scene lock, runs the base start, and steps through five tool stages. It then plays
 * a particle and the ending dialogue among three characters, shows a reward panel, records the
 * level and loads the map scene. Each wait polls a local flag every 0.1 seconds, and a panel or
 * message callback sets that flag.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;

public class SceneControl_Lv2 : LvBase
{
    public GameObject tool1_Colliders;
    public GameObject tool2_Colliders;
    public GameObject tool3_Colliders;

    public GameObject Leslie;
    public GameObject Megan;
    public GameObject Terence;

    public ParticleSystem ps;
    public Particle2DSystem ps_1;

    private UnityEngine.Events.UnityAction[] LvToolCompleteAction;

    protected override IEnumerator LvStart()
    {
        // The lines file is read in a separate coroutine. Its callback assigns lines, which
        // RunEDPlot uses later.
        StartCoroutine(XMLReadHelper.ReadLinesOfXml("CharacterLines_XML", reader =>
        {
            lines = reader;
        }));

        bool goOn = false;
        // The first action is empty; the second sets goOn and lets the level continue.
        PanelBase.OpenPanel<PrefacePanel>("PrefacePanel", PanelLayer.Tips, 0, new UnityEngine.Events.UnityAction(() =>
        {
        }), new UnityEngine.Events.UnityAction(() =>
         {
             goOn = true;
         }));
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (scenelock != null)
        {
            scenelock.SetActive(true);
            // After activation, the lock is awaited until the reference compares equal to null,
            // which for a Unity object includes being destroyed.
            while (scenelock != null)
                yield return new WaitForSeconds(0.1f);
        }

        yield return base.LvStart();

        yield return RunLvProgress(new GameObject[] { tool1_Colliders, tool2_Colliders, tool3_Colliders });

        yield return new WaitForSeconds(0.3f);
        ps_1.Play();
        SendMsg(new PlayAudioMsg("shine_2"));
        yield return new WaitForSeconds(1f);

        yield return RunEDPlot();

        SendMsg(new PlayAudioMsg("particles3"));
        ps.Play();

        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Tips, 0, null, new UnityEngine.Events.UnityAction(() =>
        {
            goOn = true;
        }));
        goOn = false;
        while (!goOn)
            yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(0.5f);
        LvManager.LvComplete(1, 2);
        LoadScene.LoadSceneStart("MapScene", "LoadingPanel");
    }

    private LinesReader lines;

    /// <summary>
    /// Runs stages 1 to 5 in order. A stage that has a collider group (the first three) first
    /// enables every BoxCollider2D under it. Each stage then sends ToolActionMsg with its number
    /// and a callback, and the loop waits until that callback fires. For example, stage 4 sends
    /// ToolActionMsg(4) without enabling any colliders.
    /// </summary>
    private IEnumerator RunLvProgress(GameObject[] gos)
    {
        int progress = 1;
        bool goOn = false;

        while (progress < 6)
        {
            if (progress <= gos.Length)
            {
                BoxCollider2D[] bs = gos[progress - 1].transform.GetComponentsInChildren<BoxCollider2D>();
                foreach (var item in bs)
                {
                    item.enabled = true;
                }
            }
            goOn = false;
            SendMsg(new ToolActionMsg(progress, new UnityEngine.Events.UnityAction(() =>
            {
                goOn = true;
            })));
            while (!goOn) yield return new WaitForSeconds(0.1f);
            progress++;
        }
    }

    public GameObject scenelock;

    private IEnumerator RunEDPlot()
    {
        // Yields one frame before reading the animators.
        yield return 0;
        Animator mAni = Megan.GetComponent<Animator>();
        Animator lAni = Leslie.GetComponent<Animator>();
        Animator tAni = Terence.GetComponent<Animator>();

        mAni.transform.DOLocalMoveX(0, 1, false);
        // Megan and Leslie slide in together, but only Leslie's tween is waited on.
        yield return lAni.transform.DOLocalMoveX(0, 1, false).WaitForCompletion();

        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front, 0, null, null);

        yield return new WaitForSeconds(0.1f);
        int pVal = 1;

        Sprite l1Sp = PreloadingData.GetPreLoadingData_Sprite("Leslie1");
        Sprite g1Sp = PreloadingData.GetPreLoadingData_Sprite("g1");
        Sprite tSp = PreloadingData.GetPreLoadingData_Sprite("Terence");

        Sprite lNameSp = PreloadingData.GetPreLoadingData_Sprite("Leslie_Name");
        Sprite mNameSp = PreloadingData.GetPreLoadingData_Sprite("Megan_Name");
        Sprite tNameSp = PreloadingData.GetPreLoadingData_Sprite("Terence_Name");

        float time = 0;
        // Lines fetched with audiocb set time to the length of their clip, and the next wait uses
        // it. Leslie's first line waits 1.4 seconds less than its clip.
        AudioCallBack audiocb = new AudioCallBack();
        audiocb.backAudioIndex += (index, ac) =>
         {
             time = ac.length;
         };
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(6, audiocb), l1Sp, lNameSp));
        // pVal counts up across all speakers, so each SetInteger gives a new State value, from 1
        // here to 9 for Megan's last line.
        lAni.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(time - 1.4f);
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(7, audiocb), g1Sp, mNameSp));
        mAni.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(time);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(8), l1Sp, lNameSp));
        lAni.SetInteger("State", pVal++);
        // Lines without a voice callback wait on the animator's BL layer instead of a fixed time.
        yield return WaitPlayOrSkip(lAni, lAni.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(9), g1Sp, mNameSp));
        mAni.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(mAni, mAni.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(10), l1Sp, lNameSp));
        lAni.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(lAni, lAni.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(11), g1Sp, mNameSp));
        mAni.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(mAni, mAni.GetLayerIndex("BL"));

        yield return Terence.transform.DOLocalMoveX(0, 0.5f, false).WaitForCompletion();
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(12, audiocb), tSp, tNameSp));
        tAni.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(time);
        // Terence's second line keeps his current State.
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(71, audiocb), tSp, tNameSp));
        yield return WaitPlayOrSkip(time);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(13), l1Sp, lNameSp));
        lAni.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(lAni, lAni.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(14), g1Sp, mNameSp));
        mAni.SetInteger("State", pVal++);
        yield return WaitPlayOrSkip(mAni, mAni.GetLayerIndex("BL"));

        yield return new WaitForSeconds(0.5f);
        SendMsg(new TalkPanel_CloseMsg());
    }

    protected override void InitScene()
    {
        base.InitScene();
        LvToolCompleteAction = new UnityEngine.Events.UnityAction[5];
    }

    /// <summary>
    /// Tools 1 to 3 answer their completion with a ToolActionMsg of the same number, and tool 2
    /// also plays a voice line. Other indices send nothing.
    /// </summary>
    protected override void OnToolComplete(int toolIndex)
    {
        if (toolIndex == 1)
        {
            SendMsg(new ToolActionMsg(1));
        }
        else if (toolIndex == 2)
        {
            SendMsg(new ToolActionMsg(2));
            SendMsg(new PlayAudioMsg("3 - Clean and fresh"));
        }
        else if (toolIndex == 3)
            SendMsg(new ToolActionMsg(3));
    }

    protected void OnToolCompleteAction_1()
    {
    }
}
