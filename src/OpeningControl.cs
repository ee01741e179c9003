/*
 * Plays the scripted opening. InitScene hides three backgrounds and starts reading the character
 * lines from XML; LvStart then runs five action coroutines in order, closes the talk panel and
 * loads MapScene. Each action plays a numbered animator state, sends a voice line and its text to
 * TalkPanel, and waits until the animation's normalized time reaches 1 or skipThisAciton is set,
 * firing timed fades or sounds along the way. AudioCallBack closures record each voice's id so it
 * can be stopped before the next action.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 开场动画控制
/// </summary>
public class OpeningControl : LvBase
{
    public SpriteRenderer BgAction_1;
    public SpriteRenderer BgAction_2;
    public SpriteRenderer BgAction_3;

    public SpriteRenderer BgAction_4;

    public Animator characterAnimator;
    public SkipPanel skipPanel;
    public bool currActionDone = false;
    /// <summary>
    /// Set by the XML read that InitScene starts. StartAction_1 first reads it about 1.1 s into
    /// LvStart, so the read must have finished by then.
    /// </summary>
    private LinesReader lines;

    public void SkipCurrAction()
    {
        // Only raises the flag. WaitPlayOrSkip sees it on its next 0.1 s poll, and the next action
        // clears it when it starts.
        skipThisAciton = true;
    }

    protected override void InitScene()
    {

        BgAction_2.color = new Color(1, 1, 1, 0);
        BgAction_3.color = new Color(1, 1, 1, 0);
        BgAction_4.color = new Color(1, 1, 1, 0);

        StartCoroutine(XMLReadHelper.ReadLinesOfXml("CharacterLines_XML", (reader) =>
         {
             lines = reader;
         }));

    }
    private bool IsStated = false;
    protected override IEnumerator LvStart()
    {

        if (!IsStated)
        {
            IsStated = true;
            yield return new WaitForSeconds(1f);
            // Not awaited, so the skip button appears 3 s after LvStart begins while the actions
            // run.
            StartCoroutine(LateShowSkipBtn());
            yield return StartAction_1();
            yield return StartAction_2();
            yield return StartAction_3();
            yield return StartAction_4();
            yield return StartAction_5();

            SendMsg(new TalkPanel_CloseMsg());

            LoadScene.LoadSceneStart("MapScene", "LoadingPanel", 0f, null, null, null);
        }
    }

    IEnumerator StartAction_1()
    {
        PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Tips, 0);

        characterAnimator.Play("1");
        yield return new WaitForSeconds(.1f);

        int curAudioId = 0;
        AudioCallBack audiocallback = new AudioCallBack();
        // Set when the audio system reports the id of the clip it started. If that has not
        // happened when the stop is sent, id 0 is stopped instead.
        audiocallback.backAudioIndex += delegate (int id, AudioClip clip)
        {
            curAudioId = id;
        };
        SendMsg(new PlayAudioMsg("cheering", AudioPlayTag.Once, false, 1f));
        SendMsg(new PlayAudioMsg(lines.GetAudioName(1)[0], audiocallback));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(1, false), null, null));

        yield return WaitPlayOrSkip();
        SendMsg(new StopAudioMsg(curAudioId));
        SendMsg(new StopAudioMsg("cheering"));
        yield return new WaitForSeconds(.2f);
    }
    IEnumerator StartAction_2()
    {
        skipThisAciton = false;
        currActionDone = false;
        characterAnimator.Play("2");
        Sprite sp = PreloadingData.GetPreLoadingData_Sprite("g1");

        int curAudioId = 0;
        AudioCallBack audiocallback = new AudioCallBack();
        audiocallback.backAudioIndex += delegate (int id, AudioClip clip)
        {
            curAudioId = id;
        };
        SendMsg(new PlayAudioMsg(lines.GetAudioName(2)[0], audiocallback));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(2, false), sp, null));

        Dictionary<float, UnityAction> dict = new Dictionary<float, UnityAction>();
        // 0.3 is a fraction of the animation's length. With a 5 s clip the fade starts at the
        // first poll after 1.5 s, or at once on skip.
        dict.Add(0.3f, () =>
        {
            BgAction_1.DOFade(0f, 2f);
            BgAction_2.DOFade(1f, 2f);
        });
        yield return WaitPlayOrSkip(dict, () =>
        {
            Debug.Log("stop - " + curAudioId);
        });
        SendMsg(new StopAudioMsg(curAudioId));
        yield return new WaitForSeconds(.1f);
    }
    private IEnumerator StartAction_3()
    {
        skipThisAciton = false;
        characterAnimator.Play("3");

        int curAudioId = 0;
        float timer = 0;
        AudioCallBack audiocallback = new AudioCallBack();
        audiocallback.backAudioIndex += delegate (int id, AudioClip clip)
        {
            curAudioId = id;
            timer = clip.length;
        };
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(3, audiocallback), null, null));
        // timer is passed by value at this call, so it holds the clip length only if the callback
        // has already fired; otherwise 0 is passed.
        yield return WaitPlayOrSkip(timer);
        SendMsg(new StopAudioMsg(curAudioId));
        SendMsg(new TalkPanel_SayMsg(lines.GetLines(69, audiocallback), null, null));
        yield return WaitPlayOrSkip(timer);
        SendMsg(new StopAudioMsg(curAudioId));
        yield return new WaitForSeconds(.1f);
    }
    private IEnumerator StartAction_4()
    {
        skipThisAciton = false;
        currActionDone = false;
        characterAnimator.Play("4");

        int curAudioId = 0;
        AudioCallBack audiocallback = new AudioCallBack();
        audiocallback.backAudioIndex += delegate (int id, AudioClip clip)
        {
            curAudioId = id;
        };
        SendMsg(new PlayAudioMsg(lines.GetAudioName(4)[0], audiocallback));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(4, false), null, null));

        Dictionary<float, UnityAction> dict = new Dictionary<float, UnityAction>();
        dict.Add(0.1f, () =>
        {
            BgAction_2.DOFade(0f, 2f);
            BgAction_3.DOFade(1f, 2f);
            BgAction_4.DOFade(1f, 2f);
        });
        yield return WaitPlayOrSkip(dict, () =>
        {
        });
        SendMsg(new StopAudioMsg(curAudioId));
        yield return new WaitForSeconds(.1f);
    }
    private IEnumerator StartAction_5()
    {
        skipThisAciton = false;
        characterAnimator.Play("5");
        int curAudioId = 0;
        AudioCallBack audiocallback = new AudioCallBack();
        audiocallback.backAudioIndex += delegate (int id, AudioClip clip)
        {
            curAudioId = id;
        };
        SendMsg(new PlayAudioMsg(lines.GetAudioName(5)[0], audiocallback));

        SendMsg(new TalkPanel_SayMsg(lines.GetLines(5, false), null, null));
        Dictionary<float, UnityAction> dict = new Dictionary<float, UnityAction>();
        dict.Add(0.2f, () =>
        {
            // On a skip before 20%, WaitPlayOrSkip still runs this action, so high_heels starts
            // and is stopped by the lines right after.
            SendMsg(new PlayAudioMsg("high_heels", AudioPlayTag.Once, true, 1f));
        });
        yield return WaitPlayOrSkip(dict);
        SendMsg(new StopAudioMsg("high_heels"));
        SendMsg(new StopAudioMsg(curAudioId));
        yield return new WaitForSeconds(.1f);
        SendMsg(new TalkPanel_CloseMsg());
        // Waits for the 0.6 s slide to local x -6; the background move that follows is not
        // awaited.
        yield return characterAnimator.transform.DOLocalMoveX(-6f, 0.6f).WaitForCompletion();
        yield return new WaitForSeconds(.1f);
        BgAction_3.transform.DOLocalMoveX(8.5f, 3f);
        yield return WaitPlayOrSkip(3);
    }

    private IEnumerator WaitPlayOrSkip(Dictionary<float, UnityAction> actionDict = null, UnityAction skipCallBack = null)
    {
        // Animator.Play switches state on the animator's next update. This pause keeps the loop
        // from reading the previous state's normalized time.
        yield return new WaitForSeconds(.4f);
        AnimatorStateInfo state = characterAnimator.GetCurrentAnimatorStateInfo(0);
        List<float> removeList = new List<float>();
        // The test uses the state read on the previous pass, so the loop can end up to one 0.1 s
        // poll late.
        while (!skipThisAciton && state.normalizedTime < 1f)
        {
            state = characterAnimator.GetCurrentAnimatorStateInfo(0);
            if (actionDict != null)
            {
                foreach (KeyValuePair<float, UnityAction> pair in actionDict)
                {
                    // Each key that has passed fires once and is removed afterwards, because
                    // removing inside the foreach would throw InvalidOperationException.
                    if (pair.Key < state.normalizedTime)
                    {
                        pair.Value.Invoke();
                        removeList.Add(pair.Key);
                    }
                }
                foreach (float key in removeList)
                {
                    actionDict.Remove(key);
                }
                removeList.Clear();
            }
            yield return new WaitForSeconds(.1f);
        }
        // On skip, actions that have not fired yet run at once, so the scene changes still happen.
        // skipCallBack runs only if a dictionary was passed.
        if (skipThisAciton && actionDict != null)
        {
            foreach (KeyValuePair<float, UnityAction> pair in actionDict)
            {
                pair.Value.Invoke();
            }
            if (skipCallBack != null)
                skipCallBack.Invoke();
        }
    }

    private IEnumerator LateShowSkipBtn()
    {
        yield return new WaitForSeconds(2f);
        skipPanel.ShowSkipBtn();
    }

}
