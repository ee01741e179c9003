/*
 * Tests the opening cutscene, the talk panel and the dialogue lines. StartOpening boots, registers
 * level panels and art, and loads OpeningScene with BuildOpening as its builder. The cutscene
 * tests then poll Watch each frame through EngineLoop.RunUntil until MapScene is up. Watch fills
 * the shared fields: subtitle lines with their times, voices heard, when the skip button appeared,
 * and the backgrounds' last state. The talk panel and lines tests drive TalkPanel and LinesReader
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The opening cutscene, the talk panel and the dialogue lines from XML.
/// </summary>
public class OpeningTests
{
    OpeningControl opc;
    Transform skipBtn;
    SpriteRenderer[] bgs;
    AudioPlayer_EX voices;
    /// <summary>
    /// Starts at -1 until the skip button is seen at zero scale. It is 0 while the button is
    /// hidden, then holds the time of the first frame it has grown again.
    /// </summary>
    float skipShownAt = -1f;
    readonly List<string> said = new List<string>();
    readonly Dictionary<string, float> saidAt = new Dictionary<string, float>();
    readonly HashSet<string> heard = new HashSet<string>();
    readonly Color[] bgEnd = new Color[4];
    float bg3EndX;

    /// <summary>The host's OpeningScene: four backgrounds, the character's animator, the skip panel, the voices.</summary>
    void BuildOpening()
    {
        voices = TestWorld.Voices(1.5f, TestWorld.Clip("cheering"), TestWorld.Clip("high_heels"), TestWorld.Clip("BtnSound"));
        GameObject go = new GameObject("OpeningControl");
        bgs = new SpriteRenderer[4];
        for (int i = 0; i < 4; i++)
        {
            bgs[i] = new GameObject("Bg" + (i + 1)).AddComponent<SpriteRenderer>();
            bgs[i].transform.SetParent(go.transform);
        }
        Animator character = new GameObject("Character").AddComponent<Animator>();
        character.transform.SetParent(go.transform);
        character.SetStateLength("2", 10f);
        character.SetStateLength("4", 10f);
        opc = go.AddComponent<OpeningControl>();
        opc.BgAction_1 = bgs[0];
        opc.BgAction_2 = bgs[1];
        opc.BgAction_3 = bgs[2];
        opc.BgAction_4 = bgs[3];
        opc.characterAnimator = character;
        GameObject panel = TestWorld.UI(TestWorld.Canvas(), "SkipPanel");
        skipBtn = TestWorld.Button(panel.transform, "SkipBtn").transform;
        opc.skipPanel = panel.AddComponent<SkipPanel>();
        opc.skipPanel.opc = opc;
    }

    /// <summary>Boots, loads OpeningScene as the game does and watches it each frame.</summary>
    void StartOpening()
    {
        TestWorld.Boot();
        TestWorld.LevelPanels();
        TestWorld.Art("g1");
        TestWorld.Load("OpeningScene", BuildOpening);
    }

    /// <summary>Records subtitles, voices, the skip button and the backgrounds; true once MapScene is up.</summary>
    bool Watch()
    {
        Transform text = TestWorld.Canvas().Find("Tips/TalkPanel/Text");
        string line = text != null ? text.GetComponent<Text>().text : "";
        // Only whole lines ending in a full stop are kept, so partly typed text is skipped, and a
        // line equal to the previous one is not added twice; saidAt keeps when each appeared.
        if (line.EndsWith(".") && (said.Count == 0 || said[said.Count - 1] != line))
        {
            said.Add(line);
            saidAt[line] = Time.time;
        }
        if (voices != null)
            foreach (AudioSource s in voices.GetComponentsInChildren<AudioSource>())
                if (s.isPlaying)
                    heard.Add(s.clip.name);
        if (skipBtn != null && skipBtn.localScale.x == 0)
            skipShownAt = 0f;
        if (skipBtn != null && skipShownAt == 0f && skipBtn.localScale.x > 0)
            skipShownAt = Time.time;
        // Destroyed Unity objects compare equal to null, so once the scene changes the last values
        // seen before unloading remain.
        if (bgs != null && bgs[0] != null)
        {
            for (int i = 0; i < 4; i++)
                bgEnd[i] = bgs[i].color;
            bg3EndX = bgs[2].transform.localPosition.x;
        }
        return TestWorld.Scene() == "MapScene";
    }

    void AssertBackgroundsEndAsWithoutSkip()
    {
        // Bg1 and Bg2 end fully faded, Bg3 and Bg4 fully shown, with Bg3 at x 8.5; both cutscene
        // tests expect this, skipped or not.
        Assert.Equal(new[] { 0f, 0f, 1f, 1f }, bgEnd.Select(c => (float)System.Math.Round(c.a, 3)));
        Assert.Equal(8.5f, bg3EndX, 3);
    }

    [Fact]
    public void Opening_PlaysStepsOneToFiveThenLoadsMap()
    {
        StartOpening();

        Assert.True(EngineLoop.RunUntil(Watch, 40f));

        Assert.Equal(new[] { "Line 1.", "Line 2.", "Line 3.", "Line 69.", "Line 4.", "Line 5." }, said);
        Assert.Subset(heard, new HashSet<string> { "Line_1", "Line_2", "Line_3", "Line_69", "Line_4", "Line_5", "cheering", "high_heels" });
        Assert.InRange(skipShownAt, 2.9f, 3.3f);
        Assert.True(saidAt["Line 69."] - saidAt["Line 3."] >= 1.5f);
        AssertBackgroundsEndAsWithoutSkip();
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>One tap cuts only the step it lands in; the timed fades still run.</summary>
    [Fact]
    public void Opening_SkipCutsOnlyTheCurrentStep()
    {
        StartOpening();
        Assert.True(EngineLoop.RunUntil(() => { Watch(); return said.Contains("Line 2.") && skipBtn.localScale.x == 1f; }, 10f));
        float tapped = Time.time;
        TestWorld.Click(skipBtn.gameObject);
        Assert.True(EngineLoop.RunUntil(() => { Watch(); return said.Contains("Line 4."); }, 10f));
        TestWorld.Click(skipBtn.gameObject);

        Assert.True(EngineLoop.RunUntil(Watch, 40f));

        Assert.Contains("BtnSound", heard);
        Assert.True(saidAt["Line 3."] - tapped < 1f);
        Assert.True(saidAt["Line 5."] - saidAt["Line 4."] < 1f);
        Assert.True(saidAt["Line 69."] - saidAt["Line 3."] >= 1.5f);
        Assert.Contains("high_heels", heard);
        Assert.True(Time.time - saidAt["Line 5."] > 4f);
        AssertBackgroundsEndAsWithoutSkip();
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void TalkPanel_TypesLinesWithIconsAndClosesOnMessage()
    {
        TestWorld.Boot();
        TestWorld.LevelPanels();
        bool closed = false;
        TalkPanel panel = PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Tips, 0, null, () => closed = true);
        EngineLoop.Step();
        Text text = panel.transform.Find("Text").GetComponent<Text>();
        Image icon = panel.transform.Find("IconFrame/Icon").GetComponent<Image>();
        Image name = panel.transform.Find("NameIcon").GetComponent<Image>();
        Sprite face = TestWorld.Art(), plate = TestWorld.Art();

        // After 0.5 s of a 1 s line, only 1 to 10 of the 11 characters are typed. The shorter
        // Second. replaces it and finishes within a second, keeping the icon and name plate sent
        // with the first line.
        MsgCenter.Instance.SendToMsg(new TalkPanel_SayMsg("First line.", 1f, face, plate));
        EngineLoop.Run(0.5f);
        Assert.InRange(text.text.Length, 1, 10);
        MsgCenter.Instance.SendToMsg(new TalkPanel_SayMsg("Second.", 0.2f));
        EngineLoop.Run(1f);
        Assert.Equal("Second.", text.text);
        Assert.Same(face, icon.sprite);
        Assert.Same(plate, name.sprite);
        Assert.True(icon.gameObject.activeSelf);
        // The narrator form hides both the icon and the name plate at once, with no frame stepped
        // in between.
        MsgCenter.Instance.SendToMsg(new TalkPanel_SayMsg("Narrator.", true));
        Assert.False(icon.gameObject.activeSelf);
        Assert.False(name.gameObject.activeSelf);

        // Closing fades the CanvasGroup: after 0.1 s alpha is partway and the callback has not
        // run; after 0.4 s in all, the callback ran and the panel is destroyed.
        MsgCenter.Instance.SendToMsg(new TalkPanel_CloseMsg());
        EngineLoop.Run(0.1f);
        Assert.InRange(panel.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        Assert.False(closed);
        EngineLoop.Run(0.3f);
        Assert.True(closed);
        Assert.True(panel == null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Lines_ShippedXmlGivesEveryLineItsTextAndVoice()
    {
        MsgCenter center = TestWorld.Boot();
        LinesReader reader = null;
        center.StartCoroutine(XMLReadHelper.ReadLinesOfXml("CharacterLines_XML", r => reader = r));
        Assert.True(EngineLoop.RunUntil(() => reader != null, 1f));

        for (int i = 1; i <= 73; i++)
        {
            Assert.Equal("Line " + i + ".", reader.GetLines(i, false));
            Assert.Equal(new[] { "Line_" + i }, reader.GetAudioName(i));
        }
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Lines_SecondVoiceFollowsTheFirstAndUnknownIndexIsEmpty()
    {
        TestWorld.Boot();
        AudioPlayer_EX player = TestWorld.Voices(1f, TestWorld.Clip("A", 1f), TestWorld.Clip("B", 1f));
        EngineLoop.Step();
        LinesReader reader = new LinesReader();
        reader.SetLines(80, "Two voices.", new[] { "A", "B" });
        List<string> told = new List<string>();
        int completed = 0;
        AudioCallBack cb = new AudioCallBack();
        cb.backAudioIndex = (id, clip) => told.Add(clip.name);
        cb.onCompelte = id => completed++;
        System.Func<string[]> playing = () => player.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();

        Assert.Equal("Two voices.", reader.GetLines(80, cb));
        Assert.Equal(new[] { "A" }, playing());
        EngineLoop.Run(1.2f);
        Assert.Equal(new[] { "B" }, playing());
        Assert.Equal(new[] { "B" }, told);
        Assert.Equal(0, completed);
        EngineLoop.Run(1.2f);
        Assert.Equal(1, completed);

        Assert.Equal("", reader.GetLines(81, cb));
        Assert.Null(reader.GetAudioName(81));
        EngineLoop.Step();
        Assert.Empty(playing());
        Assert.Empty(EngineLoop.Errors);
    }
}
