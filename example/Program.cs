// The start: does the host's (Unity's) part for one run, launch scene → home screen → Start → opening,
// and prints what the game did: scenes loaded, sounds started, panels opened.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Sources seen playing; a source is dropped when it stops, so a later restart of the same
    /// source prints again.
    /// </summary>
    static readonly HashSet<AudioSource> sounds = new HashSet<AudioSource>();
    /// <summary>
    /// Panels already reported; an entry leaves only when its panel is destroyed, so a panel that
    /// is hidden and shown again prints once.
    /// </summary>
    static readonly HashSet<PanelBase> panels = new HashSet<PanelBase>();

    static void Main()
    {
        // Subscribed before any scene loads, so each scene the game loads gets its objects built
        // as it arrives.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Print("scene loaded: " + scene.name);
            if (scene.name == "HomeScene")
                BuildHome();
            else if (scene.name == "OpeningScene")
                BuildOpening();
        };
        // Each panel comes with a CloseBtn child, which the close click below finds by path.
        Resources.Add("StorePanel", Panel<StorePanel>("StorePanel"));
        Resources.Add("RateUsPanel_Why", Panel<RatePanel>("RateUsPanel_Why"));

        // The launch scene: the hub object and ChangeScene (debugMode off).
        Print("launch scene");
        // MsgCenter comes first: LoadScene runs its coroutine on that object, which survives scene
        // loads.
        new GameObject("MsgCenter").AddComponent<MsgCenter>();
        new GameObject("ChangeScene").AddComponent<ChangeScene>();
        // GameObject.Find sees only built, active objects, so the first click lands only if the
        // home scene was loaded and built within these five seconds.
        Run(5f);
        Click("Canvas/HomePanel/ShopBtn");
        Run(1f);
        // The shop opens under Canvas/Tips with the name it was registered under, which gives this
        // path.
        Click("Canvas/Tips/StorePanel/CloseBtn");
        Run(1f);
        Click("Canvas/HomePanel/StartBtn");
        Run(3f);
        Print("errors: " + EngineLoop.Errors.Count);
    }

    /// <summary>
    /// Built from the sceneLoaded handler, so these objects wake in the freshly loaded home scene.
    /// </summary>
    static void BuildHome()
    {
        AudioPlayer_EX audio = new GameObject("AudioPlayer_EX").AddComponent<AudioPlayer_EX>();
        audio.effectClips = new[] { Clip("Pop", 0.3f), Clip("BtnSound", 0.3f), Clip("shine", 1f) };
        audio.bgmClips = new[] { Clip("1 - Hollywood Contract Love", 120f) };
        Transform panel = UI(Canvas(), "HomePanel").transform;
        foreach (string name in new[] { "StartBtn", "ShopBtn", "FaceBookBtn", "PrvacyPolicyBtn" })
            UI(panel, name, typeof(Image), typeof(Button));
        UI(panel, "MuiscTog", typeof(Image), typeof(Toggle));
        UI(panel, "TitleIma", typeof(Image));
        GameObject start = panel.Find("StartBtn").gameObject;
        // Both effects are added switched off.
        start.AddComponent<LoopSnake>().enabled = false;
        start.AddComponent<BreathingScale>().enabled = false;
        panel.Find("PrvacyPolicyBtn").gameObject.AddComponent<BreathingScale>().enabled = false;
        HomePanel home = panel.gameObject.AddComponent<HomePanel>();
        home.PrvacyPolicyURL = "https://example.org/privacy";
        home.ps = start.AddComponent<Particle2DUGUI>();
        new GameObject("OnBeginSceneRun").AddComponent<OnBeginSceneRun>();
        new GameObject("GAAds").AddComponent<GAAds>().type = SceneType.Home;
    }

    // As far as this run goes: the run ends as the opening scene starts.
    static void BuildOpening()
    {
        Canvas();
    }

    static Transform Canvas()
    {
        GameObject go = new GameObject("Canvas");
        go.AddComponent<Canvas>();
        return go.transform;
    }

    /// <summary>
    /// RectTransform goes on before parenting; SetParent with false keeps local values. UIBehaivour
    /// is added after the listed widgets, so those are already present when it is added.
    /// </summary>
    static GameObject UI(Transform parent, string name, params Type[] widgets)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        foreach (Type t in widgets)
            go.AddComponent(t);
        go.AddComponent<UIBehaivour>();
        return go;
    }

    static GameObject Panel<T>(string name) where T : PanelBase
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.AddComponent<T>();
        UI(go.transform, "CloseBtn", typeof(Image), typeof(Button));
        return go;
    }

    /// <summary>
    /// Mono at 1000 samples per second, so the length is seconds times 1000, truncated: 120f gives
    /// 120000 samples, 0.3f gives 300.
    /// </summary>
    static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    /// <summary>
    /// Down, up, then click, in the order a real tap sends them.
    /// </summary>
    static void Click(string path)
    {
        Print("click " + path);
        GameObject go = GameObject.Find(path);
        PointerEventData e = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, e, ExecuteEvents.pointerClickHandler);
    }

    // Runs the loop, printing each sound as it starts and each panel as it opens.
    static void Run(float seconds)
    {
        // Time.deltaTime is read after each step, so the loop counts the simulated time the steps
        // advance.
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            EngineLoop.Step();
            // FindObjectsOfTypeAll also returns inactive objects, hence the isPlaying check.
            foreach (AudioSource s in Resources.FindObjectsOfTypeAll(typeof(AudioSource)))
            {
                if (!s.isPlaying)
                    sounds.Remove(s);
                else if (sounds.Add(s))
                    Print("sound started: " + s.clip.name + (s.mute ? " (muted)" : ""));
            }
            foreach (PanelBase p in Resources.FindObjectsOfTypeAll(typeof(PanelBase)))
            {
                // Inactive panels are skipped; Add is false for a panel already reported.
                if (p.gameObject.activeInHierarchy && panels.Add(p))
                    Print("panel opened: " + p.name);
            }
            // Destroyed Unity objects compare equal to null, so this clears panels that are gone.
            panels.RemoveWhere(p => p == null);
        }
    }

    static void Print(string what)
    {
        // Time right-aligned in five characters with two decimals, for example "[ 1.50s]".
        Console.WriteLine("[{0,5:0.00}s] {1}", Time.time, what);
    }
}
