/*
 * Lock that opens either through the store flag named by LockType or through a watched rewarded
 * ad, which keeps it open for 24 hours under the PlayerPrefs key lockID. PlayVideo mutes audio,
 * shows the ad and hooks the plugin's reward and removal events. A reward unlocks the lock, saves
 * the timestamp and restores the earlier mute setting, while a removed video only restores mute.
 * UnLockAction plays a particle, a sound and fade-outs before Lock destroys the object.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class VideoLock : Lock
{
    protected StorePanelState LockType;

    protected GameObject ps;
    protected UnityEngine.UI.Image item;

    private bool tmpVol;

    public VideoLock()
    {

    }

    protected void PlayVideo()
    {
        // With no network only an alert is shown; if the plugin call returns false, nothing else
        // happens.
        if (PluginManager.netAvailable)
        {
            if (PluginManager.Instance.ShowRewardAdOrShowCrossIfRewardNotReady())
            {
                // The current mute state is fetched by message and kept in tmpVol, so the ad
                // handlers can restore it afterwards.
                GetMuteMsg msg = new GetMuteMsg();
                SendMsg(msg);
                tmpVol = msg.isMute;
                SendMsg(new SetMuteMsg(true));
                PluginManager.Instance.OnAdsRewardHandler += OnAdsRewardHandler;
                PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemovedHandler;
            }
        }
        else
        {
            PluginManager.Instance.internalSDk.popAlertDialog(c_Alert);
        }
    }

    protected new void Start()
    {
        // The particle prefab is loaded here, and UnLockAction instantiates it on each unlock.
        ps = (Resources.Load("Particle/IconParticle") as GameObject);
        Transform tf = transform.Find("Item");
        if (tf != null)
            item = transform.Find("Item").GetComponent<Image>();

        base.Start();
        if (CheckLock())
        {
            onUnlock.Invoke();
            Destroy(gameObject);
        }
        else
        {
            StartCoroutine(StartAction());
        }
    }

    IEnumerator StartAction()
    {
        yield return 0;
    }

    public bool CheckLockTimeLimit()
    {
        if (PlayerPrefs.HasKey(lockID))
        {
            long tmp = long.Parse(PlayerPrefs.GetString(lockID));
            // Ticks are 100 ns, so ticks × 1e-7 / 3600 gives hours; a save 30 hours ago gives 30,
            // which is not under 24.
            if ((System.DateTime.Now.Ticks - tmp) * 0.0000001f / 3600f < 24f)
            {
                return true;
            }
        }

        return false;
    }


    protected void SaveLock()
    {
        PlayerPrefs.SetString(lockID, DateTime.Now.Ticks.ToString());
        PlayerPrefs.Save();
    }

    public override void SetUnLock()
    {
        base.SetUnLock();

        // The video starts only while neither the flag nor the 24-hour window applies.
        if (!CheckLock())
            MiniGetItForFreeCliclk();
    }


    public void MiniGetItForFreeCliclk()
    {
        PlayVideo();
    }

    protected override IEnumerator UnLockAction()
    {
        Vector3 vec3 = transform.localScale;
        GameObject p = GameObject.Instantiate<GameObject>(ps);
        p.transform.SetParent(transform);
        RectTransform rt = p.GetComponent<RectTransform>();
        rt.localPosition = Vector3.zero;
        rt.anchoredPosition = Vector2.zero;
        rt.localScale = new Vector3(1, 1, 1);

        yield return new WaitForSeconds(0.5f);
        p.GetComponent<Particle2DUGUI>().Play();
        SendMsg(new PlayAudioMsg("KeyUnlock", AudioPlayTag.None));
        if (item != null)
        {
            yield return item.transform.DOScale(Vector3.zero, 0.5f).WaitForCompletion();
        }
        // After the item shrinks to zero, the lock's own Image fades to 0 over 1 s.
        yield return transform.GetComponent<Image>().DOFade(0, 1).WaitForCompletion();
    }


    protected override bool CheckLock()
    {
        if (LockManager.JudgeLockState(LockType))
        {
            return true;
        }

        if (CheckLockTimeLimit())
        {
            return true;
        }

        return false;
    }


    private void OnAdsRewardHandler(string itemName, int amount, bool isSkipped)
    {
        // The handlers are detached first so later ad events no longer reach this lock, which
        // OnUnLock goes on to destroy.
        RemoveAllVideoListeners();
        OnUnLock();
        SaveLock();
        SendMsg(new SetMuteMsg(tmpVol));
    }

    private void OnAdsRemovedHandler(AdType adType)
    {
        // Only video removals count; other ad types leave the handlers attached.
        if (adType == AdType.AD_TYPE_VIDEO)
        {
            RemoveAllVideoListeners();
            SendMsg(new SetMuteMsg(tmpVol));
        }
    }

    private void RemoveAllVideoListeners()
    {
        PluginManager.Instance.OnAdsRewardHandler -= OnAdsRewardHandler;
        PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
    }

}
