/*
 * On message 15001, sets the Animator's IsOpen flag and plays sound effect 002 once. It expects an
 * Animator on the same object, because GetComponent is called on every such message.
 */
using UnityEngine;

public class HomeStartAction : CharacterBase
{
    public HomeStartAction()
    {

    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case 15001:
                Action();
                break;
        }
    }

    private void Start()
    {
        msgIDs = new ushort[] { 15001 };
        RegistSelf(this, msgIDs);
    }

    private void Action()
    {
        GetComponent<Animator>().SetBool("IsOpen", true);
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_002, AudioPlayTag.Once, false, 1f));
    }
}
