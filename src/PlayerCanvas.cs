/*
 * World-space bar that faces the camera every frame. It hides the HP slider at zero and swaps
 * normal and extra HP visuals.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCanvas : MonoBehaviour {

 public Slider hpBar;
 public GameObject hpNormal;
 public GameObject hpExtra;

 public void SetHp(float percent) {
  hpBar.value = percent;
  hpBar.gameObject.SetActive(percent > 0);
 }

 public void SetExtra(bool ready) {
  hpNormal.SetActive(!ready);
  hpExtra.SetActive(ready);
 }

 void Update() {
  transform.forward = Camera.main.transform.forward;
 }
}
