/*
 * Message types for TiggerCharacter; each constructor stamps the ID that
 * TiggerCharacter.ProcessEvent switches on. Hover (15012), drop (15014) and hover-out (15013)
 * carry a target GameObject name and default to TiggerCharacterTag_1. The receive-toggle (15189)
 * and action (15190) messages pass an empty name and default to TiggerCharacterTag.None, because
 * the receiver matches them by tag alone.
 */
using UnityEngine;

public class TiggerCharacterMsgBase : MsgBase {

	/// <summary>
	/// 脚本所挂载的GameObject名称
	/// </summary>
	public string name;

	/// <summary>
	/// tigger识别码
	/// </summary>
	public TiggerCharacterTag tTag;

	/// <summary>
	/// 鼠标在世界坐标系中的位置
	/// </summary>
	public Vector3 worldPos;

	/// <summary>
	/// Protected, so only the subclasses below create messages, and none of them sets worldPos.
	/// </summary>
	protected TiggerCharacterMsgBase(string name, TiggerCharacterTag tTag = TiggerCharacterTag.TiggerCharacterTag_1){
		this.name = name;
		this.tTag = tTag;
	}
}

/// <summary>
/// Tigger角色的Hover消息
/// </summary>
public class TiggerCharacter_OnHoverMsg : TiggerCharacterMsgBase{

	public TiggerCharacter_OnHoverMsg(string name, TiggerCharacterTag tTag =  TiggerCharacterTag.TiggerCharacterTag_1):base(name, tTag){
		msgID = 15012;
	}

}

/// <summary>
/// Tigger角色的Drop消息
/// </summary>
public class TiggerCharacter_OnDropMsg : TiggerCharacterMsgBase{
	
	public TiggerCharacter_OnDropMsg(string name, TiggerCharacterTag tTag = TiggerCharacterTag.TiggerCharacterTag_1):base(name, tTag){
		msgID = 15014;
	}
	
}

/// <summary>
/// Tigger角色的HoverOut消息
/// </summary>
public class TiggerCharacter_OnHoverOutMsg : TiggerCharacterMsgBase{
	
	public TiggerCharacter_OnHoverOutMsg(string name, TiggerCharacterTag tTag = TiggerCharacterTag.TiggerCharacterTag_1):base(name, tTag){
		msgID = 15013;
	}
	
}

/// <summary>
/// 控制tigger对象是否接收TouchPanel的触发消息
/// </summary>
public class Character_IsRecvTouchPanelMsg : TiggerCharacterMsgBase{

	public bool isRecv;

	public Character_IsRecvTouchPanelMsg(bool isRecv, TiggerCharacterTag tTag = TiggerCharacterTag.None):base(string.Empty, tTag){
		msgID = 15189;
		this.isRecv = isRecv;
	}
}

/// <summary>
/// Tigger角色的Action消息
/// </summary>
public class Character_ActionMsg : TiggerCharacterMsgBase{

	public object[] objs;

	/// <summary>
	/// Because objs is a params list after an optional tag, a caller who passes objects must give
	/// the tag first.
	/// </summary>
	public Character_ActionMsg(TiggerCharacterTag tTag = TiggerCharacterTag.None, params object[] objs):base(string.Empty, tTag){
		msgID = 15190;
		this.objs = objs;
	}

}
