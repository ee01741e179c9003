/*
 * Plays audioNumber once when a 2D collider tagged listionTag enters this object's trigger, and
 * sends a stop message for it when such a collider leaves.
 */
using UnityEngine;

//进入指定物体音效范围内的时候，播放音效，离开的时候停止
public class TiggerAudioPlayCharacter : AudioBase
{

    public string listionTag;
    public AudioNumber audioNumber;

    // Use this for initialization
    void Start () {
		
	}

    #region 核心
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == listionTag)
        {
            SendMsg(new PlayAudioMsg(audioNumber, AudioPlayTag.Once));
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == listionTag)
        {
            SendMsg(new StopAudioMsg(audioNumber));
        }
    }
    #endregion
}
