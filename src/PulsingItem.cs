/*
 * Repeatedly scales the object to destination and back to its starting scale, 0.07 each way, then
 * waits period seconds, until the component is destroyed.
 */
using UnityEngine;
using System.Collections;

public class PulsingItem : MonoBehaviour {

    public Vector3 destination;

    public float period;

    Vector3 start;
    // Use this for initialization
    void Start () {
        start = transform.localScale;
        StartCoroutine(Pulse());
    }

    IEnumerator Pulse() {
        do {
            yield return StartCoroutine(AnimationManager.SetToScale(gameObject, .07f, destination));
            yield return StartCoroutine(AnimationManager.SetToScale(gameObject, .07f, start));
            yield return new WaitForSeconds(period);
        }
        while (this != null);
    }
}
