using UnityEngine;

/// <summary>
/// A place on the table for one piece of tableware (matched by tag). Once it has taken its piece
/// its colliders go off, so no other piece snaps into it.
/// </summary>
public class Lv2Tool4Block : MonoBehaviour
{
    /// <summary>
    /// Sorting order the placed piece takes.
    /// </summary>
    public int Order;

    public void RecvTableware(GameObject go)
    {
        Collider2D[] cols = GetComponents<Collider2D>();
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = false;
        }
    }

    public Vector3 GetPushPos()
    {
        return transform.position;
    }
}
