/*
 * Binds AudioHelp's Play1 to Play7 hooks to sound messages. A hook either sends one PlayAudioMsg
 * through SendMsg, or passes a set of sending lambdas to RandomHelp.CallRandomAction. The class
 * holds no state, so the hooks can be called in any order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AudioHelpZombie : AudioHelp
{
    protected override void Play1()
    {
        // Play1 sends PlaySoundEffect_025, while Play3 and Play7 send PlaySoundEffect_024, so the
        // three single-sound hooks differ here.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025));
    }
    protected override void Play2()
    {
        // Candidates 030, 031 and 032. All three also appear in the Play4 and Play5 lists.
        RandomHelp.CallRandomAction(
            new UnityAction(
                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030));
                }),
            new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031));
                }),
new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_032));
                })
            );

    }
    protected override void Play3()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));

    }
    protected override void Play4()
    {
        // Play4 and Play5 use the same list of 028, 030, 031 and 032. Edit both together to keep
        // them matching.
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
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031));
                }),
new UnityAction(

                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_032));
                })
            );
    }
    protected override void Play5()
    {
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
                      SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031));
                  }),
              new UnityAction(

                  () =>
                  {
                      SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_032));
                  })
            );
    }
    protected override void Play6()
    {
        // Play6 sends PlaySoundEffect_037, used by no other hook in this class.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_037));
    }
    protected override void Play7()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));
    }
}
