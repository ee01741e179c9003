/*
 * Maps each of the Play1 to Play7 hooks from AudioHelp to sound messages. Single-sound hooks call
 * SendMsg directly. Multi-sound hooks wrap each choice in a UnityAction and leave the choice to
 * RandomHelp.CallRandomAction. The class keeps no fields, so every call is independent of earlier
 * ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AudioHelpMermaid : AudioHelp
{
    /// <summary>
    /// Play1, Play3 and Play7 each send PlaySoundEffect_024, which keeps these three hooks
    /// identical unless they are changed together.
    /// </summary>
    protected override void Play1()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));
    }
    protected override void Play2()
    {
        // Three candidates (028, 031, 034). Of these, only 028 also appears in the Play4 and Play5
        // lists.
        RandomHelp.CallRandomAction(
            new UnityAction(
                () =>
                {
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028));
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
            );
    }

    protected override void Play3()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));
    }
    protected override void Play4()
    {
        // Play4 and Play5 share the identical candidate list 026, 027, 028 and 033. Keep the two
        // in step when changing either.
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
                    SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_033));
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
                      SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_033));
                  })
            );
    }
    protected override void Play6()
    {
        // Play6 sends PlaySoundEffect_032, which no other hook in this class uses.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_032));
    }
    protected override void Play7()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_024));
    }
}
