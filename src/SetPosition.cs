using UnityEngine;

//将物体摆放在正确的位置

[ExecuteInEditMode]
public class SetPosition : MonoBehaviour {

    public GameObject target;

	// Use this for initialization
	void Start ()
	{
	    transform.position = target.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	    // Runs in edit mode as well, so the object snaps to target while editing. target must be
	    // assigned.
	    transform.position = target.transform.position;
    }
}
