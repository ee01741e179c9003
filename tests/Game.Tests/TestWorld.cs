using System;
using System.Linq;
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
    /// <summary>Fresh world and level progress; the launch scene's hub object boots every manager.</summary>
    public static MsgCenter Boot()
    {
        EngineLoop.Reset();
        LvManager.ResetLv();
        // A fresh launch: the ad entry's first-visit flag starts over.
        typeof(GAAds).GetField("fristIn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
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

    /// <summary>Loads the scene through LoadScene, as the game does; build makes its objects as it loads.</summary>
    public static void Load(string sceneName, Action build)
    {
        OnScene(sceneName, build);
        LoadScene.LoadSceneStart(sceneName, "LoadingPanel");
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

    /// <summary>A UI tool at (x, y): an Image the player drags (UGUIDrag) with its ToolBase T.</summary>
    public static GameObject Tool<T>(Transform parent, string name, float x, float y, int toolIndex = 0) where T : ToolBase
    {
        GameObject go = UI(parent, name, typeof(Image), typeof(UGUIDrag));
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<T>().toolIndex = toolIndex;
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

    /// <summary>Pointer down and drag begin on go at a screen point; the event goes on to drag and Release.</summary>
    public static PointerEventData Press(GameObject go, Vector2 screenPos)
    {
        PointerEventData e = Pointer(screenPos);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, e, ExecuteEvents.beginDragHandler);
        return e;
    }

    public static void Release(GameObject go, PointerEventData e)
    {
        ExecuteEvents.Execute(go, e, ExecuteEvents.endDragHandler);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerUpHandler);
    }

    /// <summary>Presses go at from and drags it to to (screen points) over steps frames, then releases.</summary>
    public static void Drag(GameObject go, Vector2 from, Vector2 to, int steps = 10)
    {
        PointerEventData e = Press(go, from);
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
        Release(go, e);
        EngineLoop.Step();
    }

    /// <summary>Screen point of a world point through Camera.main.</summary>
    public static Vector2 Screen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    public static Vector2 Screen(float x, float y)
    {
        return Screen(new Vector3(x, y, 0));
    }

    public static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>A 4 x 4 sprite; given a key, named so and registered for Resources.Load(key).</summary>
    public static Sprite Art(string key = null)
    {
        Sprite sp = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        if (key != null)
        {
            sp.name = key;
            Resources.Add(key, sp);
        }
        return sp;
    }

    /// <summary>A world object at (x, y) with a w x h BoxCollider2D.</summary>
    public static GameObject Box(string name, float x, float y, float w = 1, float h = 1)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return go;
    }

    public static SpriteRenderer Renderer(string name, Transform parent, float alpha = 1)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.color = new Color(1, 1, 1, alpha);
        return sr;
    }

    /// <summary>Runs until the object at path is there (at most max seconds) and returns it.</summary>
    public static GameObject WaitFor(string path, float max)
    {
        GameObject go = null;
        Assert.True(EngineLoop.RunUntil(() => (go = GameObject.Find(path)) != null, max));
        return go;
    }

    /// <summary>Closes a level's reward panel, waits for the map, checks level n's progress was saved.</summary>
    public static void RewardToMap(int n)
    {
        EngineLoop.Run(0.5f);
        Click(GameObject.Find("RewardPopPanel").transform.Find("CloseBtn").gameObject);
        Assert.True(EngineLoop.RunUntil(() => Scene() == "MapScene", 5));
        Assert.Equal(n, PlayerPrefs.GetInt("ProgressSceneIndex"));
        Assert.Equal(n - 1, PlayerPrefs.GetInt("CurSceneIndex"));
    }

    /// <summary>The store prefabs: StorePanel with a "Buy<item>" button a StorePanelState, MiniStorePanel, the unlock particle.</summary>
    public static void StorePanels()
    {
        GameObject store = Prefab("StorePanel");
        Button(store.transform, "CloseBtn");
        foreach (StorePanelState s in Enum.GetValues(typeof(StorePanelState)))
            Button(store.transform, "Buy" + s);
        GameObject mini = Prefab("MiniStorePanel");
        foreach (string name in new[] { "FreeBtn", "StoreBtn", "CloseBtn" })
            Button(mini.transform, name);
        Prefab("Particle/IconParticle", typeof(Particle2DUGUI));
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

    /// <summary>A scene's number player with effect clips "fx1".. of the given length, and the BGM clips.</summary>
    public static AudioPlayer NumberPlayer(int effects, float seconds, params AudioClip[] bgm)
    {
        AudioPlayer player = new GameObject("Audio").AddComponent<AudioPlayer>();
        player.EffectClips = new AudioClip[effects];
        for (int i = 0; i < effects; i++)
            player.EffectClips[i] = Clip("fx" + (i + 1), seconds);
        player.BGMClips = bgm;
        return player;
    }

    /// <summary>A live AudioSource holding the clip of that name, a playing one first.</summary>
    public static AudioSource Source(string clip)
    {
        return Resources.FindObjectsOfTypeAll(typeof(AudioSource)).Cast<AudioSource>()
            .Where(s => s.clip != null && s.clip.name == clip).OrderBy(s => !s.isPlaying).FirstOrDefault();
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
