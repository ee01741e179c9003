/*
 * Swings the object around Z to +range, then to -range, then back to zero, with each leg lasting
 * rate seconds and a 4 s pause between cycles.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LoopSnake : MonoBehaviour
{
    public bool isActive = true;
    public float range = 10.0f;
    public float rate = 1.0f;
    private int dir = 1;
    private Quaternion srcRoate;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoopRotate());
    }

    IEnumerator LoopRotate()
    {
        // The condition is checked only at the start of each cycle.
        while (isActive && gameObject.activeSelf)
        {
            yield return transform.DORotate(new Vector3(0, 0, range * dir), rate).WaitForCompletion();
            dir *= -1;
            yield return transform.DOLocalRotate(new Vector3(0, 0, range * dir), rate).WaitForCompletion();
            dir *= -1;
            yield return transform.DOLocalRotate(new Vector3(0, 0, 0), rate).WaitForCompletion();

            yield return new WaitForSeconds(4);
        }
    }
}
