/*
 * Shows a results screen for up to four players, one row per Score entry, and hides the rows left
 * unused. Fill keeps active only the frame and portrait children whose names match the player and
 * character ids, writes the name and count texts, then starts an endless pulse animation on the
 * next-battle element.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ScoresBehaviour : MonoBehaviour {
	
	
	public Transform nextBattle;
	/// <summary>
	/// All row arrays are indexed by row position, not by Score.id, so row i shows data[i].
	/// </summary>
	public GameObject[] roots = new GameObject[4];
	public Transform[] frameRoots = new Transform[4];
	public Transform[] portraitRoots = new Transform[4];
	public Text[] names = new Text[4];
	public Text[] lastKills = new Text[4];
	public Text[] lastDeaths = new Text[4];
	public Text[] totalKills = new Text[4];
	public Text[] totalDeaths = new Text[4];

	
	public class Score {
		public int id;
		public int characterId;
		public int lastKills;
		public int lastDeaths;
		public int totalKills;
		public int totalDeaths;
	}
	
	/// <summary>
	/// Indexed by Score.characterId, so a characterId outside 0 to 3 makes Fill throw.
	/// </summary>
	private static readonly string[] charNames = {"Lumberjack", "Red Hood", "Wolfie", "Grandma"};
	public void Fill(List<Score> data) {
		
		for (int i = 0; i < data.Count; i++) {
			// Only the child whose name equals the id string stays active; e.g. id 2 keeps the
			// child named "2" and hides the rest.
			foreach (Transform frame in frameRoots[i]) {
				frame.gameObject.SetActive(frame.name == data[i].id.ToString());
			}
			
			foreach (Transform port in portraitRoots[i]) {
				port.gameObject.SetActive(port.name == data[i].characterId.ToString());
			}
			
			
			// Ids are zero-based, so id 0 is shown as Player 1.
			names[i].text = "Player " + (data[i].id + 1) + " - " + charNames[data[i].characterId];
			// The last-match fields are null-checked and may be left unassigned; the total fields
			// are not checked and must be set.
			if (lastKills[i] != null) {
				lastKills[i].text = data[i].lastKills.ToString();
			}
			
			if (lastDeaths[i] != null) {
				lastDeaths[i].text = data[i].lastDeaths.ToString();
			}
			
			totalKills[i].text = data[i].totalKills.ToString();
			totalDeaths[i].text = data[i].totalDeaths.ToString();
			
			
			
			
		}
		
		// Rows from data.Count up to four are hidden; e.g. two players hide rows 2 and 3.
		for (int i = data.Count; i < 4; i++) {
			
			roots[i].SetActive(false);

		}
		
		// Each call to Fill starts another looping coroutine.
		StartCoroutine(AnimateButton());
	}
	
	private IEnumerator AnimateButton() {

		while (true) {
			// Scales up to 1.1 and back to 1.0, then waits one second; the loop never exits on its
			// own.
			yield return StartCoroutine(AnimationManager.SetToScale(nextBattle.gameObject, 0.07f, new Vector3(1.1f, 1.1f, 1.0f)));
			yield return StartCoroutine(AnimationManager.SetToScale(nextBattle.gameObject, 0.07f, new Vector3(1.0f, 1.0f, 1.0f)));
			yield return new WaitForSeconds(1.0f);
		}
		
	}
}
