/*
 * Shortens the hiding countdown and plays the attached sound when an object tagged Barry enters
 * this trigger during the countdown.
 */
using UnityEngine;

public class OpenDoorToCops : MonoBehaviour {

	GameStateManager gameStateManager;
	AudioSource audiosource;

	void Start () {
		
		audiosource = GetComponent<AudioSource> ();
		gameStateManager = GameObject.FindGameObjectWithTag ("GameStateManager").GetComponent<GameStateManager>();

	}

	void OnTriggerEnter (Collider other) {

		if (gameStateManager.CopsAreWaitingDoorToOpen ()) {

			Debug.Log ("something entered:" + other.gameObject.name);

			if (other.gameObject.tag == "Barry") {

				gameStateManager.OpenDoorToCops ();
				audiosource.Play ();

			} 

		}

	}

}
