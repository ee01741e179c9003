/*
 * Starts a delayed run sequence either when message 15007 arrives or right away at start if
 * autoStart is set.
 */
using UnityEngine;
using System.Collections;

public class OnBeginSceneRun : CharacterBase {

    private Animator _animator;
    public bool autoStart = false;
    /// <summary>
    /// Finds the first Animator among the children on first use and caches it.
    /// </summary>
    Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            return _animator;
        }
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);

        switch(tmpMsg.msgID)
        {
            case 15007:
                StartCoroutine(BeginRun());
            break;
        }
    }

    void Start()
    {
        msgIDs = new ushort[]{
            15007
        };

        // Registration happens in Start, so a 15007 message sent before this object starts is not
        // received.
        RegistSelf(this , msgIDs);

        if (autoStart)
        {
            StartCoroutine(BeginRun());
        }
	}

    IEnumerator BeginRun()
    {
        // After 1.5 s sends Msg_Common.Start (18010) and 3004, then sets the banner scene index to 1.
        yield return new WaitForSeconds(1.5f);
		SendMsg(new MsgBase((ushort)Msg_Common.Start));
		SendMsg(new MsgBase(3004));
        PluginManager.Instance.showBannerSceneIdx = 1;
    }
}
