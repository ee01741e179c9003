/*
 * Raises the inspector-assigned OnActionComplete UnityEvent when ActionComplete is called, and
 * skips the call if the event is unassigned.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 动作播放完成事件
/// </summary>
public class ActionCompleteEvent : MonoBehaviour
{
    public UnityEvent OnActionComplete;

    public void ActionComplete()
    {
        if (OnActionComplete != null)
            OnActionComplete.Invoke();
    }
}
