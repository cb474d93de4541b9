using System.Linq;
using UnityEngine;
using Xunit;

// The engine and the game keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the example does: its scenes, its input lines, its frames.</summary>
static class Play {

    static Play() {
        Scenes.Register();
    }

    public static void Lines(params string[] lines) {
        foreach (string line in lines)
            Program.Play(line);
    }

    public static void Level(string level) {
        Application.isQuitting = false;
        Input.ReleaseAll();
        Program.Load(level);
        Program.Run(Program.FrameTime);
    }

    /// <summary>Menu up to the live selection screen.</summary>
    public static void ToSelection() {
        Level("Menu");
        Lines("5", "1 Action00", "4", "1 Action00", "4", "1 Action00", "3");
    }

    /// <summary>A round with the given heroes per slot (-1 for none), past its ready screen and spawn protection.</summary>
    public static void Round(params int[] setup) {
        GameManager.playersSetup = setup;
        ScoreManager.lastResults = null;
        Level("Game");
        Program.Run(2.1f);
    }

    public static Player Slot(int id) {
        return GameManager.instance.players.First(p => p.id == id);
    }

    /// <summary>Sets a player down at (x, z), facing the point (fx, fz).</summary>
    public static void Put(Player p, float x, float z, float fx, float fz) {
        p.transform.position = new Vector3(x, 0.5f, z);
        p.transform.LookAt(new Vector3(fx, 0.5f, fz));
    }

    public static T[] All<T>() where T : Component {
        return Object.FindObjectsOfType<T>();
    }
}
