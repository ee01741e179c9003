using UnityEngine.Events;

/// <summary>
/// A yes / no check ("QuitPanel", "SelectCheckPanel"). initParams: [0] confirm, run by "ConfirmBtn";
/// [1] cancel (may be null), run by "CancelBtn". Either button closes the panel.
/// </summary>
public class QuitPanel : PopPanelBase
{
    UnityAction onConfirm;
    UnityAction onCancel;

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        onConfirm = showCallBack;
        onCancel = closeCallBack;
        showCallBack = null;
        closeCallBack = null;
    }

    void Start()
    {
        ListenButton("ConfirmBtn", OnConfirmClick);
        ListenButton("CancelBtn", OnCancelClick);
    }

    void OnConfirmClick()
    {
        Close();
        if (onConfirm != null)
            onConfirm();
    }

    void OnCancelClick()
    {
        Close();
        if (onCancel != null)
            onCancel();
    }
}
