/*
 * The level's top bar. Each button plays the click sound and opens a panel on the Tips layer. The
 * map button passes QuitPanel a callback that loads MapScene behind LoadingPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LvTopMenuPanel : PanelBase
{
    private UIBehaivour cameraBtn;
    private UIBehaivour shopBtn;
    private UIBehaivour mapBtn;
    private PanelBase shopPanel;

    void Start()
    {
        cameraBtn = GetUIBehaivorByName("CameraBtn");
        shopBtn = GetUIBehaivorByName("ShopBtn");
        mapBtn = GetUIBehaivorByName("MapBtn");

        cameraBtn.AddButtonListener(OnCameraBtnClick);
        shopBtn.AddButtonListener(OnShopBtnClick);
        mapBtn.AddButtonListener(OnMapBtnClick);
    }

    void OnCameraBtnClick()
    {
		SendMsg(new PlayAudioMsg("BtnSound",AudioPlayTag.Once));
        // The trailing 1 is passed through to CameraPanel as an init parameter.
        PanelBase.OpenPanel<CameraPanel>("CameraPanel", PanelLayer.Tips, 0, null, 1);
    }
    void OnShopBtnClick()
    {
	   	SendMsg(new PlayAudioMsg("BtnSound",AudioPlayTag.Once));
        PanelBase.OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips, 0);

    }

    void OnMapBtnClick()
    {
		SendMsg(new PlayAudioMsg("BtnSound",AudioPlayTag.Once));
        // The scene load is only the callback given to QuitPanel, so pressing the map button by
        // itself only opens the panel.
        PanelBase.OpenPanel<QuitPanel>("QuitPanel", PanelLayer.Tips, 0,
            new UnityAction(() =>
            {
                LoadScene.LoadSceneStart("MapScene", "LoadingPanel", 0);
            }), null);

    }
}
