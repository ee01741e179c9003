/*
 * On message 15007, and unless ads were removed by in-app purchase, asks ModuleManager to enter
 * the module whose name GetTypeString maps from the serialized scene type.
 */
using UnityEngine;

public class GAAds : CharacterBase {
    public SceneType type;
    /// <summary>
    /// Because the field is static, all instances share one flag for the session. It starts true
    /// and is cleared after the first qualifying Home entry.
    /// </summary>
    private static bool fristIn = true;
    public GAAds()
    {

    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case 15007:
                Action();
                break;
        }
    }

    public void Start()
    {
        msgIDs = new ushort[] { 15007 };
        RegistSelf(this,msgIDs);
    }

    private void Action()
    {
        if (!PluginManager.Instance.IsAdRemovedByIAP)
        {
            string str = GetTypeString(type);
            // Only the session's first Home entry with a known module name passes true to
            // EnterModule; every other case passes false, including an empty name.
            if (!string.IsNullOrEmpty(str) && fristIn && type == SceneType.Home)
            {
                ModuleManager.Instance.EnterModule(str, true);
                fristIn = false;
            }
            else
            {
                ModuleManager.Instance.EnterModule(str, false);
            }
        }
    }


    /// <summary>
    /// Maps each listed SceneType to a fixed module name. Any other value yields an empty string,
    /// which Action still passes to EnterModule with false.
    /// </summary>
    string GetTypeString(SceneType t)
    {
        switch (t)
        {
            case SceneType.Home: return "stroy_home";
            case SceneType.Map: return "stroy_map";
            case SceneType.Opening: return "stroy_opening";
            case SceneType.Lv1: return "stroy_core_lv1";
            case SceneType.Lv2: return "stroy_core_lv2";
            case SceneType.Lv3: return "stroy_core_lv3";
            case SceneType.Lv4: return "stroy_core_lv4";
            case SceneType.Lv5: return "stroy_core_lv5";
            case SceneType.Lv6: return "stroy_core_lv6";
            case SceneType.Lv7: return "stroy_core_lv7";
            default: return string.Empty;
        }
    }
}
