/// <summary>
/// Ten scene kinds: Home, Map, Opening, then levels Lv1 to Lv7.
/// </summary>
public enum SceneType
{
    Home,
    Map,
    Opening,
    Lv1,
    Lv2,
    Lv3,
    Lv4,
    Lv5,
    Lv6,
    Lv7
}
