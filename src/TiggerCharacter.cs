/*
 * Routes drag, hover, tip-panel and action messages to empty virtual hooks for subclasses to
 * override. Start registers the eight message IDs and OnDestroy unregisters them. ProcessEvent
 * drops every message while IsRecvMsg is false; otherwise it filters each ID by name, tag or hover
 * state before calling that ID's hook. isStartHover links the hover, drop and hover-out cases.
 */
using UnityEngine;

/// <summary>
/// Base for drag targets. Hover and drop are matched by GameObject name, hover-out reaches the
/// target being hovered. The receive toggle and action messages are matched by tiggerTag.
/// </summary>
public class TiggerCharacter : CharacterBase {

	public TiggerCharacterTag tiggerTag;

	private bool isRecvTipPanelMsg;
	protected bool IsRecvTipPanelMsg{
		get{
			return isRecvTipPanelMsg;
		}
		set{
			isRecvTipPanelMsg = value;
		}
	}

	private bool isRecvMsg = true;
	protected bool IsRecvMsg{
		get{
			return isRecvMsg;
		}
		set{
			isRecvMsg = value;
		}
	}

	private bool isStartHover = false;

	public override void ProcessEvent(MsgBase tmpMsg){

		if (IsRecvMsg == false) {
			return;
		}

		switch(tmpMsg.msgID){
		case 15014:
			TiggerCharacterMsgBase onDropMsg = (TiggerCharacterMsgBase)tmpMsg;
            if (onDropMsg == null || onDropMsg.name != gameObject.name) return;
            OnCharacterDrop(tmpMsg);
			// Reset so that the next hover counts as a new begin.
			isStartHover = false;
			break;
		case 15012:
			TiggerCharacterMsgBase onHoverMsg = (TiggerCharacterMsgBase)tmpMsg;
			if (onHoverMsg == null || onHoverMsg.name != gameObject.name) return;
			OnCharacterHover (tmpMsg);
			// OnCharacterHover runs on every hover message; the begin hook runs only on the first
			// one since the last drop or hover-out.
			if (isStartHover == false) {
				isStartHover = true;
				OnCharacterHoverBegin(tmpMsg);
			}
			break;
		case 15189:
			Character_IsRecvTouchPanelMsg isRecvTouchPanelMsg = (Character_IsRecvTouchPanelMsg)tmpMsg;
			if (isRecvTouchPanelMsg == null || isRecvTouchPanelMsg.tTag != this.tiggerTag) return;
			// Only this case opens the three tip-panel cases below; the flag starts false.
			IsRecvTipPanelMsg = isRecvTouchPanelMsg.isRecv;
			break;
		case 15013:
			// The message names no target: only the one being hovered hears it.
			if (isStartHover == false) return;
			OnCharacterHoverOut(tmpMsg);
			isStartHover = false;
			break;
		case 15123:
			if (IsRecvTipPanelMsg)
				OnTipTouchPanel_DragBegin(tmpMsg);
			break;
		case 15124:
			if (IsRecvTipPanelMsg)
				OnTipTouchPanel_DragEnd(tmpMsg);
			break;
		case 15122:	
			if(IsRecvTipPanelMsg)
				OnTipTouchPanel_Draging(tmpMsg);
			break;
		case 15190:
			Character_ActionMsg actionMsg = (Character_ActionMsg)tmpMsg;
			if(actionMsg.tTag == tiggerTag)
				OnCharacterAction(actionMsg.objs);
			break;
		}

	}

	/// <summary>
	/// Not virtual: a subclass that declares its own Start must call base.Start, or it never
	/// registers and receives no messages.
	/// </summary>
	protected void Start(){
		tiggerMsg = new ushort[]{
			15012,
			15014,
			15013,
			15123,
			15124,
			15122,
			15189,
			15190
		};
		RegistSelf (this, tiggerMsg);
	}
	
	ushort[] tiggerMsg;

	protected virtual void OnCharacterHoverBegin(MsgBase msg){
		
	}

	protected virtual void OnCharacterDrop(MsgBase msg){

	}

	protected virtual void OnCharacterHover(MsgBase msg){

	}

	protected virtual void OnCharacterHoverOut(MsgBase msg){

	}

	protected virtual void OnTipTouchPanel_DragBegin(MsgBase msg){

	}

	protected virtual void OnTipTouchPanel_Draging(MsgBase msg){

	}

	protected virtual void OnTipTouchPanel_DragEnd(MsgBase msg){
		
	}

	protected virtual void OnCharacterAction(params object[] objs){

	}
	
	protected override void OnDestroy(){
		
		base.OnDestroy ();
		
		if(tiggerMsg != null){
			UnRegistSelf(this, tiggerMsg);
		}
		
	}

}
