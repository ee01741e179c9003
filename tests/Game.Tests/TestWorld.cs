using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its world in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for tests: a fresh world with the launch scene's MsgCenter, scene building,
/// named UI children, and input through ExecuteEvents.
/// </summary>
public static class TestWorld
{
    /// <summary>Fresh world; the launch scene's hub object boots every manager.</summary>
    public static MsgCenter Boot()
    {
        EngineLoop.Reset();
        return new GameObject("MsgCenter").AddComponent<MsgCenter>();
    }

    /// <summary>Runs build when the scene of that name loads, as the engine would build it.</summary>
    public static void OnScene(string sceneName, Action build)
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == sceneName)
                build();
        };
    }

    public static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 5.4f;
        return cam;
    }

    /// <summary>The scene's "Canvas", which UIManager puts the panel layers under.</summary>
    public static Transform Canvas()
    {
        GameObject go = GameObject.Find("Canvas");
        if (go == null)
        {
            go = new GameObject("Canvas");
            go.AddComponent<Canvas>();
        }
        return go.transform;
    }

    /// <summary>A named child carrying the given widgets and a UIBehaivour, as panels find them.</summary>
    public static GameObject UI(Transform parent, string name, params Type[] widgets)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        foreach (Type t in widgets)
            go.AddComponent(t);
        go.AddComponent<UIBehaivour>();
        return go;
    }

    public static GameObject Button(Transform parent, string name)
    {
        return UI(parent, name, typeof(Image), typeof(Button));
    }

    /// <summary>An inactive-in-use prefab registered for Resources.Load(name).</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        foreach (Type t in components)
            go.AddComponent(t);
        Resources.Add(name, go);
        return go;
    }

    public static AudioClip Clip(string name, float seconds = 1f)
    {
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    public static PointerEventData Pointer(Vector2 screenPos)
    {
        return new PointerEventData(EventSystem.current) { position = screenPos, pressPosition = screenPos };
    }

    public static void Click(GameObject go)
    {
        PointerEventData e = Pointer(Vector2.zero);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>Presses go at from and drags it to to (screen points) over steps frames, then releases.</summary>
    public static void Drag(GameObject go, Vector2 from, Vector2 to, int steps = 10)
    {
        PointerEventData e = Pointer(from);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, e, ExecuteEvents.beginDragHandler);
        EngineLoop.Step();
        Vector2 last = from;
        for (int i = 1; i <= steps; i++)
        {
            Vector2 p = from + (to - from) * ((float)i / steps);
            e.delta = p - last;
            e.position = p;
            last = p;
            ExecuteEvents.Execute(go, e, ExecuteEvents.dragHandler);
            EngineLoop.Step();
        }
        ExecuteEvents.Execute(go, e, ExecuteEvents.endDragHandler);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerUpHandler);
        EngineLoop.Step();
    }

    /// <summary>Screen point of a world point through Camera.main.</summary>
    public static Vector2 Screen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>The levels' panel prefabs: preface, talk and think subtitles, reward.</summary>
    public static void LevelPanels()
    {
        Button(Prefab("PrefacePanel").transform, "Preface_CloseBtn");
        foreach (string name in new[] { "TalkPanel", "ThinkPanel" })
        {
            Transform panel = Prefab(name).transform;
            UI(panel, "Text", typeof(Text));
            UI(UI(panel, "IconFrame").transform, "Icon", typeof(Image));
            UI(panel, "NameIcon", typeof(Image));
        }
        Button(Prefab("RewardPopPanel").transform, "CloseBtn");
    }

    /// <summary>A scene's name-based player with the dialogue voices "Line_1".."Line_73" and the given clips.</summary>
    public static AudioPlayer_EX Voices(float seconds, params AudioClip[] effects)
    {
        AudioPlayer_EX player = new GameObject("AudioPlayer").AddComponent<AudioPlayer_EX>();
        player.effectClips = effects;
        player.linesClips = new AudioClip[73];
        for (int i = 0; i < 73; i++)
            player.linesClips[i] = Clip("Line_" + (i + 1), seconds);
        return player;
    }
}

/// <summary>
/// Put in a level's scene: records the tool index of every mission point sent to the level (15076)
/// and of every tick the level gives the left panel when a tool completes.
/// </summary>
public class MissionProbe : MonoBase
{
    public readonly System.Collections.Generic.List<int> points = new System.Collections.Generic.List<int>();
    public readonly System.Collections.Generic.List<int> ticks = new System.Collections.Generic.List<int>();

    void Awake()
    {
        msgIDs = new ushort[] { 15076, LeftPanel_AddTickToBtnMsg.Msg_ID };
        RegistSelf(this, msgIDs);
    }

    public override void ProcessEvent(MsgBase msg)
    {
        if (msg is SceneCharacter_AddMissionPointMsg)
            points.Add(((SceneCharacter_AddMissionPointMsg)msg).toolIndex);
        else if (msg is LeftPanel_AddTickToBtnMsg)
            ticks.Add(((LeftPanel_AddTickToBtnMsg)msg).toolIndex);
    }
}

/// <summary>
/// Hands every message of the given IDs to onMsg as it is delivered (read reused messages at once).
/// Kept across scene loads.
/// </summary>
public class MsgListener : MonoBase
{
    System.Action<MsgBase> onMsg;

    public static void Listen(System.Action<MsgBase> onMsg, params ushort[] ids)
    {
        GameObject go = new GameObject("MsgListener");
        UnityEngine.Object.DontDestroyOnLoad(go);
        MsgListener l = go.AddComponent<MsgListener>();
        l.onMsg = onMsg;
        l.msgIDs = ids;
        l.RegistSelf(l, ids);
    }

    public override void ProcessEvent(MsgBase msg)
    {
        onMsg(msg);
    }
}
