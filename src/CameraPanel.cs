using UnityEngine;

/// <summary>
/// The photo pop-up opened by the level's camera button. "CloseBtn" closes it.
/// </summary>
public class CameraPanel : PopPanelBase
{
    void Start()
    {
        ListenButton("CloseBtn", Close);
    }
}
