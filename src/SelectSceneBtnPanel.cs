/*
 * Wires a shop button that opens the store panel on the tips layer and a home button that loads
 * the home scene through the loading panel, each with a click sound.
 */
using UnityEngine;

public class SelectSceneBtnPanel : PanelBase
{
    void Start()
    {
        GetUIBehaivorByName("ShopBtn").AddButtonListener(OnShopBtnClick);
        GetUIBehaivorByName("HomeBtn").AddButtonListener(OnHomeBtnClick);
    }

    private void OnShopBtnClick()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_044));
        OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips, 0);
    }

    private void OnHomeBtnClick()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_044));
        LoadScene.LoadSceneStart("HomeScene", "LoadingPanel", 0.4f);
    }
}
