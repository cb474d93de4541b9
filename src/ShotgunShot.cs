/*
 * Shotgun blast. After 0.2 s it pushes the shooter back along -shotDir and fires 7 bullets fanned
 * evenly across 30 degrees. Each bullet spawns one unit out at height 2, is pushed by a force and
 * carries its owner and 5 damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShotgunShot : PlayerAction {

    int damage = 5;
    int bullets = 7;

    float speed = 50;

    float spreadAngle = 30;

    public ShotgunShot() {
        activeTime = 0.4f;
        cooldownTime = 1;
        blockMovement = true;
    }

    protected override IEnumerator ExecuteSpecific(Player p) {

        p.animator.SetTrigger("RangeAttack");
        yield return new WaitForSeconds(activeTime * 0.5f);

        p.GetComponent<CharacterController>().SimpleMove(-p.shotDir * speed);

        for (int i = 0; i < bullets; i++) {
            // Bullet i turns by -15 + 30 * i / 6 degrees, so the steps are 5 degrees and i = 3
            // flies straight along shotDir.
            Vector3 bulletDir = Quaternion.AngleAxis(Mathf.Lerp(spreadAngle * -0.5f, spreadAngle * 0.5f, (float)i / (bullets - 1)), Vector3.up) * p.shotDir;
            Vector3 startingPos = p.transform.position + bulletDir;
            startingPos.y = 2;
            GameObject bullet = GameObject.Instantiate((p as RedHood).shotgunBulletPrefab, startingPos, Quaternion.LookRotation(bulletDir)) as GameObject;
            bullet.GetComponent<Rigidbody>().AddForce(bulletDir * speed);
            Bullet bulletScript = bullet.GetComponent<Bullet>();
            bulletScript.owner = p;
            bulletScript.damage = damage;
        }

    }

}
