/*
 * Base for per-character voice hooks. Start calls InitAudio, which fills audioAction with fifteen
 * lambdas, each sending one PlayAudioMsg, and creates an empty Infos dictionary. The seven mood
 * hooks are empty virtuals for subclasses to override.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class CharacterAudio : AudioBase
{
    protected UnityAction[] audioAction;
    protected Dictionary<string, List<CharacterAudioInfo>> Infos;

    protected void Start()
    {
        InitAudio();
    }

    void InitAudio()
    {
        audioAction = new UnityAction[15];
        Infos = new Dictionary<string, List<CharacterAudioInfo>>();

        for (int i = 0; i < 15; i++)
        {
            // id is declared inside the loop so each lambda captures its own value: i=0 gives
            // (AudioNumber)23 and i=14 gives 37.
            AudioNumber id = (AudioNumber)(23 + i);
            audioAction[i] =
               new UnityAction(

                   () =>
                   {
                       SendMsg(new PlayAudioMsg(id));
                   });
        }
    }

    //打招呼
    public virtual void RandomPlayHappyAudio()
    {
    }
    //遭遇到对方
    public virtual void RandomPlayMeetAudio()
    {

    }

    //无所事事
    public virtual void RandomPlayNothingToDOAudio()
    {
    }

    //触碰受伤
    public virtual void RandomPlayPainAudio()
    {

    }

    //尖叫
    public virtual void RandomPlayScreamingAudio()
    {

    }

    //惊讶
    public virtual void RandomPlaySurprisedAudio()
    {

    }

    //生气
    public virtual void RandomPlayAngryAudio()
    {

    }
}

public class CharacterAudioInfo
{
    public string animation;

    public UnityAction[] audioAction;

    public void InitAnimationAction(UnityAction[] src, string[] nums)
    {
        audioAction = new UnityAction[nums.Length];

        for (int i = 0; i < nums.Length; i++)
        {
            // nums holds 1-based numbers as strings, so {"1","3"} picks src[0] and src[2]. A
            // non-numeric entry makes int.Parse throw, and "0" or any value above src.Length goes
            // out of range.
            audioAction[i] = src[int.Parse(nums[i]) - 1];
        }
    }
}
