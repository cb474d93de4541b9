/*
 * Per-player HUD panel. SetCharacter must run first because it stores the PlayerCanvas and picks
 * the extraRoot that later setters use; it then resets every widget. The HP and extra setters also
 * mirror their values to that canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHud : MonoBehaviour {

 public Text name;
 static readonly string[] displayedNames = new string[] {"LUMBERJACK", "RED HOOD", "WOLFIE", "GRANDMA"};
 public Text kills;
 public Text deaths;
 public Slider extraProgress;
 public Slider attack0Cool;
 public Slider attack1Cool;
 public Slider hp;

 public Transform[] characterRoots;
 public GameObject extraShineRoot;

 Transform extraRoot;

 PlayerCanvas playerCanvas;

 /// <summary>
 /// Starts true, so the SetExtraProgress(0) call in SetCharacter sees a change and initialises the
 /// Ready, NotReady and shine objects.
 /// </summary>
 bool wasExtraActive = true;

 public void SetCharacter(int id, PlayerCanvas playerCanvas) {
  this.playerCanvas = playerCanvas;
  
  name.text = displayedNames[id];

  foreach(Transform root in characterRoots) {
   foreach(Transform child in root) {
    // Only children named as the id text stay active, e.g. "2" for id 2. An active child with a
    // "Ready" child becomes extraRoot.
    child.gameObject.SetActive(child.name == id.ToString());

    if (child.gameObject.activeSelf && child.FindChild("Ready") != null) {
     extraRoot = child;
    }
   }
  }

  extraProgress.value = 0f;
  SetAttackCooldown(0, 1f);
  SetAttackCooldown(1, 1f);
  SetHp(1f);
  SetKills(0);
  SetDeaths(0);
  SetExtraProgress(0f);
 }

 public void SetExtraProgress(float p) {
  // Only exactly 1 counts as ready. The objects are toggled only when readiness flips.
  if (wasExtraActive != (p == 1)) { // changed
   wasExtraActive = p == 1;
   extraRoot.Find("Ready").gameObject.SetActive(wasExtraActive);
   extraRoot.Find("NotReady").gameObject.SetActive(!wasExtraActive);

   extraShineRoot.SetActive(wasExtraActive);
  }

  extraProgress.value = p;
  playerCanvas.SetExtra(p == 1);
 }

 public void SetDeaths(int num) {
  deaths.text = num.ToString();
 }

 public void SetKills(int num) {
  kills.text = num.ToString();
 }

 public void SetHp(float percent) {
  hp.value = percent;
  playerCanvas.SetHp(percent);
 }

 public void SetAttackCooldown(int attackId, float cooldownProgress) {
  if (attackId > 1) 
   return;

  Slider attackCool = attackId == 0 ? attack0Cool : attack1Cool;
  // The slider hides once cooldown progress is exactly 1.
  attackCool.gameObject.SetActive(cooldownProgress != 1);
  attackCool.value = cooldownProgress;
 }
}
