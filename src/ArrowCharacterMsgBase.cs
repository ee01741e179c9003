/*
 * Messages that ArrowCharacter handles: ArrowCharacter_ShowMsg carries ID 15015 and
 * ArrowCharacter_HideMsg carries ID 15016. Each one only reaches an ArrowCharacter whose arrowTag
 * equals its ArrowTag.
 */
using UnityEngine;

public class ArrowCharacterMsgBase : MsgBase {

	/// <summary>
	/// 箭头脚本识别码：唯一性
	/// </summary>
	public ArrowCharacterTag ArrowTag;

}

/// <summary>
/// 箭头脚本的显示消息
/// </summary>
public class ArrowCharacter_ShowMsg : ArrowCharacterMsgBase{
	
	public ArrowCharacter_ShowMsg(ArrowCharacterTag ArrowTag){
		msgID = 15015;
		this.ArrowTag = ArrowTag;
	}
	
}

/// <summary>
/// 箭头脚本的隐藏消息
/// </summary>
public class ArrowCharacter_HideMsg : ArrowCharacterMsgBase{
	
	public ArrowCharacter_HideMsg(ArrowCharacterTag ArrowTag){
		msgID = 15016;
		this.ArrowTag = ArrowTag;
	}
	
}
