/*
 * Runs the game as an integer state machine that Update advances each frame. The order is the main
 * menu, the STATE_APPLE_PIE phase, a countdown to hide evidence, the investigator's visit, night,
 * and then a new day or an ending. Other scripts feed it events: pickups through PickedUpObject,
 * the door trigger through OpenDoorToCops, and the investigator through EndInvestigation.
 * Coroutines carry the timed steps, and the best day reached is kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class GameStateManager : MonoBehaviour {

	/// <summary>
	/// Holds one of the STATE_ constants below; Update dispatches on it every frame.
	/// </summary>
	public int currentState;
	public Text daycounter;
	public Text objectiveText;
	public Text objectiveCompletedText;

	public BodyPartSpawner bodyPartSpawner;
	public BodyPartSpawner bodyPartSpawner2;
	public BodyPartSpawner bodyPartSpawner3;
	public BodyPartSpawner bodyPartSpawner4;
	public BodyPartSpawner bodyPartSpawner5;
	public BodyPartSpawner bodyPartSpawner6;

	const int STATE_MAINMENU_ENTER = 0;
	const int STATE_MAINMENU = 1;
	const int STATE_APPLE_PIE = 10;
	const int STATE_ENTER_PLAYING = 20;
	const int STATE_PLAYING = 22;
	const int STATE_ENTER_FBI = 30;
	const int STATE_FBI = 31;
	const int STATE_EXIT_FBI = 32;
	const int STATE_NIGHT = 40;
	const int STATE_NEWDAY = 50;
	const int STATE_GAME_OVER_ENTER = 60;
	const int STATE_GAME_OVER_FINAL = 61;
	const int STATE_GAME_WON_ENTER = 70;
	const int STATE_GAME_WON = 71;

	public int currentDay = 1;

	/// <summary>
	/// Counts evidence pickups allowed in STATE_APPLE_PIE before the doorbell is forced;
	/// BeginNewDay resets it.
	/// </summary>
	private int pickUpsToday;
	public int topScore = 0;

	public GameObject selfieCamera;
	public GameObject cam;
	public GameObject winGameTextUI;

	public Text topScoreText;

	/// <summary>
	/// Shown in the hiding objective; each new day recomputes it as 4 plus every spawner's running
	/// total.
	/// </summary>
	private int numberOfEvidence = 4;
	public int timeToHide = 90; // in seconds

	public ExitDoor exitDoor;
	public FbiInvestigator fbiInvestigator;

	public GameObject objectiveCompleted;

	public GameObject nightCanvas;
	public GameObject mainMenuCanvas; // this is full canvas of main menu.

	public AudioSource policeAtDoorAudio;
	public AudioSource doorBellAudioOnce;

	public AudioSource whatsTakingSoLong;

	public AudioSource successAudio;

	public AudioSource pickUpAudio;
	public AudioSource cherryPieAudio;
	public AudioSource hideItemsAudio;
	public AudioSource distortAudio;

	public SomethingGetsLoose[] somethingGetsLoose;

	public GameObject BarryFPScontroller;

	public GameObject gameplayCanvas; // different canvas that is shown once you can control the character.

	public float timeWhenHidingBegun;
	public float nextTick;

	void Start (){
		
		cam = Camera.main.gameObject;

		// restore record.
		if (PlayerPrefs.HasKey ("barry_top_score"))
			topScore = PlayerPrefs.GetInt ("barry_top_score");

	}

	void EnterMainMenu (){

		Analytics.CustomEvent ("enterMainMenu");

		currentState = STATE_MAINMENU;

	}

	void Update () {

		switch(currentState)	{

		case STATE_MAINMENU_ENTER:
			
			EnterMainMenu ();

			break;

		case STATE_MAINMENU:

			MainMenuLoop ();

			topScoreText.text = "YOUR TOP SCORE: KEPT SECRET FOR " + topScore.ToString () + " DAYS";

			break;

		case STATE_APPLE_PIE:

			ApplePieLoop ();

			break;

		case STATE_PLAYING:

			PlayLoop ();

			break;

		case STATE_ENTER_FBI:

			exitDoor.OpenDoor ();
			// The door opens and the visit starts in the same frame, and the state change keeps
			// this case from running again.
			fbiInvestigator.BeginInvestigation ();

			currentState = STATE_FBI;

			break;

		case STATE_FBI:

			FbiLoop ();

			break;

		case STATE_EXIT_FBI:

			objectiveText.text = "COPS DIDN'T COLLECT ANY EVIDENCE. EXCELLENT.";

			// Surviving the visit on day 4 wins. Earlier days start both night coroutines now, and
			// BeginNewDay reaches STATE_APPLE_PIE after 5.5 seconds, so the 30-second doorbell
			// timer fires about 24.5 seconds into the new day.
			if (currentDay == 4) {

				currentState = STATE_GAME_WON_ENTER;

			} else {

				StartCoroutine (BeginNewDay ());
				StartCoroutine (CoroutineCopsWillCome ());

				currentState = STATE_NIGHT;

			}	

			break;

		case STATE_NIGHT:

			nightCanvas.SetActive (true);

			objectiveText.text = "COPS DIDN'T COLLECT ANY EVIDENCE. EXCELLENT.";

			break;

		case STATE_NEWDAY:

			objectiveText.text = string.Empty;

			break;

		case STATE_GAME_WON_ENTER:
			
			Analytics.CustomEvent ("gameWon");

			StopAllCoroutines (); // finally they can retire.

			BarryFPScontroller.GetComponent<RigidbodyFirstPersonController> ().enabled = false;
			gameplayCanvas.SetActive (false);
			nightCanvas.SetActive (false);
			mainMenuCanvas.SetActive (false);

			winGameTextUI.SetActive (true);

			selfieCamera.gameObject.SetActive (true);
			cam.gameObject.SetActive (false);

			currentState = STATE_GAME_WON;

			break;

		case STATE_GAME_WON:

			break;

		case STATE_GAME_OVER_ENTER:

			// Cancels any timed step this manager started, so nothing leaves the game-over screen.
			StopAllCoroutines ();

			BarryFPScontroller.GetComponent<RigidbodyFirstPersonController> ().enabled = false;

			nightCanvas.SetActive (true);
			objectiveText.text = "GAME OVER. COPS FOUND " + fbiInvestigator.GetEvidenceSpottedName () + " AND TOTAL OF " + fbiInvestigator.GetEvidenceSpotted () + " TRACE EVIDENCE. YOUR SECRET IS REVEALED. (R=RESTART)";

			currentState = STATE_GAME_OVER_FINAL;

			break;

		case STATE_GAME_OVER_FINAL:

			if (Input.GetKeyDown (KeyCode.R)) {

				// Reloading resets all state; only the top score survives, through PlayerPrefs.
				SceneManager.LoadScene ("game");

			}

			break;

		}

	}

	void FbiLoop () {

		objectiveText.text = "COPS ARE LOOKING FOR EVIDENCE. THEY'VE FOUND NOTHING YET.";

		// The message follows the investigator's best single-pass count: 0 keeps the default, 1
		// names the item, and 2 or more ends the game.
		if (fbiInvestigator.GetEvidenceSpotted () == 1) {

			objectiveText.text = "COPS NOTICED " + fbiInvestigator.GetEvidenceSpottedName() + ". THEY'VE BECOME SUSPICIOUS.";

		}

		if (fbiInvestigator.GetEvidenceSpotted () > 1) {

			objectiveText.text = "COPS FOUND THE EVIDENCE.";

			// GameOver only sets the entry state, so the game-over screen is built on the next
			// frame.
			GameOver ();


		}

	}

	void GameOver () {

		currentState = STATE_GAME_OVER_ENTER;

		// The score is the day reached; being caught on day 3 with 2 stored saves 3 and flushes
		// PlayerPrefs at once.
		if (currentDay > topScore) {
			topScore = currentDay;
			PlayerPrefs.SetInt("barry_top_score", topScore);
			PlayerPrefs.Save ();
		}

		Analytics.CustomEvent ("gameOver", new Dictionary<string, object>
			{
				{ "currentDay", currentDay}
			});

	}

	public void EndInvestigation () {

		// Calls outside STATE_FBI are ignored, so a callback from the investigator's schedule
		// after game over does nothing.
		if (currentState == STATE_FBI) {

			exitDoor.CloseDoor ();
			currentState = STATE_EXIT_FBI;

		}

	}

	void MainMenuLoop (){

		gameplayCanvas.SetActive (false);
		mainMenuCanvas.SetActive (true);
		nightCanvas.SetActive (false);

		if (Input.GetMouseButtonDown(0)) {
			BeginNewGame ();
		}

	}

	void ApplePieLoop (){



	}

	void PlayLoop () {

		// Each pass advances nextTick by exactly one second, so after a long frame the counter
		// drops by one per frame until nextTick passes Time.time again.
		if (nextTick < Time.time) {
			timeToHide--;
			nextTick = nextTick + 1;
		}

		// Each cue is tied to a remaining-seconds value, and the isPlaying guard stops it from
		// restarting every frame while that value holds.
		if (timeToHide == 59 && !doorBellAudioOnce.isPlaying) {

			doorBellAudioOnce.Play ();

		}

		if (timeToHide == 29 && !doorBellAudioOnce.isPlaying) {

			doorBellAudioOnce.Play ();

		}

		if (timeToHide == 17 && !successAudio.isPlaying) {

			successAudio.Play ();

		}

		if (timeToHide == 15 && !whatsTakingSoLong.isPlaying) {

			whatsTakingSoLong.Play ();

		}

		// The counter first goes negative one tick after it reaches 0; it is clamped back to 0 and
		// the visit begins.
		if (timeToHide < 0) { // omg, they are here already, quick run!

			timeToHide = 0;
			hideItemsAudio.Stop ();

			currentState = STATE_ENTER_FBI;


		}

		if (timeToHide > 0) {


			objectiveText.text = "I NEED TO HIDE " + numberOfEvidence.ToString () + " PIECES OF EVIDENCE (" + timeToHide.ToString () + " SECONDS REMAINING)";

		}

	}

	IEnumerator CoroutineEnterPlayingState () {
		
		// Update has no case for this state, so the game idles through the six seconds before the
		// countdown.
		currentState = STATE_ENTER_PLAYING;

		yield return new WaitForSeconds (1);

		policeAtDoorAudio.Play (); // he laughs

		yield return new WaitForSeconds (5);

		currentState = STATE_PLAYING;

		UpdateDayCounter ();

		timeToHide = 90;
		timeWhenHidingBegun = Time.time;
		nextTick = Time.time + 1;

		hideItemsAudio.Play ();
		fbiInvestigator.WaitForDoorToOpen ();
		
	}

	public void OpenDoorToCops () {

		// Opening the door leaves at most 3 seconds: 40 becomes 3, while 2 stays 2.
		if (timeToHide > 3) {

			timeToHide = 3; // this is final answer.		

		}

	}

	void UpdateDayCounter () {

		daycounter.text = "DAY " + currentDay.ToString ();

	}

	void StuffGetsLoose () {

		somethingGetsLoose = FindObjectsOfType<SomethingGetsLoose>();

		foreach (SomethingGetsLoose go in somethingGetsLoose) {
			
			Debug.Log ("making breakable:" + go);
			go.MakeMeBreakable ();

		}

	}

	/// <summary>
	/// bodyPartSpawner fires every night and the others depend on the day. Each adds one part after
	/// half a second and perhaps a second part a second later, and only day 3 loosens the breakable
	/// joints.
	/// </summary>
	IEnumerator BeginNewDay () {

		yield return new WaitForSeconds (0.5f);

		bodyPartSpawner.SpawnMoreBodyParts ();

		if (currentDay == 1) {
			bodyPartSpawner2.SpawnMoreBodyParts ();
		}

		if (currentDay == 2) {
			bodyPartSpawner3.SpawnMoreBodyParts ();
			bodyPartSpawner4.SpawnMoreBodyParts ();
		}

		if (currentDay == 3) {
			bodyPartSpawner2.SpawnMoreBodyParts ();
			bodyPartSpawner4.SpawnMoreBodyParts ();
			bodyPartSpawner5.SpawnMoreBodyParts ();
			bodyPartSpawner6.SpawnMoreBodyParts ();
			StuffGetsLoose ();
		}

		yield return new WaitForSeconds (5);

		// If every spawner starts at 0 and the first night adds one part each to bodyPartSpawner
		// and bodyPartSpawner2, this gives 4 + 1 + 1 = 6; the totals build up across days.
		numberOfEvidence = 4 + bodyPartSpawner.totalSpawnCount + bodyPartSpawner2.totalSpawnCount + bodyPartSpawner3.totalSpawnCount + bodyPartSpawner4.totalSpawnCount + bodyPartSpawner5.totalSpawnCount + bodyPartSpawner6.totalSpawnCount;

		pickUpsToday = 0;

		currentState = STATE_APPLE_PIE;  // wait for objective completed.
		currentDay = currentDay + 1;
		UpdateDayCounter ();

		if (currentDay > topScore) {
			topScore = currentDay;
			PlayerPrefs.SetInt("barry_top_score", topScore);
		}

		nightCanvas.SetActive (false);

		if (currentDay == 2) {
			objectiveText.text = "COPS MIGHT COME BACK. I NEED TO HIDE ALL EVIDENCE.";
		}

		if (currentDay == 3) {
			objectiveText.text = "COPS ARE INVESTIGATING ONLY COUPLE OF MORE DAYS. I NEED TO HIDE THE EVIDENCE.";
		}

		if (currentDay == 4) {
			objectiveText.text = "IT'S THE LAST DAY OF INVESTIGATION. I NEED TO CLEAN THIS MESS. ";
		}

		Analytics.CustomEvent ("newDay", new Dictionary<string, object>
			{
				{ "currentDay", currentDay}
			});

	}

	public bool CopsAreWaitingDoorToOpen () {

		if (currentState == STATE_PLAYING) {

			return true;

		} else {

			return false;

		}

	}

	void BeginNewGame () {

		BarryFPScontroller.GetComponent<RigidbodyFirstPersonController> ().enabled = true;

		objectiveText.text = "TIME FOR SOME CHERRY PIE. I THINK I LEFT THE PIE IN THE FRIDGE.";

		currentState = STATE_APPLE_PIE;
		currentDay = 1;

		UpdateDayCounter ();

		mainMenuCanvas.SetActive (false);

		StartCoroutine (CoroutineShowGamePlayCanvas ()); // use custom canvas

		Analytics.CustomEvent ("beginNewGame");

	}

	IEnumerator CoroutineShowGamePlayCanvas () {

		yield return new WaitForSeconds (2);
		gameplayCanvas.SetActive (true);

	}


	IEnumerator CoroutineCopsWillCome () {

		yield return new WaitForSeconds (30); // thirty seconds to collect the pie.

		// The doorbell only rings here if an evidence pickup has not already rung it.
		if (currentState == STATE_APPLE_PIE) {

			PlayDoorbell ();

		}

	}

	public void PickedUpObject (Transform t){

		if (t.gameObject.tag.Equals ("Evidence")) {

			distortAudio.Play ();

			Analytics.CustomEvent ("pickedUpEvidence");

		} else {

			pickUpAudio.Play ();

		}

		// On day 1 the first evidence pickup rings the doorbell. From day 2 the first two pickups
		// only raise pickUpsToday to 2, and the third rings it.
		if (currentState == STATE_APPLE_PIE && t.gameObject.tag.Equals ("Evidence")) {

			if (currentDay > 1 && pickUpsToday < 2) {

				pickUpsToday++;
				// give one more chance. will enforce to finish this day faster..

			} else {

				PlayDoorbell (); // can't turtle for whole day.

			}

		}

	}

	/// <summary>
	/// Called from the timer and from pickups, both only in STATE_APPLE_PIE;
	/// CoroutineEnterPlayingState leaves that state at once, so it runs once a day.
	/// </summary>
	void PlayDoorbell () {

		objectiveText.text = "COPS ARE COMING. I NEED TO HIDE THE EVIDENCE.";

		// The four-second timer that hides the completed panel runs alongside the six-second entry
		// into the countdown.
		StartCoroutine (CoroutineHideCompleted ());

		successAudio.Play ();
		cherryPieAudio.Stop ();

		StartCoroutine (CoroutineEnterPlayingState ());

	}

	IEnumerator CoroutineHideCompleted () {

		yield return new WaitForSeconds (4);
		objectiveCompleted.SetActive (false);

	}



}
