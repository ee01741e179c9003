/*
 * Runs the launch-to-home flow end to end. Launch boots the hub, registers the panel prefabs and
 * scene builders, adds ChangeScene and runs frames until HomeScene's builder has set home.
 * BuildHome rebuilds the scene's objects on every HomeScene load, replacing the home and audio
 * fields and bumping the load counters, so those fields always refer to the latest load. The tests
 * then time the widgets' reveal, flip the mute toggle and press buttons, checking saved values,
 * scene names, opened URLs and ad module entries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Launch → home screen, its staged reveal, the mute toggle and the buttons.
/// </summary>
public class HomeTests
{
    const string Song = "1 - Hollywood Contract Love";
    const string PrivacyURL = "https://example.org/privacy";
    /// <summary>
    /// The order in which widgets are expected to first get a positive x scale during the reveal.
    /// </summary>
    static readonly string[] PopOrder = { "FaceBookBtn", "MuiscTog", "ShopBtn", "PrvacyPolicyBtn", "StartBtn", "TitleIma" };

    HomePanel home;
    AudioPlayer_EX audio;
    /// <summary>
    /// Time.time of the latest HomeScene build, the baseline for timing the first pop.
    /// </summary>
    float homeLoadedAt;
    int homeLoads, openingLoads;

    /// <summary>The launch scene (hub and ChangeScene, debugMode off); returns once HomeScene has started.</summary>
    void Launch()
    {
        TestWorld.Boot();
        TestWorld.Prefab("StorePanel", typeof(StorePanel));
        TestWorld.Prefab("RateUsPanel_Why", typeof(RatePanel));
        TestWorld.OnScene("HomeScene", BuildHome);
        TestWorld.OnScene("OpeningScene", () => openingLoads++);
        new GameObject("ChangeScene").AddComponent<ChangeScene>();
        // Fails unless ChangeScene reaches HomeScene within 1 s of simulated time; the extra step
        // then lets the scene's Start methods run.
        Assert.True(EngineLoop.RunUntil(() => home != null, 1f));
        EngineLoop.Step();
    }

    /// <summary>HomeScene as the engine builds it; the audio player comes first, as it must hear the panel's mute.</summary>
    void BuildHome()
    {
        homeLoads++;
        homeLoadedAt = Time.time;
        audio = new GameObject("AudioPlayer_EX").AddComponent<AudioPlayer_EX>();
        audio.effectClips = new[] { TestWorld.Clip("Pop", 0.3f), TestWorld.Clip("BtnSound", 0.3f), TestWorld.Clip("shine") };
        audio.bgmClips = new[] { TestWorld.Clip(Song, 60f) };
        Transform panel = TestWorld.UI(TestWorld.Canvas(), "HomePanel").transform;
        foreach (string name in new[] { "StartBtn", "ShopBtn", "FaceBookBtn", "PrvacyPolicyBtn" })
            TestWorld.Button(panel, name);
        TestWorld.UI(panel, "MuiscTog", typeof(Image), typeof(Toggle));
        TestWorld.UI(panel, "TitleIma", typeof(Image));
        GameObject start = panel.Find("StartBtn").gameObject;
        // Disabled here; the reveal is expected to enable them once every widget has popped.
        start.AddComponent<LoopSnake>().enabled = false;
        start.AddComponent<BreathingScale>().enabled = false;
        panel.Find("PrvacyPolicyBtn").gameObject.AddComponent<BreathingScale>().enabled = false;
        home = panel.gameObject.AddComponent<HomePanel>();
        home.PrvacyPolicyURL = PrivacyURL;
        // The particle expected to play once Start is tapped.
        home.ps = start.AddComponent<Particle2DUGUI>();
        new GameObject("OnBeginSceneRun").AddComponent<OnBeginSceneRun>();
        new GameObject("GAAds").AddComponent<GAAds>().type = SceneType.Home;
    }

    /// <summary>As the EventSystem's raycast: a tap reaches a button only while its graphic is a raycast target.</summary>
    static bool Tap(GameObject go)
    {
        // Returns false without clicking once the graphic stops taking raycasts, which is how a
        // repeated tap on Start is refused.
        if (!go.GetComponent<Graphic>().raycastTarget)
            return false;
        TestWorld.Click(go);
        return true;
    }

    [Fact]
    public void LaunchLoadsHomeScene_WhichPopsWidgetsInOrderThenPlaysTheSong()
    {
        Launch();
        Transform panel = home.transform;
        List<string> popped = new List<string>();
        float firstPop = 0;
        EngineLoop.RunUntil(() =>
        {
            foreach (string name in PopOrder)
            {
                // A widget counts as popped on the first frame its x scale is above 0, and each
                // name is recorded once.
                if (!popped.Contains(name) && panel.Find(name).localScale.x > 0)
                {
                    if (popped.Count == 0)
                        firstPop = Time.time - homeLoadedAt;
                    popped.Add(name);
                }
            }
            return popped.Count == PopOrder.Length;
        }, 5f);
        Assert.Equal(PopOrder, popped);
        // 1.5 s from the start message to 3004, then the panel's 0.4 s wait.
        Assert.InRange(firstPop, 1.9f, 2.1f);
        EngineLoop.Run(1.5f);
        // After another 1.5 s every widget has settled at scale 1.
        foreach (string name in PopOrder)
            Assert.Equal(Vector2.one, (Vector2)panel.Find(name).localScale);
        Assert.True(panel.Find("StartBtn").GetComponent<LoopSnake>().enabled);
        Assert.True(panel.Find("StartBtn").GetComponent<BreathingScale>().enabled);
        Assert.True(panel.Find("PrvacyPolicyBtn").GetComponent<BreathingScale>().enabled);
        Assert.True(TestWorld.Source(Song).isPlaying);
        Assert.Equal(1, PluginManager.Instance.showBannerSceneIdx);
        Assert.Equal(("HomeScene", 1), (TestWorld.Scene(), homeLoads));
        // LoadScene's level start reached the scene: the home ad module is entered; no lock state was written.
        Assert.Equal(("stroy_home", true), ModuleManager.Entered.Single());
        Assert.False(PlayerPrefs.HasKey("StoreState"));
        // A second visit in the same session is not a first entry.
        LoadScene.LoadSceneStart("HomeScene", "LoadingPanel");
        Assert.True(EngineLoop.RunUntil(() => ModuleManager.Entered.Count == 2, 2f));
        Assert.Equal(("stroy_home", false), ModuleManager.Entered.Last());
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MuteTogglePersistsAudioOpenAndMutesThePlayer()
    {
        Launch();
        EngineLoop.Run(4f);
        GameObject tog = home.transform.Find("MuiscTog").gameObject;
        TestWorld.Click(tog);
        // Each click flips AudioOpen between 0 and 1, and the player's mute and the song source's
        // mute follow it.
        Assert.Equal(0, GlobalData.GetInt("AudioOpen"));
        Assert.True(audio.isMute);
        Assert.True(TestWorld.Source(Song).mute);
        TestWorld.Click(tog);
        Assert.Equal(1, GlobalData.GetInt("AudioOpen"));
        Assert.False(audio.isMute);
        Assert.False(TestWorld.Source(Song).mute);

        // Muted again, then home once more: the new screen starts with the toggle on and its player muted.
        TestWorld.Click(tog);
        LoadScene.LoadSceneStart("HomeScene", "LoadingPanel");
        EngineLoop.Run(0.2f);
        Assert.Equal(2, homeLoads);
        // On the new home screen the toggle shows on while the saved value is 0, and the new
        // player starts muted.
        Assert.True(home.transform.Find("MuiscTog").GetComponent<Toggle>().isOn);
        Assert.True(audio.isMute);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ButtonsOpenPanelsAndURLAndStartLoadsOpeningOnce()
    {
        Launch();
        EngineLoop.Run(4f);
        Transform panel = home.transform;
        TestWorld.Click(panel.Find("ShopBtn").gameObject);
        TestWorld.Click(panel.Find("FaceBookBtn").gameObject);
        EngineLoop.Step();
        // Both panels are opened under the canvas's Tips layer.
        Assert.NotNull(GameObject.Find("Canvas/Tips/StorePanel").GetComponent<StorePanel>());
        Assert.NotNull(GameObject.Find("Canvas/Tips/RateUsPanel_Why").GetComponent<RatePanel>());

        TestWorld.Click(panel.Find("PrvacyPolicyBtn").gameObject);
        // The privacy link is not opened at 0.3 s but is by 0.5 s.
        EngineLoop.Run(0.3f);
        Assert.Empty(Application.openedURLs);
        EngineLoop.Run(0.2f);
        Assert.Equal(new[] { PrivacyURL }, Application.openedURLs);

        GameObject start = panel.Find("StartBtn").gameObject;
        Assert.True(Tap(start));
        EngineLoop.Run(0.5f);
        Assert.True(home.ps.isPlaying);
        // The second tap is refused because Start no longer takes raycasts after the first.
        Assert.False(Tap(start));
        EngineLoop.Run(2f);
        Assert.Equal("OpeningScene", TestWorld.Scene());
        // openingLoads of 1 shows that the single tap loaded OpeningScene only once.
        Assert.Equal(1, openingLoads);
        Assert.Empty(EngineLoop.Errors);
    }
}
