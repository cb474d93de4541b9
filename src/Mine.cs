/*
 * Proximity mine tinted with its owner's color. It arms on the first enemy entry, then destroys
 * itself one second later. Each enemy hitbox entering before then takes damage at most once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mine : MonoBehaviour {

 public Player owner;

 public int damage;

 bool activated;

 float activationRadius = 3f;
 float damageRadius = 10f;

 List<Player> damagedEnemies = new List<Player>();

 void Start() {
  MaterialPropertyBlock matBlock = new MaterialPropertyBlock();
  matBlock.AddColor("_Color", Player.colors[this.owner.id]);
  GetComponent<MeshRenderer>().SetPropertyBlock(matBlock);

  // A small radius while idle makes the mine react only to close enemies.
  GetComponent<SphereCollider>().radius = activationRadius;
 }

 void OnTriggerEnter(Collider col) {
  Hitbox hitbox = col.GetComponent<Hitbox>();

  if (hitbox != null && hitbox.owner != owner) {
   // The first enemy entry arms the mine: it grows to the damage radius and goes in a second.
   if (!activated) {
    activated = true;
    StartCoroutine(DestroyWithDelay(1));
    // The enemy that armed the mine falls through to the damage step below in this same call.
    GetComponent<SphereCollider>().radius = damageRadius;
   }

   // The damagedEnemies check stops a player being damaged again on re-entering the grown trigger.
   bool contains = false;
   foreach(Player p in damagedEnemies) {
    if (p == hitbox.owner)
     contains = true;
   }

   if (!contains) {
    hitbox.owner.Hp -= damage;
    damagedEnemies.Add(hitbox.owner);
   }
  }
 }

 IEnumerator DestroyWithDelay(float delay) {
  yield return new WaitForSeconds(delay);

  Destroy(gameObject);
 }
}
