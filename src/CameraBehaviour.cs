/*
 * Turns the camera slowly toward the average position of the players given to SetPlayers. It
 * blends its forward vector toward that point by 0.03 times deltaTime each frame, so at 60 fps
 * each step is about 0.0005.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraBehaviour : MonoBehaviour {

    Transform[] players;

    Camera camera;



	// Use this for initialization
	void Start () {
        camera = GetComponent<Camera>();
	}
    

    public void SetPlayers(List<Player> playersList) {
        // Copies the transforms into an array, so later changes to the list are not seen.
        players = new Transform[playersList.Count];
        for (int i = 0; i < players.Length; i++) {
            players[i] = playersList[i].transform;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (players != null && players.Length > 0) {
            Vector3 forward = transform.forward;
            Vector3 centerOfMass = Vector3.zero;
            foreach (Transform t in players) {
                centerOfMass += t.position;
            }
            centerOfMass /= players.Length;
            transform.forward = Vector3.Lerp(forward, centerOfMass - transform.position, 0.03f * Time.deltaTime);
        }
	}
}
