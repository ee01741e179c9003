/// <summary>
/// Tool action ID, received by ActionToolCharacter (character family).
/// </summary>
public enum ToolMsgEnum : ushort
{
    Action = 15200
}
