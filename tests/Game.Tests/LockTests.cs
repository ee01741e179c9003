/*
 * Checks the lock family: purchases that LockManager saves as bits in the "StoreState" pref, locks
 * that read those bits at start or on a later save, ShopBtnAction hiding the shop button, the mini
 * store and store panels under the canvas's Tips object, and the rewarded-ad unlock with its saved
 * time. MakeLock builds each lock and reports its opening through onUnlock. A destroyed lock
 * compares equal to null under Unity's object equality, which the tests use to see that a lock
 * removed itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Purchase bits (LockManager, the VideoLock family, ShopBtnAction), the 24-hour ad unlock, the store panels.
public class LockTests
{
    static void Boot()
    {
        TestWorld.Boot();
        // The store panels are registered for every test, since the locks and the shop open them.
        TestWorld.StorePanels();
    }

    // A lock object as scenes carry it: an Image with an "Item" child; opened is set by its onUnlock.
    static T MakeLock<T>(Transform parent, string lockID, Action opened) where T : VideoLock
    {
        // Each lock object is named after its lock type.
        GameObject go = TestWorld.UI(parent, typeof(T).Name, typeof(Image));
        TestWorld.UI(go.transform, "Item", typeof(Image));
        T lk = go.AddComponent<T>();
        lk.lockID = lockID;
        lk.onUnlock.AddListener(() => opened());
        return lk;
    }

    static Transform Tips(string panel)
    {
        Transform tips = TestWorld.Canvas().Find("Tips");
        // Returns null while there is no Tips object yet, so the asserts can check that a panel is
        // absent; paths with a slash reach a panel's children.
        return tips == null ? null : tips.Find(panel);
    }

    [Fact]
    public void SavedBitOpensEachLockAtStart_OtherBitsDoNot()
    {
        Boot();
        LockManager.SaveLockState(StorePanelState.Character);
        LockManager.SaveLockState(StorePanelState.Level);
        LockManager.SaveLockState(StorePanelState.Tool);
        // The three bits saved before any lock exists read back together as 0xE.
        Assert.Equal(0xE, PlayerPrefs.GetInt("StoreState"));
        bool c = false, s = false, t = false, all = false;
        Transform root = TestWorld.Canvas();
        CharacterVideoLock cl = MakeLock<CharacterVideoLock>(root, "1", () => c = true);
        SceneVideoLock sl = MakeLock<SceneVideoLock>(root, "Lv2", () => s = true);
        ToolVideoLock tl = MakeLock<ToolVideoLock>(root, "Tool1", () => t = true);
        ToolVideoLock al = MakeLock<ToolVideoLock>(root, "Tool2", () => all = true);
        // This lock now checks ALLTool, which was never saved, so it is expected to stay closed.
        al.lockType = StorePanelState.ALLTool;

        EngineLoop.Run(0.2f);
        Assert.True(c && s && t);
        // Each opened lock is destroyed, so its reference compares equal to null.
        Assert.True(cl == null && sl == null && tl == null);
        Assert.False(all);
        Assert.True(al != null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PurchaseOpensOnScreenLocksOfItsBitOnly_FullHidesShopButton()
    {
        Boot();
        bool c = false, s = false, t = false;
        Transform root = TestWorld.Canvas();
        CharacterVideoLock cl = MakeLock<CharacterVideoLock>(root, "1", () => c = true);
        SceneVideoLock sl = MakeLock<SceneVideoLock>(root, "Lv2", () => s = true);
        ToolVideoLock tl = MakeLock<ToolVideoLock>(root, "Tool1", () => t = true);
        GameObject shop = TestWorld.Button(root, "ShopBtn");
        CanvasGroup group = shop.AddComponent<CanvasGroup>();
        shop.AddComponent<ShopBtnAction>();
        EngineLoop.Run(0.2f);

        // Full hides the shop button: alpha 0 and no raycasts.
        LockManager.SaveLockState(StorePanelState.Full);
        Assert.Equal(0f, group.alpha);
        Assert.False(group.blocksRaycasts);

        // Gold is not the level lock's bit; Level is.
        LockManager.SaveLockState(StorePanelState.Gold);
        EngineLoop.Step();
        Assert.False(c || s || t);
        LockManager.SaveLockState(StorePanelState.Level);
        EngineLoop.Step();
        // Only the level lock opens; the others wait for their own bits.
        Assert.True(s && sl == null);
        Assert.False(c || t);
        LockManager.SaveLockState(StorePanelState.Character);
        EngineLoop.Step();
        Assert.True(c && cl == null);
        Assert.False(t);
        LockManager.SaveLockState(StorePanelState.Tool);
        EngineLoop.Step();
        Assert.True(t && tl == null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LockedToolOpensMiniStore_StoreBuysOnlyOnAPaidAnswer()
    {
        Boot();
        bool t = false;
        int toolClicks = 0;
        GameObject tool = TestWorld.Button(TestWorld.Canvas(), "Tool1_Btn");
        tool.GetComponent<Button>().onClick.AddListener(() => toolClicks++);
        // The lock is a child of the tool button, which counts its own clicks.
        ToolVideoLock tl = MakeLock<ToolVideoLock>(tool.transform, "Tool1", () => t = true);
        tl.mainTool_Btn = tool.GetComponent<UIBehaivour>();
        EngineLoop.Step();

        TestWorld.Click(tool);
        // The locked button's handler did not run; the mini store opened instead.
        Assert.Equal(0, toolClicks);
        Assert.NotNull(Tips("MiniStorePanel"));
        EngineLoop.Step();
        TestWorld.Click(Tips("MiniStorePanel/StoreBtn").gameObject);
        EngineLoop.Step();
        GameObject buy = Tips("StorePanel/BuyTool").gameObject;

        // Without an accepted payment the buy only records a purchase request: nothing is saved
        // and the lock stays.
        TestWorld.Click(buy);
        Assert.Equal(new[] { "Tool" }, PluginManager.Instance.PurchaseRequests);
        Assert.Equal(0, PlayerPrefs.GetInt("StoreState"));
        Assert.False(t);

        PluginManager.TestOnlyPaymentAccepted = true;
        TestWorld.Click(buy);
        EngineLoop.Step();
        // After an accepted payment, StoreState holds exactly the Tool bit and the lock opens.
        Assert.Equal((int)StorePanelState.Tool, PlayerPrefs.GetInt("StoreState"));
        Assert.True(t && tl == null);

        TestWorld.Click(Tips("StorePanel/CloseBtn").gameObject);
        TestWorld.Click(Tips("MiniStorePanel/CloseBtn").gameObject);
        EngineLoop.Run(0.5f);
        // Closing both panels removes them.
        Assert.Null(Tips("StorePanel"));
        Assert.Null(Tips("MiniStorePanel"));
        // The bought tool's button has its own handlers back.
        TestWorld.Click(tool);
        Assert.Equal(1, toolClicks);
        Assert.Null(Tips("MiniStorePanel"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RewardedAdOpensLevelLock_MutesAndRestores_ThenOpensAtStartFor24Hours()
    {
        Boot();
        // Audio is switched on so that muting during the ad can be observed.
        GlobalData.SetInt("AudioOpen", 1);
        AudioPlayer audio = new GameObject("AudioPlayer").AddComponent<AudioPlayer>();
        bool s = false;
        SceneVideoLock sl = MakeLock<SceneVideoLock>(TestWorld.Canvas(), "Lv2", () => s = true);

        // The lock shows itself and opens the mini store; "free" asks for the ad, which the stand-in lacks.
        Assert.True(EngineLoop.RunUntil(() => Tips("MiniStorePanel") != null, 3f));
        EngineLoop.Step();
        TestWorld.Click(Tips("MiniStorePanel/FreeBtn").gameObject);
        // The first "free" click yields one alert and leaves the lock closed.
        Assert.Single(InternalSDK.Alerts);
        EngineLoop.Run(0.5f);
        Assert.False(s);
        Assert.True(sl != null);

        // The test's own switches make the stand-in show and then reward the ad.
        PluginManager.TestOnlyNetAvailable = PluginManager.TestOnlyRewardAdReady = true;
        TestWorld.Click(sl.gameObject);
        EngineLoop.Step();
        TestWorld.Click(Tips("MiniStorePanel/FreeBtn").gameObject);
        // Audio is muted while the ad runs; finishing the ad opens the lock and unmutes it.
        Assert.True(audio.isMute);
        Assert.False(s);
        Assert.True(PluginManager.Instance.TestOnlyFinishRewardAd());
        Assert.True(s);
        Assert.False(audio.isMute);
        // "Lv20" holds the unlock time as DateTime ticks and must be less than a minute old.
        long saved = long.Parse(PlayerPrefs.GetString("Lv20"));
        Assert.True(DateTime.Now.Ticks - saved < TimeSpan.TicksPerMinute);
        Assert.True(EngineLoop.RunUntil(() => sl == null, 3f));

        bool again = false;
        // A new lock with the same ID opens within one frame while the saved time is recent.
        sl = MakeLock<SceneVideoLock>(TestWorld.Canvas(), "Lv2", () => again = true);
        EngineLoop.Step();
        Assert.True(again);

        // Set 25 hours back, the saved time is outside the 24-hour window, so the lock stays
        // closed.
        PlayerPrefs.SetString("Lv20", DateTime.Now.AddHours(-25).Ticks.ToString());
        again = false;
        sl = MakeLock<SceneVideoLock>(TestWorld.Canvas(), "Lv2", () => again = true);
        EngineLoop.Run(0.5f);
        Assert.False(again);
        Assert.True(sl != null);
        Assert.Empty(EngineLoop.Errors);
    }
}
