/*
 * Score screen. It sorts lastResults, shows the background and panel for the current round, and
 * fades in. On a button press it fades out, advances the round, and loads the next game or the
 * winner scene. lastResults must be set before this scene starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

 public class Results {
  public int round = 0;
  public List<ScoresBehaviour.Score> scores = new List<ScoresBehaviour.Score>();
 }

 public static Results lastResults;

 public GameObject[] roundBgs = new GameObject[3];
 public ScoresBehaviour[] scoreBehaviours = new ScoresBehaviour[3];
 public Image fader;

 void Start() {
  // order list
  lastResults.scores.Sort((x, y) => {
   if (x.totalKills > y.totalKills)
    return -1;
   if (y.totalKills > x.totalKills)
    return 1;
   if (x.totalDeaths < y.totalDeaths)
    return -1;
   if (y.totalDeaths < x.totalDeaths)
    return 1;
   return 0;
  });

  // show scores
  for(int i = 0; i < 3; i++) {
   // Only the background and panel for the current round index, 0 to 2, are shown.
   roundBgs[i].SetActive(i == lastResults.round);
   scoreBehaviours[i].gameObject.SetActive(i == lastResults.round);
   if (i == lastResults.round) {
    scoreBehaviours[i].Fill(lastResults.scores);
   }
  }

  fader.gameObject.SetActive(true);
  StartCoroutine(AnimationManager.FadeIn(fader, 0.5f, 0));
 }

 void Update() {
  // Any player's button continues; the first press stops this Update, so round goes up only once.
  for (int a = 0; a < 4; a++) {
   if (Input.GetButtonDown("Action0" + a)) {
    StartCoroutine(End());
    enabled = false;
    return;
   }
  }
 }

 IEnumerator End() {
  yield return StartCoroutine(AnimationManager.FadeIn(fader, 0.5f, 1));

  lastResults.round++;
  // Rounds run 0 to 2. Reaching 3 ends the match.
  if (lastResults.round < 3) {
   Application.LoadLevel("Game");
  } else {
   WinnerManager.winnerChar = lastResults.scores[0].characterId;
   WinnerManager.winnerId = lastResults.scores[0].id;
   Application.LoadLevel("Winner");
  }
 }
}
