using UnityEngine;

/// <summary>
/// Component with an empty Complete and an empty Update; nothing runs.
/// </summary>
public class GameObjective : MonoBehaviour {

	public void Complete (){

	}

	// Update is called once per frame
	void Update () {
		
	}
}
