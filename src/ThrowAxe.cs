/*
 * Lumberjack throw that hides the held axe and spawns a flying axe at height 2 over the player's
 * position. The axe is aimed 20 units along the facing direction. All of this runs before yield
 * break, within the first step of the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThrowAxe : PlayerAction {
    public ThrowAxe() {
        activeTime = 0.5f;
         cooldownTime = 1.7f;
        blockMovement = true;
    }

    protected override IEnumerator ExecuteSpecific(Player p) {

        Lumberjack lumber = p as Lumberjack;
        p.animator.SetTrigger("RangeAttack");
        lumber.axe.SetActive(false);

        FlyingAxe axe = GameObject.Instantiate(lumber.flyingAxePrefab);
        axe.owner = p;
        Vector3 startPos = p.transform.position;
        startPos.y = 2;
        axe.transform.position = startPos;
        axe.startPos = startPos;
        axe.targetPos = startPos + p.transform.forward * 20;
        yield break;

    }

}
