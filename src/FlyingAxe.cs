/*
 * Thrown axe that eases out from startPos to targetPos over flightTime, then swings back toward
 * the owner's current position. Each non-invincible enemy it touches takes 10 damage once per leg,
 * plus a speed modifier if it survives. On the return leg, touching the owner reactivates the
 * Lumberjack's held axe and removes this one.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyingAxe : MonoBehaviour {

 bool comingBack;

 List<Player> alreadyHit = new List<Player>();

 public Player owner;
 public Vector3 startPos;
 public Vector3 targetPos;
 public float timer;

 public float flightTime = 0.5f;
 public float combackTime = 0.5f;
 
 void Update() {
  if (comingBack) { // going back towards owner
   float lerp = timer / combackTime;
   Vector3 ownerPos = owner.transform.position;
   ownerPos.y = targetPos.y;

   // Using sin(t·π/2) makes the return start fast and slow down near the owner.
   transform.position = Vector3.Lerp(targetPos, ownerPos, Mathf.Sin(lerp * Mathf.PI * 0.5f));
   timer += Time.deltaTime;
  } else { // going for target
   float lerp = timer / flightTime;
   // This curve starts slow and speeds up. At t = 0.5 it gives 1 − sin(π/4) ≈ 0.29 of the way.
   transform.position = Vector3.Lerp(startPos, targetPos, 1 - Mathf.Sin((1 - lerp) * Mathf.PI * 0.5f));
   timer += Time.deltaTime;

   if (timer >= flightTime) {
    comingBack = true;
    timer = 0;
    // Clearing the list lets enemies hit on the way out be hit again on the way back.
    alreadyHit.Clear();
   }
  }
 }

 void OnTriggerEnter(Collider col) {
  Player target = col.GetComponent<Hitbox>().owner;

  if (target == owner) { // when is owner
   if (comingBack) {
    (owner as Lumberjack).axe.SetActive(true);
    Destroy(gameObject);
   }
  } else if (!target.Invincible) {
   Attack(target);
  }
 }

 void Attack(Player enemy) {
  foreach (Player p in alreadyHit) {
   if (p == enemy)
    return;
  }

  enemy.Hp -= 10;

  if (enemy.Hp > 0) {
   enemy.speedModifs.Add(new Player.SpeedModifier(5, 0.33f));
  } else {
   owner.Kills++;
  }

  alreadyHit.Add(enemy);
 }
}
