using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// MsgCenter boots the managers once and the hub routes messages between families.
/// </summary>
public class FrameworkTests
{
    [Fact]
    public void HubBootsManagersOnceAndRoutesAcrossFamilies()
    {
        MsgCenter hub = TestWorld.Boot();
        Object[] managers = Resources.FindObjectsOfTypeAll(typeof(ManagerBase));
        Assert.Equal(8, managers.Length);
        Assert.Equal(8, managers.Select(m => m.GetType()).Distinct().Count());

        // The launch scene loaded again: its hub rebinds the UI to the new Canvas and destroys itself.
        MsgCenter second = null;
        Transform canvas = null;
        TestWorld.OnScene("LaunchScene", () =>
        {
            canvas = TestWorld.Canvas();
            second = new GameObject("MsgCenter").AddComponent<MsgCenter>();
        });
        SceneManager.LoadScene("LaunchScene");
        EngineLoop.Run(0.1f);
        Assert.True(second == null);
        Assert.Same(hub, MsgCenter.Instance);
        Assert.Equal(managers, Resources.FindObjectsOfTypeAll(typeof(ManagerBase)));

        // Character family sender → UI family receiver: a TalkPanel opened on the Tips layer.
        TestWorld.LevelPanels();
        TalkPanel panel = PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Tips);
        Assert.Same(canvas, panel.transform.parent.parent);
        CharacterBase speaker = new GameObject("Speaker").AddComponent<CharacterBase>();
        EngineLoop.Step();
        speaker.SendMsg(new TalkPanel_SayMsg("Once upon a time", 0.3f));
        EngineLoop.Run(0.5f);
        Assert.Equal("Once upon a time", panel.transform.Find("Text").GetComponent<Text>().text);
        speaker.SendMsg(new TalkPanel_CloseMsg());
        EngineLoop.Run(0.5f);
        Assert.True(panel == null);

        // A level's 18010 (sent on LoadScene's start message) reaches AudioPlayer_EX: autoPlayBGM starts.
        AudioPlayer_EX audio = null;
        TestWorld.OnScene("LvScene", () =>
        {
            new GameObject("Level").AddComponent<LvBase>();
            audio = new GameObject("AudioPlayer").AddComponent<AudioPlayer_EX>();
            audio.bgmClips = new[] { TestWorld.Clip("bgm", 10f) };
            audio.autoPlayBGM = "bgm";
        });
        LoadScene.LoadSceneStart("LvScene", "LoadingPanel");
        EngineLoop.Run(0.2f);
        AudioSource bgm = audio.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Assert.Equal("bgm", bgm.clip.name);
        Assert.Empty(EngineLoop.Errors);
    }

    class Probe : MonoBase
    {
        public int heard;
        public System.Action onHeard;

        protected override void OnMsgCallBack(MsgBase msg)
        {
            heard++;
            if (onHeard != null)
                onHeard();
        }
    }

    [Fact]
    public void DispatchSurvivesUnregisterAndDestroyAndIgnoresUnknownIDs()
    {
        TestWorld.Boot();
        Probe a = new GameObject("A").AddComponent<Probe>();
        Probe b = new GameObject("B").AddComponent<Probe>();
        Probe c = new GameObject("C").AddComponent<Probe>();
        foreach (Probe p in new[] { a, b, c })
        {
            p.msgIDs = new ushort[] { 15500 };
            p.RegistSelf(p, p.msgIDs);
        }
        // While the message is delivered, a leaves the chain and destroys b, which comes after it.
        a.onHeard = () =>
        {
            a.UnRegistSelf(a, a.msgIDs);
            Object.DestroyImmediate(b.gameObject);
        };
        a.SendMsg(new MsgBase(15500));
        a.SendMsg(new MsgBase(15500));
        Assert.Equal(new[] { 1, 0, 2 }, new[] { a.heard, b.heard, c.heard });

        // IDs nobody registered, in a live family or the dropped GameManager family, go nowhere.
        c.SendMsg(new MsgBase(15501));
        c.SendMsg(new MsgBase(3999));
        c.SendMsg(new MsgBase(1));
        Assert.Equal(2, c.heard);
        Assert.Empty(EngineLoop.Errors);
    }
}
