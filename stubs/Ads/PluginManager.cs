// Stand-in for the ads/IAP plugin SDK (PluginManager, InternalSDK, ModuleManager, AdType): never shows an ad, never takes a payment.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdType { AD_TYPE_VIDEO }

public class PluginManager
{
    public delegate void RewardHandler(string itemName, int amount, bool isSkipped);

    // TEST-ONLY switches: no game path sets them; only a test's own code may. EngineLoop.Reset clears them.
    public static bool TestOnlyNetAvailable, TestOnlyRewardAdReady, TestOnlyAdRemovedByIAP, TestOnlyPaymentAccepted;

    static PluginManager instance;
    bool rewardAdShowing;

    static PluginManager()
    {
        EngineLoop.ResetAll += () =>
        {
            instance = null;
            TestOnlyNetAvailable = TestOnlyRewardAdReady = TestOnlyAdRemovedByIAP = TestOnlyPaymentAccepted = false;
            InternalSDK.Alerts.Clear();
        };
    }

    public static PluginManager Instance { get { return instance ?? (instance = new PluginManager()); } }

    public static bool netAvailable { get { return TestOnlyNetAvailable; } }

    public bool IsAdRemovedByIAP { get { return TestOnlyAdRemovedByIAP; } }

    public int showBannerSceneIdx { get; set; }

    public InternalSDK internalSDk { get; } = new InternalSDK();

    // How many times the game asked for a rewarded ad.
    public int RewardAdRequests { get; private set; }

    public event RewardHandler OnAdsRewardHandler;
    // No ad is ever closed here (a watched one ends through TestOnlyFinishRewardAd), so this is never raised.
    public event Action<AdType> OnAdsRemoveHandler { add { } remove { } }

    // True only when an ad is shown, which needs the network and a test's TestOnlyRewardAdReady.
    public bool ShowRewardAdOrShowCrossIfRewardNotReady()
    {
        RewardAdRequests++;
        rewardAdShowing = netAvailable && TestOnlyRewardAdReady;
        return rewardAdShowing;
    }

    // Every item the game asked to buy, in order.
    public List<string> PurchaseRequests { get; } = new List<string>();

    // In-app purchase: answers onResult(paid) at once; unpaid unless a test set TestOnlyPaymentAccepted.
    public void BuyItem(string itemName, Action<bool> onResult)
    {
        PurchaseRequests.Add(itemName);
        onResult(TestOnlyPaymentAccepted);
    }

    // TEST-ONLY: the rewarded ad that is showing was watched; raises OnAdsRewardHandler.
    // Does nothing (returns false) when no ad is showing.
    public bool TestOnlyFinishRewardAd(string itemName = "video", int amount = 1, bool isSkipped = false)
    {
        if (!rewardAdShowing) return false;
        rewardAdShowing = false;
        OnAdsRewardHandler?.Invoke(itemName, amount, isSkipped);
        return true;
    }
}

public class InternalSDK
{
    // Every alert the game asked for, in order (stand-in only).
    public static readonly List<string> Alerts = new List<string>();

    public void popAlertDialog(string msg)
    {
        Alerts.Add(msg);
        Debug.Log("[alert] " + msg);
    }
}

public class ModuleManager
{
    // Every EnterModule call, in order (stand-in only).
    public static readonly List<(string name, bool flag)> Entered = new List<(string name, bool flag)>();

    static ModuleManager instance;

    static ModuleManager()
    {
        EngineLoop.ResetAll += () => { instance = null; Entered.Clear(); };
    }

    public static ModuleManager Instance { get { return instance ?? (instance = new ModuleManager()); } }

    public void EnterModule(string moduleName, bool flag)
    {
        Entered.Add((moduleName, flag));
    }
}
