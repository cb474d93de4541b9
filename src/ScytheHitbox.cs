using UnityEngine;

/// <summary>
/// Forwards enemy contacts to the RedHood owner; self and invincible contacts are ignored.
/// </summary>
public class ScytheHitbox : MonoBehaviour {

 public RedHood owner;

 void OnTriggerEnter(Collider col) {
  // Assumes every collider that enters carries a Hitbox.
  Player p = col.GetComponent<Hitbox>().owner;
  if (p != owner && !p.Invincible) {
   owner.ProcessScytheHit(p);
  }
 }
 
}
