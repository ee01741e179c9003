/*
 * Message types that set their msgID in the constructor; LvBase handles 15007, 15008 and 15076,
 * but it does not register the 15077 completion message.
 */
using UnityEngine;

public class SceneCharacter_AddMissionPointMsg : MsgBase
{
    public int toolIndex;
    public int point;
    public Transform completeEffectPopPos;

    /// <summary>
    /// Without a pop position, completeEffectPopPos stays null, and LvBase passes that null on to
    /// the tick message.
    /// </summary>
    public SceneCharacter_AddMissionPointMsg(int toolIndex,int point = 1)
    {
        msgID = 15076;
        this.toolIndex = toolIndex;
        this.point = point;
    }

    public SceneCharacter_AddMissionPointMsg(int toolIndex, Transform popPos, int point = 1)
    {
        msgID = 15076;
        this.toolIndex = toolIndex;
        this.point = point;
        this.completeEffectPopPos = popPos;
    }
}

public class LvInitMsg : MsgBase
{
    public LvInitMsg()
    {
        msgID = 15008;
    }
}

public class LvStartMsg : MsgBase
{
    public int Lv;
    /// <summary>
    /// LvBase reacts only to the ID, so it never reads Lv.
    /// </summary>
    public LvStartMsg(int lv = 0)
    {
        msgID = 15007;
        Lv = lv;
    }
}

public class SceneCharacter_MissonCompleteMsg : MsgBase
{
    public int level;
    public SceneCharacter_MissonCompleteMsg(int level)
    {
        msgID = 15077;
        this.level = level;
    }
}
