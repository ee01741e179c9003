using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A panel. OpenPanel instantiates the prefab Resources.Load(panelName) under the layer's parent,
/// runs OnInit at once and OnShowed after delay. Close runs OnClosed, whose default destroys the panel.
/// </summary>
public class PanelBase : UIBase
{
    public static T OpenPanel<T>(string panelName, PanelLayer layer, float delay = 0, params object[] initParams) where T : PanelBase
    {
        GameObject go = Instantiate(Resources.Load<GameObject>(panelName), UIManager.Instance.GetLayer(layer));
        go.name = panelName;
        T panel = go.GetComponent<T>();
        if (panel == null)
            panel = go.AddComponent<T>();
        panel.OnInit(initParams);
        panel.StartCoroutine(panel.ShowAction(delay));
        return panel;
    }

    /// <summary>
    /// initParams become [showCallBack, closeCallBack, initParams...], the slots pop panels read.
    /// </summary>
    public static T OpenPanel<T>(string panelName, PanelLayer layer, float delay, UnityAction showCallBack, UnityAction closeCallBack, params object[] initParams) where T : PanelBase
    {
        object[] all = new object[initParams.Length + 2];
        all[0] = showCallBack;
        all[1] = closeCallBack;
        initParams.CopyTo(all, 2);
        return OpenPanel<T>(panelName, layer, delay, all);
    }

    IEnumerator ShowAction(float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        OnShowed();
    }

    protected virtual void OnInit(params object[] initParams)
    {
    }

    protected virtual void OnShowed()
    {
    }

    protected virtual void OnClosed()
    {
        Destroy(gameObject);
    }

    public void Close()
    {
        OnClosed();
    }

    /// <summary>
    /// The UIBehaivour on the object named name anywhere below this panel, or null.
    /// </summary>
    public UIBehaivour GetUIBehaivorByName(string name)
    {
        UIBehaivour[] all = GetComponentsInChildren<UIBehaivour>(true);
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].name == name)
                return all[i];
        }
        return null;
    }

    /// <summary>
    /// Adds action to the button named name, if the panel has one.
    /// </summary>
    protected void ListenButton(string name, UnityAction action)
    {
        UIBehaivour btn = GetUIBehaivorByName(name);
        if (btn != null)
            btn.AddButtonListener(action);
    }
}
