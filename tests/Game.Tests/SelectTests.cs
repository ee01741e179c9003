/*
 * Drives the character-select UI and the story card through TestWorld. Each test boots a fresh
 * world, builds the objects and prefabs it needs by name under the shared Canvas, then clicks
 * buttons through ExecuteEvents and steps EngineLoop. It then checks which panels opened in the
 * Front and Tips layers, the GlobalData values and the active scene. BuildSelect fills the select
 * and btns fields, which the first two tests search by child name. Children are created before
 * each panel component is added, and one EngineLoop.Step follows before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Character select (SelectPanel, SelectSceneBtnPanel) and the story card (StoryCardPanel).
public class SelectTests
{
    /// <summary>
    /// Root of the built SelectPanel, set only by BuildSelect, so any test that reads it must call
    /// BuildSelect first.
    /// </summary>
    Transform select;
    Transform btns;

    // The select scene as the host builds it, with the prefabs its buttons open.
    void BuildSelect()
    {
        TestWorld.Boot();
        TestWorld.StorePanels();
        // The check prefab is registered for Resources.Load with its two buttons as children; the
        // first test finds it under the Front layer and clicks them by path.
        GameObject check = TestWorld.Prefab("SelectCheckPanel");
        TestWorld.Button(check.transform, "ConfirmBtn");
        TestWorld.Button(check.transform, "CancelBtn");

        select = new GameObject("SelectPanel").AddComponent<RectTransform>();
        select.SetParent(TestWorld.Canvas(), false);
        // Heads run from 0 to 5, six buttons, while locks run from 1 to 5 with lockID "1" to "5",
        // so head 0 has no lock.
        for (int i = 0; i <= 5; i++)
            TestWorld.Button(select, "CharacterHead_" + i);
        for (int i = 1; i <= 5; i++)
            TestWorld.Button(select, "CharacterLock_" + i).AddComponent<CharacterVideoLock>().lockID = i.ToString();
        select.gameObject.AddComponent<SelectPanel>();

        btns = new GameObject("SelectSceneBtnPanel").AddComponent<RectTransform>();
        btns.SetParent(TestWorld.Canvas(), false);
        TestWorld.Button(btns, "ShopBtn");
        TestWorld.Button(btns, "HomeBtn");
        btns.gameObject.AddComponent<SelectSceneBtnPanel>();
        EngineLoop.Step();
    }

    /// <summary>
    /// Finds a panel under a named layer child of Canvas; Transform.Find returns null once the
    /// panel is gone, which the cancel check relies on.
    /// </summary>
    static Transform Layer(string layer, string panel)
    {
        return TestWorld.Canvas().Find(layer + "/" + panel);
    }

    [Fact]
    public void HeadSavesCharacterAndAsks_CancelStays_ConfirmLoadsLv0Scene()
    {
        BuildSelect();

        TestWorld.Click(select.Find("CharacterHead_3").gameObject);
        Assert.Equal(3, GlobalData.GetInt("CharacterIndex"));
        Assert.NotNull(Layer("Front", "SelectCheckPanel").GetComponent<QuitPanel>());
        EngineLoop.Step();
        TestWorld.Click(Layer("Front", "SelectCheckPanel/CancelBtn").gameObject);
        // After cancel the panel must be gone within a second, and the scene name must still be
        // empty, so no load began.
        EngineLoop.Run(1f);
        Assert.Null(Layer("Front", "SelectCheckPanel"));
        Assert.Equal("", TestWorld.Scene());

        TestWorld.Click(select.Find("CharacterHead_2").gameObject);
        EngineLoop.Step();
        TestWorld.Click(Layer("Front", "SelectCheckPanel/ConfirmBtn").gameObject);
        // The scene must become Lv0Scene within one second, and CharacterIndex holds 2, the last
        // head clicked.
        Assert.True(EngineLoop.RunUntil(() => TestWorld.Scene() == "Lv0Scene", 1f));
        Assert.Equal(2, GlobalData.GetInt("CharacterIndex"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CharacterLockOpensMiniStore_ShopOpensStore_HomeLoadsHomeScene()
    {
        BuildSelect();

        TestWorld.Click(select.Find("CharacterLock_4").gameObject);
        Assert.NotNull(Layer("Tips", "MiniStorePanel").GetComponent<MiniStorePanel>());
        TestWorld.Click(btns.Find("ShopBtn").gameObject);
        Assert.NotNull(Layer("Tips", "StorePanel").GetComponent<StorePanel>());

        TestWorld.Click(btns.Find("HomeBtn").gameObject);
        // The Home load is checked in two windows: no scene is active after 0.3 s, and HomeScene
        // must be active within a further 0.3 s.
        EngineLoop.Run(0.3f);
        Assert.Equal("", TestWorld.Scene());
        Assert.True(EngineLoop.RunUntil(() => TestWorld.Scene() == "HomeScene", 0.3f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void StoryCardShowsCardAndVoice_CloseStops_LockedCharacterGetsContinueOnUnlock_ContinueLoadsLv0Scene()
    {
        TestWorld.Boot();
        GlobalData.SetInt("AudioOpen", 1);
        // This makes 52 effect clips named fx1 to fx52, 3 s each; the assertions below expect fx47
        // for character 0 and fx49 for character 2.
        TestWorld.NumberPlayer(52, 3f);
        Sprite[] cards = new Sprite[3];
        // i takes only 0 and 2, so sprites are registered under keys "0" and "2" and cards[1]
        // stays null, matching the two indices opened below.
        for (int i = 0; i < 3; i += 2)
            cards[i] = TestWorld.Art(i.ToString());
        GameObject prefab = TestWorld.Prefab("StoryCardPanel");
        TestWorld.UI(prefab.transform, "Card", typeof(Image));
        TestWorld.Button(prefab.transform, "CloseBtn");
        GameObject gff = TestWorld.Button(prefab.transform, "GFFBtn");
        TestWorld.Button(prefab.transform, "ContinueBtn");
        TestWorld.UI(gff.transform, "Lock", typeof(Image)).AddComponent<CharacterVideoLock>().lockID = "Card";

        GlobalData.SetInt("CharacterIndex", 0);
        StoryCardPanel card = PanelBase.OpenPanel<StoryCardPanel>("StoryCardPanel", PanelLayer.Normal);
        EngineLoop.Run(1.2f);
        Assert.Same(cards[0], card.transform.Find("Card").GetComponent<Image>().sprite);
        Assert.True(TestWorld.Source("fx47").isPlaying);
        Assert.True(card.transform.Find("ContinueBtn").gameObject.activeSelf);
        Assert.False(card.transform.Find("GFFBtn").gameObject.activeSelf);
        TestWorld.Click(card.transform.Find("CloseBtn").gameObject);
        Assert.False(TestWorld.Source("fx47").isPlaying);
        Assert.True(EngineLoop.RunUntil(() => card == null, 1f));

        GlobalData.SetInt("CharacterIndex", 2);
        card = PanelBase.OpenPanel<StoryCardPanel>("StoryCardPanel", PanelLayer.Normal);
        EngineLoop.Run(1.2f);
        Assert.Same(cards[2], card.transform.Find("Card").GetComponent<Image>().sprite);
        Assert.True(TestWorld.Source("fx49").isPlaying);
        GameObject cont = card.transform.Find("ContinueBtn").gameObject;
        Assert.False(cont.activeSelf);

        // Saving the Character lock state while the card is open must show ContinueBtn at once,
        // with no step in between, while GFFBtn stays hidden.
        LockManager.SaveLockState(StorePanelState.Character);
        Assert.True(cont.activeSelf);
        Assert.False(card.transform.Find("GFFBtn").gameObject.activeSelf);
        TestWorld.Click(cont);
        Assert.True(EngineLoop.RunUntil(() => TestWorld.Scene() == "Lv0Scene", 1f));
        Assert.Empty(EngineLoop.Errors);
    }
}
