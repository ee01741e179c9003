/*
 * Opens Lv3Tool2Panel on click and reports mission point 2 the first time the panel's completion
 * action runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Lv3Tool2 : ToolBase
{
    private bool isOpen;
    private bool isComplete;

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (isOpen) return;
        base.OnPointerClick(eventData);
        isOpen = true;
        // isOpen blocks a second panel until the first action clears it. isComplete keeps the
        // mission point from being reported twice.
        PanelBase.OpenPanel<Lv3Tool2Panel>("Lv3Tool2Panel", PanelLayer.Tips, 0, null, new UnityEngine.Events.UnityAction(() =>
        {
            isOpen = false;
        }), new UnityEngine.Events.UnityAction(() =>
        {
            // onComplete
            if (!isComplete)
            {
                isComplete = true;
                SendMsg(new SceneCharacter_AddMissionPointMsg(2, 1));
            }
        }));
    }
}
