/*
 * Supplies the sounds for the Play1 to Play7 hooks inherited from AudioHelp. Each override either
 * sends one PlayAudioMsg through SendMsg, or passes a set of lambdas to
 * RandomHelp.CallRandomAction. Each of those lambdas sends one message when it is invoked. No
 * state is kept between calls, so the hooks can run in any order and any number of times.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AudioHelpFrankenstein : AudioHelp
{
    /// <summary>
    /// Play1, Play3 and Play7 all send the same effect, PlaySoundEffect_025, so editing one of them
    /// does not change the other two.
    /// </summary>
    protected override void Play1()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025));
    }
    protected override void Play2()
    {
        // Three candidates: 029, 030 and 033. Each lambda builds its PlayAudioMsg only when
        // invoked, so nothing is sent until RandomHelp invokes one.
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
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_033));
                })
            );

    }
    protected override void Play3()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025));

    }
    protected override void Play4()
    {
        // Play4 and Play5 list the same four candidates (026, 027, 028, 031) in the same order. An
        // edit to one list is not mirrored in the other.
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
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031));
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
                      SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031));
                  })
            );
    }
    protected override void Play6()
    {
        // Play6 is the only hook in this class that sends PlaySoundEffect_034.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_034));
    }
    protected override void Play7()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025));
    }
}
