using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Lv2 steps 1 to 3: the tool with the step's toolIndex keeps the level's callback; dragged over
/// the colliders under colliders (the group the level enables), it marks each one done, and when
/// none is left it sends the step's mission point and calls the callback.
/// </summary>
public class Lv2StepTool : ActionToolCharacter
{
    public GameObject colliders;

    private UnityAction onComplete;

    /// <summary>
    /// The level's later ToolActionMsg with no callback only marks the step finished.
    /// </summary>
    protected override void OnToolActionCall(params object[] objs)
    {
        if (objs.Length == 0)
        {
            return;
        }
        onComplete = objs[0] as UnityAction;
    }

    protected override void OnHoverSomething(Collider2D col)
    {
        if (!col.transform.IsChildOf(colliders.transform))
        {
            return;
        }
        col.enabled = false;
        foreach (BoxCollider2D item in colliders.GetComponentsInChildren<BoxCollider2D>())
        {
            if (item.enabled)
            {
                return;
            }
        }
        SendMsg(new SceneCharacter_AddMissionPointMsg(toolIndex, col.transform, 1));
        onComplete();
    }
}
