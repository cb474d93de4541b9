/*
 * Projectile that tints itself black. On hitting another player's hitbox it subtracts damage,
 * credits its owner and then destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

 public Player owner;
 public int damage;
 
 void Start() {
  MaterialPropertyBlock matBlock = new MaterialPropertyBlock();
  matBlock.AddColor("_Color", Color.black);
  GetComponent<MeshRenderer>().SetPropertyBlock(matBlock);
 }

 void OnCollisionEnter(Collision col) {
  Hitbox hitbox = col.collider.GetComponent<Hitbox>();

  if (hitbox != null) {
   // Hitting its own owner or an invincible player deals no damage, but the bullet is still
   // destroyed below.
   if (hitbox.owner != owner && !hitbox.owner.Invincible) {
    hitbox.owner.Hp -= damage;

    if (owner is RedHood) {
     owner.ExtraProgress += 0.12f;
    }

    if (hitbox.owner.Hp <= 0) {
     owner.Kills += 1;
    }
   }

   Destroy(gameObject);
  }
 } 
}
