/*
 * Melee swing started through PlayerAction.Execute. It triggers the attack animation and waits
 * half of activeTime (0.25 s). Then every other living, non-invincible player inside a cone in
 * front loses 30 health. A hit that brings health to 0 or below adds a kill, and a Lumberjack
 * attacker gains 0.34 extra progress per hit, so three hits pass 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Attack : PlayerAction {

    float rangeAngle = 50;
    float range = 5;
    int damage = 30;

    public Attack() {
        activeTime = 0.5f;
        cooldownTime = 0.4f;
        blockMovement = true;
        // A nonzero autoAimRange makes Execute first turn the player toward an enemy within 5
        // units.
        autoAimRange = range;
        ignoreAim = true;
    }

    protected override IEnumerator ExecuteSpecific(Player p) {

        p.animator.SetTrigger("Attack");
        yield return new WaitForSeconds(activeTime * 0.5f);

        foreach (Player enemy in GameManager.instance.players) {
            if (enemy == p)
                continue;
            if (IsEnemyInRange(p, enemy, range, rangeAngle)) {
                enemy.Hp -= damage;
                if (enemy.Hp <= 0) {
                    p.Kills++;
                }
                if (p is Lumberjack) {
                    p.ExtraProgress += 0.34f;
                }
            }
        }


    }

    private bool IsEnemyInRange(Player player, Player enemy, float range, float angleRange) {
        Vector3 diff = enemy.transform.localPosition - player.transform.localPosition;
        // The hitbox radius extends reach: with range 5 and radius 1, an enemy whose centre is 6
        // away still counts.
        if (diff.magnitude <= (range + enemy.hitbox.radius) && enemy.Hp > 0 && !enemy.Invincible) {
            float angle = Vector3.Angle(player.transform.forward, diff);

            // Vector3.Angle is unsigned, so 50 allows 50 degrees to either side of facing.
            if (angle <= angleRange) {
                return true;
            }
            else {
                // With the centre outside the cone, rays along both cone edges can still strike a
                // wide hitbox that overlaps it.
                RaycastHit hit;
                Vector3 testAngle = Quaternion.AngleAxis(-angleRange, Vector3.up) * player.transform.forward;
                if (enemy.hitbox.Raycast(new Ray(player.transform.position, testAngle), out hit, range)) {
                    return true;
                }
                Vector3 testAnglePlus = Quaternion.AngleAxis(angleRange, Vector3.up) * player.transform.forward;
                if (enemy.hitbox.Raycast(new Ray(player.transform.position, testAnglePlus), out hit, range)) {
                    return true;
                }
            }
        }

        return false;
    }
}
