/*
 * Runs levels 6 and 7 through the scene loader. Level 6 is built behind a SceneVideoLock: the test
 * opens it with a rewarded ad, plays the phone call with PlayCall up to the map, then reloads the
 * level to check that it runs with the lock already open. Level 7 records each distinct text its
 * controller shows until the map loads, then checks which full lines were typed and the saved
 * progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Levels 6 and 7: the phone call behind its level lock, and the typed epilogue call.
/// </summary>
public class Level67Tests
{
    /// <summary>
    /// Set by BuildLv6 on each load, and read by PlayCall.
    /// </summary>
    SceneControl_Lv6 lv6;

    void BuildLv6()
    {
        TestWorld.MainCamera();
        TestWorld.Voices(0.3f);
        // A lock in the usual scene shape, an Image with an "Item" child, under ID "Lv6Lock".
        GameObject lockGo = TestWorld.UI(TestWorld.Canvas(), "SceneLock", typeof(Image));
        TestWorld.UI(lockGo.transform, "Item", typeof(Image));
        SceneVideoLock sceneLock = lockGo.AddComponent<SceneVideoLock>();
        sceneLock.lockID = "Lv6Lock";

        // The phone needs a collider and SpriteTouch to be tapped, and a ShakeEffect to ring.
        GameObject phone = new GameObject("Phone", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(SpriteTouch), typeof(ShakeEffect));
        phone.transform.position = new Vector3(3, 0, 0);
        lv6 = new GameObject("Lv6").AddComponent<SceneControl_Lv6>();
        lv6.Phone = phone.transform;
        lv6.Megan = new GameObject("Megan").AddComponent<Animator>();
        lv6.ps = new GameObject("Ps").AddComponent<ParticleSystem>();
        lv6.sceneLock = lockGo;
    }

    /// <summary>Answers the ringing phone, lets the call run, closes the reward and waits for the map.</summary>
    void PlayCall()
    {
        // Up to 20 s for the phone to start ringing; the 0.5 s after it lets the shake turn the
        // phone, which the angle check confirms.
        Assert.True(EngineLoop.RunUntil(() => lv6 != null && lv6.Phone.GetComponent<ShakeEffect>().isActing, 20));
        EngineLoop.Run(0.5f);
        Assert.NotEqual(0f, lv6.Phone.localEulerAngles.z);
        TestWorld.Click(lv6.Phone.gameObject);
        TestWorld.WaitFor("RewardPopPanel", 120);
        // Once the call is answered and played, the phone no longer shakes and Megan's State is
        // 19.
        Assert.False(lv6.Phone.GetComponent<ShakeEffect>().isActing);
        Assert.Equal(19, lv6.Megan.GetInteger("State"));
        TestWorld.RewardToMap(6);
    }

    [Fact]
    public void Level6_CallRunsToMap_AndStartsAgainOnceItsLockIsOpen()
    {
        TestWorld.Boot();
        TestWorld.LevelPanels();
        TestWorld.StorePanels();
        // Progress is set to 5 before loading level 6.
        PlayerPrefs.SetInt("ProgressSceneIndex", 5);
        TestWorld.Load("Lv6Scene_STM0005", BuildLv6);

        // The lock holds the level until the player watches the ad its store offers.
        GameObject store = TestWorld.WaitFor("MiniStorePanel", 10);
        EngineLoop.Run(0.5f);
        // While the lock holds the level, the phone does not ring.
        Assert.False(lv6.Phone.GetComponent<ShakeEffect>().isActing);
        PluginManager.TestOnlyNetAvailable = PluginManager.TestOnlyRewardAdReady = true;
        TestWorld.Click(store.transform.Find("FreeBtn").gameObject);
        Assert.True(PluginManager.Instance.TestOnlyFinishRewardAd());
        PlayCall();

        // From the map again: the opened lock removes itself at start and the level still runs.
        lv6 = null;
        LoadScene.LoadSceneStart("Lv6Scene_STM0005", "LoadingPanel");
        PlayCall();
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Level7_TypesEachLineOverItsVoice_ThenFadesToMap()
    {
        TestWorld.Boot();
        TestWorld.LevelPanels();
        PlayerPrefs.SetInt("ProgressSceneIndex", 6);
        Text text = null;
        Image black = null;
        TestWorld.Load("Lv7Scene_STM0005", () =>
        {
            TestWorld.MainCamera();
            TestWorld.Voices(1f);
            text = TestWorld.UI(TestWorld.Canvas(), "Lv7Text", typeof(Text)).GetComponent<Text>();
            // Seed text with no final period, so the full-line check ignores it if it is recorded
            // before the level replaces it.
            text.text = "left over";
            black = TestWorld.UI(TestWorld.Canvas(), "Black", typeof(Image)).GetComponent<Image>();
            // Black starts transparent and is expected at alpha 1 once the level fades out.
            black.color = new Color(0, 0, 0, 0);
            SceneControl_Lv7 lv7 = new GameObject("Lv7").AddComponent<SceneControl_Lv7>();
            lv7.Lv7Text = text;
            lv7.black = black;
        });

        List<string> seen = new List<string>();
        Assert.True(EngineLoop.RunUntil(() =>
        {
            // A text is recorded only when it differs from the last recorded one, so each typing
            // step appears once.
            if (text != null && (seen.Count == 0 || seen[seen.Count - 1] != text.text))
                seen.Add(text.text);
            return TestWorld.Scene() == "MapScene";
        }, 60));

        // Each line grew letter by letter, and only lines 66, 67, 68, 72 and 73 were typed.
        Assert.Contains("Line 6", seen);
        // Only texts ending in a period count as complete lines.
        Assert.Equal(new[] { "Line 66.", "Line 67.", "Line 68.", "Line 72.", "Line 73." }, seen.FindAll(t => t.EndsWith(".")));
        Assert.Equal(1f, black.color.a);
        // Both indexes read 6 after level 7.
        Assert.Equal(6, PlayerPrefs.GetInt("CurSceneIndex"));
        Assert.Equal(6, PlayerPrefs.GetInt("ProgressSceneIndex"));
        Assert.Empty(EngineLoop.Errors);
    }
}
