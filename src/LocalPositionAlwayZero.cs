using UnityEngine;

public class LocalPositionAlwayZero : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	}
}
