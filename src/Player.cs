/*
 * Base for a playable character. Each frame while alive and the round is active, Update reads
 * stick and button axes suffixed with id, moves through the CharacterController, sets shotDir from
 * the right stick or aim assist, and starts buttonActions coroutines. The Hp, Kills, Deaths and
 * ExtraProgress setters mirror values to hudRoot. Dropping Hp to zero disables the hitbox and runs
 * Death, which sinks the body and respawns through GameManager.Spawn. Subclasses such as Wolf set
 * defaultHp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Player : MonoBehaviour {

    /// <summary>
    /// Multiplies movement speed while timer, in seconds, stays positive; Update removes it on the
    /// first frame after it runs out.
    /// </summary>
    public class SpeedModifier {
        public float timer;
        public float modifier;

        public SpeedModifier(float _timer, float _modif) {
            timer = _timer;
            modifier = _modif;
        }
    }

    const float SPAWN_INV = 2f;

    /// <summary>
    /// Indexed by id, so id must be 0 to 3.
    /// </summary>
    public static readonly Color[] colors = new Color[] { new Color(1f, .75f, 0f, 1f), Color.red, Color.green, new Color(.75f, 0f, 1f, 1f) };

    public MeshRenderer circleMarker;
    public MeshRenderer arrowMarker;
    public SkinnedMeshRenderer playerModel;
    public Transform arrowRoot;
    public Animator animator;
    public CapsuleCollider hitbox;
    public PlayerHud hudRoot;
    public ParticleSystem bloodEmmiter;

    public int id;
    public float speed;
    public float defaultSpeed;
    protected int hp;
    protected int defaultHp;
    private int kills;
    private int deaths;
    protected float extraProgress;

    private float hitAnimTimer;
    private float invincibleTimer;
    private float blockTimer;

    public Vector3 shotDir;
    public PlayerAction activeAction;

    public AudioClip[] sounds;

    public List<SpeedModifier> speedModifs = new List<SpeedModifier>();

    /// <summary>
    /// Action i reads buttons named "Action" + i + id and plays sounds[i], so sounds needs one
    /// entry per action.
    /// </summary>
    public PlayerAction[] buttonActions = new PlayerAction[] {
        new Attack()
    };

    protected float aimAssistRange;
    protected float aimAssistAngle;
    protected Player lastAssistedTarget;

    public int Hp
    {
        get { return hp; }
        set {
            // Only the spawn timer blocks damage here; heals still pass, and the wider Invincible
            // property is not consulted.
            if(invincibleTimer > 0 && value < hp) {
                return;
            }

            // Damage to a living player starts a half-second red flash and the blood particles.
            if(value < hp && hp > 0) {
                hitAnimTimer = .5f;
                bloodEmmiter.Play();
            }

            // Death runs once per life, because hp is clamped to 0 and later damage fails the hp >
            // 0 test.
            if(hp > 0 && value <= 0) {
                hitbox.gameObject.SetActive(false);
                animator.SetTrigger("Death");
                StartCoroutine(Death());
            }
            hp = Mathf.Max(value, 0);
            // The HUD gets the fraction of full health, e.g. 60 of 80 sends 0.75.
            hudRoot.SetHp(hp / (float)defaultHp);
        }
    }

    public int Kills {
        get { return kills; }
        set {
            kills = value;
            hudRoot.SetKills(kills);
        }
    }

    public int Deaths {
        get { return deaths; }
        set {
            deaths = value;
            hudRoot.SetDeaths(deaths);
        }
    }

    public float ExtraProgress {
        get { return extraProgress; }
        set {
            // Capped at 1, the level that extra actions require.
            extraProgress = Mathf.Min(1f, value);
            hudRoot.SetExtraProgress(extraProgress);
        }
    }

    public bool Invincible {
        get {
            // Also true while dead, with the hitbox off, and whenever the round is not active.
            return invincibleTimer > 0 || !hitbox.gameObject.activeSelf || !GameManager.instance.IsGameActive();
        }
    }

    //------------------

    protected void Start() {
        MaterialPropertyBlock props = new MaterialPropertyBlock();

        props.AddColor("_Color", colors[id]);
        circleMarker.SetPropertyBlock(props);
        arrowMarker.SetPropertyBlock(props);
    }
    //-------------------------
    #region Hp, deaths, spawning

    internal void Spawn(Transform bestSpawn, bool resetStats) {
        Vector3 pos = bestSpawn.position;
        pos.y = .5f;
        transform.position = pos;
        invincibleTimer = SPAWN_INV;
        hitAnimTimer = 0f;
        // Looking at the point mirrored through the origin turns the player to face the world
        // origin.
        transform.LookAt(-transform.position);
        hitbox.gameObject.SetActive(true);
        animator.Play("Idle");
        // hp is zero on respawn, so this heal triggers no hit or death effects. Stats reset only
        // for the first spawn from GameManager.Begin.
        Hp = defaultHp;
        if (resetStats) {
            ExtraProgress = 0f;
            Kills = 0;
            Deaths = 0;
        }
        speedModifs.Clear();
        speed = defaultSpeed;
       
    }

    #endregion
    //----------------------------------
    void Update() {

        // Input, movement and actions need a living player in an active round; the colour flashes
        // below run regardless.
        if(hp > 0 && GameManager.instance.IsGameActive()) {

            Vector3 moveDir = GetLeftStickDir();
            Vector3 aimDir = GetRightStickDir();

            // BlockMovement's timer stops movement but not aiming or actions.
            if (blockTimer > 0f) {
                moveDir = Vector3.zero;
                blockTimer -= Time.deltaTime;
            }

            if(moveDir.sqrMagnitude > .01f) {
                transform.LookAt(transform.position + moveDir);
            }

            // Without right-stick input, aim assist supplies the direction, possibly as a raw
            // offset to the target; Normalize below brings it to length 1.
            shotDir = aimDir.sqrMagnitude > .01f ? aimDir : AssistedAimDir();

            shotDir.Normalize();

            arrowRoot.LookAt(transform.position + shotDir);

            float activeSpeed = speed;
            // Active modifiers multiply, e.g. speed 5 with 0.5 and 1.2 gives 3. RemoveAt(i--)
            // steps back so the entry shifted into slot i is not skipped.
            for(int i = 0; i < speedModifs.Count; ++i) {
                if(speedModifs[i].timer > 0f) {
                    activeSpeed *= speedModifs[i].modifier;
                    speedModifs[i].timer -= Time.deltaTime;
                }
                else {
                    speedModifs.RemoveAt(i--);
                }
            }

            GetComponent<CharacterController>().SimpleMove(moveDir * activeSpeed);

            // Full stick at default speed gives 1.
            animator.SetFloat("Speed", moveDir.magnitude * activeSpeed / defaultSpeed);

            //------ Handling action buttons
            for (int i = 0; i < buttonActions.Length; ++i) {
                if(buttonActions[i].cooldownLeft > 0f) {
                    buttonActions[i].cooldownLeft = Mathf.Max(0f, buttonActions[i].cooldownLeft - Time.deltaTime);
                    // Cooldown is shown as progress, e.g. 2 s total with 0.5 s left sends 0.75.
                    hudRoot.SetAttackCooldown(i, 1f - buttonActions[i].cooldownLeft / buttonActions[i].cooldownTime);
                }
            }

            if (CanAttack()) {
                for (int i = 0; i < buttonActions.Length; ++i) {
                    // Names look like "Action01" for action 0 of player 1; actions from index 2
                    // also fire from an axis above 0.1.
                    bool actionPressed = Input.GetButtonDown("Action" + i + id);
                    if(!actionPressed && i >= 2)
                        actionPressed = Input.GetAxis("Action" + i + "Axis" + id) > .1f;

                    if (actionPressed && buttonActions[i].cooldownLeft <= 0f) {
                        // Extra actions need ExtraProgress full.
                        if(!buttonActions[i].isExtra || extraProgress >= 1f) {
                            AudioSource.PlayClipAtPoint(sounds[i], Vector3.zero);
                            StartCoroutine(buttonActions[i].Execute(this));
                        }
                    }
                }
            }
        }

        // Spawn invincibility takes precedence over the hit flash.
        if (invincibleTimer > 0f) {
            MaterialPropertyBlock props = new MaterialPropertyBlock();
            float progress = 1f - invincibleTimer / SPAWN_INV;
            // The blend 1 + cos(π + p·π/2) equals 1 − cos(p·π/2): green at spawn, about 0.29
            // halfway, white when the timer ends.
            props.AddColor("_Color", Color.Lerp(new Color(.2f, 1f, .2f, 1f), Color.white, 1f + Mathf.Cos(Mathf.PI + progress * Mathf.PI * .5f)));
            playerModel.SetPropertyBlock(props);
            invincibleTimer -= Time.deltaTime;
        }
        else if(hitAnimTimer > 0f) {
            MaterialPropertyBlock props = new MaterialPropertyBlock();
            // Goes from red at the 0.5 s start to white as the timer reaches zero.
            props.AddColor("_Color", Color.Lerp(Color.red, Color.white, 1f - hitAnimTimer * 2f));
            playerModel.SetPropertyBlock(props);
            hitAnimTimer -= Time.deltaTime;
        }

    }

    //---------------------------
    // In order to make hitting the enemies easier, we try to assist the player on the aiming if nothing is given.
    private Vector3 AssistedAimDir() {

        // A zero range turns assist off and shoots straight ahead.
        if(aimAssistRange == 0f)
            return transform.forward;

        // The assisted target is kept while still valid; otherwise the first valid enemy in
        // GameManager.players order is taken.
        if(lastAssistedTarget != null && !IsEnemyInRange(lastAssistedTarget, aimAssistRange, aimAssistAngle))
            lastAssistedTarget = null;

        if (lastAssistedTarget == null) {
            foreach(Player enemy in GameManager.instance.players) {

                if (enemy == this)
                    continue;

                if (IsEnemyInRange(enemy, aimAssistRange, aimAssistAngle)) {
                    lastAssistedTarget = enemy;
                    break;
                }
            }
        }

        return lastAssistedTarget == null ? transform.forward : lastAssistedTarget.transform.localPosition - transform.localPosition;
    }

    private bool IsEnemyInRange(Player enemy, float range, float angleRange) {
        Vector3 diff = enemy.transform.localPosition - transform.localPosition;
        // Range includes the target's capsule radius; dead or invincible enemies never qualify.
        if (diff.magnitude <= range + enemy.hitbox.radius &&  enemy.Hp > 0 && !enemy.Invincible) {
            // Vector3.Angle is unsigned, so angleRange acts as a half-angle.
            float angle = Vector3.Angle(transform.forward, diff);
            if (angle <= angleRange)
                return true;
            else {

                // An enemy whose centre lies outside the cone still counts if either cone-edge ray
                // hits its capsule within range.
                RaycastHit hit = new RaycastHit();

                Vector3 rayVectMin = Quaternion.AngleAxis(-angleRange, Vector3.up) * transform.forward;
                if (enemy.hitbox.Raycast(new Ray(transform.position, rayVectMin), out hit, range))
                    return true;

                Vector3 rayVectMax = Quaternion.AngleAxis(angleRange, Vector3.up) * transform.forward;
                if (enemy.hitbox.Raycast(new Ray(transform.position, rayVectMax), out hit, range))
                    return true;
            }
        }

        return false;
    }
    //---------------------------
    protected virtual bool CanAttack() {
        return activeAction == null;
    }

    #region Input stuff

    Vector3 GetRightStickDir() {

        //Unity doesn't provide 360-degrees input from sticks. 
        float x = Input.GetAxis("HorizontalR" + id);
        float y = Input.GetAxis("VerticalR" + id);
        // Stick y is negated and the vector turned 45° about world up; clamping keeps a full
        // diagonal such as (1, 1) at length 1.
        Vector3 moveDir = new Vector3(x, 0f, -y);
        moveDir = Quaternion.AngleAxis(45f, Vector3.up) * moveDir;
        return Vector3.ClampMagnitude(moveDir, 1f);
    }

    Vector3 GetLeftStickDir() {
        //Unity doesn't provide 360-degrees input from sticks. 
        float x = Input.GetAxis("HorizontalL" + id);
        float y = Input.GetAxis("VerticalL" + id);

        Vector3 moveDir = new Vector3(x, 0f, -y);
        moveDir = Quaternion.AngleAxis(45f, Vector3.up) * moveDir;
        return Vector3.ClampMagnitude(moveDir, 1f);
    }

    internal void BlockMovement(float activeTime, bool rotate = true) {
        // Optionally faces the current aim; blockTimer counts down only while Update's active
        // branch runs.
        if(rotate)
            transform.LookAt(transform.position + shotDir);

        blockTimer = activeTime;
    }

    IEnumerator Death() {

        // Only the death count changes here.
        ++Deaths;

        Vector3 startingPos = transform.localPosition;
        Vector3 endPos = new Vector3(startingPos.x, startingPos.y - 1.5f, startingPos.z);

        // The body waits two seconds, sinks 1.5 units over about a second, then respawns without
        // resetting stats.
        yield return new WaitForSeconds(2f);

        for (float i = 0f; i < 1f; i += Time.deltaTime) {
            transform.localPosition = Vector3.Lerp(startingPos, endPos, i);
            yield return null;
        }

        GameManager.instance.Spawn(this);
    }

    internal IEnumerator RotateToEnemy(float rotationTime, float range) {
        Player enemy = null;
        // Takes the first living, non-invincible player within range plus hitbox radius,
        // regardless of facing; with none, the coroutine ends at once.
        foreach(Player player in GameManager.instance.players) {

            if (player == this)
                continue;

            Vector3 diff = player.transform.localPosition - transform.localPosition;
            if(diff.magnitude <= range + player.hitbox.radius && player.Hp > 0 && !player.Invincible) {
                enemy = player;
                break;
            }
        }

        if (enemy == null)
            yield break;

        Vector3 startingForward = transform.forward;

        for (float i = 0f; i <= rotationTime; i += Time.deltaTime) {
            // Blends toward the enemy's current offset over rotationTime seconds; assigning
            // transform.forward normalizes the blend.
            transform.forward = Vector3.Lerp(startingForward, enemy.transform.localPosition - transform.localPosition, (1f / rotationTime) * i);
            yield return null;
        }
    }

    #endregion
}
