/*
 * A component whose only behavior is logging a fixed debug line from TouchTest.
 */
using UnityEngine;

public class OnTouchDoScale : MonoBehaviour
{
	public OnTouchDoScale()
	{
	}

	public void TouchTest()
	{
		UnityEngine.Debug.Log("1111");
	}
}
