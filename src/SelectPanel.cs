/*
 * Character selection screen: six head buttons share one handler that records the chosen character
 * and asks for confirmation before loading the first level. Five lock buttons, for characters 1 to
 * 5, pass the click to the CharacterVideoLock on the clicked object.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public class SelectPanel : PanelBase
{
    void Start()
    {
        InitButton();
    }

    private void InitButton()
    {
        GetUIBehaivorByName("CharacterHead_0").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_1").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_2").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_3").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_4").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_5").AddButtonListener(OnButtonClick);
        // No lock button is wired for character 0.
        UIBehaivour UnLockUI = GetUIBehaivorByName("CharacterLock_1");
        UnLockUI.AddButtonListener(UnLockClick);
        UnLockUI = GetUIBehaivorByName("CharacterLock_2");
        UnLockUI.AddButtonListener(UnLockClick);
        UnLockUI = GetUIBehaivorByName("CharacterLock_3");
        UnLockUI.AddButtonListener(UnLockClick);
        UnLockUI = GetUIBehaivorByName("CharacterLock_4");
        UnLockUI.AddButtonListener(UnLockClick);
        UnLockUI = GetUIBehaivorByName("CharacterLock_5");
        UnLockUI.AddButtonListener(UnLockClick);
    }

    /// <summary>
    /// The index is the button name after its first 14 characters, which is the length of the
    /// CharacterHead_ prefix, so CharacterHead_3 gives 3. It is saved as CharacterIndex, which the
    /// level and story panels read later. The scene loads only on confirm, but the index stays
    /// stored even if the dialog is cancelled.
    /// </summary>
    private void OnButtonClick(UnityEngine.MonoBehaviour src)
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_044));
        int index = int.Parse(src.name.Substring(14));
        GlobalData.SetInt("CharacterIndex", index);
        OpenPanel<QuitPanel>("SelectCheckPanel", PanelLayer.Front, 0,
                      // 确定
                      new UnityAction(() =>
                      {
                          LoadScene.LoadSceneStart("Lv0Scene", "LoadingPanel", 0.5f, null, null, null);
                      }),
                      // 取消
                      new UnityAction(() =>
                      {

                      }));
    }

    private void UnLockClick(UnityEngine.MonoBehaviour mono)
    {
        mono.GetComponent<CharacterVideoLock>().OnBtnClickEvent(null);
    }
}
