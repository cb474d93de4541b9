/*
 * Each test loads a scene through the Play helpers or sets up a round, feeds timed input lines,
 * and then checks game objects, HUD widgets or the text Program.Screen returns, which lists object
 * paths in the scene. Static fields such as GameManager.playersSetup, ScoreManager.lastResults and
 * WinnerManager.winnerId carry setup between scenes, so tests write them before Play.Level and
 * read them after a scene change. Each input line gives a span of seconds, optionally followed by
 * buttons such as Action00 or axis settings such as HorizontalL0=1. The asserted names show hero 0
 * as Lumberjack, 1 as Red Hood and 3 as Grandma.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job, played through the example's scenes and input lines.</summary>
public class JobTests {

    /// <summary>
    /// Matches any part of the screen text, so a prefix such as "/Canvas/Title/" matches every
    /// object under that branch, and a false result means the whole branch is hidden.
    /// </summary>
    static bool Shown(string path) {
        return Program.Screen().Contains(path);
    }

    [Fact]
    public void MenuGoesFromTitleToInfoToSelection() {
        Play.Level("Menu");
        // Five idle seconds let the title logo reach alpha 1; each later Action00 press then moves
        // from Title to Info to Selection.
        Play.Lines("5");
        Assert.Contains("/Canvas/Title/Logo: alpha 1", Program.Screen());
        Play.Lines("1 Action00", "4");
        Assert.False(Shown("/Canvas/Title/"));
        Assert.True(Shown("/Canvas/Info/Controls"));
        Play.Lines("1 Action00", "4");
        Assert.False(Shown("/Canvas/Info/"));
        Assert.True(Shown("/Canvas/Selection/PressButton0"));
    }

    [Fact]
    public void SelectionTurnsBothWaysLocksAndLoadsTheGame() {
        Play.ToSelection();
        Play.Lines("0.5 Action00");
        Assert.True(Shown("Card/Names/Red Hood"));
        // Moving the stick left from the first card, Red Hood, gives Wolfie, and moving right
        // brings Red Hood back; one more move right below reaches Lumberjack.
        Play.Lines("0.2 HorizontalL0=-1", "0.3");
        Assert.True(Shown("Card/Names/Wolfie"));
        Play.Lines("0.2 HorizontalL0=1", "0.3");
        Assert.True(Shown("Card/Names/Red Hood"));
        Play.Lines("0.2 HorizontalL0=1", "0.3", "0.5 Action02");
        Assert.True(Shown("Card/Names/Lumberjack"));
        Play.Lines("0.5 Action00");
        Assert.True(Shown("Card/Locks/Lumberjack"));
        // Locking player 0's card does not start the game; Game loads only once the player on
        // Action02 presses again, and the setup then holds hero 0 in slot 0, hero 1 in slot 2 and
        // -1 in the two unused slots.
        Assert.Equal("Menu", Application.loadedLevelName);
        Play.Lines("0.5 Action02");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(new[] { 0, -1, 1, -1 }, GameManager.playersSetup);
    }

    [Fact]
    public void RoundStartSpawnsAwayFromOthersShowsHudsAndFadesTheReadyScreen() {
        GameManager.playersSetup = new[] { 0, -1, 1, -1 };
        ScoreManager.lastResults = null;
        Play.Level("Game");
        GameManager gm = GameManager.instance;
        // With heroes only in slots 0 and 2, those two start at opposite corners, (-10, 10) and
        // (10, -10) on the ground, at height 0.5.
        Assert.Equal(new Vector3(-10f, 0.5f, 10f), Play.Slot(0).transform.position);
        Assert.Equal(new Vector3(10f, 0.5f, -10f), Play.Slot(2).transform.position);
        Assert.Equal("LUMBERJACK", gm.playersHud[0].name.text);
        Assert.Equal("RED HOOD", gm.playersHud[2].name.text);
        Assert.False(gm.playersHud[1].gameObject.activeSelf);
        Assert.Equal("90", gm.timeLabel.text);
        Assert.True(gm.readyImage.gameObject.activeSelf);
        Assert.False(gm.IsGameActive());
        // The ready screen covers about the first second: at 1.1 s it is hidden, play is active
        // and the clock has dropped from 90 to 89.
        Program.Run(1.1f);
        Assert.False(gm.readyImage.gameObject.activeSelf);
        Assert.True(gm.IsGameActive());
        Assert.Equal("89", gm.timeLabel.text);

        // A setup with a single hero still starts four players, and every -1 entry ends up as a
        // hero number from 0 to 3.
        GameManager.playersSetup = new[] { -1, 3, -1, -1 };
        Play.Level("Game");
        Assert.Equal(4, GameManager.instance.players.Count);
        Assert.All(GameManager.playersSetup, hero => Assert.InRange(hero, 0, 3));
    }

    [Fact]
    public void SticksMoveTurnedAndAimWithAssistAndModifiersSlow() {
        Play.Round(1, 2, -1, -1);
        Player red = Play.Slot(0), wolf = Play.Slot(1);
        Play.Put(red, 0f, 0f, 0f, 1f);
        Play.Put(wolf, 10f, 10f, 0f, 0f);
        // One second of full right stick covers 6 units along (1, 0, -1)/√2, which gives 6 × 0.707
        // ≈ 4.24 on x and -4.24 on z, so stick input is turned 45° before it is used.
        Play.Lines("1 HorizontalL0=1");
        Assert.Equal(4.24f, red.transform.position.x, 1);
        Assert.Equal(-4.24f, red.transform.position.z, 1);

        // Aiming right is turned the same way and gives a shot direction of about (0.71, 0,
        // -0.71).
        Play.Lines("0.1 HorizontalR0=1");
        Assert.Equal(0.71f, red.shotDir.x, 2);
        Assert.Equal(-0.71f, red.shotDir.z, 2);

        Play.Put(red, 0f, 0f, 0f, 1f);
        // The wolf at (3, 10) lies about 17° off the +z axis from red, yet after 0.1 s the shot
        // direction points straight at it, which is the aim assist named by the test.
        Play.Put(wolf, 3f, 10f, 0f, 0f);
        Play.Lines("0.1");
        Assert.Equal((wolf.transform.position - red.transform.position).normalized.x, red.shotDir.x, 2);

        // With this SpeedModifier added, the same one-second push covers 3 units instead of 6.
        red.speedModifs.Add(new Player.SpeedModifier(5f, 0.5f));
        Play.Put(red, 0f, 0f, 0f, 1f);
        Play.Lines("1 HorizontalL0=1");
        Assert.Equal(3f, red.transform.position.magnitude, 1);
    }

    [Fact]
    public void LumberjackMeleeHitsTheConeCountsTheKillAndFillsTheMeter() {
        Play.Round(0, 2, -1, -1);
        Player lumber = Play.Slot(0), wolf = Play.Slot(1);
        Play.Put(lumber, 0f, 0f, 0f, 1f);
        Play.Put(wolf, 0f, 4f, 0f, 0f);
        // One hit on the wolf 4 units ahead leaves it at 50 and fills 0.34 of the meter. The third
        // hit brings it to 0, which counts a kill and a death and fills the meter to 1.
        Play.Lines("0.6 Action00");
        Assert.Equal(50, wolf.Hp);
        Assert.Equal(0, lumber.Kills);
        Assert.Equal(0.34f, lumber.ExtraProgress, 3);
        Play.Lines("0.6 Action00", "0.6 Action00");
        Assert.Equal(0, wolf.Hp);
        Assert.Equal(1, lumber.Kills);
        Assert.Equal(1, wolf.Deaths);
        Assert.Equal(1f, lumber.ExtraProgress);
    }

    [Fact]
    public void LumberjackAxeFliesOutAndBackHitsTwiceSlowsAndIsCaught() {
        Play.Round(0, 2, -1, -1);
        var lumber = (Lumberjack)Play.Slot(0);
        Player wolf = Play.Slot(1);
        Play.Put(lumber, 0f, -10f, 0f, 0f);
        Play.Put(wolf, 0f, 0f, 0f, 10f);
        // Action10 throws the axe. Within 0.4 s the held axe is hidden, and the wolf 10 units
        // ahead has lost 10 Hp and carries one speed modifier.
        Play.Lines("0.4 Action10");
        Assert.False(lumber.axe.activeSelf);
        Assert.Equal(70, wolf.Hp);
        Assert.Single(wolf.speedModifs);
        // Pressing melee while the axe is away does nothing, so its cooldown stays at 0.
        Play.Lines("0.15", "0.1 Action00");
        Assert.Equal(0f, lumber.buttonActions[0].cooldownLeft);
        // On the way back the axe hits the wolf a second time (70 → 60) and is then caught: the
        // held axe shows again and no FlyingAxe remains.
        Play.Lines("0.55");
        Assert.Equal(60, wolf.Hp);
        Assert.True(lumber.axe.activeSelf);
        Assert.Empty(Play.All<FlyingAxe>());
    }

    [Fact]
    public void LumberjackExtraNeedsAFullMeterAndPulsesOutward() {
        Play.Round(0, 3, 2, 1);
        Player lumber = Play.Slot(0), grandma = Play.Slot(1), wolf = Play.Slot(2), red = Play.Slot(3);
        Play.Put(lumber, 0f, 0f, 0f, 10f);
        Play.Put(grandma, 0f, 2.8f, 0f, 0f);
        Play.Put(wolf, 4.8f, 0f, 0f, 0f);
        Play.Put(red, 0f, -6.8f, 0f, 0f);
        // With an empty meter, Action20 creates no LumberZone.
        Play.Lines("0.1 Action20");
        Assert.Empty(Play.All<LumberZone>());

        lumber.ExtraProgress = 1f;
        Vector3 cameraAt = Camera.main.transform.localPosition;
        // With a full meter, the pulse empties it and moves the camera. After 0.8 s more the
        // camera is back in place and damage has fallen off with distance: Grandma at 2.8 ends at
        // 0, the wolf at 4.8 at 30 and Red Hood at 6.8 at 35.
        Play.Lines("0.55 Action20");
        Assert.Equal(0f, lumber.ExtraProgress);
        Assert.NotEqual(cameraAt, Camera.main.transform.localPosition);
        Play.Lines("0.8");
        Assert.Equal(0, grandma.Hp);
        Assert.Equal(30, wolf.Hp);
        Assert.Equal(35, red.Hp);
        Assert.Equal(1, lumber.Kills);
        Assert.Equal(cameraAt, Camera.main.transform.localPosition);
    }

    [Fact]
    public void RedHoodDodgesUntouchableWithTheCurvesSpeedAndATrail() {
        Play.Round(1, 2, -1, -1);
        var red = (RedHood)Play.Slot(0);
        Assert.False(red.dogdeTrail.gameObject.activeSelf);
        Play.Lines("0.1 Action00");
        Assert.True(red.Invincible);
        Assert.True(red.dogdeTrail.gameObject.activeSelf);
        // The expected speed reads the dodge curve at (5/60)/0.5 ≈ 0.17 of its span and doubles
        // the result.
        Assert.Equal(red.defaultSpeed * red.dogdeCurve.Evaluate(5f / 60f / 0.5f) * 2f, red.speed, 2);
        // Once the 0.5 s dodge has passed, speed, invincibility and the trail are all back to
        // normal.
        Play.Lines("0.5");
        Assert.False(red.Invincible);
        Assert.False(red.dogdeTrail.gameObject.activeSelf);
        Assert.Equal(red.defaultSpeed, red.speed);
    }

    [Fact]
    public void RedHoodShotgunSpreadsSevenBulletsThatHitKnockBackAndStopAtWalls() {
        Play.Round(1, 2, -1, -1);
        Player red = Play.Slot(0), wolf = Play.Slot(1);
        Play.Put(red, 0f, 0f, 0f, 1f);
        Play.Put(wolf, 0f, 5f, 0f, 0f);
        // Seven pellets fan out with 30° between the first and the last, and the shot pushes Red
        // Hood back past z = -0.8.
        Play.Lines("0.21 Action10");
        Bullet[] bullets = Play.All<Bullet>();
        Assert.Equal(7, bullets.Length);
        Assert.Equal(30f, Vector3.Angle(bullets[0].GetComponent<Rigidbody>().velocity, bullets[6].GetComponent<Rigidbody>().velocity), 1);
        Assert.True(red.transform.position.z < -0.8f);
        // One second later the wolf 5 units ahead is at 65, no pellet remains, and 0.36 of the
        // meter has filled without a kill.
        Play.Lines("1");
        Assert.Equal(65, wolf.Hp);
        Assert.Equal(0, red.Kills);
        Assert.Equal(0.36f, red.ExtraProgress, 3);
        Assert.Empty(Play.All<Bullet>());
    }

    [Fact]
    public void RedHoodExtraScytheHurtsEachRivalItTouches() {
        Play.Round(1, 2, 3, -1);
        var red = (RedHood)Play.Slot(0);
        Player wolf = Play.Slot(1), grandma = Play.Slot(2);
        Play.Put(red, 0f, 0f, 0f, 1f);
        Play.Put(wolf, 0f, 2f, 0f, 0f);
        Play.Put(grandma, 0f, -8f, 0f, 0f);
        red.ExtraProgress = 1f;
        // The scythe reaches the wolf 2 units ahead, which drops to 55, but not Grandma 8 units
        // behind, who stays at 60. Its trail shows during the swing and is gone a second later.
        Play.Lines("0.2 Action20");
        Assert.True(red.scytheTrail.activeSelf);
        Assert.Equal(55, wolf.Hp);
        Assert.Equal(60, grandma.Hp);
        Play.Lines("1");
        Assert.False(red.scytheTrail.activeSelf);
    }

    [Fact]
    public void DeathCountsThenRespawnsAtTheFarthestSpawnWithFullHpAndProtection() {
        Play.Round(0, 3, -1, -1);
        Player lumber = Play.Slot(0), grandma = Play.Slot(1);
        Play.Put(lumber, 9f, 9f, 0f, 0f);
        // Losing 20 of Grandma's 60 Hp sets her HUD bar to 40/60, and her model flashes red on the
        // next 1/60 s step.
        grandma.Hp -= 20;
        Assert.Equal(40f / 60f, GameManager.instance.playersHud[1].hp.value, 3);
        Assert.Equal(Color.red, Flash(grandma));
        // The next 40 brings her to 0 and one death. The further 10 lands while she is protected
        // and adds no second death.
        grandma.Hp -= 40;
        grandma.Hp -= 10;
        Assert.Equal(1, grandma.Deaths);
        Assert.True(grandma.Invincible);
        // After 3.2 s she respawns with 60 Hp at (-10, -10), the spawn farthest from the
        // Lumberjack at (9, 9). Damage right after respawn is ignored, and 2 s later it counts
        // again (60 → 40).
        Play.Lines("3.2");
        Assert.Equal(60, grandma.Hp);
        Assert.Equal(new Vector3(-10f, 0.5f, -10f), grandma.transform.position);
        grandma.Hp -= 20;
        Assert.Equal(60, grandma.Hp);
        Play.Lines("2");
        grandma.Hp -= 20;
        Assert.Equal(40, grandma.Hp);
    }

    /// <summary>
    /// Runs one 1/60 s step and rounds each channel of the model's _Color to 0 or 1, so a partly
    /// faded red flash still compares equal to Color.red.
    /// </summary>
    static Color Flash(Player p) {
        Program.Run(1f / 60f);
        var props = new MaterialPropertyBlock();
        p.playerModel.GetPropertyBlock(props);
        Color c = props.GetColor("_Color");
        return new Color(Mathf.RoundToInt(c.r), Mathf.RoundToInt(c.g), Mathf.RoundToInt(c.b), 1f);
    }

    [Fact]
    public void HudShowsNameCountsHpCooldownsMeterAndTheBarOverTheHead() {
        Play.Round(0, 2, -1, -1);
        Player lumber = Play.Slot(0), wolf = Play.Slot(1);
        PlayerHud hud = GameManager.instance.playersHud[0];
        PlayerCanvas bar = lumber.transform.Find("PlayerCanvas").GetComponent<PlayerCanvas>();
        Play.Put(lumber, 0f, 0f, 0f, 1f);
        Play.Put(wolf, 0f, 4f, 0f, 0f);
        Assert.False(bar.hpExtra.activeSelf);
        // At 0.3 s into the melee cooldown, its HUD gauge shows and is partly filled. After the
        // kill, the HUD counts update, the wolf's bar is empty, the full meter shows its shine and
        // Ready icon, and the bar over the head switches to its extra form. The cooldown gauge is
        // hidden again.
        Play.Lines("0.3 Action00");
        Assert.True(hud.attack0Cool.gameObject.activeSelf);
        Assert.InRange(hud.attack0Cool.value, 0.1f, 0.9f);
        Play.Lines("0.3", "0.6 Action00", "0.6 Action00");
        Assert.Equal("1", hud.kills.text);
        Assert.Equal("1", GameManager.instance.playersHud[1].deaths.text);
        Assert.Equal(0f, GameManager.instance.playersHud[1].hp.value);
        Assert.Equal(1f, hud.extraProgress.value);
        Assert.True(hud.extraShineRoot.activeSelf);
        Assert.True(Shown("/Canvas/Player1/ExtraIcon/0/Ready"));
        Assert.False(Shown("/Canvas/Player1/ExtraIcon/0/NotReady"));
        Assert.True(bar.hpExtra.activeSelf);
        Assert.False(bar.hpNormal.activeSelf);
        Assert.False(hud.attack0Cool.gameObject.activeSelf);
    }

    [Fact]
    public void RoundEndsAtZeroStopsPlayersKeepsScoresAndLoadsScore() {
        Play.Round(0, 2, -1, -1);
        Player lumber = Play.Slot(0), wolf = Play.Slot(1);
        Play.Put(lumber, 0f, 0f, 0f, 1f);
        Play.Put(wolf, 0f, 4f, 0f, 0f);
        // Three hits kill the wolf early. After 85 s more the level is still Game; 1.5 s later the
        // players are disabled but Game is still loaded; one more second loads Score, which holds
        // slot 0's kill in both the round and total counts and the wolf's death in its total.
        Play.Lines("0.6 Action00", "0.6 Action00", "0.6 Action00");
        Program.Run(85f);
        Assert.Equal("Game", Application.loadedLevelName);
        Program.Run(1.5f);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.False(lumber.enabled);
        Program.Run(1f);
        Assert.Equal("Score", Application.loadedLevelName);
        ScoresBehaviour.Score first = ScoreManager.lastResults.scores[0];
        Assert.Equal(0, first.id);
        Assert.Equal(1, first.lastKills);
        Assert.Equal(1, first.totalKills);
        Assert.Equal(1, ScoreManager.lastResults.scores[1].totalDeaths);
    }

    static ScoresBehaviour.Score Score(int id, int kills, int deaths) {
        // Round and total counts are set equal, and the id doubles as the character, so id 1 shows
        // as Red Hood.
        return new ScoresBehaviour.Score { id = id, characterId = id, totalKills = kills, totalDeaths = deaths, lastKills = kills, lastDeaths = deaths };
    }

    [Fact]
    public void ScoreScreenSortsFillsThisRoundAndGoesOn() {
        ScoreManager.lastResults = new ScoreManager.Results { round = 1 };
        ScoreManager.lastResults.scores.AddRange(new[] { Score(0, 1, 2), Score(1, 3, 1), Score(2, 1, 1) });
        Play.Level("Score");
        // Id 1 with 3 kills comes first. Ids 2 and 0 tie on kills, and id 2, which also has fewer
        // deaths, comes next.
        Assert.Equal(new[] { 1, 2, 0 }, ScoreManager.lastResults.scores.Select(s => s.id));
        // Panel2 is shown and Panel1 is not. Row 0 names id 1 as "Player 2" (id + 1) with portrait
        // 1, and there is no fourth row.
        Assert.True(Shown("/Canvas/Panel2/Row0/Name: \"Player 2 - Red Hood\""));
        Assert.True(Shown("/Canvas/Panel2/Row0/TotalKills: \"3\""));
        Assert.True(Shown("/Canvas/Panel2/Row0/Portrait/1"));
        Assert.False(Shown("/Canvas/Panel2/Row0/Portrait/0"));
        Assert.False(Shown("/Canvas/Panel1/"));
        Assert.False(Shown("/Canvas/Panel2/Row3/"));
        // Action03 with Action01 loads another Game and moves the round from 1 to 2. From the
        // Score screen again, Action00 alone loads Winner and names id 1, the kill leader.
        Play.Lines("1 Action03 Action01");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(2, ScoreManager.lastResults.round);

        Play.Level("Score");
        Play.Lines("1 Action00");
        Assert.Equal("Winner", Application.loadedLevelName);
        Assert.Equal(1, WinnerManager.winnerId);
        Assert.Equal(1, WinnerManager.winnerChar);
    }

    [Fact]
    public void WinnerScreenOffersRevengeThenQuit() {
        WinnerManager.winnerId = 2;
        WinnerManager.winnerChar = 3;
        Play.Level("Winner");
        // After 2.5 s the winner is shown: id 2 appears as "Player 3" and character 3 as GRANDMA.
        Play.Lines("2.5");
        Assert.True(Shown("/Canvas/Player: \"Player 3\""));
        Assert.True(Shown("/Canvas/Character: \"GRANDMA\""));
        Assert.True(Shown("/Canvas/Portrait/3"));
        // Action00 on the first choice loads Game again.
        Play.Lines("0.1 Action00", "1");
        Assert.Equal("Game", Application.loadedLevelName);

        Play.Level("Winner");
        // Moving right and pressing Action00 leads to a second choice. Pressing Action00 there
        // loads Menu; moving left first instead shows Bye and quits after a further 0.6 s, leaving
        // the level as Winner.
        Play.Lines("2.5", "0.1 HorizontalL0=1", "0.1 Action00", "1", "0.1 Action00", "1");
        Assert.Equal("Menu", Application.loadedLevelName);

        Play.Level("Winner");
        Play.Lines("2.5", "0.1 HorizontalL0=1", "0.1 Action00", "1", "0.1 HorizontalL0=-1", "0.1 Action00", "0.6");
        Assert.True(Shown("/Canvas/Bye"));
        Assert.False(Application.isQuitting);
        Play.Lines("0.6");
        Assert.True(Application.isQuitting);
        Assert.Equal("Winner", Application.loadedLevelName);
    }

    [Fact]
    public void CameraTurnsSlowlyTowardThePlayersCentre() {
        Play.Round(0, -1, 1, -1);
        Transform camera = Camera.main.transform;
        Play.Put(Play.Slot(0), 10f, 10f, 0f, 0f);
        Play.Put(Play.Slot(2), 10f, 0f, 0f, 0f);
        // The centre is the midpoint of the players at (10, 10) and (10, 0), at height 0.5. Half a
        // second closes part of the angle, at least a degree but not all of it, and 30 s brings it
        // within 0.5°.
        Vector3 centre = new Vector3(10f, 0.5f, 5f);
        float before = Vector3.Angle(camera.forward, centre - camera.position);
        Play.Lines("0.5");
        float after = Vector3.Angle(camera.forward, centre - camera.position);
        Assert.InRange(after, 1f, before - 1f);
        Play.Lines("30");
        Assert.InRange(Vector3.Angle(camera.forward, centre - camera.position), 0f, 0.5f);
    }

    [Fact]
    public void DecorationsFloatPulseAndSpin() {
        GameManager.playersSetup = new[] { 0, -1, 1, -1 };
        Play.Level("Game");
        Transform prop = Play.All<FloatingItem>()[0].transform;
        float start = prop.localPosition.y, spin = prop.localEulerAngles.y;
        // Over one second a floating prop rises 0.5 and turns about 90°; after the next second it
        // is back at its starting height.
        Play.Lines("1");
        Assert.Equal(start + 0.5f, prop.localPosition.y, 1);
        Assert.InRange(prop.localEulerAngles.y - spin, 89f, 91f);
        Play.Lines("1");
        Assert.Equal(start, prop.localPosition.y, 1);

        // A full meter makes the HUD shine grow to 1.2× scale at 0.1 s and settle back near 1 by
        // 0.25 s.
        Play.Slot(0).ExtraProgress = 1f;
        Transform shine = GameManager.instance.playersHud[0].extraShineRoot.transform;
        Play.Lines("0.1");
        Assert.Equal(1.2f, shine.localScale.x, 2);
        Play.Lines("0.15");
        Assert.Equal(1f, shine.localScale.x, 1);
    }

    [Fact]
    public void MineArmsOnAnEnemyAndHurtsEachEnemyWithinTenOnce() {
        Play.Round(0, 1, 2, 3);
        Player owner = Play.Slot(0), near = Play.Slot(1), far = Play.Slot(2), away = Play.Slot(3);
        // The mine placed at the owner arms on the Red Hood 2 units away and hurts every enemy
        // within ten: near ends at 20 and far, 8 away, at 50. Grandma 14 away and the owner keep
        // full Hp.
        Play.Put(owner, 0f, 0f, 1f, 0f);
        Play.Put(near, 2f, 0f, 0f, 0f);
        Play.Put(far, -8f, 0f, 0f, 0f);
        Play.Put(away, 0f, -14f, 0f, 0f);
        var mine = new GameObject("Mine", typeof(MeshRenderer), typeof(SphereCollider), typeof(Mine)).GetComponent<Mine>();
        mine.owner = owner;
        mine.damage = 30;
        mine.GetComponent<SphereCollider>().isTrigger = true;
        Play.Lines("0.1");
        Assert.Equal(100, owner.Hp);
        Assert.Equal(20, near.Hp);
        Assert.Equal(50, far.Hp);
        Assert.Equal(60, away.Hp);
        // Leaving and coming back does not hurt the Red Hood again, and about a second after
        // arming the mine is gone.
        Play.Put(near, 20f, 0f, 0f, 0f);
        Play.Lines("0.1");
        Play.Put(near, 2f, 0f, 0f, 0f);
        Play.Lines("0.4");
        Assert.Equal(20, near.Hp);
        Play.Lines("0.5");
        Assert.Empty(Play.All<Mine>());
    }

    [Fact]
    public void TweensEaseMoveScaleTurnFadeAndAnimateShaders() {
        Assert.Equal(0.25f, AnimationManager.Pow2(0.5f));
        Assert.Equal(0.125f, AnimationManager.Pow3(0.5f));
        Assert.Equal(0.0625f, AnimationManager.Pow4(0.5f));
        Assert.Equal(0.5f, AnimationManager.Sqrt2(0.0625f), 4);
        Assert.Equal(0.5f, AnimationManager.SinFxd(0.5f), 4);
        Assert.Equal(1f, AnimationManager.Sin(0.5f), 4);
        Assert.Equal(-1f, AnimationManager.Cos(1f), 4);
        Assert.Equal(0.25f, AnimationManager.Invert(AnimationManager.Pow2)(0.5f));

        Play.Level("Winner");
        // Hitbox serves only to host the coroutines. The SpriteRenderer receives the shader values
        // and the Image receives the fade and color.
        var host = new GameObject("Host", typeof(Hitbox), typeof(SpriteRenderer), typeof(Image)).GetComponent<Hitbox>();
        GameObject go = host.gameObject;
        host.StartCoroutine(AnimationManager.MoveToPosition(go, 0.5f, new Vector3(2f, 0f, 0f), AnimationManager.Pow2));
        host.StartCoroutine(AnimationManager.SetToScale(go, 0.5f, new Vector3(3f, 3f, 3f)));
        host.StartCoroutine(AnimationManager.Fade(go, 0.5f));
        host.StartCoroutine(AnimationManager.AnimateShader(go, 0.5f, new[] { "_Alpha" }, new[] { 0f }, new[] { 1f }));
        // Halfway through the 0.5 s tweens, the eased move is at Pow2(0.5) × 2 = 0.5, the scale is
        // at 2, halfway from 1 to 3, and alpha is 0.5. By 0.55 s the move sits exactly at 2, the
        // image is fully transparent and _Alpha has reached 1.
        Play.Lines("0.25");
        Assert.Equal(0.5f, go.transform.localPosition.x, 1);
        Assert.Equal(2f, go.transform.localScale.x, 1);
        Assert.Equal(0.5f, go.GetComponent<Image>().color.a, 1);
        Play.Lines("0.3");
        Assert.Equal(2f, go.transform.localPosition.x);
        Assert.Equal(0f, go.GetComponent<Image>().color.a);
        var props = new MaterialPropertyBlock();
        go.GetComponent<SpriteRenderer>().GetPropertyBlock(props);
        Assert.Equal(1f, props.GetFloat("_Alpha"));

        host.StartCoroutine(AnimationManager.SetToColor(go.GetComponent<Image>(), 0.5f, Color.red));
        Play.Lines("0.6");
        Assert.Equal(Color.red, go.GetComponent<Image>().color);
    }
}
