/*
 * Runs the investigator's visit. BeginInvestigation gathers the evidence objects and starts a
 * timed schedule that moves a shared target transform, while Update steers the NavMesh agent
 * toward that target every frame. A gaze coroutine, started once in Start, checks line of sight to
 * each gathered item and keeps the best count and name for the game state manager to read. The
 * schedule ends by heading for the exit and calling the manager's EndInvestigation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FbiInvestigator : MonoBehaviour {

	public Transform eyes;
	public int currentState;

	const int STATE_IDLE = 0;
	const int STATE_INVESTIGATE = 1;
	const int STATE_INVESTIGATE_COMPLETED = 2;

	public GameStateManager gameStateManager;

	/// <summary>
	/// Highest number of items seen in a single gaze pass, not a running total; BeginInvestigation
	/// sets it back to zero.
	/// </summary>
	private int evidenceSpotted = 0;
	private string evidenceSpottedName = string.Empty;

	public AudioClip [] duringInvestigation;
	public AudioClip youAreArrested;
	public AudioClip thisIsThePolice;
	public AudioClip everythingOkayClip;
	private AudioSource audiosource;

	public Transform target; // where to investigate

	public Transform exitRoomTarget;

	GameObject[] evidence;

	Animator animator;
	UnityEngine.AI.NavMeshAgent agent;

	public Transform[] pointOfInterestTarget;

	public string GetEvidenceSpottedName(){

		return evidenceSpottedName;

	}

	public int GetEvidenceSpotted (){

		return evidenceSpotted;

	}


	public void WaitForDoorToOpen () {

		audiosource.clip = thisIsThePolice;
		audiosource.Play ();

	}
		
	public void BeginInvestigation (){

		evidenceSpotted = 0;

		RandomizeTarget ();
		StartCoroutine (CoroutineSwitchTarget ());
		StartCoroutine(CoroutinePlayAudio ());

		agent.ResetPath ();
		agent.isStopped = false;

		currentState = STATE_INVESTIGATE;

		// The list is gathered once per visit, so evidence spawned during a visit is only seen on
		// the next one.
		evidence = GameObject.FindGameObjectsWithTag ("Evidence");

	}

	void Awake (){

		agent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
		animator = GetComponent<Animator>();

		audiosource = GetComponent<AudioSource> ();

	}

	void Start () {
		
		gameStateManager = GameObject.FindGameObjectWithTag ("GameStateManager").GetComponent<GameStateManager>();

		StartCoroutine (CoroutineGaze ()); // investigate

	}

	void PointOfInterestTarget (){

		target.position = pointOfInterestTarget [Random.Range (0, pointOfInterestTarget.Length)].position;

	}

	void RandomizeTarget () {

		// Picks a point in the target's parent space, with x between -2 and 2, z between 0 and
		// 4.5, and y at 0.
		target.localPosition = new Vector3 (Random.Range (-2f, 2f), 0, Random.Range (0, 4.5f));

	}

	public void EndInvestigation (){

		gameStateManager.EndInvestigation ();

	}

	void InvestigateLoop () {

		agent.destination = target.position;

	}

	public LayerMask layerMask;
	float gazeRange = 5;

	IEnumerator CoroutinePlayAudio (){

		audiosource.clip = duringInvestigation [Random.Range (0, duringInvestigation.Length)];

		if (!audiosource.isPlaying) {
			audiosource.Play ();
		}

		yield return new WaitForSeconds (5);

		audiosource.clip = duringInvestigation [Random.Range (0, duringInvestigation.Length)];

		if (!audiosource.isPlaying) {
			audiosource.Play ();
		}

		yield return new WaitForSeconds (5);

		audiosource.clip = duringInvestigation [Random.Range (0, duringInvestigation.Length)];

		if (!audiosource.isPlaying) {
			audiosource.Play ();
		}

		yield return new WaitForSeconds (5);

		audiosource.clip = duringInvestigation [Random.Range (0, duringInvestigation.Length)];

		if (!audiosource.isPlaying) {
			audiosource.Play ();
		}
	}
		

	IEnumerator CoroutineGaze (){

		while (true) {

			// One pass per second, plus half a second for each item within range, so a pass with
			// three nearby items takes about 2.5 seconds.
			yield return new WaitForSeconds (1f);

			if (evidence != null && evidence.Length > 0) {

				int evidenceSpottedInThisGaze = 0;
				string evidenceSpottedInThisGazeName = string.Empty;

				foreach (GameObject go in evidence) {

					if (Vector3.Distance (eyes.position, go.transform.position) < gazeRange) {

						RaycastHit hit;

						// The linecast stops at the first collider on layerMask, so an item counts
						// only when nothing else on that mask blocks the view.
						if (Physics.Linecast (eyes.position, go.transform.position, out hit, layerMask)) {

							if (hit.collider.gameObject.tag == "Evidence") {

								Debug.Log ("found evidence: " + hit.collider.gameObject.name + ", total spotted: " + evidenceSpotted.ToString ());

								evidenceSpottedInThisGaze++;
								// When several items are seen in one pass, the name kept is the
								// last one hit.
								evidenceSpottedInThisGazeName = hit.collider.gameObject.name.ToUpper ();

							} else {

								Debug.Log ("didn't find evidence: " + hit.collider.gameObject.name);

							}

						}

						yield return new WaitForSeconds (0.5f);

					} else {

						Debug.Log ("not within gaze range: " + go.name);

					}

				}

				if (evidenceSpottedInThisGaze >= 1) {

					// Only a pass that sees more items than every earlier pass replaces the count
					// and name; passes seeing 1, 0 and then 2 leave 2.
					if (evidenceSpotted < evidenceSpottedInThisGaze) {
						evidenceSpotted = evidenceSpottedInThisGaze;
						evidenceSpottedName = evidenceSpottedInThisGazeName;
					}

				}

			}

		}

	}

	IEnumerator CoroutineSwitchTarget (){

		// On days 1 and 2 it retargets at 8, 13, 21 and 28 seconds, heads for the exit at 36 and
		// ends at 42. Day 3 adds a point of interest at 26 and ends at 47. Later days add one
		// after the fourth retarget and end at 48.
		yield return new WaitForSeconds (8);

		RandomizeTarget ();

		yield return new WaitForSeconds (5);

		RandomizeTarget ();

		yield return new WaitForSeconds (8);

		RandomizeTarget ();

		if (gameStateManager.currentDay == 3) {

			yield return new WaitForSeconds (5);

			PointOfInterestTarget ();

		}

		yield return new WaitForSeconds (7);

		RandomizeTarget ();

		if (gameStateManager.currentDay > 3) {

			yield return new WaitForSeconds (6);

			PointOfInterestTarget ();

		}

		yield return new WaitForSeconds (8);

		target.position = exitRoomTarget.position;

		yield return new WaitForSeconds (6);

		EndInvestigation ();

	}


	void Update () {

		switch (currentState) {

		case STATE_IDLE:
			agent.isStopped = true;
			break;
		case STATE_INVESTIGATE:
			InvestigateLoop ();
			break;
		case STATE_INVESTIGATE_COMPLETED:
			EndInvestigation ();
			break;

		}
	}
}
