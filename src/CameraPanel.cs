using UnityEngine.UI;

/// <summary>
/// The photo pop-up opened by the level's camera button: its frame (the child carrying ScreenShot)
/// shows the shot taken when it opens. "CloseBtn" closes it.
/// </summary>
public class CameraPanel : PopPanelBase
{
    void Start()
    {
        ListenButton("CloseBtn", Close);
        ScreenShot frame = GetComponentInChildren<ScreenShot>();
        frame.GetComponent<Image>().sprite = frame.ShotTextureToSprite();
    }
}
