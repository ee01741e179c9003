using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delivers the UI family (3000-5999) and keeps the parent of each PanelLayer. Convention: the parent
/// is the child named after the layer ("Back", "Normal", "Front", "Tips") of the scene's object named
/// "Canvas"; a missing Canvas or layer child is created on first use. Lives on the MsgCenter object.
/// </summary>
public class UIManager : ManagerBase
{
    private static UIManager instance;
    private Dictionary<PanelLayer, Transform> layers = new Dictionary<PanelLayer, Transform>();

    public static UIManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.UImanager)
            ProcessEvent(msg);
        else
            MsgCenter.Instance.SendToMsg(msg);
    }

    /// <summary>
    /// Forgets the old scene's layer parents; they are found again in the new scene on first use.
    /// </summary>
    public void ReBind()
    {
        layers.Clear();
    }

    public Transform GetLayer(PanelLayer layer)
    {
        Transform parent;
        if (layers.TryGetValue(layer, out parent) && parent != null)
            return parent;
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas == null)
        {
            canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
        }
        parent = canvas.transform.Find(layer.ToString());
        if (parent == null)
        {
            parent = new GameObject(layer.ToString()).transform;
            parent.SetParent(canvas.transform, false);
        }
        layers[layer] = parent;
        return parent;
    }
}
