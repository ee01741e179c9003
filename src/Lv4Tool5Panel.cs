using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Lv4 light puzzle. initParams: [1] close callback (lets the light be tapped again), [2] completion, run by "CompleteBtn", which also closes the panel; "CloseBtn" closes it.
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
        Close();
        if (onComplete != null)
            onComplete();
    }
}
