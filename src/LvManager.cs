/*
 * Keeps the current level and the furthest level reached in PlayerPrefs, behind a lazily created
 * singleton whose getters reload both values before returning them. LvComplete saves the finished
 * level and raises progress only when nextLvIndex is higher: progress 2 with next 4 becomes 4 and
 * marks a new level, while next 1 leaves progress at 2. IsNewLv reports the result of the latest
 * LvComplete and is kept only in memory.
 */
using UnityEngine;

public class LvManager
{
    private static LvManager _instance;
    private int curProgress;
    private int curLv;
    private bool newLv;

    private LvManager()
    {
        UpdateData();
    }

    private static LvManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LvManager();
            }
            return _instance;
        }
    }

    public static void LvComplete(int lv , int nextLvIndex)
    {
        Instance.newLv = false;
        Instance.UpdateData();
        Instance.curLv = lv;
        Instance.SaveInt("CurSceneIndex", lv);
        if (Instance.curProgress < nextLvIndex)
        {
            Instance.curProgress = nextLvIndex;
            Instance.SaveInt("ProgressSceneIndex", nextLvIndex);
            Instance.newLv = true;
        }
    }

    public static void ResetLv()
    {
        Instance.curProgress = 0;
        Instance.curLv = 0;
        Instance.SaveInt("CurSceneIndex", 0);
        Instance.SaveInt("ProgressSceneIndex", 0);
    }

    public static int GetCurProgressSceneIndex()
    {
        Instance.UpdateData();
        return Instance.curProgress;
    }

    public static int GetCurSceneIndex()
    {
        Instance.UpdateData();
        return Instance.curLv;
    }

    public static bool IsNewLv()
    {
        return Instance.newLv;
    }

    private void SaveInt(string name, int data)
    {
        PlayerPrefs.SetInt(name, data);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keys that were never saved leave the in-memory values unchanged, which are 0 on first use.
    /// </summary>
    private void UpdateData()
    {
        if (PlayerPrefs.HasKey("CurSceneIndex"))
        {
            curLv = PlayerPrefs.GetInt("CurSceneIndex");
        }

        if (PlayerPrefs.HasKey("ProgressSceneIndex"))
        {
            curProgress = PlayerPrefs.GetInt("ProgressSceneIndex");
        }
    }
}
