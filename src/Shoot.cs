/*
 * Action with the base default timings whose own step only waits half of activeTime, 0.05 s by
 * default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class Shoot : PlayerAction{

    int damage = 20;

    float speed = 30;
    float distFromShooter = 3;

	public Shoot() {
	}

    protected override IEnumerator ExecuteSpecific(Player p) {

        yield return new WaitForSeconds(activeTime * 0.5f);

    }

}
