/*
 * Scripts level 6 as one coroutine. It loads the dialogue lines in parallel, waits for the preface
 * panel to close and for sceneLock to be destroyed, then runs base.LvStart. A ringing, shaking
 * phone waits for a tap, after which the phone and character slide into place and the talk panel
 * opens. Ten character lines, each waiting on an animation, alternate with nine replies, each
 * waiting on an audio callback; a particle burst and reward panel follow, and after that panel
 * closes the level is recorded as complete and the map scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class SceneControl_Lv6 : LvBase {

    public Animator Megan;
    public Transform Phone;
    public ParticleSystem ps;

    public GameObject sceneLock;

    /// <summary>
    /// Shared wait flag: each blocking step clears it and polls every 0.1 s until a panel callback,
    /// phone tap or audio callback sets it.
    /// </summary>
    bool goOn;
    LinesReader lines;

    protected override IEnumerator LvStart()
    {
        // Lines load in a parallel coroutine; lines is first used only after the preface panel and
        // base.LvStart have finished.
        StartCoroutine(
            XMLReadHelper.ReadLinesOfXml(
                "CharacterLines_XML",
                reader => {
                    lines = reader;
                }
         )
        );
        yield return OPAction();
    }

    protected IEnumerator OPAction()
    {
        Sprite msp = PreloadingData.GetPreLoadingData_Sprite("g2");
        Sprite msp_icon = PreloadingData.GetPreLoadingData_Sprite("Megan_Name");

        Sprite ksp = PreloadingData.GetPreLoadingData_Sprite("Agency");
        Sprite ksp_icon = PreloadingData.GetPreLoadingData_Sprite("Agency_Name");

        PanelBase.OpenPanel<PrefacePanel>(
               "PrefacePanel",
               PanelLayer.Tips,
               0,
               new UnityEngine.Events.UnityAction(() => { }),
               () => {
                   goOn = true;
               });
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Skipped when sceneLock is unset; otherwise, since Unity reports a destroyed object as
        // null, the loop waits until sceneLock is destroyed.
        if(sceneLock != null)
        {
            sceneLock.SetActive(true);
            while(sceneLock != null)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        yield return base.LvStart();

        SendMsg(new PlayAudioMsg("buzz", AudioPlayTag.Once, false, 1f));

        // A tap on the phone is what ends the ringing wait below; callBack is not attached to the
        // ringing sound.
        Phone.GetComponent<SpriteTouch>().onClick.AddListener(() =>
        {
            SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f));
            goOn = true;
        });
        Phone.GetComponent<ShakeEffect>().isActing = true;

        // One callback instance is reused for every reply line; passed to GetLines, its completion
        // sets goOn.
        AudioCallBack callBack = new AudioCallBack();
        callBack.onCompelte += (id) =>
        {
            goOn = true;
        };
        // Cleared after the tap listener is added, so a tap during the following 0.5 s delay still
        // counts.
        goOn = false;
        yield return new WaitForSeconds(0.5f);

        SendMsg(new PlayAudioMsg("0 - Who's calling", AudioPlayTag.Once, false, 1f));
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Phone.GetComponent<ShakeEffect>().isActing = false;


        yield return  Phone.transform.DOMoveX(7, 0.8f).WaitForCompletion();
        yield return Megan.transform.DOLocalMoveX(-3.44f, 0.8f).WaitForCompletion();

        // Dialogue alternates from here: odd line ids 47 to 65 use the msp sprites and wait on the
        // animator layer BL through WaitPlayOrSkip, while even ids 48 to 64 use the ksp sprites
        // and wait on the audio callback.
        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front, delay: 0);

        yield return new WaitForSeconds(0.1f);
        Megan.SetInteger("State", 1);
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(47), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(48, callBack), ksp, ksp_icon));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // State rises by two after each reply: 1, 3, 5 and so on up to 19.
        Megan.SetInteger("State", 3);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(49), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(50, callBack), ksp, ksp_icon));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Megan.SetInteger("State", 5);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(51), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(52, callBack), ksp, ksp_icon));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Megan.SetInteger("State", 7);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(53), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(54, callBack), ksp, ksp_icon));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Megan.SetInteger("State", 9);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(55), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(56, callBack), ksp, ksp_icon));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Megan.SetInteger("State", 11);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(57), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(58, callBack), ksp, ksp_icon));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Megan.SetInteger("State", 13);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(59), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(60, callBack), ksp, ksp_icon));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Megan.SetInteger("State", 15);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(61), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(62, callBack), ksp, ksp_icon));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Megan.SetInteger("State", 17);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(63), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(64, callBack), ksp, ksp_icon));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Megan.SetInteger("State", 19);

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(65), msp, msp_icon));
        yield return WaitPlayOrSkip(Megan, Megan.GetLayerIndex("BL"));

        yield return new WaitForSeconds(1.0f);
        SendMsg(new PlayAudioMsg("particles3", AudioPlayTag.Once, false ,1f));
        ps.Play();
        // The reward panel's close callback ends the last wait.
        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Tips, 0f, null, new UnityAction(() => { goOn = true; }));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1.0f);
        // Progress is recorded before the map scene load starts.
        LvManager.LvComplete(5 ,6);
        LoadScene.LoadSceneStart("MapScene", "LoadingPanel");
    }
}
