/*
 * Routes seven message IDs to seven empty virtual Play hooks that subclasses override to make
 * sound. Start registers for the same seven IDs through RegistSelf, and the switch in ProcessEvent
 * ignores any other ID.
 */
using UnityEngine;

/// <summary>
/// 提示按钮的发音
/// </summary>
public class AudioHelp : AudioBase
{
    /// <summary>
    /// 收到消息
    /// </summary>
    /// <param name="tmpMsg"></param>
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            case 18012:
                Play1();
                break;
            case 18013:
                Play2();
                break;
            case 18014:
                Play3();
                break;
            case 18015:
                Play4();
                break;
            case 18016:
                Play5();
                break;
            case 18017:
                Play6();
                break;
            case 18018:
                Play7();
                break;
        }
    }
    void Start()
    {
        // Keep this list and the switch cases in step: a case whose ID is not listed here is never
        // registered, and a listed ID with no case does nothing.
        msgIDs = new ushort[] { 18012, 18013, 18014
            , 18015, 18016, 18017, 18018 };

        RegistSelf(this, msgIDs);
    }

    virtual protected void Play1() { }
    virtual protected void Play2(){ }
    virtual protected void Play3() { }
    virtual protected void Play4() { }
    virtual protected void Play5() { }
    virtual protected void Play6() { }
    virtual protected void Play7() { }
}
