/*
 * Lumberjack special. With its hitbox off, the player charges the first enemy found in a 20-unit,
 * 20-degree cone, or moves at double speed if there is none. After 0.5 s it stops and shakes the
 * camera, gets its hitbox back if alive, and drops a LumberZone on the ground beneath it. Speed
 * returns to the default 0.25 s later. Because it is an extra action, Execute resets ExtraProgress
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LumberExtra : PlayerAction {

    float rangeAngle = 20;
    float range = 20;

    public LumberExtra() {
        activeTime = 0.75f;
        isExtra = true;
        ignoreAim = true;
    }

    protected override IEnumerator ExecuteSpecific(Player p) {

        Lumberjack lumber = p as Lumberjack;
        p.animator.SetTrigger("ExtraAttack");
        p.hitbox.gameObject.SetActive(false);

        Player target = null;
        foreach (Player enemy in GameManager.instance.players) {
            if (enemy == p)
                continue;
            if (IsEnemyInRange(p, enemy, range, rangeAngle)) {
                target = enemy;
                break;
            }
        }

        // With a target, speed is twice the gap to the edge of its hitbox: a centre 7 away with
        // radius 1 gives 12.
        p.speed = target == null ? 2 * p.defaultSpeed : ((target.transform.localPosition - p.transform.localPosition).magnitude - target.hitbox.radius) * 2;
        yield return new WaitForSeconds(0.5f);
        p.speed = 0;

        // Started on the player so the shake runs alongside the remaining steps.
        p.StartCoroutine(ShakeScreen());

        p.hitbox.gameObject.SetActive(p.Hp > 0);

        LumberZone lumberZone = GameObject.Instantiate(lumber.lumberZonePrefab);
        lumberZone.owner = p;
        Vector3 zonePos = p.transform.position;
        // Flattened to y = 0 so the zone sits on the ground whatever the player's height.
        zonePos.y = 0;
        lumberZone.transform.position = zonePos;

        yield return new WaitForSeconds(0.25f);

        p.speed = p.defaultSpeed;

    }

    private IEnumerator ShakeScreen() {
        Vector3 startPos = Camera.main.transform.localPosition;

        float timer = 0;
        float duration = 0.75f;
        while (timer < duration) {
            // Random offset of up to 2 on x and z that shrinks linearly; halfway through it is at
            // most 1.
            Vector3 pos = new Vector3(startPos.x + Mathf.Lerp(Random.value * 2, 0, timer / duration), startPos.y, startPos.z + Mathf.Lerp(Random.value * 2, 0, timer / duration));
            Camera.main.transform.localPosition = pos;
            yield return null;
            timer += Time.deltaTime;
        }

        // Puts the camera back at its captured position after the last jitter.
        Camera.main.transform.localPosition = startPos;

    }

    private bool IsEnemyInRange(Player player, Player enemy, float range, float angleRange) {
        Vector3 diff = enemy.transform.localPosition - player.transform.localPosition;
        if (diff.magnitude <= (range + enemy.hitbox.radius) && enemy.Hp > 0 && !enemy.Invincible) {
            float angle = Vector3.Angle(player.transform.forward, diff);

            if (angle <= angleRange) {
                return true;
            }
            else {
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
