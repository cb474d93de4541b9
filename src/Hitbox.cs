/*
 * Marker collider telling collision code which player was touched.
 */
using UnityEngine;

public class Hitbox : MonoBehaviour {

 public Player owner;
 
}
