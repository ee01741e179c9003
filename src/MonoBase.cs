/*
 * Routes messages by ID family: RegistSelf and UnRegistSelf hand each ID to the manager that
 * delivers its family, SendMsg passes everything to MsgCenter, and a delivered message goes
 * through ProcessEvent to OnMsgCallBack for subclasses to handle. OnDestroy unregisters the IDs
 * listed in msgIDs; an ID registered but not listed stays in its manager's chain. The pointer and
 * drag handlers are empty virtuals for subclasses to override.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Base of every message-aware component. Each ID is registered at the manager of its family, so a
/// message reaches it whoever sends it. ProcessEvent's default hands the message to OnMsgCallBack.
/// </summary>
public class MonoBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// The IDs OnDestroy removes; null means nothing is removed.
    /// </summary>
    public ushort[] msgIDs;

    public virtual void ProcessEvent(MsgBase tmpMsg)
    {
        OnMsgCallBack(tmpMsg);
    }

    protected virtual void OnMsgCallBack(MsgBase msg)
    {
    }

    /// <summary>
    /// mono need not be this component, and one call may span families; an ID whose manager is
    /// missing is skipped, so registering before that manager has woken does nothing for it.
    /// </summary>
    public void RegistSelf(MonoBase mono, params ushort[] msgs)
    {
        for (int i = 0; i < msgs.Length; i++)
        {
            ManagerBase manager = GetManager(msgs[i]);
            if (manager != null)
                manager.RegistMsg(mono, msgs[i]);
        }
    }

    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        for (int i = 0; i < msgs.Length; i++)
        {
            ManagerBase manager = GetManager(msgs[i]);
            if (manager != null)
                manager.UnRegistMsg(mono, msgs[i]);
        }
    }

    /// <summary>
    /// Every family goes through MsgCenter, never straight to a manager.
    /// </summary>
    public void SendMsg(MsgBase msg)
    {
        MsgCenter.Instance.SendToMsg(msg);
    }

    /// <summary>
    /// The manager that delivers msgID's family; null for GameManager IDs or a manager not yet awake.
    /// </summary>
    static ManagerBase GetManager(ushort msgID)
    {
        // The family is msgID rounded down to a multiple of MSGSpan: 15201 gives 15000,
        // CharacterManager.
        switch (MsgBase.GetManager(msgID))
        {
            case ManagerID.UImanager:
                return UIManager.Instance;
            case ManagerID.AssetManager:
                return AssetManager.Instance;
            case ManagerID.NetManager:
                return NetManager.Instance;
            case ManagerID.PlayerManager:
                return PlayerManager.Instance;
            case ManagerID.CharacterManager:
                return CharacterManager.Instance;
            case ManagerID.AudioManager:
                return AudiosManager.Instance;
            case ManagerID.DataManager:
                return DataManager.Instance;
            case ManagerID.LockManager:
                return LockManager.Instance;
        }
        return null;
    }

    /// <summary>
    /// Overrides must call base, or their registrations outlive the component.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (msgIDs != null)
            UnRegistSelf(this, msgIDs);
    }

    public T GetAndAddComponent<T>() where T : Component
    {
        T t = GetComponent<T>();
        if (t == null)
            t = gameObject.AddComponent<T>();
        return t;
    }

    /// <summary>
    /// Must be started with StartCoroutine; the delay is in scaled seconds.
    /// </summary>
    protected IEnumerator LateCallAction(UnityAction action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
    }
}
