/*
 * Keeps this object at a fixed x and y during play while its z trails the player's z by a set
 * offset.
 */
using UnityEngine;

public class AtrezoFollow : MonoBehaviour {

	public Vector3 posFromPlayer = new Vector3(10f, 10f, 10f);
	private Vector3 myPos = Vector3.zero;

	private void Awake() {
		myPos = posFromPlayer;
	}

	private void FixedUpdate () {
		if (GameplayData.Playing) {
			myPos.z = posFromPlayer.z + GameplayData.Player.transform.position.z;
			transform.position = myPos;
		}
	}
}
