/*
 * RedHood dodge that lasts 0.5 s. It shows the trail and triggers the dodge animation. Each frame
 * it turns the hitbox off between 5% and 65% of the duration, sets speed to twice the default
 * scaled by dogdeCurve, and hides the trail after 70%. Afterwards the hitbox comes back only if
 * the player is alive, and speed resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dogde : PlayerAction {

    int damage = 20;

    float speed = 30;
    float distFromShooter = 3;

    float invincibleFrom = 0.05f;
    float invincibleTo = 0.65f;

    float disableTrailAfter = 0.7f;

    public Dogde() {
        activeTime = 0.5f;
        cooldownTime = 0.75f;
    }

    protected override IEnumerator ExecuteSpecific(Player p) {

        ((p as RedHood).dogdeTrail).gameObject.SetActive(true);
        p.animator.SetTrigger("Dodge");

        float timer = 0;

        while (timer <= activeTime) {


            // At timer 0.1, progress is 0.2, inside the window, so the hitbox is off.
            bool invincible = timer / activeTime >= invincibleFrom && timer / activeTime <= invincibleTo;
            p.hitbox.gameObject.SetActive(!invincible);

            p.speed = p.defaultSpeed * (p as RedHood).dogdeCurve.Evaluate(timer / activeTime) * 2;

            if (timer / activeTime > disableTrailAfter) {
                (p as RedHood).dogdeTrail.gameObject.SetActive(false);
            }


            yield return null;
            timer += Time.deltaTime;
        }

        p.hitbox.gameObject.SetActive(p.Hp > 0);
        p.speed = p.defaultSpeed;

        (p as RedHood).dogdeTrail.gameObject.SetActive(false);

    }

}
