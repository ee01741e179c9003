/*
 * On hover, disables its own collider to stop later hovers and sends tool action 5 with point's
 * GameObject.
 */
using UnityEngine;

public class Lv5Tool5Character : ActionToolCharacter
{
    public Transform point;
    protected override void OnHover(GameObject go)
    {
        GetComponent<BoxCollider2D>().enabled = false;
        SendMsg(new ToolActionMsg( 5, point.gameObject));
    }
}
