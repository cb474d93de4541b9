/*
 * Three-ring area attack centred on the owner. At 0.25 s steps it damages enemies within radius 3,
 * then 5, then 7, for 100, 50 and 15. Each enemy is hit at most once, and the object then destroys
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LumberZone : MonoBehaviour {

 public Player owner;

 List<Player> alreadyHit = new List<Player>();
 float interval = 0.25f;
 /// <summary>
 /// The radius and damage arrays pair by index. An enemy caught by an inner ring is skipped by the
 /// wider ones, so nearer enemies take more damage.
 /// </summary>
 float[] radiuses = new float[] {3, 5, 7};
 int[] damages = new int[] {100, 50, 15};

 void Start() {
  StartCoroutine(Execute());
 }

 IEnumerator Execute() {
  for (int i = 0; i < 3; i++) {
   foreach (Player enemy in GameManager.instance.players) {
    // Skip if is player
    if (enemy == owner)
     continue;

    // For every player in alreadyHit
    bool shouldSkip = false;
    foreach (Player enemyHit in alreadyHit) {
     if (enemyHit == enemy) {
      shouldSkip = true;
      break;
     }
    }
    if (shouldSkip)
     continue;
    
    // Check if is in range
    if (IsEnemyInRange(enemy, radiuses[i])) {
     enemy.Hp -= damages[i];
     if (enemy.Hp <= 0) {
      owner.Kills++;
     }
     alreadyHit.Add(enemy);
    }
   }

   yield return new WaitForSeconds(interval);
  }

  Destroy(gameObject);
 }

 bool IsEnemyInRange(Player enemy, float range) {
  // Range is measured to the edge of the enemy's hitbox. Dead and invincible players count as out
  // of range.
  return (enemy.transform.localPosition - owner.transform.localPosition).magnitude <= range + enemy.hitbox.radius
   && enemy.Hp > 0 && !enemy.Invincible;
 }
 
}
