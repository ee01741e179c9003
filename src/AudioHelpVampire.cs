/*
 * Overrides Play1 through Play7 of AudioHelp with empty bodies, so calling any of these hooks on
 * this class sends no PlayAudioMsg and has no effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AudioHelpVampire : AudioHelp
{
    protected override void Play1()
    {
    }

    protected override void Play2()
    {
    }

    protected override void Play3()
    {
    }

    protected override void Play4()
    {
    }

    protected override void Play5()
    {
    }

    protected override void Play6()
    {
    }

    protected override void Play7()
    {
    }
}
