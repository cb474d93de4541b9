/*
 * Player with 100 health and the actions Attack, ThrowAxe and LumberExtra; it can only attack
 * while its held axe object is active, which ThrowAxe switches off.
 */
using UnityEngine;

public class Lumberjack : Player {

    public FlyingAxe flyingAxePrefab;
    public LumberZone lumberZonePrefab;
    public GameObject axe;

    public Lumberjack() {
        defaultHp = 100;
        buttonActions = new PlayerAction[] { new Attack(), new ThrowAxe(), new LumberExtra() };
    }

    protected override bool CanAttack() {
        return axe.activeSelf && base.CanAttack();
    }

}
