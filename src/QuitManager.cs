using UnityEngine;

/// <summary>
/// Escape quits the application; this has no effect inside the editor.
/// </summary>
public class QuitManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown (KeyCode.Escape)) {

			Application.Quit ();

		}

	}
}
