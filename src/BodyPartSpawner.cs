using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns random prefabs at its own position; totalSpawnCount feeds the evidence total in
/// GameStateManager.
/// </summary>
public class BodyPartSpawner : MonoBehaviour {

	public GameObject[] bodyPartPrefab;

	public int totalSpawnCount;
	/// <summary>
	/// Percent chance, 1 to 99 effective, that a second part follows the first.
	/// </summary>
	public int oddsOfSpawningSecond = 50;

	public void SpawnMoreBodyParts(){

		StartCoroutine (CoroutineSpawnMore());

	}


	IEnumerator CoroutineSpawnMore (){

		// The first part appears half a second after the call.
		yield return new WaitForSeconds (0.5f);

		GameObject go = (GameObject) Instantiate (bodyPartPrefab [Random.Range (0, bodyPartPrefab.Length)]);

		go.transform.SetParent (transform);
		go.transform.position = transform.position; // to make sure it's where you want to be.

		// Strips the clone suffix so the pickup prompt and investigator text show the prefab name.
		go.name = go.name.Replace("(Clone)", string.Empty);
		Debug.Log ("spawned: " + go.name);

		totalSpawnCount++;

		yield return new WaitForSeconds (1);

		// Random.Range with ints excludes the max, so this draws 1..99; 50 gives roughly a 50 of
		// 99 chance.
		if (Random.Range(1,100) <= oddsOfSpawningSecond) {

			go = (GameObject)Instantiate (bodyPartPrefab [Random.Range (0, bodyPartPrefab.Length)]);

			go.transform.SetParent (transform);
			go.transform.position = transform.position; // to make sure it's where you want to be.

			go.name = go.name.Replace("(Clone)", string.Empty);
			Debug.Log ("and spawned: " + go.name);
			totalSpawnCount++;
		}
	}


}
