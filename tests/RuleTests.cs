/*
 * These tests build real rounds and scenes through Play, place players at exact spots, feed timed
 * input lines and assert exact hit points, kills, deaths, invincibility, positions and angles.
 * Every test loads a level first, and roster tests set GameManager.playersSetup and clear
 * ScoreManager.lastResults before loading. Changing damage, timings, spawn points or easing will
 * show up here as a changed number.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, where a fault could hide.</summary>
public class RuleTests {

    [Fact]
    public void MeleeConeHitsInsideAndOnEitherEdgeRayButNotBeside() {
        Play.Round(0, 2, 3, 1);
        Player lumber = Play.Slot(0), ahead = Play.Slot(1), inside = Play.Slot(2), edge = Play.Slot(3);
        Play.Put(lumber, 0f, 0f, 0f, 1f);
        Play.Put(ahead, 0f, 3f, 0f, 0f);
        // Lumber faces +z, so -30° sits inside the cone and 55° sits on its edge.
        PutAt(inside, -30f);
        PutAt(edge, 55f);
        Play.Lines("0.6 Action00");
        Assert.Equal(new[] { 50, 30, 20 }, new[] { ahead.Hp, inside.Hp, edge.Hp });
        // 90° is beside the swing: the next asserts show inside staying at 30 while ahead drops
        // from 50 to 20.
        PutAt(inside, 90f);
        PutAt(edge, -55f);
        Play.Lines("0.6 Action00");
        Assert.Equal(new[] { 20, 30, 0 }, new[] { ahead.Hp, inside.Hp, edge.Hp });
    }

    /// <summary>
    /// Sets the player on a circle of radius 3 around the origin, with 0° straight along +z and
    /// positive angles toward +x, facing the origin; 55° gives about (2.46, 1.72).
    /// </summary>
    static void PutAt(Player p, float degrees) {
        Play.Put(p, 3f * Mathf.Sin(degrees * Mathf.Deg2Rad), 3f * Mathf.Cos(degrees * Mathf.Deg2Rad), 0f, 0f);
    }

    [Fact]
    public void PlayersAreUntouchableBeforeTheRoundRunsAndThroughSpawnProtection() {
        // Loads by hand rather than through Play.Round, which would already run 2.1 s, so the wolf
        // can be checked at load time.
        GameManager.playersSetup = new[] { 0, 2, -1, -1 };
        ScoreManager.lastResults = null;
        Play.Level("Game");
        Player lumber = Play.Slot(0), wolf = Play.Slot(1);
        Assert.True(wolf.Invincible);
        Program.Run(1.1f);
        Play.Put(lumber, 0f, 0f, 0f, 1f);
        Play.Put(wolf, 0f, 4f, 0f, 0f);
        Play.Lines("0.6 Action00");
        Assert.Equal(80, wolf.Hp);
        // The gap lets the swing's cooldown pass; the wolf then drops from 80 to 50.
        Play.Lines("0.3", "0.6 Action00");
        Assert.Equal(50, wolf.Hp);
    }

    [Fact]
    public void DodgeLeavesTheHitboxOnAtItsEdges() {
        Play.Round(1, 2, -1, -1);
        Player red = Play.Slot(0);
        // Each 0.017 s line is one frame: the first two dodge frames and the frame after about
        // 0.33 s are hittable, and only the middle is invincible.
        Play.Lines("0.017 Action00");
        Assert.False(red.Invincible);
        Play.Lines("0.017");
        Assert.False(red.Invincible);
        Play.Lines("0.017");
        Assert.True(red.Invincible);
        Play.Lines("0.28");
        Assert.True(red.Invincible);
        Play.Lines("0.017");
        Assert.False(red.Invincible);
    }

    [Fact]
    public void BulletsCountOneKillForAKillingVolley() {
        Play.Round(1, 2, -1, -1);
        Player red = Play.Slot(0), wolf = Play.Slot(1);
        Play.Put(red, 0f, 0f, 0f, 1f);
        Play.Put(wolf, 0f, 5f, 0f, 0f);
        // Leaves the wolf low enough that the second of volley's bullets kills, so later bullets
        // must not add kills or deaths.
        wolf.Hp -= 75;
        Play.Lines("1 Action10");
        Assert.Equal(0, wolf.Hp);
        Assert.Equal(1, red.Kills);
        Assert.Equal(1, wolf.Deaths);
    }

    [Fact]
    public void ExtraMeterCapsAtOneAndTheExtraWaitsForIt() {
        Play.Round(1, 2, -1, -1);
        var red = (RedHood)Play.Slot(0);
        red.ExtraProgress = 0.95f;
        Play.Lines("0.2 Action20");
        Assert.False(red.scytheTrail.activeSelf);
        // 0.95 + 0.12 would be 1.07, and the meter holds at 1.
        red.ExtraProgress += 0.12f;
        Assert.Equal(1f, red.ExtraProgress);
        Play.Lines("0.2 Action20");
        Assert.True(red.scytheTrail.activeSelf);
    }

    [Fact]
    public void AnActionWaitsForItsCooldown() {
        Play.Round(1, 2, -1, -1);
        Player red = Play.Slot(0), wolf = Play.Slot(1);
        Play.Put(red, 0f, 0f, 0f, 1f);
        Play.Put(wolf, 0f, 15f, 0f, 0f);
        // The second press comes before the cooldown ends and adds no movement; after 0.1 s more,
        // a third press moves red about as far again.
        Play.Lines("0.5 Action10", "0.5 Action10");
        Assert.Equal(-0.83f, red.transform.position.z, 2);
        Play.Lines("0.1", "0.5 Action10");
        Assert.Equal(-1.67f, red.transform.position.z, 2);
    }

    [Fact]
    public void RespawnPicksTheSpawnFarthestFromTheLiving() {
        Play.Round(0, 2, 3, -1);
        Player lumber = Play.Slot(0), wolf = Play.Slot(1), grandma = Play.Slot(2);
        Play.Put(lumber, 10f, 0f, 0f, 0f);
        Play.Put(wolf, 10f, 10f, 0f, 0f);
        // Both die; after 3.1 s they come back at the corners farthest from lumber at x = 10.
        wolf.Hp -= 80;
        grandma.Hp -= 60;
        Play.Lines("3.1");
        Assert.Equal(new Vector3(-10f, 0.5f, 10f), wolf.transform.position);
        Assert.Equal(new Vector3(-10f, 0.5f, -10f), grandma.transform.position);
    }

    [Fact]
    public void ScoresSortByKillsThenFewestDeaths() {
        ScoreManager.lastResults = new ScoreManager.Results();
        // Each triple is id, kills, deaths: 4 kills first, then 2 kills with 1 death before 2
        // kills with 5 deaths, then 0 kills.
        foreach (int[] s in new[] { new[] { 0, 2, 5 }, new[] { 1, 2, 1 }, new[] { 2, 4, 9 }, new[] { 3, 0, 0 } })
            ScoreManager.lastResults.scores.Add(new ScoresBehaviour.Score { id = s[0], totalKills = s[1], totalDeaths = s[2] });
        Play.Level("Score");
        Assert.Equal(new[] { 2, 1, 0, 3 }, ScoreManager.lastResults.scores.ConvertAll(s => s.id));
    }

    [Fact]
    public void RotationTakesTheShortWayAcrossZeroWithOrWithoutACurve() {
        Play.Level("Winner");
        // The Hitbox serves only as the component that runs the coroutines.
        var host = new GameObject("Host", typeof(Hitbox)).GetComponent<Hitbox>();
        GameObject plain = new GameObject("Plain"), curved = new GameObject("Curved"), near = new GameObject("Near");
        plain.transform.localEulerAngles = curved.transform.localEulerAngles = new Vector3(0f, 0f, 350f);
        near.transform.localEulerAngles = new Vector3(0f, 0f, 10f);
        host.StartCoroutine(AnimationManager.SetToRotation(plain, 0.5f, new Vector3(0f, 0f, 10f)));
        host.StartCoroutine(AnimationManager.SetToRotation(curved, 0.5f, new Vector3(0f, 0f, 10f), t => t));
        host.StartCoroutine(AnimationManager.SetToRotation(near, 0.5f, new Vector3(0f, 0f, 50f)));
        Play.Lines("0.25");
        // 350° to 10° the short way is +20°, so halfway the angle reads near 0 or near 360.
        foreach (GameObject o in new[] { plain, curved }) {
            float z = o.transform.localEulerAngles.z;
            Assert.True(Math.Min(z, 360f - z) < 0.5f, o.name + " z " + z);
        }
        Assert.Equal(30f, near.transform.localEulerAngles.z, 0);
        // At 0.55 s all three are past the 0.5 s duration and sit on their targets.
        Play.Lines("0.3");
        Assert.Equal(10f, plain.transform.localEulerAngles.z, 1);
        Assert.Equal(10f, curved.transform.localEulerAngles.z, 1);
        Assert.Equal(50f, near.transform.localEulerAngles.z, 1);
    }
}
