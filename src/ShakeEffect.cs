using UnityEngine;

/// <summary>
/// Wiggles the object about its own z axis while isActing is true (a ringing phone); when it turns
/// false the rotation it had before goes back.
/// </summary>
public class ShakeEffect : MonoBehaviour
{
    public bool isActing;

    private bool isShaking;
    private Vector3 srcAngles;
    private float timer;

    void Update()
    {
        if (isActing)
        {
            if (!isShaking)
            {
                isShaking = true;
                srcAngles = transform.localEulerAngles;
                timer = 0;
            }
            timer += Time.deltaTime;
            transform.localEulerAngles = srcAngles + new Vector3(0, 0, Mathf.Sin(timer * 40f) * 8f);
        }
        else if (isShaking)
        {
            isShaking = false;
            transform.localEulerAngles = srcAngles;
        }
    }
}
