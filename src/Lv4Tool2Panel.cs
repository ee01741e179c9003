using UnityEngine.Events;

/// <summary>
/// Lv4 wire puzzle. initParams[2] is the completion the tool waits for, run by "CompleteBtn", which also closes the panel.
/// The opener waits on nothing else, so the panel has no other way to close.
/// </summary>
public class Lv4Tool2Panel : PopPanelBase
{
    UnityAction onComplete;

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        if (initParams.Length > 2)
            onComplete = initParams[2] as UnityAction;
    }

    protected void Start()
    {
        ListenButton("CompleteBtn", OnCompleteClick);
    }

    protected virtual void OnCompleteClick()
    {
        Close();
        if (onComplete != null)
            onComplete();
    }
}
