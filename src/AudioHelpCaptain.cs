/*
 * Gives the seven AudioHelp hooks their sounds, each sent as a PlayAudioMsg with the same trailing
 * arguments (Once, false, 1f). Play2, Play4 and Play5 pass several alternative sends to
 * RandomHelp.CallRandomAction, which decides which of them runs. The other four hooks each send
 * one fixed clip.
 */
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 提示按钮的发音
/// </summary>
public class AudioHelpCaptain : AudioHelp
{
    protected override void Play1()
    {
        // Play1, Play3 and Play7 all request PlaySoundEffect_025, so those three message IDs sound
        // alike.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025, AudioPlayTag.Once, false, 1f));
    }
    protected override void Play2()
    {

        // Three candidates, 028, 030 and 033, none of which Play4 or Play5 uses; each delegate
        // captures only this.
        RandomHelp.CallRandomAction(
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_028, AudioPlayTag.Once, false, 1f));
            },
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_030, AudioPlayTag.Once, false, 1f));
            },
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_033, AudioPlayTag.Once, false, 1f));
            });
    }
    protected override void Play3()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025, AudioPlayTag.Once, false, 1f));
    }
    protected override void Play4()
    {
        // Same four candidates as Play5 (026, 027, 029, 031), written out separately, so editing
        // one list leaves the other unchanged.
        RandomHelp.CallRandomAction(
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_026, AudioPlayTag.Once, false, 1f));
            },
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_027, AudioPlayTag.Once, false, 1f));
            },
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029, AudioPlayTag.Once, false, 1f));
            },
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031, AudioPlayTag.Once, false, 1f));
            });
    }
    protected override void Play5()
    {
        RandomHelp.CallRandomAction(
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_026, AudioPlayTag.Once, false, 1f));
            },
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_027, AudioPlayTag.Once, false, 1f));
            },
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_029, AudioPlayTag.Once, false, 1f));
            },
            delegate
            {
                SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_031, AudioPlayTag.Once, false, 1f));
            });
    }
    protected override void Play6()
    {
        // Only Play6 uses PlaySoundEffect_035.
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_035, AudioPlayTag.Once, false, 1f));
    }
    protected override void Play7()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_025, AudioPlayTag.Once, false, 1f));
    }
}
