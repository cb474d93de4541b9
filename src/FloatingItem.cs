/*
 * Bobs the object from its starting local position to that position plus destination and back,
 * spending half of period on each leg.
 */
using UnityEngine;
using System.Collections;

public class FloatingItem : MonoBehaviour {

    public Vector3 destination;
    public float period;

    Vector3 start;

	// Use this for initialization
	void Start () {
        start = transform.localPosition;
        StartCoroutine(Float());
	}

    IEnumerator Float() {
        // A destroyed component compares equal to null under Unity's overloaded equality, which
        // ends this loop.
        do {
            yield return StartCoroutine(AnimationManager.MoveToPosition(gameObject, period / 2f, start + destination, AnimationManager.SinFxd));
            yield return StartCoroutine(AnimationManager.MoveToPosition(gameObject, period / 2f, start, AnimationManager.SinFxd));
        }
        while (this != null);
    }
}
