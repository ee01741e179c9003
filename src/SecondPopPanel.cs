using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Lv3 outfit choice. initParams: [1] close callback, [2] the opener's scene root (not used), [3] run with the
/// clicked Button for every button but "CloseBtn", which closes the panel.
/// </summary>
public class SecondPopPanel : PopPanelBase
{
    UnityAction<MonoBehaviour> onBtnClick;

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        if (initParams.Length > 3)
            onBtnClick = initParams[3] as UnityAction<MonoBehaviour>;
    }

    void Start()
    {
        ListenButton("CloseBtn", Close);
        Button[] buttons = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            Button btn = buttons[i];
            if (btn.name != "CloseBtn")
                btn.onClick.AddListener(() =>
                {
                    if (onBtnClick != null)
                        onBtnClick(btn);
                });
        }
    }
}
