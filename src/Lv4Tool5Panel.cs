using UnityEngine.Events;

/// <summary>
/// Lv4 light puzzle. initParams: [1] close callback (lets the light be tapped again), run when "CloseBtn" closes it;
/// [2] completion, run by "CompleteBtn", which closes the panel without the close callback: a fixed light is not reopened.
/// </summary>
public class Lv4Tool5Panel : PopPanelBase
{
    UnityAction onComplete;

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        if (initParams.Length > 2)
            onComplete = initParams[2] as UnityAction;
    }

    void Start()
    {
        ListenButton("CloseBtn", Close);
        ListenButton("CompleteBtn", OnCompleteClick);
    }

    void OnCompleteClick()
    {
        closeCallBack = null;
        Close();
        if (onComplete != null)
            onComplete();
    }
}
