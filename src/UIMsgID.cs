/// <summary>
/// Mixed-family IDs: the mute messages are received by the audio player, so they lie in the audio family.
/// </summary>
public enum UIMsgID : ushort
{
    UI_CommonData_ResAll_GetAssets = 3151,
    Audio_SetMute = 18006,
    Audio_GetMute = 18007
}
