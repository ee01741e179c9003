/*
 * Xunit tests that build each scene by hand on a freshly booted TestWorld, advance simulated time
 * with EngineLoop.Step and EngineLoop.Run, and then assert on what the game components did. Every
 * test starts with TestWorld.Boot and ends by requiring EngineLoop.Errors to be empty, so any
 * error logged along the way fails it. Deadlines are checked by running just short of them and
 * then just past them. Messages are observed through a MsgListener.Listen filter of message ids.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The camera panel's screenshot, assets loaded through the AssetManager, the scene
/// memory cleanup and preloaded sprites put on renderers.
/// </summary>
public class AssetTests
{
    [Fact]
    public void CameraButtonOpensThePanelWithAShotOfTheFramesAspect()
    {
        TestWorld.Boot();
        TestWorld.MainCamera();
        Transform canvas = TestWorld.Canvas();
        // The prefab holds a close button and a Frame with an Image and a ScreenShot; after the
        // click, the test finds the panel's copy under the canvas and reads the frame's sprite
        // there.
        GameObject prefab = TestWorld.Prefab("CameraPanel", typeof(CameraPanel));
        TestWorld.Button(prefab.transform, "CloseBtn");
        GameObject frame = TestWorld.UI(prefab.transform, "Frame", typeof(Image), typeof(ScreenShot));
        ((RectTransform)frame.transform).sizeDelta = new Vector2(400, 300);
        // Off the main camera's centre: the crop is taken around the frame in the capture camera's view.
        frame.transform.localPosition = new Vector3(3, 2, 0);
        GameObject top = TestWorld.UI(canvas, "LvTopMenuPanel");
        top.AddComponent<LvTopMenuPanel>();
        foreach (string name in new[] { "CameraBtn", "ShopBtn", "MapBtn" })
            TestWorld.Button(top.transform, name);
        EngineLoop.Step();

        TestWorld.Click(top.transform.Find("CameraBtn").gameObject);
        EngineLoop.Run(0.5f);
        Sprite photo = canvas.GetComponentInChildren<CameraPanel>().transform.Find("Frame").GetComponent<Image>().sprite;
        // The capture is the full 1920 x 1080 screen and the 400 x 300 frame is 4:3, so at full
        // height the crop is 1080 * 4 / 3 = 1440 wide, and centring it gives x = (1920 - 1440) / 2
        // = 240.
        Assert.Equal(1920, photo.texture.width);
        Assert.Equal(1080, photo.texture.height);
        Assert.Equal(new Rect(240, 0, 1440, 1080), photo.rect);
        // A frame wider than the screen is cropped at full width, inside the capture.
        Transform shot = canvas.GetComponentInChildren<CameraPanel>().transform.Find("Frame");
        ((RectTransform)shot).sizeDelta = new Vector2(800, 300);
        // At 800 x 300 the frame is 8:3, wider than 16:9, so the width is kept instead: 1920 * 300
        // / 800 = 720 high, with y = (1080 - 720) / 2 = 180; ShotTextureToSprite is called
        // directly, without another click.
        Assert.Equal(new Rect(0, 180, 1920, 720), shot.GetComponent<ScreenShot>().ShotTextureToSprite().rect);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SpriteAndMaterialTextureLoadFromRegisteredAssetsThenTheBundleIsReleased()
    {
        TestWorld.Boot();
        int loaded = 0;
        System.Collections.Generic.List<string> released = new System.Collections.Generic.List<string>();
        // Message 3152 counts a finished load; any other message the filter lets through, which
        // here can only be 6005, is recorded as a release in the form bundle/resource.
        MsgListener.Listen(m =>
        {
            if (m.msgID == 3152) loaded++;
            else released.Add(((HunkAssetRes)m).bundleName + "/" + ((HunkAssetRes)m).resName);
        }, 3152, 6005);
        Texture2D icon = new Texture2D(256, 128);
        Texture2D skin = new Texture2D(64, 64);
        Texture2D plain = new Texture2D(8, 8);
        // Assets are registered under bundle/name keys, the same pairs the loaders below are given
        // as BundleName and DataName.
        Resources.Add("Lv3Bundle/Icon", icon);
        Resources.Add("Lv3Bundle/Skin", skin);

        GameObject a = new GameObject("Icon");
        SpriteRenderer spriteRenderer = a.AddComponent<SpriteRenderer>();
        LoadAssetBundleToSprite toSprite = a.AddComponent<LoadAssetBundleToSprite>();
        toSprite.BundleName = "Lv3Bundle";
        toSprite.DataName = "Icon";
        GameObject b = new GameObject("Skin");
        Material material = b.AddComponent<SpriteRenderer>().material;
        // plain is the material's own texture, so the test can later check that deactivating the
        // object puts it back.
        material.mainTexture = plain;
        LoadAssetBundleToMateial toMaterial = b.AddComponent<LoadAssetBundleToMateial>();
        toMaterial.BundleName = "Lv3Bundle";
        toMaterial.DataName = "Skin";

        // Half a second is enough for both loads: the sprite wraps the whole 256 x 128 icon, the
        // material takes the skin, and each load is counted once.
        EngineLoop.Run(0.5f);
        Assert.Same(icon, spriteRenderer.sprite.texture);
        Assert.Equal(new Rect(0, 0, 256, 128), spriteRenderer.sprite.rect);
        Assert.Same(skin, material.mainTexture);
        Assert.Equal(2, loaded);

        // The releases come between 9.5 s and 10.5 s after the loads start, Icon before Skin.
        EngineLoop.Run(9f);
        Assert.Empty(released);
        EngineLoop.Run(1f);
        Assert.Equal(new[] { "Lv3Bundle/Icon", "Lv3Bundle/Skin" }, released);

        // Off, the material shows its own texture again; on, the loaded one.
        b.SetActive(false);
        Assert.Same(plain, material.mainTexture);
        b.SetActive(true);
        Assert.Same(skin, material.mainTexture);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ClearSceneForgetsPreloadedSpritesAndCallsBackAfterASecond()
    {
        TestWorld.Boot();
        new GameObject("ClearScene").AddComponent<ClearScene>();
        // Art registers a sprite under the name, and before the clear the lookup returns this
        // first one.
        Sprite before = TestWorld.Art("Flower_1");
        Assert.Same(before, PreloadingData.GetPreLoadingData_Sprite("Flower_1"));
        // A second sprite under the same name; once the clear has run, lookups return this one and
        // not the cached first.
        Sprite after = TestWorld.Art("Flower_1");
        bool done = false;

        ClearScene.ClearSceneAction(() => done = true);
        // The callback waits about a second: it has not run at 0.9 s and has run by 1.1 s.
        EngineLoop.Run(0.9f);
        Assert.False(done);
        EngineLoop.Run(0.2f);
        Assert.True(done);
        Assert.Same(after, PreloadingData.GetPreLoadingData_Sprite("Flower_1"));

        // Each callback is called once, for its own clear, also when two clears overlap.
        done = false;
        int second = 0;
        ClearScene.ClearSceneAction(() => second++);
        ClearScene.ClearSceneAction(() => second++);
        // 1.2 s is past the one-second wait of both clears, which start in the same frame; done
        // was reset above, so it would turn true only if the first clear's callback ran again.
        EngineLoop.Run(1.2f);
        Assert.False(done);
        Assert.Equal(2, second);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PreloadedSpritesReplaceARenderersSpriteByItsNameOrAnImagesByTheKey()
    {
        TestWorld.Boot();
        Sprite art = TestWorld.Art("Hair_3"), icon = TestWorld.Art("Icon_2");
        // The nameless sprite is renamed to Hair_3, so with isAssetName on, the lookup goes by the
        // renderer's sprite name rather than by the Hair object's name.
        Sprite placeholder = TestWorld.Art();
        placeholder.name = "Hair_3";

        SpriteRenderer hair = new GameObject("Hair").AddComponent<SpriteRenderer>();
        hair.sprite = placeholder;
        hair.gameObject.AddComponent<ReadPreloadingDataToSprite>().isAssetName = true;
        Image image = TestWorld.UI(TestWorld.Canvas(), "Icon", typeof(Image)).GetComponent<Image>();
        // With isAssetName left off, the key Icon_2, given through name, is what the Image's
        // sprite is looked up by.
        image.gameObject.AddComponent<ReadPreloadingDataToSprite>().name = "Icon_2";
        EngineLoop.Step();

        Assert.Same(art, hair.sprite);
        Assert.Same(icon, image.sprite);
        Assert.Empty(EngineLoop.Errors);
    }
}
