/*
 * Registers for the tool Action message in Start and drops the registration in OnDestroy.
 * ProcessEvent passes an Action message's objects to the overridable OnToolActionCall only when
 * its toolIndex equals this tool's toolIndex. ToolActionMsg carries that index and the objects,
 * and sets its own message ID.
 */
using UnityEngine;

//执行动作的工具，例如滴甘油，吹红血丝颜料
public class ActionToolCharacter : ToolBase
{
    private ushort[] ActionToolCharacterMsgIds;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);

        switch (tmpMsg.msgID)
        {
            default:
                break;
            case (ushort)ToolMsgEnum.Action:
                {
                    ToolActionMsg temp = (ToolActionMsg)tmpMsg;

                    // Messages aimed at other tool indexes are ignored, so many tools can listen
                    // on the one Action ID.
                    if (temp.toolIndex == toolIndex)
                    {
                        OnToolActionCall(temp.objs);
                    }

                }
                break;
        }
    }

    protected void Start()
    {
        ActionToolCharacterMsgIds = new ushort[]
        {
           (ushort)ToolMsgEnum.Action
        };

        RegistSelf(this, ActionToolCharacterMsgIds);
    }

    #region 虚函数
    protected virtual void OnToolActionCall(params object[] objs)
    {

    }
    #endregion

    #region 消息处理

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The array is null if Start never ran, and then there is nothing to unregister.
        if (ActionToolCharacterMsgIds != null)
        {
            UnRegistSelf(this, ActionToolCharacterMsgIds);
        }
    }
    #endregion
}

public class ToolActionMsg : MsgBase
{
    public object[] objs;

    public int toolIndex;

    public ToolActionMsg(int toolIndex, params object[] objs)
    {
        this.msgID = (ushort)ToolMsgEnum.Action;
        this.toolIndex = toolIndex;
        this.objs = objs;
    }
}
