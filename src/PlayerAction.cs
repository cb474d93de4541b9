/*
 * Base for player actions. Execute marks the action active and starts its cooldown, may block
 * movement, auto-aim or reset extra progress, then starts the subclass coroutine on the player and
 * clears activeAction after activeTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PlayerAction {

    public float cooldownLeft = 0;

    public float activeTime = 0.1f;
    public float cooldownTime = 0.5f;

    public bool blockMovement;
    public bool isExtra;
    public bool ignoreAim;

    public float autoAimRange;

    public IEnumerator Execute(Player p) {

        p.activeAction = this;
        cooldownLeft = cooldownTime;
        if (blockMovement) {
            p.BlockMovement(activeTime, !ignoreAim);
        }
        if (autoAimRange > 0) {
            p.StartCoroutine(p.RotateToEnemy(activeTime * 0.5f, autoAimRange));
        }
        if (isExtra) {
            p.ExtraProgress = 0;
        }
        // Runs as its own coroutine, so the subclass step is not cut off at activeTime.
        p.StartCoroutine(ExecuteSpecific(p));

        yield return new WaitForSeconds(activeTime);

        p.activeAction = null;

    }

    protected abstract IEnumerator ExecuteSpecific(Player p);

}
