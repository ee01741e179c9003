/*
 * Keeps the player's store unlock flags as one bit mask, saved in PlayerPrefs, with static helpers
 * to read it, add to it, reset it and test it. Saving a flag ORs it in and broadcasts the whole
 * mask in a SetUnLockMsg, which each Lock subclass tests against its own bit. The singleton is set
 * in Awake, and messages addressed to this manager go to its own ProcessEvent while all others go
 * to MsgCenter.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each value is a single bit, so flags can be combined, for example Gold|Tool = 0x9.
/// </summary>
public enum StorePanelState
{
    Gold = 0x1,
    Character = 0x2,
    Level = 0x4,
    Tool = 0x8,
    ALLTool = 0x10,
    Full = 0x20
}

public class LockManager : ManagerBase
{
    private static LockManager instance;
    private static ushort LockIDCount = 1;
    private Dictionary<ushort, LockBase> lockDict;
    private int storeState = 0;

    private const string C_STORESTATENAME = "StoreState";

    public LockManager()
    {

    }

    public static LockManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.LockManager)
        {
            ProcessEvent(msg);
        }
        else
        {
            MsgCenter.Instance.SendToMsg(msg);
        }
    }

    Dictionary<ushort, LockBase> LockDict
    {
        get
        {
            if (lockDict == null)
            {
                lockDict = new Dictionary<ushort, LockBase>();
            }
            return lockDict;
        }
    }

    public ushort RegistLock(LockBase _lock)
    {
        LockDict.Add(LockIDCount, _lock);
        // Returns the ID just used and then advances the static counter, so IDs start at 1 and are
        // shared across instances.
        return LockIDCount++;
    }

    public void UnRegistLock(ushort LockID)
    {
        if (LockDict.ContainsKey(LockID))
        {
            LockDict.Remove(LockID);
        }
    }

    public static int GetLockState()
    {
        // The cached field is overwritten only when a saved value exists; otherwise its current
        // value stands.
        if (PlayerPrefs.HasKey(C_STORESTATENAME))
            Instance.storeState = PlayerPrefs.GetInt(C_STORESTATENAME);

        return Instance.storeState;
    }

    public static void SaveLockState(StorePanelState state)
    {
        // Bits only accumulate: with 0x2 stored, saving Level gives 0x2|0x4 = 0x6.
        Instance.storeState = (Instance.storeState | (int)state);
        PlayerPrefs.SetInt(C_STORESTATENAME, Instance.storeState);
        Debug.Log(Instance.storeState + " | " + (int)state + " = Save : " + Instance.storeState);

        Instance.SendLockStateMsg();
    }

    /// <summary>
    /// 用于debug功能下重置解锁状态
    /// </summary>
    public static void ResetLockState()
    {
        // No unlock message is sent here, so live locks keep their current state.
        Instance.storeState = 0;
        PlayerPrefs.SetInt(LockManager.C_STORESTATENAME, Instance.storeState);
    }

    public static bool JudgeLockState(StorePanelState state)
    {
        GetLockState();
        return JudgeLockState((int)state);
    }

    public static bool JudgeLockState(int state)
    {
        // This overload uses the cached mask without reloading it; the enum overload reloads
        // first.
        return (Instance.storeState & state) != 0;
    }

    void SendLockStateMsg()
    {
        SendMsg(new SetUnLockMsg(storeState));
		SendMsg(new MsgBase(3138));
    }
}
