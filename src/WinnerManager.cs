/*
 * Runs the winner screen after a match. The static winnerId and winnerChar must be set before this
 * object starts; Start uses them to pick the portrait and frame children by name and to fill the
 * texts. Animate fades the scene in and shows a rematch yes/no prompt, while Update moves the
 * choice with the horizontal axis and confirms it with the action button. Declining the rematch
 * leads to a quit prompt, whose answer either loads the menu or shows a goodbye image and quits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WinnerManager : MonoBehaviour {
	
	/// <summary>
	/// Zero-based; Start shows it plus one as the player number.
	/// </summary>
	public static int winnerId;
	/// <summary>
	/// Indexes names and selects the portrait child, so it must be 0 to 3.
	/// </summary>
	public static int winnerChar;
	
	public Image fader;
	public Image revange;
	public Image quit;
	public Image yes;
	public Image no;
	public Image bye;
	public Transform portraitRoot;
	public Transform frameRoot;
	public Text player;
	public Text character;
	
	enum State { Show, Revange, Quit	}
	/// <summary>
	/// Starts at Show, the default enum value, in which the action button does nothing until
	/// Animate switches it to Revange.
	/// </summary>
	State activeState;
	
	bool yesChosen;
	/// <summary>
	/// Setting the property also dims the unchosen option to half alpha, whereas writing the field
	/// directly skips that while the coroutines fade the images themselves.
	/// </summary>
	private bool YesChosen {
		get {
			return yesChosen;
		}
		set {
			yesChosen = value;
			
			yes.color = new Color(1.0f, 1.0f, 1.0f, yesChosen ? 1.0f : 0.5f);
			no.color = new Color(1.0f, 1.0f, 1.0f, !yesChosen ? 1.0f : 0.5f);
		}
	}
	
	
	private static readonly string[] names = {"LUMBERJACK", "RED HOOD", "WOLFIE", "GRANDMA"};
	
	void Start () {
		
		revange.gameObject.SetActive(false);
		quit.gameObject.SetActive(false);
		yes.gameObject.SetActive(false);
		no.gameObject.SetActive(false);
		bye.gameObject.SetActive(false);
		
		
		foreach (Transform port in portraitRoot) {
			port.gameObject.SetActive(port.name == winnerChar.ToString());
		}
		
		foreach (Transform frame in frameRoot) {
			frame.gameObject.SetActive(frame.name == winnerId.ToString());
		}
		
		player.text = "Player " + (winnerId + 1);
		character.text = names[winnerChar];
		
		StartCoroutine(Animate());

	}
	
	private IEnumerator Animate() {
		
		fader.color = Color.black;
		yield return StartCoroutine(AnimationManager.FadeIn(fader, 0.5f, 0.0f));
		yield return new WaitForSeconds(1.0f);
		// Not awaited, so the fader darkens to 0.75 alpha while the prompt appears 0.25 seconds
		// later.
		StartCoroutine(AnimationManager.FadeIn(fader, 0.5f, 0.75f));
		
		yield return new WaitForSeconds(0.25f);
		
		revange.gameObject.SetActive(true);
		yes.gameObject.SetActive(true);
		no.gameObject.SetActive(true);
		
		// Yes is the default choice; the fade targets below match it, with yes at full alpha and
		// no at half.
		yesChosen = true;
		
		// Alphas start at zero so the fades below rise from invisible.
		revange.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		yes.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		no.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		
		StartCoroutine(AnimationManager.FadeIn(revange, 0.5f, 1.0f));
		StartCoroutine(AnimationManager.FadeIn(yes, 0.5f, 1.0f));
		StartCoroutine(AnimationManager.FadeIn(no, 0.5f, 0.5f));
		
		activeState = State.Revange;
		
	}
	
	private void Update() {
		
		// The 0.3 dead zone plus the check on the current choice make a held stick flip the choice
		// once rather than every frame.
		if (YesChosen && Input.GetAxis("HorizontalL0") > 0.3f) {
			YesChosen = false;
		} else if (!YesChosen && Input.GetAxis("HorizontalL0") < -0.3f) {
			YesChosen = true;
		}
		
		
		if (Input.GetButtonDown("Action00")) {
			if (activeState == State.Revange) {
				StartCoroutine(AnimateRevange(YesChosen));
			} else if (activeState == State.Quit) {
				StartCoroutine(AnimateQuit(YesChosen));
			}
		}
	}
	
	private IEnumerator AnimateRevange(bool loadRevange) {
		
		StartCoroutine(AnimationManager.FadeIn(revange, 0.5f, 0.0f));
		StartCoroutine(AnimationManager.FadeIn(yes, 0.5f, 0.0f));
		
		yield return StartCoroutine(AnimationManager.FadeIn(no, 0.5f, 0.0f));
		
		// A rematch reloads the Game scene; otherwise the quit prompt follows with no as the
		// default, faded to full alpha while yes sits at half.
		if (loadRevange) {
			Application.LoadLevel("Game");
		}
		
		activeState = State.Quit;
		yesChosen = false;
		quit.gameObject.SetActive(true);
		
		quit.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		
		StartCoroutine(AnimationManager.FadeIn(quit, 0.5f, 1.0f));
		StartCoroutine(AnimationManager.FadeIn(yes, 0.5f, 0.5f));
		StartCoroutine(AnimationManager.FadeIn(no, 0.5f, 1.0f));
	}
	
	/// <summary>
	/// The parameter shadows the quit Image field, hence this.quit below.
	/// </summary>
	private IEnumerator AnimateQuit(bool quit) {
		
		StartCoroutine(AnimationManager.FadeIn(this.quit, 0.5f, 0.0f));
		StartCoroutine(AnimationManager.FadeIn(yes, 0.5f, 0.0f));
		
		yield return StartCoroutine(AnimationManager.FadeIn(no, 0.5f, 0.0f));
		
		// Answering no returns to the Menu scene; answering yes shows the goodbye image, waits for
		// its fade, then quits the application.
		if (!quit) {
			Application.LoadLevel("Menu");
		}
		
		bye.gameObject.SetActive(true);
		bye.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		yield return StartCoroutine(AnimationManager.FadeIn(bye, 0.5f, 1.0f));
		
		Application.Quit();
	}
}
