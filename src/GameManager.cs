/*
 * Runs one timed round. Start reads the static slot setup, and Begin builds score records, HUDs
 * and player instances, spawning each player at the point farthest from living players. StartGame
 * then shows a ready overlay before IsGameActive turns true. Update counts the 90-second timer
 * down, disables every player and runs EndGame, which copies kills and deaths into
 * ScoreManager.lastResults and loads the Score scene. Players call Spawn to respawn and
 * IsGameActive to gate input and invincibility.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

    public static GameManager instance;
    
    const float GAME_TIME = 90f;

    public Player[] playerPrefabs = new Player[4];
    public PlayerCanvas playerCanvasPrefab;

    public Transform spawnsRoot;

    public Text timeLabel;

    /// <summary>
    /// Indexed by slot, which becomes Player.id; each value picks a prefab from playerPrefabs, and
    /// -1 leaves the slot empty. As a static field it outlives scene loads.
    /// </summary>
    public static int[] playersSetup = new int[] { 0, 1, 2, 3 };

    public PlayerHud[] playersHud = new PlayerHud[4];
    public List<Player> players = new List<Player>();

    public Image readyImage;
    public Image endImage;
    public Image whiteBlackground;

    public AudioClip endRoundSound;

    float timeLeft;

    bool gameFinished;
    bool gameStarted;

    void Awake() {
        instance = this;
    }

    void Start() {
        int playersNum = 0;
        for(int i = 0; i < playersSetup.Length; ++i) {
            playersNum += (playersSetup[i] >= 0) ? 1 : 0;
        }

        // With one occupied slot, each empty slot gets a random character so the round still has
        // opponents; playersNum stays 1.
        if(playersNum == 1) {
            for(int i = 0; i < playersSetup.Length; ++i) {
                if(playersSetup[i] == -1)
                    playersSetup[i] =  UnityEngine.Random.Range(0, playerPrefabs.Length);
            }
        }

        Begin(playersNum);

        Camera.main.GetComponent<CameraBehaviour>().SetPlayers(players);
    }

    public void Begin(int playersNum) {

        players.Clear();
        // Results carry over between rounds, so score records are rebuilt only when none exist or
        // round is past 2. Each record's id is the slot, which EndGame matches against Player.id.
        if (ScoreManager.lastResults == null || ScoreManager.lastResults.round > 2) {
            ScoreManager.lastResults = new ScoreManager.Results();
            ScoreManager.lastResults.round = 0;
            for (int i = 0; i < playersSetup.Length; ++i) {
                if(playersSetup[i] >= 0) {
                    ScoresBehaviour.Score score = new ScoresBehaviour.Score();
                    ScoreManager.lastResults.scores.Add(score);
                    score.id = i;
                    score.characterId = playersSetup[i];
                }
            }
        }

        for (int i = 0; i < 4; ++i) {
            playersHud[i].gameObject.SetActive(playersSetup[i] >= 0);
        }

        for(int i = 0; i < playersSetup.Length; ++i) {
            if(playersSetup[i] >= 0) {
                Player player = Instantiate(playerPrefabs[playersSetup[i]]);
                player.id = i;

                PlayerCanvas canvas = Instantiate(playerCanvasPrefab);
                canvas.transform.parent = player.transform;
                canvas.transform.localPosition = Vector3.zero;

                player.hudRoot = playersHud[i];
                playersHud[i].SetCharacter(playersSetup[i], canvas);

                // Adding the player before Spawn makes later players avoid earlier ones; its own
                // hp is still zero, so it is ignored in its own distance check.
                players.Add(player);
                Spawn(player, true);
            }
        }

        timeLeft = GAME_TIME;
        timeLabel.text = Mathf.RoundToInt(timeLeft).ToString();

        endImage.gameObject.SetActive(false);

        gameFinished = false;
        gameStarted = false;
        StartCoroutine(StartGame());
    }

    public void Spawn(Player toSpawn, bool resetStats = false) {

        // Picks the spawn whose nearest living player is farthest, by squared distance. For
        // example, a spawn with its nearest player at 4 loses to one at 16. With nobody alive
        // every minimum is infinite, so the first child wins.
        float bestDist = 0f;
        Transform bestSpawn = spawnsRoot.GetChild(0);
        foreach(Transform spawn in spawnsRoot) {
            float minDist = float.PositiveInfinity;
            foreach(Player enemy in players) {
                if(enemy.Hp > 0) {
                    float dist = (spawn.position - enemy.transform.position).sqrMagnitude;
                    if(dist < minDist)
                        minDist = dist;
                }
            }

            if(minDist > bestDist) {
                bestDist = minDist;
                bestSpawn = spawn;
            }
        }

        toSpawn.Spawn(bestSpawn, resetStats);
    }
    //-----------------------

    void Update() {
        if (!gameFinished) {
            // The label changes only when the rounded-up second changes, e.g. 89.02 to 88.99 turns
            // 90 into 89. The timer already runs during the ready overlay.
            int oldTime = Mathf.CeilToInt(timeLeft);
            timeLeft -= Time.deltaTime;
            int newTime = Mathf.CeilToInt(timeLeft);

            if(oldTime != newTime) {
                timeLabel.text = Mathf.RoundToInt(newTime).ToString();
            }

            if(timeLeft <= 0) {
                // Disabling each Player stops its Update; gameFinished keeps this block from
                // running twice.
                gameFinished = true;
                foreach(Player player in players) {
                    player.enabled = false;
                }

                AudioSource.PlayClipAtPoint(endRoundSound, Vector3.zero);

                StartCoroutine(EndGame());
            }
        }
       
    }

    //----------------------------
    IEnumerator StartGame() {
        // Shows a dark overlay and the ready image, starts both fades, then after one second hides
        // them and sets gameStarted.
        whiteBlackground.gameObject.SetActive(true);
        readyImage.gameObject.SetActive(true);
        whiteBlackground.color = new Color(0f, 0f, 0f, .8f);
        readyImage.color = Color.white;

        StartCoroutine(AnimationManager.FadeIn(whiteBlackground, 1f, 0f));
        StartCoroutine(AnimationManager.FadeIn(readyImage, 1f, 0f));

        yield return new WaitForSeconds(1f);

        whiteBlackground.gameObject.SetActive(false);
        readyImage.gameObject.SetActive(false);

        gameStarted = true;
    }
    
    IEnumerator EndGame() {

        whiteBlackground.gameObject.SetActive(true);
        endImage.gameObject.SetActive(true);
        whiteBlackground.color = new Color(0f, 0f, 0f, 0f);
        endImage.color = new Color(1f, 1f, 1f, 0f);

        StartCoroutine(AnimationManager.FadeIn(whiteBlackground, 1f, .8f));
        StartCoroutine(AnimationManager.FadeIn(endImage, 1f, 1f));

        yield return new WaitForSeconds(1f);

        // Each player's round kills and deaths go onto the score record with the same id and are
        // added to its running totals.
        for(int i = 0; i < players.Count; ++i) {
            Player p = players[i];

            for(int j = 0; j < ScoreManager.lastResults.scores.Count; ++j) {
                if(p.id == ScoreManager.lastResults.scores[j].id) {
                    ScoresBehaviour.Score score = ScoreManager.lastResults.scores[j];
                    score.lastDeaths = p.Deaths;
                    score.lastKills = p.Kills;
                    score.totalDeaths += score.lastDeaths;
                    score.totalKills += score.lastKills;
                }
            }
        }

        Application.LoadLevel("Score");

    }

    public bool IsGameActive() {
        return gameStarted && !gameFinished;
    }
}
