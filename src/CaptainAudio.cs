/*
 * Overrides all seven mood hooks declared by CharacterAudio, each ending in a PlayAudioMsg sent
 * through SendMsg. Five of them pass lambdas to RandomHelp.CallRandomAction, and each lambda
 * builds and sends one message when invoked. The happy and angry hooks skip the random step and
 * send one fixed effect. None of these overrides reads the audioAction table or the Infos
 * dictionary that the base class creates in Start. They also add no fields, so calls do not affect
 * one another.
 */
using UnityEngine;
using UnityEngine.Events;


public class CaptainAudio : CharacterAudio
{
    public override void RandomPlayNothingToDOAudio()
    {
        // Three candidates: 033, 036 and 037.
        RandomHelp.CallRandomAction(new UnityAction(

                 () =>
                 {
                     SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_033));
                 }),new UnityAction(

                 () =>
                 {
                     SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_036));
                 }),
             new UnityAction(

                 () =>
                 {
                     SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_037));
                 })
           );
    }

    public override void RandomPlayMeetAudio()
    {
        // Only two candidates here, 024 and 032.
        RandomHelp.CallRandomAction(
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));
                }),
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_032));
                })
          );
    }

    public override void RandomPlayHappyAudio()
    {
        // No random step: this hook sends PlaySoundEffect_025 on every call.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025));

    }

    public override void RandomPlayPainAudio()
    {
        // Four candidates: 028, 029, 030 and 048. Effect 028 is also the single sound of the angry
        // hook, so both moods can produce it.
        RandomHelp.CallRandomAction(
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028));
                       }),
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029));
                       }), new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030));
                       }), new UnityAction(
                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_048));
                       })
                 );
    }

    public override void RandomPlayScreamingAudio()
    {
        // Three candidates: 026, 038 and 047. Effect 026 also appears in the surprised list.
        RandomHelp.CallRandomAction(
                  new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_026));
                       }),
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_038));
                       }),
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_047));
                       })
                 );
    }

    public override void RandomPlaySurprisedAudio()
    {
        // Five candidates, the longest list in this class: 026, 027, 030, 049 and 050.
        RandomHelp.CallRandomAction(
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_026));
                       }),
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_027));
                       }),
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030));
                       }),
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_049));
                       })
                   , new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_050));
                       })
                 );
    }

    public override void RandomPlayAngryAudio()
    {
        // Sends PlaySoundEffect_028 directly on each call. The same effect is one of the pain
        // candidates.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028));
    }
}
