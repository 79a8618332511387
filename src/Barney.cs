using UnityEngine;

/// <summary>
/// Component with empty Start and Update; it holds no state and does nothing at runtime.
/// </summary>
public class Barney : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
