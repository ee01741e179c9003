using UnityEngine;

/// <summary>
/// Saved ints (AudioOpen, AudioInit, CharacterIndex, RatePanel) in PlayerPrefs; a missing key reads 0.
/// </summary>
public static class GlobalData
{
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
}
