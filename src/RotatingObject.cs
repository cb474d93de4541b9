/*
 * Spins the object by diff degrees per second on each axis.
 */
using UnityEngine;

public class RotatingObject : MonoBehaviour {

 public Vector3 diff;

 void Update() {
  Vector3 euler = transform.localEulerAngles;
  euler += diff * Time.deltaTime;
  transform.localEulerAngles = euler;
 }
}
