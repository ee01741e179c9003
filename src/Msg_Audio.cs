/// <summary>
/// Audio command IDs (audio family, 18000-20999).
/// </summary>
public enum Msg_Audio : ushort
{
    PlayAudio = 18001,
    StopAudio,
    CheckPlay,
    PlayBGM,
    GetAudioClip
}
