/*
 * Lets the player rub lotion in by dragging. A drop fades lotion1 in, sends 15095 and activates
 * the touch panel; after that, each drag step cross-fades lotion1 into lotion2, then lotion2 into
 * lotion3, then fades lotion3 out. curState only moves forward, from OneToTow through TowToThree
 * and ThreeToNull to Compelete, and in Compelete drags are ignored. The three sprites are found
 * lazily as children named lotion1 to lotion3. While dragging, a rubbing sound and message 18018
 * go out at most once every two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LotionCharacter : TiggerCharacter 
{
    #region private field

    public enum State
    {
        None,
        OneToTow,
        TowToThree,
        ThreeToNull,
        Compelete
    }

    State curState = State.OneToTow;
    SpriteRenderer lotion1;
    SpriteRenderer lotion2;
    SpriteRenderer lotion3;

    float fadeSpeed = 0.6f;

    bool isStart;
    bool isComplete;
    bool isPlay;
    #endregion

    #region unity method
    #endregion

    #region protpected virtual method

    protected override void OnCharacterDrop(MsgBase msg)
    {
        base.OnCharacterDrop(msg);
        Action();
    }
    #endregion

    #region private method

    void Action()
    {
        // isStart makes every later drop skip the start sequence.
        if (isStart) return;
        //玩家开始操作
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_011, AudioPlayTag.Once, false, 1f));
        isStart = true;
        SendMsg(new MsgBase(15095));
        Lotion1.DOFade(1, 0.5f).OnComplete(delegate
        {
            curState = State.OneToTow;
            SendMsg(new TipsTouchPanel_ActiveTouchPanelMsg(TiggerCharacterTag.None));
            IsRecvTipPanelMsg = true;
        });

    }

    /// <summary>
    /// Lowers lhs alpha by fadeSpeed * deltaTime and gives rhs the complementary alpha, with lhs's
    /// RGB, so the two alphas sum to 1. For example, at 1/60 s per drag step each step removes
    /// 0.01, so a full swap takes about 100 steps. Once rhs is above 0.99, it snaps lhs to clear
    /// and rhs to opaque and returns true, so the caller advances the state.
    /// </summary>
    bool TransLotion(SpriteRenderer lhs, SpriteRenderer rhs)
    {
        if (rhs.color.a > 0.99f)
        {
            lhs.color = new Color(1, 1, 1, 0);
            rhs.color = Color.white;
            return true;
        }
        float f = fadeSpeed * Time.deltaTime;
        Color c = lhs.color;
        c.a -= f;
        lhs.color = c;
        c.a = 1 - c.a;
        rhs.color = c;

        return false;
    }

    protected override void OnTipTouchPanel_Draging(MsgBase msg)
    {
        base.OnTipTouchPanel_Draging(msg);
        if (curState == State.Compelete) return;
        // This runs on every drag, but PlayAudio's isPlay flag drops calls made within two seconds
        // of the last sound.
        StartCoroutine(PlayAudio());
        switch (curState)
        {
            case State.OneToTow:
                if (TransLotion(Lotion1, Lotion2)) curState = State.TowToThree;
                break;
            case State.TowToThree:
                if (TransLotion(Lotion2, Lotion3)) curState = State.ThreeToNull;
                break;
            case State.ThreeToNull:
                // lotion3 has no cross-fade partner. The state becomes Compelete only on the first
                // drag after its alpha falls below 0.01, and that drag also switches the touch
                // panel off.
                if (Lotion3.color.a < 0.01f)
                {
                    curState = State.Compelete;
                    Lotion3.color = new Color(1, 1, 1, 0);
                    SendMsg(new TipsTouchPanel_UnactiveTouchPanelMsg());
                }
                else
                {
                    float f = fadeSpeed * Time.deltaTime;
                    Color c = Lotion3.color;
                    c.a -= f;
                    Lotion3.color = c;
                    // Below 0.05 alpha the scene counts as done; the completion messages are sent
                    // once, and the drags go on until lotion3 is gone and the touch panel is off.
                    if (c.a < 0.05f && !isComplete)
                    {
                        isComplete = true;
                        SendMsg(new MsgBase(3093));
                        SendMsg(new MsgBase(15096));
                    }
                }
                break;
            case State.Compelete:
                break;
            default:
                break;

        }
    }

    IEnumerator PlayAudio()
    {
        if (!isPlay)
        {
            isPlay = true;
            SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_003, AudioPlayTag.Once, false, 1f));
            SendMsg(new MsgBase(18018));
            yield return new WaitForSeconds(2f);
            isPlay = false;
        }
    }

    #endregion

    #region interface methot
    #endregion

    #region property
    SpriteRenderer Lotion1
    {
        get
        {
            if(lotion1 == null)
            {
                lotion1 = transform.Find("lotion1").GetComponent<SpriteRenderer>();
            }
            return lotion1;
        }
    }

    SpriteRenderer Lotion2
    {
        get
        {
            if (lotion2 == null)
            {
                lotion2 = transform.Find("lotion2").GetComponent<SpriteRenderer>();
            }
            return lotion2;
        }
    }

    SpriteRenderer Lotion3
    {
        get
        {
            if (lotion3 == null)
            {
                lotion3 = transform.Find("lotion3").GetComponent<SpriteRenderer>();
            }
            return lotion3;
        }
    }
    #endregion
}
