/*
 * Overrides the seven mood hooks of CharacterAudio, each sending PlayAudioMsg values through
 * SendMsg. Unlike the other character classes shown, only the angry hook here sends a single fixed
 * effect. The other six wrap each candidate in a UnityAction and pass the set to
 * RandomHelp.CallRandomAction. Each lambda creates its message when it runs, not when the set is
 * built. No fields are added, and audioAction and Infos are not read, so calls are independent.
 */
using UnityEngine;
using UnityEngine.Events;


public class MermaidAudio : CharacterAudio
{
    public override void RandomPlayNothingToDOAudio()
    {
        // Five candidates: 029, 031, 034, 037 and 047. This is the longest list in this class, and
        // 029 and 031 also appear among the surprised candidates.
        RandomHelp.CallRandomAction(
                 new UnityAction(

                     () =>
                     {
                         SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029));
                     }),
                 new UnityAction(

                     () =>
                     {
                         SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031));
                     }),
                 new UnityAction(

                     () =>
                     {
                         SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_034));
                     })
                   ,
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_037));
                       })
                   , new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_047));
                       })
           );
    }

    public override void RandomPlayMeetAudio()
    {
        // Two candidates, 030 and 038. Effect 030 is also the sound the angry hook sends on every
        // call.
        RandomHelp.CallRandomAction(
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030));
                }),
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_038));
                })
          );
    }

    public override void RandomPlayHappyAudio()
    {
        // The happy hook is randomized here, with three candidates: 024, 025 and 048.
        RandomHelp.CallRandomAction(
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));
                }),
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025));
                }),
            new UnityAction(
                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_048));
                })
          );
    }

    public override void RandomPlayPainAudio()
    {
        // Two candidates: 028 and 033.
        RandomHelp.CallRandomAction(
                 new UnityAction(

                     () =>
                     {
                         SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028));
                     }),
                 new UnityAction(

                     () =>
                     {
                         SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_033));
                     })
               );
    }

    public override void RandomPlayScreamingAudio()
    {
        // Three candidates: 026, 049 and 051. Effect 049 is shared with the surprised list.
        RandomHelp.CallRandomAction(
               new UnityAction(

                   () =>
                   {
                       SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_026));
                   }),
               new UnityAction(

                   () =>
                   {
                       SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_049));
                   }), new UnityAction(

                   () =>
                   {
                       SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_051));
                   })
             );
    }

    public override void RandomPlaySurprisedAudio()
    {
        // Four candidates: 027, 029, 031 and 049. Changing 049 here does not change it in the
        // screaming list.
        RandomHelp.CallRandomAction(
               new UnityAction(

                   () =>
                   {
                       SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_027));
                   }),
               new UnityAction(

                   () =>
                   {
                       SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029));
                   }),
               new UnityAction(

                   () =>
                   {
                       SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031));
                   }),
               new UnityAction(
                   () =>
                   {
                       SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_049));
                   })
             );
    }

    public override void RandomPlayAngryAudio()
    {
        // Sends PlaySoundEffect_030 directly on each call. It is the only hook in this class
        // without a random step.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030));
    }
}
