/*
 * Scythe special that shows the scythe trail for one second and triggers its animation.
 * ProcessScytheHit takes 25 health from an enemy and credits any kill to the player who last ran
 * this action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RedHoodExtra : PlayerAction {

    Player owner;

    int damage = 25;

    public RedHoodExtra() {
        activeTime = 1;
        isExtra = true;
    }

    protected override IEnumerator ExecuteSpecific(Player p) {

        owner = p;
        RedHood red = p as RedHood;
        red.scytheTrail.SetActive(true);
        red.animator.SetTrigger("ExtraAttack");

        yield return new WaitForSeconds(activeTime);
        red.scytheTrail.SetActive(false);



    }

    internal void ProcessScytheHit(Player enemy) {
        enemy.Hp -= damage;
        if (enemy.Hp <= 0) {
            owner.Kills++;
        }
    }
}
