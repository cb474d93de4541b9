/*
 * Player subtype whose only change here is a starting health of 60.
 */
using UnityEngine;

public class Grandma : Player {

	public Grandma() {
        defaultHp = 60;
	}

}
