/*
 * Player with 50 health, aim assist of 20 units and 20 degrees, and the actions Dogde, ShotgunShot
 * and RedHoodExtra. Start runs the base setup, then hides both trails, and ProcessScytheHit passes
 * a hit to the first RedHoodExtra among its actions.
 */
using UnityEngine;

public class RedHood : Player {
    public GameObject shotgunBulletPrefab;

    public AnimationCurve dogdeCurve;
    public TrailRenderer dogdeTrail;

    public GameObject scytheTrail;

    public RedHood() {
        defaultHp = 50;
        buttonActions = new PlayerAction[] {
            new Dogde(),
            new ShotgunShot(),
            new RedHoodExtra()
        };

        aimAssistRange = 20f;
        aimAssistAngle = 20f;
    }

    // Use this for initialization
    new void Start () {
        base.Start();
        dogdeTrail.gameObject.SetActive(false);
        scytheTrail.SetActive(false);
	}

    internal void ProcessScytheHit(Player enemy) {
        foreach(PlayerAction action in buttonActions) {
            if(action is RedHoodExtra) {
                (action as RedHoodExtra).ProcessScytheHit(enemy);
                return;
            }
        }
    }
}
