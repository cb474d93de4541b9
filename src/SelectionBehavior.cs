/*
 * Shows one hero's details on a selection panel. It activates the hero's name and skill children
 * and either its portrait or its lock child by index, then sets four stat sliders from a fixed
 * table.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionBehavior : MonoBehaviour {
	
	public GameObject NamesHolder;
	public GameObject SkillsHolder;
	public GameObject PortraitHolder;
	public GameObject StatsHolder;
	public GameObject LockHolder;

	/// <summary>
	/// Rows are hero indices 0 to 3; columns map in order to the first four children of
	/// StatsHolder.
	/// </summary>
	private float[,] CHARACTER_STATS = new float[,] { {1.0f, 0.2f, 1.0f, 0.3f}, 
														{0.2f, 1.0f, 0.0f, 0.7f},
														{0.6f, 0.7f, 0.85f, 0.0f},
														{0.35f, 0.27f, 0.0f, 0.45f}
													  };

	public void Fill(int heroId) {
		
		// Ids 4 to 7 select the locked view of hero id minus 4; e.g. 6 shows hero 2 with its lock
		// image instead of the portrait.
		bool lockMode = heroId > 3;
		
		if (heroId > 3) {
			heroId = heroId - 4;
		}
		
		// Only activates children, so anything shown by an earlier call stays active.
		NamesHolder.transform.GetChild(heroId).gameObject.SetActive(true);
		SkillsHolder.transform.GetChild(heroId).gameObject.SetActive(true);
		


		if (!lockMode) {
			PortraitHolder.transform.GetChild(heroId).gameObject.SetActive(true);	
		} else {
			LockHolder.transform.GetChild(heroId).gameObject.SetActive(true);
		}
		
		for (int i = 0; i < 4; i++) {
			StatsHolder.transform.GetChild(i).GetComponent<Slider>().value = CHARACTER_STATS[heroId, i];
		}
		
    }
	
}
