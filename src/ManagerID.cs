/// <summary>
/// Each value is the first message ID of the manager's family; a family spans FrameTools.MSGSpan IDs.
/// </summary>
public enum ManagerID
{
    GameManager = 0,
    UImanager = FrameTools.MSGSpan,
    AssetManager = FrameTools.MSGSpan * 2,
    NetManager = FrameTools.MSGSpan * 3,
    PlayerManager = FrameTools.MSGSpan * 4,
    CharacterManager = FrameTools.MSGSpan * 5,
    AudioManager = FrameTools.MSGSpan * 6,
    DataManager = FrameTools.MSGSpan * 7,
    LockManager = FrameTools.MSGSpan * 8
}
