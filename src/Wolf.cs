/*
 * Player variant whose constructor sets defaultHp to 80.
 */
using UnityEngine;

public class Wolf : Player {

	public Wolf() {
        defaultHp = 80;
    }
}
