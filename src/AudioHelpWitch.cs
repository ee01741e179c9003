/*
 * Chooses the sound messages behind AudioHelp's Play1 to Play7 hooks. Fixed hooks send one
 * PlayAudioMsg through SendMsg. Varied hooks give RandomHelp.CallRandomAction a set of lambdas,
 * each sending a single message when run. Nothing is stored between calls, so call order does not
 * matter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AudioHelpWitch : AudioHelp
{
    protected override void Play1()
    {
        // Play1, Play3 and Play7 all send PlaySoundEffect_024, so a change to one does not carry
        // over to the others.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));
    }
    protected override void Play2()
    {
        // Three candidates (029, 030, 034). The message object is created inside the lambda, so it
        // is only built for the lambda that actually runs.
        RandomHelp.CallRandomAction(
            new UnityAction(
                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029));
                }),
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030));
                }),
new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_034));
                })
            );

    }
    protected override void Play3()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));

    }
    protected override void Play4()
    {
        // Play4 and Play5 carry the same candidates in the same order: 026, 027, 028 and 034.
        // Effect 034 is also in Play2, so it can come from any of these three hooks.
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
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028));
                }),
new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_034));
                })
            );
    }
    protected override void Play5()
    {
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
                      SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028));
                  }),
              new UnityAction(

                  () =>
                  {
                      SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_034));
                  })
            );
    }
    protected override void Play6()
    {
        // Play6 is the one hook here that sends PlaySoundEffect_032.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_032));
    }
    protected override void Play7()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));
    }
}
