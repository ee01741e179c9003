using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites by name, loaded through Resources on first use and kept until ClearAll. A null, empty or
/// unknown name gives null.
/// </summary>
public static class PreloadingData
{
    private static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static Sprite GetPreLoadingData_Sprite(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        Sprite sp;
        if (!sprites.TryGetValue(name, out sp) || sp == null)
        {
            sp = Resources.Load<Sprite>(name);
            if (sp != null)
                sprites[name] = sp;
        }
        return sp;
    }

    public static void ClearAll()
    {
        sprites.Clear();
    }
}
