/*
 * Drives scene "game" through Game.Play and Game.Goto as typed commands would, then checks texts,
 * sounds, canvases, the investigator and saved prefs. Every test gets a fresh build from the
 * constructor, and because the engine keeps its state in static fields, tests must not run side by
 * side, which the assembly attribute turns off. StartGame leaves the menu, HideEvidence rings the
 * doorbell and moves evidence into the closet, and SurviveDay also walks into the front door and
 * waits out the investigation and the night. A wait runs whole 0.02 s frames, so "wait 6.1" is 305
 * frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The jobs of the game, played through scene "game" with the start's commands.
/// </summary>
public class GameTests {

	/// <summary>
	/// DeleteAll clears only the in-memory values, not the file. Seed 3 makes the body-part spawns
	/// repeat from run to run.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		Random.InitState (3);
		Game.Load ();
	}

	/// <summary>
	/// Only active objects count. The scene has a single manager.
	/// </summary>
	static GameStateManager game { get { return Object.FindObjectsOfType<GameStateManager> () [0]; } }
	static FbiInvestigator fbi { get { return game.fbiInvestigator; } }
	static string objective { get { return game.objectiveText.text; } }
	static string prompt { get { return Object.FindObjectsOfType<PickupObjects> () [0].raycastTextUI.text; } }
	/// <summary>
	/// Null whenever nothing is carried.
	/// </summary>
	static Rigidbody carried { get { return GameObject.Find ("CarryPoint").GetComponent<SpringJoint> ().connectedBody; } }

	static void Play (params string[] commands) {
		foreach (string command in commands)
			Game.Play (command);
	}

	static void StartGame () {
		// The click leaves the menu. The 105 frames let the gameplay canvas turn on.
		Play ("click", "wait 2.1");
	}

	static bool Hidden (GameObject piece) {
		// Carrying a piece to the closet puts it exactly at the closet's centre, so 0.01 is
		// enough.
		return Vector3.Distance (piece.transform.position, GameObject.Find ("Closet").transform.position) < 0.01f;
	}

	static GameObject[] Unhidden (string spared) {
		return GameObject.FindGameObjectsWithTag ("Evidence").Where (piece => piece.name != spared && !Hidden (piece)).ToArray ();
	}

	/// <summary>
	/// Picks up one piece three times (the doorbell rings), carries all evidence but the spared piece
	/// into the closet and waits for the countdown.
	/// </summary>
	static void HideEvidence (string spared = null) {
		Game.Goto (Unhidden (spared) [0]);
		Play ("click", "click", "click", "click", "click", "click");
		// Each round carries one piece: pick it up, go to the closet, where the joint moves it
		// that frame, then drop it. 40 rounds bound the loop.
		for (int i = 0; i < 40 && Unhidden (spared).Length > 0; i++) {
			Game.Goto (Unhidden (spared) [0]);
			Play ("click", "goto Closet", "click");
		}
		Play ("wait 6.1");
	}

	static void SurviveDay () {
		HideEvidence ();
		Play ("goto FrontDoor", "wait 60");
	}

	[Fact]
	public void TheMenuShowsTheKeptRecordAndAClickStartsDayOne () {
		PlayerPrefs.SetInt ("barry_top_score", 3);
		// Load again so the menu reads the value set just before.
		Game.Load ();
		Assert.Equal ("YOUR TOP SCORE: KEPT SECRET FOR 3 DAYS", game.topScoreText.text);
		Play ("click");
		Assert.True (game.BarryFPScontroller.GetComponent<RigidbodyFirstPersonController> ().enabled);
		Assert.Equal ("DAY 1", game.daycounter.text);
		Assert.Equal ("TIME FOR SOME CHERRY PIE. I THINK I LEFT THE PIE IN THE FRIDGE.", objective);
		Assert.False (game.gameplayCanvas.activeSelf);
		Play ("wait 2.1");
		Assert.True (game.gameplayCanvas.activeSelf);
	}

	[Fact]
	public void EvidenceIsPickedUpCarriedInBothHandsAndDropped () {
		StartGame ();
		GameObject knife = GameObject.Find ("Knife");
		Animator hands = GameObject.Find ("Barry").GetComponent<Animator> ();
		Play ("goto Knife");
		Assert.Equal ("Left mouse button to pick up KNIFE", prompt);
		Play ("click", "goto Closet");
		Assert.Equal ("Carrying KNIFE (left mouse button to drop)", prompt);
		Assert.True (Hidden (knife));
		Assert.Equal (1, hands.GetIKPositionWeight (AvatarIKGoal.LeftHand));
		// The right hand's goal is the carried piece itself.
		Assert.Equal (knife.transform.position, hands.GetIKPosition (AvatarIKGoal.RightHand));
		Play ("click", "goto Bone saw");
		Assert.Null (carried);
		Assert.True (Hidden (knife));
		Assert.Equal (0, hands.GetIKPositionWeight (AvatarIKGoal.LeftHand));
	}

	[Fact]
	public void NothingIsPickedUpOutOfReachOffThePickupLayerOrWithoutABody () {
		StartGame ();
		Play ("click");
		Assert.Null (carried);
		// The closet's layer is outside the pickup mask, so no prompt appears.
		Play ("goto Closet", "click");
		Assert.Equal ("", prompt);
		Assert.Null (carried);
		GameObject stone = new GameObject ("Stone");
		stone.layer = 8;
		stone.AddComponent<BoxCollider> ();
		stone.transform.position = new Vector3 (0, 1, 12);
		// On the pickup layer without a Rigidbody: the prompt shows, but nothing is carried.
		Play ("goto Stone", "click");
		Assert.Equal ("Left mouse button to pick up STONE", prompt);
		Assert.Null (carried);
		Assert.Null (GameObject.Find ("Barry").GetComponent<IKHands> ().pickedObject);
		// The ray now enters the stone 3 units away instead of 0.5, past reach, so one frame
		// clears the prompt.
		stone.transform.position = stone.transform.position + new Vector3 (0, 0, 2.5f);
		Play ("wait 0.02");
		Assert.Equal ("", prompt);
	}

	[Fact]
	public void ThePieOnlySoundsAndEvidenceRingsTheDoorbellOnDayOne () {
		StartGame ();
		Play ("goto Cherry pie", "click");
		Assert.True (game.pickUpAudio.isPlaying);
		Assert.StartsWith ("TIME FOR SOME CHERRY PIE", objective);
		Play ("click", "goto Knife", "click");
		Assert.True (game.distortAudio.isPlaying);
		Assert.Equal ("COPS ARE COMING. I NEED TO HIDE THE EVIDENCE.", objective);
	}

	[Fact]
	public void FromDayTwoTwoEvidencePickupsAreFreeAndTheThirdRings () {
		StartGame ();
		SurviveDay ();
		Game.Goto (Unhidden (null) [0]);
		// Pick, drop, pick, drop: two free pickups on day two. The fifth click is the third
		// pickup.
		Play ("click", "click", "click", "click");
		Assert.Equal ("COPS MIGHT COME BACK. I NEED TO HIDE ALL EVIDENCE.", objective);
		Play ("click");
		Assert.Equal ("COPS ARE COMING. I NEED TO HIDE THE EVIDENCE.", objective);
	}

	[Fact]
	public void FromDayTwoThirtySecondsInThePiePhaseRingTheDoorbell () {
		StartGame ();
		SurviveDay ();
		Play ("wait 10");
		Assert.Equal ("COPS MIGHT COME BACK. I NEED TO HIDE ALL EVIDENCE.", objective);
		Play ("wait 7");
		Assert.Equal ("COPS ARE COMING. I NEED TO HIDE THE EVIDENCE.", objective);
	}

	[Fact]
	public void TheCountdownRunsNinetySecondsWithItsCuesWhileTheInvestigatorAnnouncesHimself () {
		StartGame ();
		Play ("goto Knife", "click", "wait 1");
		Assert.True (game.policeAtDoorAudio.isPlaying);
		Play ("wait 5.1");
		Assert.Equal ("I NEED TO HIDE 4 PIECES OF EVIDENCE (90 SECONDS REMAINING)", objective);
		AudioSource cop = fbi.GetComponent<AudioSource> ();
		Assert.Equal (fbi.thisIsThePolice, cop.clip);
		Assert.True (cop.isPlaying);
		// From 90 the count drops by the 31.4 s waited and reads 59. Each later check is
		// subtracted the same way.
		Play ("wait 31.4");
		Assert.Equal ("I NEED TO HIDE 4 PIECES OF EVIDENCE (59 SECONDS REMAINING)", objective);
		Assert.True (game.doorBellAudioOnce.isPlaying);
		Play ("wait 42");
		Assert.Equal ("I NEED TO HIDE 4 PIECES OF EVIDENCE (17 SECONDS REMAINING)", objective);
		Assert.True (game.successAudio.isPlaying);
		Play ("wait 2");
		Assert.True (game.whatsTakingSoLong.isPlaying);
		Play ("wait 15");
		Assert.Equal ("I NEED TO HIDE 4 PIECES OF EVIDENCE (1 SECONDS REMAINING)", objective);
		Play ("wait 1");
		Assert.Equal ("COPS ARE LOOKING FOR EVIDENCE. THEY'VE FOUND NOTHING YET.", objective);
	}

	[Fact]
	public void WalkingIntoTheFrontDoorCutsTheCountdownToThreeSeconds () {
		StartGame ();
		// Only the countdown phase reacts to walking into the door.
		Play ("goto Knife", "click", "wait 6.1", "goto FrontDoor");
		Assert.Equal (3, game.timeToHide);
		Assert.True (GameObject.Find ("FrontDoor").GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void TheFrontDoorIgnoresOtherStatesAndACarriedPiece () {
		StartGame ();
		Play ("goto FrontDoor", "goto Knife", "click", "wait 6.1");
		new GameObject ("Doorstep").transform.position = new Vector3 (0, 1.5f, 4.2f);
		// Barry stands at z 3.2, 2.8 from the door's centre, beyond the 2.5 two boxes need to
		// touch. The carried knife at z 4.2 does overlap the trigger and must be ignored.
		Play ("goto Doorstep");
		Assert.Equal (90, game.timeToHide);
		Assert.False (GameObject.Find ("FrontDoor").GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void TheInvestigatorWalksTheRouteAndOnePieceInSightOnlyWarns () {
		StartGame ();
		// The knife stays in the room in sight, which only warns.
		HideEvidence ("Knife");
		Play ("goto FrontDoor", "wait 4.5");
		Transform exitDoor = game.exitDoor.transform;
		Assert.Equal (45, exitDoor.localEulerAngles.y);
		Assert.Contains (fbi.GetComponent<AudioSource> ().clip, fbi.duringInvestigation);
		Play ("wait 10");
		Assert.Equal ("COPS NOTICED KNIFE. THEY'VE BECOME SUSPICIOUS.", objective);
		Play ("wait 35");
		Assert.Equal (-90, exitDoor.localEulerAngles.y);
		Assert.Equal ("COPS DIDN'T COLLECT ANY EVIDENCE. EXCELLENT.", objective);
		Assert.Equal (fbi.exitRoomTarget.position, fbi.transform.position);
	}

	[Fact]
	public void TheNightBringsNewBodyPartsAndTheNextDay () {
		StartGame ();
		HideEvidence ();
		Play ("goto FrontDoor", "wait 48");
		Assert.True (game.nightCanvas.activeSelf);
		Assert.True (Unhidden (null).Length >= 2);
		Play ("wait 5");
		Assert.False (game.nightCanvas.activeSelf);
		Assert.Equal ("DAY 2", game.daycounter.text);
		Assert.Equal ("COPS MIGHT COME BACK. I NEED TO HIDE ALL EVIDENCE.", objective);
		Assert.Equal (2, PlayerPrefs.GetInt ("barry_top_score"));
	}

	[Fact]
	public void FromDayTwoTheCountdownCountsEveryPieceInTheHouse () {
		StartGame ();
		SurviveDay ();
		HideEvidence ();
		// Counts every active evidence piece: hidden ones and newly spawned parts alike.
		int pieces = GameObject.FindGameObjectsWithTag ("Evidence").Length;
		Assert.Equal ("I NEED TO HIDE " + pieces + " PIECES OF EVIDENCE (90 SECONDS REMAINING)", objective);
	}

	[Fact]
	public void OnDayThreeTheInvestigatorDetoursToAPointOfInterestAndLooseThingsGetBreakable () {
		StartGame ();
		SurviveDay ();
		SurviveDay ();
		Assert.Equal ("DAY 3", game.daycounter.text);
		HideEvidence ();
		Play ("goto FrontDoor", "wait 30.5");
		Assert.Contains (fbi.pointOfInterestTarget, point => Vector3.Distance (point.position, fbi.target.position) < 0.001f);
		Assert.All (Object.FindObjectsOfType<SomethingGetsLoose> (), loose => Assert.Equal (15000, loose.joint.breakForce));
		Play ("wait 27");
		Assert.All (Object.FindObjectsOfType<SomethingGetsLoose> (), loose => Assert.Equal (120, loose.joint.breakForce));
	}

	[Fact]
	public void EvidenceInSightEndsTheGameAndRStartsAgain () {
		StartGame ();
		// Picks up and drops the knife in place, so it remains in sight when the investigator
		// comes.
		Play ("goto Knife", "click", "click", "wait 6.1", "goto FrontDoor", "wait 15");
		Assert.Matches (@"^GAME OVER\. COPS FOUND (KNIFE|BLOODY SHIRT|BONE SAW|TRASH BAG) AND TOTAL OF [2-4] TRACE EVIDENCE\. YOUR SECRET IS REVEALED\. \(R=RESTART\)$", objective);
		Assert.False (game.BarryFPScontroller.GetComponent<RigidbodyFirstPersonController> ().enabled);
		Assert.Contains ("barry_top_score=1", File.ReadAllLines ("playerprefs.txt"));
		// R reloads the scene; 0.1 s rebuilds it with the saved score.
		Play ("key R", "wait 0.1");
		Assert.Equal ("YOUR TOP SCORE: KEPT SECRET FOR 1 DAYS", game.topScoreText.text);
	}

	[Fact]
	public void SurvivingTheFourthInvestigationWinsThroughTheSelfieCamera () {
		StartGame ();
		for (int day = 1; day <= 4; day++)
			SurviveDay ();
		Assert.True (game.winGameTextUI.activeSelf);
		Assert.True (game.selfieCamera.activeSelf);
		Assert.False (game.cam.activeSelf);
		Assert.False (game.gameplayCanvas.activeSelf);
	}

	[Fact]
	public void TheInvestigatorsWalkAnimationFollowsHisMovement () {
		StartGame ();
		Animator animator = fbi.GetComponent<Animator> ();
		HideEvidence ();
		Assert.False (animator.GetBool ("Walk"));
		Play ("goto FrontDoor", "wait 5");
		Assert.True (animator.GetBool ("Walk"));
		Play ("wait 45");
		Assert.False (animator.GetBool ("Walk"));
	}

	[Fact]
	public void EscapeQuitsAndSavesTheRecordReached () {
		// Deleted first, so the file can only hold what Escape saved.
		File.Delete ("playerprefs.txt");
		StartGame ();
		SurviveDay ();
		Play ("key Escape");
		Assert.True (Engine.quit);
		Assert.Contains ("barry_top_score=2", File.ReadAllLines ("playerprefs.txt"));
	}
}
