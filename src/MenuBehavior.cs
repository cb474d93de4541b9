/*
 * Drives the front-end menu. menuState walks from title (0) to info (1), to a dimmed selection
 * screen (2), to active selection (3). FadeScreen advances one step per button press while
 * globalLock blocks input. In state 3 each of four controllers joins, cycles among four heroes
 * with the stick and confirms. Each of these actions is a coroutine that swaps animated character
 * cards under a per-player lock. Once no joined player is still browsing, the chosen heroes go to
 * GameManager.playersSetup and the game scene loads.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class MenuBehavior : MonoBehaviour {
 // Components in Inspector
 [SerializeField]
 private GameObject m_titleScreen;
 [SerializeField]
 private GameObject m_infoScreen;
 [SerializeField]
 private GameObject m_selectionScreen;

 [SerializeField]
 private GameObject[] m_playerSelectionPrefabs;
 [SerializeField]
 private GameObject[] m_playerLockedPrefabs;

 [SerializeField]
 private GameObject[] m_playerInactiveScreens;

 [SerializeField]
 private GameObject m_blackground;

 [SerializeField]
 private AudioClip m_clickSound;
  //----

 int[] heroId = new int[4];
 /// <summary>
 /// Per player: 0 means not joined, 1 browsing heroes, 2 confirmed. UpdateSelectScreen reads input
 /// only below 2. heroId above holds each player's current hero index, 0 to 3.
 /// </summary>
 int[] playerState = new int[4];
 /// <summary>
 /// Set while a player's card coroutine runs, so that player's input is ignored until the animation
 /// ends.
 /// </summary>
 bool[] playerLock = new bool[4];
 /// <summary>
 /// Local x of each player's card column on the selection screen, indexed by player 0 to 3.
 /// </summary>
 float[] SCREEN_POSITIONS = {-720f, -240f, 240f, 720f};
 /// <summary>
 /// Horizontal distance a card slides during swaps. Cards enter or leave at column x ± this value,
 /// with x-scale 0.
 /// </summary>
 float ROTATION_OFFSET = 238f;
 /// <summary>
 /// The card currently shown for each player. It is created in LoadSelectScreen, which must run
 /// before anyone joins.
 /// </summary>
 GameObject[] activeCharacterSheets;

 // Warning: 3 state start at 0. Increases everytime the state has ended

 public float[] timing;

 /// <summary>
 /// Blocks all menu input while FadeScreen runs. FadeScreen clears it as its last step.
 /// </summary>
 bool globalLock = false;

 /// <summary>
 /// Update treats 3 as the selection-input state. In state 2 the selection screen is already shown
 /// but still under a 0.8 overlay.
 /// </summary>
 int menuState = 0; // 0: Intro, 1: ScreenInformation, 2: CharacterSelection

 public Texture tex;
 
 void Start() {
  LoadIntro();
 }

 void Update() {
  if (!globalLock) {
   // States 0 to 2 all wait for controller 0's button to run the next FadeScreen step. Only state
   // 3 reads the selection controls.
   switch(menuState) {
   case 0:
   case 1:
   case 2:
    UpdateIntro();
    break;
   case 3:
    UpdateSelectScreen();
    break;
   }
  }
 }

 #region INTRO

 /// <summary>
 /// Only controller 0 advances: "Action0" + 0 gives "Action00".
 /// </summary>
 void UpdateIntro() {
  // Leave Intro
  if (Input.GetButtonDown("Action0" + 0)) {
   // Play Click Sound
   AudioSource.PlayClipAtPoint(m_clickSound, Vector3.zero); 
   // -----
   StopAllCoroutines();
   // StopAllCoroutines above ends the looping Intro pulse before the transition. The lock keeps
   // later presses from starting a second FadeScreen.
   globalLock = true;
   StartCoroutine(FadeScreen()); // Fadeout before details screen
  }
 }

 #endregion

 #region SELECTIONSCREENS

 void UpdateSelectScreen() {
  // "Action0" + a gives the per-controller button name, e.g. "Action03" for player 3.
  for (int a = 0; a < 4; a++) {
   if (!playerLock[a] && playerState[a] < 2) {
    // Player Select
    if (Input.GetButtonDown("Action0" + a)) {
     // Play Click Sound
     AudioSource.PlayClipAtPoint(m_clickSound, Vector3.zero); 
     // -----
     if (playerState[a] == 0) {
      // StartCoroutine runs SpawnPlayerSelection up to its first yield at once, so playerLock is
      // already set when this returns.
      StartCoroutine(SpawnPlayerSelection(a));
      playerState[a]++;
     } else {
      // A second press confirms the hero currently shown.
      StartCoroutine(LockPlayer(a));
     }
    } else if (Input.GetAxis("HorizontalL" + a) < -0.5f && playerState[a] == 1) {
     // The stick must pass ±0.5. The lock the coroutine sets stops a held stick from starting a
     // new swap every frame.
     StartCoroutine(RotateLeft(a));
     // Play Click Sound
     AudioSource.PlayClipAtPoint(m_clickSound, Vector3.zero); 
     // -----
    } else if (Input.GetAxis("HorizontalL" + a) > 0.5f && playerState[a] == 1) {
     StartCoroutine(RotateRight(a));
     // Play Click Sound
     AudioSource.PlayClipAtPoint(m_clickSound, Vector3.zero); 
     // -----
    } 
   }
  }
 }
  
 #endregion

 void LoadIntro() {
  // Stops any running coroutines so the intro sequence starts from scratch.
  StopAllCoroutines();
  StartCoroutine(Intro());
 }

 void LoadSelectScreen() {
  // One slot per player, indexed by player id. FadeScreen calls this on the info-to-selection
  // step.
  activeCharacterSheets = new GameObject[m_playerSelectionPrefabs.Length];
 }

 /// <summary>
 /// Runs one menu transition per call, chosen by menuState. State 0 fades the overlay in, swaps
 /// title for info, then fades it out. State 1 fades in, swaps info for selection, dims to 0.8, and
 /// starts background child 1 fading and drifting. State 2 fades child 1 and the overlay away.
 /// Finally it advances menuState and releases globalLock.
 /// </summary>
 IEnumerator FadeScreen() {
  // In state 2 the overlay is already at 0.8 from the previous step, so the fade-in is skipped.
  if (menuState != 2) {
   StartCoroutine(
    AnimationManager.FadeIn(
     m_blackground.transform.GetChild(0).GetComponent<SpriteRenderer>(), 2.0f, 1.0f));
   // The child and parent overlays fade with the same arguments. Only the parent's fade is
   // awaited.
   yield return StartCoroutine(
    AnimationManager.FadeIn(
     m_blackground.GetComponent<SpriteRenderer>(), 2.0f, 1.0f));
  }

  if (menuState == 0) {
   m_titleScreen.SetActive(false);
   m_infoScreen.SetActive(true);  
  } else if (menuState == 1) {
   m_infoScreen.SetActive(false);
   m_selectionScreen.SetActive(true);

   LoadSelectScreen(); // Load PlayerState Info
     
   StartCoroutine(
    AnimationManager.FadeIn(
     m_blackground.transform.GetChild(0).GetComponent<SpriteRenderer>(), 2.0f, 0.8f));
   yield return StartCoroutine(
    AnimationManager.FadeIn(
     m_blackground.GetComponent<SpriteRenderer>(), 2.0f, 0.8f));

   StartCoroutine(
    AnimationManager.FadeIn(
     m_blackground.transform.GetChild(1).GetComponent<SpriteRenderer>(), 8.0f, 1.0f));
   StartCoroutine(
    AnimationManager.MoveToPosition(
     m_blackground.transform.GetChild(1).gameObject, 25.0f, new Vector3(0f, 0.02f, 17.5f)));
  } else if (menuState == 2) {
   StartCoroutine(
    AnimationManager.FadeIn(
     m_blackground.transform.GetChild(1).GetComponent<SpriteRenderer>(), 2.0f, 0.0f));
  }

  // State 1 leaves the overlay at 0.8, so the selection screen stays dimmed until the next press.
  if (menuState != 1) {
   StartCoroutine(
    AnimationManager.FadeIn(
     m_blackground.transform.GetChild(0).GetComponent<SpriteRenderer>(), 2.0f, 0.0f));
   yield return StartCoroutine(
    AnimationManager.FadeIn(
     m_blackground.GetComponent<SpriteRenderer>(), 2.0f, 0.0f));
  }

  menuState++;
  globalLock = false;
 }

 #region SELECTIONSCREENS

 /// <summary>
 /// Join animation: fades out the player's inactive screen and its sprite. It then spawns a
 /// zero-width card offset right, and slides and widens it into the player's column.
 /// </summary>
 IEnumerator SpawnPlayerSelection(int playerid) {
  // Locks Player from input
  playerLock[playerid] = true;

  // Disables Player "Press Button" Screen
  StartCoroutine(AnimationManager.Fade(m_playerInactiveScreens[playerid], 0.3f));

  // Changes Player Sprite
  StartCoroutine(
   AnimationManager.Fade(m_playerInactiveScreens[playerid].transform.GetChild(0).gameObject, 0.3f));

  // Spawns new player selection
  GameObject player = Instantiate(m_playerSelectionPrefabs[playerid]);
  // Parenting first makes the localPosition and localScale below relative to the selection screen.
  player.transform.parent = m_selectionScreen.transform;
  player.transform.localPosition = new Vector3(SCREEN_POSITIONS[playerid] + ROTATION_OFFSET, 0f, 0f);
  player.transform.localScale = new Vector3(0f, 1f, 1f);

  // Pre-increment then wrap. A fresh heroId of 0 becomes 1, and 3 would become 0, so a joining
  // player starts on hero 1.
  heroId[playerid] = ++heroId[playerid] % 4;
  player.GetComponent<SelectionBehavior>().Fill(heroId[playerid]);

  StartCoroutine(AnimationManager.MoveToPosition(player, 0.3f, new Vector3(SCREEN_POSITIONS[playerid], 0f, 0f)));
  // Move and scale share the same 0.3 duration, so awaiting only the scale is enough.
  yield return StartCoroutine(AnimationManager.SetToScale(player, 0.3f, new Vector3(1f, 1f, 1f)));

  // Saves active character sheet to future changes
  activeCharacterSheets[playerid] = player;

  playerLock[playerid] = false;
 }

 /// <summary>
 /// Marks the player confirmed and counts confirmed and browsing players. Unjoined players don't
 /// block the start. Example: states {2,0,2,0} with heroes {1,0,3,0} give playersSetup {1,-1,3,-1}.
 /// </summary>
 void FinishLock(int playerid) {
  int playerActive = 0, playerInGame = 0;
  playerState[playerid] = 2;

  // Locks Game or continues
  for (int i = 0; i < playerState.Length; i++) {
   if (playerState[i] == 2)
    playerActive++;
   else if (playerState[i] == 1)
    playerInGame++;
  }

  // Starts only when nobody is left browsing and at least one player has confirmed.
  if (playerInGame == 0 && playerActive > 0) {
   // Starts the game
   GameManager.playersSetup = new int[4];
   for (int i = 0; i < playerState.Length; i++) {
    if (playerState[i] == 2)
     GameManager.playersSetup[i] = heroId[i];
    else
     GameManager.playersSetup[i] = -1;
   }

   Application.LoadLevel("Game");
  }
 }

 /// <summary>
 /// Confirm animation: the current card slides left and collapses while a new card showing heroId +
 /// 4 enters from the right. When it arrives, the old card is destroyed, the new one stored, and
 /// FinishLock runs.
 /// </summary>
 IEnumerator LockPlayer(int playerid) {
  playerLock[playerid] = true;

  // Guarantees conclusion
  activeCharacterSheets[playerid].transform.localScale = new Vector3(1f, 1f, 1f);
  activeCharacterSheets[playerid].transform.localPosition = new Vector3(SCREEN_POSITIONS[playerid], 0f, 0f);
  // Exit target is the column minus the offset, e.g. −720 − 238 = −958 for player 0.
  StartCoroutine(
   AnimationManager.MoveToPosition(
    activeCharacterSheets[playerid], 
    0.3f, 
    activeCharacterSheets[playerid].transform.localPosition - new Vector3(ROTATION_OFFSET, 0f, 0f)));
  StartCoroutine(
   AnimationManager.SetToScale(
    activeCharacterSheets[playerid], 
    0.3f, 
    new Vector3(0f, 1f, 1f)));
  // ------

  GameObject selectionTemplate = Instantiate(m_playerSelectionPrefabs[playerid]);
  selectionTemplate.transform.parent = m_selectionScreen.transform;
  // Guarantees conclusion
  selectionTemplate.transform.localPosition = new Vector3(SCREEN_POSITIONS[playerid] + ROTATION_OFFSET, 0f, 0f);
  selectionTemplate.transform.localScale = new Vector3(0f, 1f, 1f);
  // ------
 
  selectionTemplate.GetComponent<SelectionBehavior>().Fill(heroId[playerid] + 4);
  
  StartCoroutine(
   AnimationManager.MoveToPosition(selectionTemplate, 0.3f, new Vector3(SCREEN_POSITIONS[playerid], 0f, 0f)));
  
  yield return StartCoroutine(AnimationManager.SetToScale(selectionTemplate, 0.3f, new Vector3(1f, 1f, 1f)));
  // Destroying the old card only after the await keeps it visible while it collapses.
  Destroy(activeCharacterSheets[playerid]);
  activeCharacterSheets[playerid] = selectionTemplate;

  // Done locking character
  FinishLock(playerid);

  // Released after FinishLock, since a playerState of 2 already keeps this player out of
  // UpdateSelectScreen.
  playerLock[playerid] = false;
 }

 /// <summary>
 /// Stick left: the current card exits left while a new one enters from the right with the next
 /// hero. heroId wraps, so 3 goes to 0.
 /// </summary>
 IEnumerator RotateLeft(int playerid) {
  playerLock[playerid] = true;

  // Guarantees conclusion
  activeCharacterSheets[playerid].transform.localScale = new Vector3(1f, 1f, 1f);
  activeCharacterSheets[playerid].transform.localPosition = new Vector3(SCREEN_POSITIONS[playerid], 0f, 0f);
  StartCoroutine(
   AnimationManager.MoveToPosition(
    activeCharacterSheets[playerid], 
    0.3f, 
    activeCharacterSheets[playerid].transform.localPosition - new Vector3(ROTATION_OFFSET, 0f, 0f)));
  StartCoroutine(
   AnimationManager.SetToScale(
    activeCharacterSheets[playerid], 
    0.3f, 
    new Vector3(0f, 1f, 1f)));
  // ------

  GameObject selectionTemplate = Instantiate(m_playerSelectionPrefabs[playerid]);
  selectionTemplate.transform.parent = m_selectionScreen.transform;
  // Guarantees conclusion
  selectionTemplate.transform.localPosition = new Vector3(SCREEN_POSITIONS[playerid] + ROTATION_OFFSET, 0f, 0f);
  selectionTemplate.transform.localScale = new Vector3(0f, 1f, 1f);
  // ------
   
  heroId[playerid] = ++heroId[playerid] % 4;
  selectionTemplate.GetComponent<SelectionBehavior>().Fill(heroId[playerid]);
  
  StartCoroutine(
   AnimationManager.MoveToPosition(selectionTemplate, 0.3f, new Vector3(SCREEN_POSITIONS[playerid], 0f, 0f)));
  
  yield return StartCoroutine(AnimationManager.SetToScale(selectionTemplate, 0.3f, new Vector3(1f, 1f, 1f)));
  Destroy(activeCharacterSheets[playerid]);
  activeCharacterSheets[playerid] = selectionTemplate;

  playerLock[playerid] = false;
 }

 /// <summary>
 /// Stick right: mirror of RotateLeft. The new card enters from ROTATION_OFFSET to the left.
 /// </summary>
 IEnumerator RotateRight(int playerid) {
  playerLock[playerid] = true;

  // Guarantees conclusion
  activeCharacterSheets[playerid].transform.localScale = new Vector3(1f, 1f, 1f);
  activeCharacterSheets[playerid].transform.localPosition = new Vector3(SCREEN_POSITIONS[playerid], 0f, 0f);
  // Exit target is the column plus the offset, e.g. 240 + 238 = 478 for player 2.
  StartCoroutine(
   AnimationManager.MoveToPosition(
    activeCharacterSheets[playerid], 
    0.3f, 
    activeCharacterSheets[playerid].transform.localPosition + new Vector3(ROTATION_OFFSET, 0f, 0f)));
  StartCoroutine(
   AnimationManager.SetToScale(
    activeCharacterSheets[playerid], 
    0.3f, 
    new Vector3(0f, 1f, 1f)));
  // ------

  GameObject selectionTemplate = Instantiate(m_playerSelectionPrefabs[playerid]);
  selectionTemplate.transform.parent = m_selectionScreen.transform;
  // Guarantees conclusion
  selectionTemplate.transform.localPosition = new Vector3(SCREEN_POSITIONS[playerid] - ROTATION_OFFSET, 0f, 0f);
  selectionTemplate.transform.localScale = new Vector3(0f, 1f, 1f);
  // ------
   
  heroId[playerid] = (heroId[playerid] + 3) % 4;
  // The (heroId + 3) % 4 above steps back one without going negative: 0 becomes 3, 2 becomes 1.
  selectionTemplate.GetComponent<SelectionBehavior>().Fill(heroId[playerid]);
  
  StartCoroutine(
   AnimationManager.MoveToPosition(selectionTemplate, 0.3f, new Vector3(SCREEN_POSITIONS[playerid], 0f, 0f)));
  
  yield return StartCoroutine(AnimationManager.SetToScale(selectionTemplate, 0.3f, new Vector3(1f, 1f, 1f)));
  Destroy(activeCharacterSheets[playerid]);
  activeCharacterSheets[playerid] = selectionTemplate;

  playerLock[playerid] = false;
 }

 #endregion

 #region IEnumerator

 /// <summary>
 /// Title sequence: sets the background black and the logo and button transparent. It shrinks the
 /// button and sets the hood's _Fade and _Alpha values, then plays a timed reveal and loops a
 /// button pulse. timing must hold at least six entries, indices 0 to 5.
 /// </summary>
 IEnumerator Intro() {
  // The Find lookups need children named Background (on the title screen's parent), Logo, Button
  // and Hood. Otherwise the chained calls throw.
  Image background = m_titleScreen.transform.parent.Find("Background").GetComponent<Image>();
  Image logo = m_titleScreen.transform.Find("Logo").GetComponent<Image>();
  Image button = m_titleScreen.transform.Find("Button").GetComponent<Image>();
  GameObject hood = m_titleScreen.transform.Find("Hood").gameObject;

  // Set States
  background.color = Color.black;
  logo.color = new Color(1f, 1f, 1f, 0f);
  button.color = new Color(1f, 1f, 1f, 0f);
  button.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
  AnimationManager.SetProperties(hood, new string[] {"_Fade", "_Alpha"}, new float[] {0.45f, 0f});
  // Sequence
  yield return StartCoroutine(AnimationManager.SetToColor(background, timing[0], Color.white));
  yield return StartCoroutine(AnimationManager.FadeIn(logo, timing[1], 1f));
  yield return new WaitForSeconds(timing[2]);
  StartCoroutine(AnimationManager.AnimateShader(hood, timing[3], new string[] {"_Alpha"}, new float[] {0f}, new float[] {1f}));
  // The button reveal begins 0.3 before the hood's alpha animation ends.
  yield return new WaitForSeconds(timing[3] - 0.3f);
  StartCoroutine(AnimationManager.FadeIn(button, timing[5], 1f));
  StartCoroutine(AnimationManager.SetToScale(button.gameObject, timing[5], new Vector3(1f, 1f, 1f)));
  // The hood fade starts a quarter of the way into the button reveal. The three-quarter wait below
  // completes timing[5] before the pulse loop.
  yield return new WaitForSeconds(timing[5] / 4);
  StartCoroutine(AnimationManager.AnimateShader(hood, timing[4], new string[] {"_Fade"}, new float[] {0.45f}, new float[] {0f}));

  yield return new WaitForSeconds(timing[5]*3/4);

  // Loops until stopped by StopAllCoroutines in UpdateIntro or LoadIntro. Each cycle pulses to 1.1
  // and back, then rests 3 s.
  while (this != null) {
   yield return StartCoroutine(AnimationManager.SetToScale(button.gameObject, 0.07f, new Vector3(1.1f, 1.1f, 1f)));
   yield return StartCoroutine(AnimationManager.SetToScale(button.gameObject, 0.07f, new Vector3(1f, 1f, 1f)));
   yield return new WaitForSeconds(3f);
  }
 }

 #endregion

}
