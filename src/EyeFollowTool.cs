/*
 * Makes an eye track a dragged tool. Drag-begin (15009) detaches the eye and records its start
 * position, drag updates (15010) store the tool's world position, and Update slides the eye toward
 * it each frame. Drag-end (15011) restores the original parent and local position. isFollowing
 * gates all three handlers, so a duplicate begin or a stray update is ignored.
 */
using UnityEngine;

public class EyeFollowTool : CharacterBase 
{
    bool isFollowing;
    Transform srcParent;
    Vector3 eyeLocalPos;

    public float limitDistance = 1f;
    public float moveRadius = 1f;
    Vector3 oPos;
    Vector3 toolPos;

    public float moveSpeed = 10f;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case 15009:
                OnBeginFollow((ToolBase_ToolBeginDragMsg)tmpMsg);
                break;
            case 15010:
                OnFollowing((ToolBase_ToolDragingMsg)tmpMsg);
                break;
            case 15011:
                OnEndFollow((ToolBase_ToolEndDragMsg)tmpMsg);
                break;
            default:
                break;
        }
    }

    void Start()
    {
        msgIDs = new ushort[]
        {
            15009,
            15010,
            15011
        };
        RegistSelf(this, msgIDs);
        srcParent = transform.parent;
        eyeLocalPos = transform.localPosition;
    }

    void OnBeginFollow(ToolBase_ToolBeginDragMsg msg)
    {
        Debug.Log("OnBeginFollow");
        if (isFollowing) return;
        isFollowing = true;
        // Moving the eye to its grandparent keeps its world position but frees it from the
        // parent's motion; srcParent, saved in Start, lets the end-drag handler put it back.
        transform.SetParent(transform.parent.parent);
        oPos = transform.position;
        toolPos = msg.worldPos;
    }

    void OnFollowing(ToolBase_ToolDragingMsg msg)
    {
        Debug.Log("OnFollowing");
        if (!isFollowing) return;
        toolPos = msg.worldPos;

    }

    void Update()
    {
        if (isFollowing)
        {
            // The direction comes from where the drag started, not from where the eye is now; the
            // eye moves that way at moveSpeed and stops moveRadius from where it started.
            Vector3 dir = toolPos - oPos;
            transform.position = Vector3.MoveTowards(transform.position, oPos + dir.normalized * moveRadius, moveSpeed * Time.deltaTime);
        }
    }

    void OnEndFollow(ToolBase_ToolEndDragMsg msg)
    {
        Debug.Log("OnEndFollow");
        if (!isFollowing) return;
        isFollowing = false;
        transform.parent = srcParent;
        // Resetting the local position undoes any movement made while the eye was detached.
        transform.localPosition = eyeLocalPos;
    }
}
