/*
 * Action with a one-second cooldown whose own step only waits half of activeTime, 0.05 s by
 * default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class PlantMine : PlayerAction{

    int damage = 40;

	public PlantMine() {
        cooldownTime = 1;
	}

    protected override IEnumerator ExecuteSpecific(Player p) {

        yield return new WaitForSeconds(activeTime * 0.5f);

    }

}
