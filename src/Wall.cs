using UnityEngine;

/// <summary>
/// Removes any bullet that touches the wall.
/// </summary>
public class Wall : MonoBehaviour {

 void OnCollisionEnter(Collision col) {
  Bullet b = col.collider.GetComponent<Bullet>();

  if (b != null) {
   Destroy(b.gameObject);
  }
 }
}
