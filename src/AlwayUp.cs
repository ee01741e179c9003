using UnityEngine;

public class AlwayUp : MonoBehaviour 
{
	// Update is called once per frame
	void Update () {

        // Keeps this object upright in world space even when its parent rotates.
        transform.up = Vector3.up;
    }
}
