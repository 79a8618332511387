/*
 * Sets the door to a fixed open or closed rotation and plays the sound source cached in Awake.
 */
using UnityEngine;

public class ExitDoor : MonoBehaviour {

	AudioSource audiosource;

	void Awake () {
		
		audiosource = GetComponent<AudioSource> ();

	}

	public void OpenDoor () {

		transform.localEulerAngles = new Vector3(180, 45, 0);
		audiosource.Play ();

	}

	public void CloseDoor () {
		
		transform.localEulerAngles = new Vector3(180, -90, 0);
		audiosource.Play ();

	}

}
