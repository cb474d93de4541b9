using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the four levels in code, as their scene files would lay them out: the plainest objects
/// that the scripts read, with a blank placeholder where art would be. Prefabs sit under an
/// inactive root of their scene.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Keep this order the same as manager.playerPrefabs in Game, which lists the heroes in this
    /// order too.
    /// </summary>
    public static readonly string[] heroes = { "Lumberjack", "Red Hood", "Wolfie", "Grandma" };

    public static void Register() {
        Application.RegisterLevel("Menu", Menu);
        Application.RegisterLevel("Game", Game);
        Application.RegisterLevel("Score", Score);
        Application.RegisterLevel("Winner", Winner);
    }

    /// <summary>
    /// The components are added inside the constructor, before the parent is set. Any behaviour
    /// among them therefore wakes while its object is still a root, before the caller assigns its
    /// fields, even under a hidden parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components) {
        var go = new GameObject(name, components);
        if (parent != null)
            go.transform.parent = parent;
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    static GameObject Hidden(string name, Transform parent, params Type[] components) {
        GameObject go = Make(name, parent, components);
        go.SetActive(false);
        return go;
    }

    /// <summary>Sets a field the scene file would set, private ones included.</summary>
    static void Set(object target, string field, object value) {
        // A misspelt field name makes GetField return null and this line throw. A private field is
        // found only when it is declared on the target's own class, not on a base class.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>Children named "0" to "3", one a hero or a player slot.</summary>
    static Transform Numbered(string name, Transform parent, params Type[] components) {
        Transform root = Make(name, parent).transform;
        for (int i = 0; i < 4; i++)
            Make(i.ToString(), root, components);
        return root;
    }

    static Text Label(string name, Transform parent, string text) {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static void Menu() {
        Make("Camera", null, typeof(Camera));
        Transform canvas = Make("Canvas", null).transform;
        Add<Image>("Background", canvas);
        GameObject title = Make("Title", canvas);
        Add<Image>("Logo", title.transform);
        Add<Image>("Button", title.transform);
        Add<SpriteRenderer>("Hood", title.transform);
        GameObject info = Hidden("Info", canvas);
        Label("Controls", info.transform, "Left stick moves, right stick aims, buttons 0 to 2 attack");
        GameObject selection = Hidden("Selection", canvas);
        var pressButton = new GameObject[4];
        for (int i = 0; i < 4; i++) {
            pressButton[i] = Make("PressButton" + i, selection.transform, typeof(Image));
            Add<Image>("Pad", pressButton[i].transform);
        }
        SpriteRenderer fade = Add<SpriteRenderer>("Fade", canvas);
        // Fade and its children start fully transparent (alpha 0), so they cover nothing at first.
        fade.color = new Color(0f, 0f, 0f, 0f);
        Add<SpriteRenderer>("Dim", fade.transform).color = new Color(0f, 0f, 0f, 0f);
        Add<SpriteRenderer>("Drift", fade.transform).color = new Color(1f, 1f, 1f, 0f);

        // Only this root is inactive; the prefabs under it keep their own active flag. Instantiate
        // copies that flag, so copies come out active while the originals stay out of
        // FindObjectsOfType.
        Transform prefabs = Hidden("Prefabs", null).transform;
        GameObject card = Make("Card", prefabs, typeof(SelectionBehavior));
        var selectionCard = card.GetComponent<SelectionBehavior>();
        foreach (string holder in new[] { "Names", "Skills", "Portraits", "Stats", "Locks" }) {
            Transform root = Make(holder, card.transform).transform;
            for (int i = 0; i < 4; i++) {
                // Children under Names, Skills, Portraits and Locks take the hero names in heroes
                // order and start inactive. Only the four Stat sliders start active.
                GameObject child = holder == "Stats" ? Make("Stat" + i, root, typeof(Slider))
                    : holder == "Names" ? Label(heroes[i], root, heroes[i].ToUpper()).gameObject
                    : Make(heroes[i], root, typeof(Image));
                child.SetActive(holder == "Stats");
            }
        }
        // These lookups depend on the holder names in the loop above. A renamed holder makes Find
        // return null and the .gameObject call throw.
        selectionCard.NamesHolder = card.transform.Find("Names").gameObject;
        selectionCard.SkillsHolder = card.transform.Find("Skills").gameObject;
        selectionCard.PortraitHolder = card.transform.Find("Portraits").gameObject;
        selectionCard.StatsHolder = card.transform.Find("Stats").gameObject;
        selectionCard.LockHolder = card.transform.Find("Locks").gameObject;

        MenuBehavior menu = Add<MenuBehavior>("Menu", null);
        Set(menu, "m_titleScreen", title);
        Set(menu, "m_infoScreen", info);
        Set(menu, "m_selectionScreen", selection);
        Set(menu, "m_playerSelectionPrefabs", new[] { card, card, card, card });
        Set(menu, "m_playerLockedPrefabs", new[] { card, card, card, card });
        Set(menu, "m_playerInactiveScreens", pressButton);
        Set(menu, "m_blackground", fade.gameObject);
        Set(menu, "m_clickSound", new AudioClip());
        menu.timing = new float[] { 1f, 1f, 0.5f, 1f, 1f, 1f };
        menu.tex = new Texture();
    }

    static void Game() {
        GameObject camera = Make("Camera", null, typeof(Camera), typeof(CameraBehaviour));
        // From (0, 25, -25), looking at the origin tilts the camera 45 degrees down, facing +z.
        camera.transform.position = new Vector3(0f, 25f, -25f);
        camera.transform.LookAt(Vector3.zero);

        Transform spawns = Make("Spawns", null).transform;
        for (int i = 0; i < 4; i++)
            Make("Spawn" + i, spawns).transform.position = new Vector3(i % 2 == 0 ? -10f : 10f, 0f, i < 2 ? 10f : -10f);

        for (int i = 0; i < 4; i++) {
            BoxCollider wall = Make("Wall" + i, null, typeof(BoxCollider), typeof(Wall)).GetComponent<BoxCollider>();
            // Walls 0 and 1 lie along x at z = 16 and -16; walls 2 and 3 lie along z at x = 16 and
            // -16. Each is 34 long and 2 thick, so the walls overlap at the corners and enclose a
            // 30 by 30 floor.
            bool alongX = i < 2;
            float side = i % 2 == 0 ? 16f : -16f;
            wall.transform.position = alongX ? new Vector3(0f, 1f, side) : new Vector3(side, 1f, 0f);
            wall.size = alongX ? new Vector3(34f, 6f, 2f) : new Vector3(2f, 6f, 34f);
        }

        GameObject prop = Make("Prop", null, typeof(MeshRenderer), typeof(FloatingItem), typeof(RotatingObject));
        prop.transform.position = new Vector3(0f, 1f, 0f);
        prop.GetComponent<FloatingItem>().destination = new Vector3(0f, 0.5f, 0f);
        prop.GetComponent<FloatingItem>().period = 2f;
        prop.GetComponent<RotatingObject>().diff = new Vector3(0f, 90f, 0f);

        Transform canvas = Make("Canvas", null).transform;
        var huds = new PlayerHud[4];
        for (int i = 0; i < 4; i++)
            huds[i] = Hud("Player" + (i + 1), canvas);
        Image background = Add<Image>("Background", canvas);
        Image ready = Add<Image>("Ready", canvas);
        Image end = Add<Image>("End", canvas);
        Text time = Label("Time", canvas, "");

        Transform prefabs = Hidden("Prefabs", null).transform;
        PlayerCanvas playerCanvas = Add<PlayerCanvas>("PlayerCanvas", prefabs);
        playerCanvas.hpBar = Add<Slider>("HpBar", playerCanvas.transform);
        playerCanvas.hpNormal = Make("HpNormal", playerCanvas.transform, typeof(Image));
        playerCanvas.hpExtra = Make("HpExtra", playerCanvas.transform, typeof(Image));

        Lumberjack lumberjack = Hero<Lumberjack>("Lumberjack", prefabs);
        lumberjack.axe = Make("Axe", lumberjack.transform, typeof(MeshRenderer));
        lumberjack.flyingAxePrefab = Add<FlyingAxe>("FlyingAxe", prefabs);
        lumberjack.flyingAxePrefab.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        lumberjack.flyingAxePrefab.GetComponent<SphereCollider>().radius = 1f;
        lumberjack.flyingAxePrefab.gameObject.AddComponent<MeshRenderer>();
        lumberjack.lumberZonePrefab = Add<LumberZone>("LumberZone", prefabs);
        lumberjack.lumberZonePrefab.gameObject.AddComponent<MeshRenderer>();

        RedHood redHood = Hero<RedHood>("RedHood", prefabs);
        GameObject bullet = Make("Bullet", prefabs, typeof(Bullet), typeof(MeshRenderer), typeof(Rigidbody), typeof(SphereCollider));
        bullet.GetComponent<Rigidbody>().mass = 0.02f;
        bullet.GetComponent<SphereCollider>().radius = 0.2f;
        redHood.shotgunBulletPrefab = bullet;
        // Linear in this AnimationCurve: 1.5 at time 0 and 0.5 at time 1, so 1.0 at time 0.5. It
        // holds 0.5 past 1.
        redHood.dogdeCurve = new AnimationCurve(new Keyframe(0f, 1.5f), new Keyframe(1f, 0.5f));
        redHood.dogdeTrail = Add<TrailRenderer>("DodgeTrail", redHood.transform);
        ScytheHitbox scythe = Add<ScytheHitbox>("Scythe", redHood.transform);
        scythe.owner = redHood;
        scythe.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        scythe.GetComponent<SphereCollider>().radius = 3f;
        scythe.gameObject.AddComponent<MeshRenderer>();
        redHood.scytheTrail = scythe.gameObject;

        GameManager manager = Add<GameManager>("GameManager", null);
        // Same order as heroes. Wolfie and Grandma get only what Hero gives every player.
        manager.playerPrefabs = new Player[] { lumberjack, redHood, Hero<Wolf>("Wolfie", prefabs), Hero<Grandma>("Grandma", prefabs) };
        manager.playerCanvasPrefab = playerCanvas;
        manager.spawnsRoot = spawns;
        manager.timeLabel = time;
        manager.playersHud = huds;
        manager.readyImage = ready;
        manager.endImage = end;
        manager.whiteBlackground = background;
        manager.endRoundSound = new AudioClip();
    }

    static PlayerHud Hud(string name, Transform canvas) {
        PlayerHud hud = Add<PlayerHud>(name, canvas);
        Transform t = hud.transform;
        hud.name = Label("Name", t, "");
        hud.kills = Label("Kills", t, "");
        hud.deaths = Label("Deaths", t, "");
        hud.extraProgress = Add<Slider>("Extra", t);
        hud.attack0Cool = Add<Slider>("Attack0", t);
        hud.attack1Cool = Add<Slider>("Attack1", t);
        hud.hp = Add<Slider>("Hp", t);
        Transform portraits = Numbered("Portrait", t, typeof(Image));
        Transform icons = Numbered("ExtraIcon", t);
        // ExtraIcon children have no components of their own; each holds a Ready and a NotReady
        // image.
        foreach (Transform icon in icons) {
            Add<Image>("Ready", icon);
            Add<Image>("NotReady", icon);
        }
        hud.characterRoots = new[] { portraits, icons };
        hud.extraShineRoot = Hidden("Shine", t, typeof(Image), typeof(PulsingItem));
        hud.extraShineRoot.GetComponent<PulsingItem>().destination = new Vector3(1.2f, 1.2f, 1f);
        hud.extraShineRoot.GetComponent<PulsingItem>().period = 1f;
        return hud;
    }

    /// <summary>A player prefab: controller, markers, model, arrow, animator, blood, sounds, and its hitbox.</summary>
    static T Hero<T>(string name, Transform prefabs) where T : Player {
        T player = Make(name, prefabs, typeof(T), typeof(CharacterController), typeof(Animator)).GetComponent<T>();
        Transform t = player.transform;
        player.animator = player.GetComponent<Animator>();
        player.circleMarker = Add<MeshRenderer>("Circle", t);
        player.arrowRoot = Make("ArrowRoot", t).transform;
        player.arrowMarker = Add<MeshRenderer>("Arrow", player.arrowRoot);
        player.playerModel = Add<SkinnedMeshRenderer>("Model", t);
        player.bloodEmmiter = Add<ParticleSystem>("Blood", t);
        player.sounds = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        player.speed = player.defaultSpeed = 6f;
        GameObject hitbox = Make("Hitbox", t, typeof(CapsuleCollider), typeof(Rigidbody), typeof(Hitbox));
        player.hitbox = hitbox.GetComponent<CapsuleCollider>();
        // With center y = 1 and height 3, the capsule spans y = -0.5 to 2.5 in the hitbox's local
        // space.
        player.hitbox.center = new Vector3(0f, 1f, 0f);
        player.hitbox.height = 3f;
        hitbox.GetComponent<Hitbox>().owner = player;
        return player;
    }

    static void Score() {
        ScoreManager manager = Add<ScoreManager>("ScoreManager", null);
        Transform canvas = Make("Canvas", null).transform;
        for (int round = 0; round < 3; round++)
            manager.roundBgs[round] = Make("Round" + (round + 1), canvas, typeof(Image));
        for (int round = 0; round < 3; round++) {
            ScoresBehaviour panel = Add<ScoresBehaviour>("Panel" + (round + 1), canvas);
            panel.nextBattle = Make("NextBattle", panel.transform, typeof(Image)).transform;
            for (int i = 0; i < 4; i++) {
                GameObject row = Make("Row" + i, panel.transform);
                panel.roots[i] = row;
                panel.frameRoots[i] = Numbered("Frame", row.transform, typeof(Image));
                panel.portraitRoots[i] = Numbered("Portrait", row.transform, typeof(Image));
                panel.names[i] = Label("Name", row.transform, "");
                panel.lastKills[i] = Label("LastKills", row.transform, "");
                panel.lastDeaths[i] = Label("LastDeaths", row.transform, "");
                panel.totalKills[i] = Label("TotalKills", row.transform, "");
                panel.totalDeaths[i] = Label("TotalDeaths", row.transform, "");
            }
            manager.scoreBehaviours[round] = panel;
        }
        manager.fader = Add<Image>("Fader", canvas);
        // Starts opaque black, unlike the Winner fader, which keeps its default colour.
        manager.fader.color = Color.black;
    }

    static void Winner() {
        WinnerManager manager = Add<WinnerManager>("WinnerManager", null);
        Transform canvas = Make("Canvas", null).transform;
        manager.portraitRoot = Numbered("Portrait", canvas, typeof(Image));
        manager.frameRoot = Numbered("Frame", canvas, typeof(Image));
        manager.player = Label("Player", canvas, "");
        manager.character = Label("Character", canvas, "");
        manager.revange = Add<Image>("Revenge", canvas);
        manager.quit = Add<Image>("Quit", canvas);
        manager.yes = Add<Image>("Yes", canvas);
        manager.no = Add<Image>("No", canvas);
        manager.bye = Add<Image>("Bye", canvas);
        manager.fader = Add<Image>("Fader", canvas);
    }
}
