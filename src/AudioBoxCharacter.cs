/*
 * Plays one of two sounds while a tagged 2D collider overlaps this character. A "Soap" tag picks
 * audioNumber1, a "Towel" tag picks audioNumber2, and any other tag is ignored. The pick is kept
 * in currAudioNumber, so later stop requests name the same sound.
 */
using UnityEngine;

public class AudioBoxCharacter : TiggerCharacter
{
    public AudioNumber audioNumber1;
    public AudioNumber audioNumber2;

    AudioNumber currAudioNumber;
    public AudioBoxCharacter()
    {

    }

    protected override void OnCharacterHoverBegin(MsgBase msg)
    {
        base.OnCharacterHoverBegin(msg);
    }

    protected override void OnCharacterDrop(MsgBase msg)
    {
        base.OnCharacterDrop(msg);
        StopAudio();
    }

    void PlayAudio()
    {
        SendMsg(new PlayAudioMsg(currAudioNumber, AudioPlayTag.Once, false, 1f));
    }

    void StopAudio()
    {
        // Exit or drop stops whichever sound was chosen last.
        SendMsg(new StopAudioMsg(currAudioNumber));
    }

    /// <summary>
    /// Other tags return before PlayAudio and leave the previous pick unchanged.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Soap")
        {
            currAudioNumber = audioNumber1;
        }
        else if(collision.tag == "Towel")
        {
            currAudioNumber = audioNumber2;
        }
        else
        {
            return;
        }
        PlayAudio();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag != "Soap" && collision.tag != "Towel") return;
        StopAudio();
    }
}
