/*
 * Overrides the seven mood hooks of CharacterAudio, each ending in a PlayAudioMsg sent through
 * SendMsg. Five of them give RandomHelp.CallRandomAction a set of lambdas, and each lambda builds
 * and sends one message only when invoked. The happy and angry hooks send a single fixed effect
 * directly. The class adds no fields and does not read the audioAction table or Infos, so each
 * call stands alone.
 */
using UnityEngine;
using UnityEngine.Events;


public class FrankensteinAudio : CharacterAudio
{
    public override void RandomPlayNothingToDOAudio()
    {
        // Two candidates, 033 and 035. Effect 035 is also a candidate of the meet hook.
        RandomHelp.CallRandomAction(new UnityAction(

                 () =>
                 {
                     SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_033));
                 }),
             new UnityAction(

                 () =>
                 {
                     SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_035));
                 })
           );
    }

    public override void RandomPlayMeetAudio()
    {
        // Candidates 025 and 035. Effect 025 is the same sound the happy hook always sends.
        RandomHelp.CallRandomAction(
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025));
                }),
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_035));
                })
          );
    }

    public override void RandomPlayHappyAudio()
    {
        // No random step: every call sends PlaySoundEffect_025.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025));
    }

    public override void RandomPlayPainAudio()
    {
        // Four candidates: 026, 027, 029 and 031. Effect 029 is also the angry hook's fixed sound.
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
                          SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029));
                      }),
                  new UnityAction(

                      () =>
                      {
                          SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031));
                      })
                );
    }

    public override void RandomPlayScreamingAudio()
    {
        // Candidates 026 and 027, both also in the pain list, so these two moods can produce the
        // same sound.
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
                       })
                 );
    }

    public override void RandomPlaySurprisedAudio()
    {
        // Three candidates: 028, 030 and 033. Effect 033 overlaps with the idle hook's list.
        RandomHelp.CallRandomAction(
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028));
                       }),
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030));
                       }),
                   new UnityAction(

                       () =>
                       {
                           SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_033));
                       })
                 );
    }

    public override void RandomPlayAngryAudio()
    {
        // Sends PlaySoundEffect_029 directly on each call, without going through RandomHelp.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029));
    }
}
