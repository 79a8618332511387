// The start: does the engine's part. It builds scene "game" as the engine would load it, runs frames
// and plays typed commands from stdin: wait S, click, key R, key Escape, goto NAME.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Plays the engine's host: builds the scene through Build and turns each typed line into frames
/// and input.
/// </summary>
public static class Game {

	public static void Main () {
		Load ();
		string line;
		// Stops once Application.Quit has set Engine.quit, or when stdin ends.
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Play (line);
	}

	/// <summary>Registers scene "game", loads it and runs its first frames.</summary>
	public static void Load () {
		// Must come before LoadScene, because LoadScene only marks the scene as pending and the
		// builder is looked up by name at the end of the next Step.
		SceneManager.Register ("game", Build);
		SceneManager.LoadScene ("game");
		// 0.1 s is 5 frames: the first ends by building the scene, and the next ones send Awake
		// and Start, then the updates.
		Engine.Run (0.1f);
	}

	public static void Play (string line) {
		// Splits at the first space only, so "goto Bone saw" keeps "Bone saw" as one name.
		string[] words = line.Trim ().Split (new[] { ' ' }, 2);
		GameObject target;
		KeyCode key;
		if (words [0] == "wait" && words.Length > 1) {
			// Uses the invariant culture so "2.1" parses the same everywhere. Text that is not a
			// number makes float.Parse throw.
			Engine.Run (float.Parse (words [1], CultureInfo.InvariantCulture));
		} else if (words [0] == "click") {
			// Input keeps a press only until the end of the next Step, so this one frame is when
			// Update sees the click.
			Input.PressMouseButton (0);
			Engine.Step ();
		} else if (words [0] == "key" && words.Length > 1 && Enum.TryParse (words [1], out key)) {
			Input.PressKey (key);
			Engine.Step ();
		} else if (words [0] == "goto" && words.Length > 1 && (target = GameObject.Find (words [1])) != null) {
			Goto (target);
		} else {
			Console.WriteLine ("? " + line + " (commands: wait S, click, key R, key Escape, goto NAME of an active object)");
		}
	}

	/// <summary>
	/// While Barry's controller is enabled, puts him so that his camera stands 1 unit on the -z side
	/// of the object, looking at it (+z); then one frame.
	/// </summary>
	public static void Goto (GameObject target) {
		GameObject barry = GameObject.FindGameObjectWithTag ("Barry");
		if (barry.GetComponent<RigidbodyFirstPersonController> ().enabled) {
			Transform cam = Camera.main.transform;
			// Example: Knife at (9.4, 0.5, 11.5) with the camera at local (0, 1.7, 0) puts Barry
			// at (9.4, -1.2, 10.5) and the camera at (9.4, 0.5, 10.5), so a ray along +z enters
			// the 0.3 box after 0.85.
			barry.transform.position = target.transform.position - new Vector3 (0, 0, 1) - cam.localPosition;
			// Zero angles make the camera's forward exactly +z.
			cam.localEulerAngles = Vector3.zero;
		}
		// Runs even when the controller is off, so a goto always takes one frame.
		Engine.Step ();
	}

	static GameObject Make (string name, GameObject parent, float x, float y, float z) {
		GameObject o = new GameObject (name);
		if (parent != null)
			o.transform.SetParent (parent.transform);
		// Set after SetParent, so x, y and z count from the parent.
		o.transform.localPosition = new Vector3 (x, y, z);
		return o;
	}

	static GameObject Box (string name, GameObject parent, float x, float y, float z, float size, int layer) {
		GameObject o = Make (name, parent, x, y, z);
		o.layer = layer;
		// A cube with edges of size, centred on the object. Layer decides which raycast masks see
		// it.
		o.AddComponent<BoxCollider> ().size = new Vector3 (size, size, size);
		return o;
	}

	static GameObject Evidence (string name, GameObject parent, float x, float z) {
		GameObject o = Box (name, parent, x, 0.5f, z, 0.3f, 8);
		o.tag = "Evidence";
		// Tag and Rigidbody together make a carryable piece. The tests show that a pickup-layer
		// box without a body is never carried.
		o.AddComponent<Rigidbody> ();
		return o;
	}

	static AudioSource Sound (GameObject o, string clip, float length) {
		AudioSource source = o.AddComponent<AudioSource> ();
		// The clip length in seconds is how long isPlaying stays true after Play.
		source.clip = new AudioClip (clip, length);
		return source;
	}

	static Text Label (string name, GameObject canvas) {
		return Make (name, canvas, 0, 0, 0).AddComponent<Text> ();
	}

	/// <summary>
	/// Scene "game". Layers: 0 default, 8 pickups, 9 Barry. The room is at (10, 0, 10); Barry starts
	/// by the fridge with nothing in reach; the investigator waits outside the exit door.
	/// </summary>
	static void Build () {
		GameObject manager = Make ("GameStateManager", null, 0, 0, 0);
		manager.tag = "GameStateManager";
		GameStateManager game = manager.AddComponent<GameStateManager> ();
		manager.AddComponent<QuitManager> ();
		game.policeAtDoorAudio = Sound (Make ("PoliceAtDoorAudio", manager, 0, 0, 0), "laugh", 3);
		game.doorBellAudioOnce = Sound (Make ("DoorBellAudio", manager, 0, 0, 0), "doorbell", 2);
		game.whatsTakingSoLong = Sound (Make ("WhatsTakingSoLongAudio", manager, 0, 0, 0), "what's taking so long", 2);
		game.successAudio = Sound (Make ("SuccessAudio", manager, 0, 0, 0), "success", 2);
		game.pickUpAudio = Sound (Make ("PickUpAudio", manager, 0, 0, 0), "pick up", 1);
		game.cherryPieAudio = Sound (Make ("CherryPieAudio", manager, 0, 0, 0), "cherry pie", 20);
		game.hideItemsAudio = Sound (Make ("HideItemsAudio", manager, 0, 0, 0), "hide items", 90);
		game.distortAudio = Sound (Make ("DistortAudio", manager, 0, 0, 0), "distort", 1);

		game.mainMenuCanvas = Make ("MainMenuCanvas", null, 0, 0, 0);
		game.topScoreText = Label ("TopScoreText", game.mainMenuCanvas);
		game.gameplayCanvas = Make ("GameplayCanvas", null, 0, 0, 0);
		game.daycounter = Label ("DayCounter", game.gameplayCanvas);
		game.objectiveText = Label ("ObjectiveText", game.gameplayCanvas);
		// Gets no field; it is found by the tag "RaycastHitTextUI".
		Label ("RaycastText", game.gameplayCanvas).gameObject.tag = "RaycastHitTextUI";
		game.nightCanvas = Make ("NightCanvas", null, 0, 0, 0);
		game.nightCanvas.SetActive (false);
		game.winGameTextUI = Make ("WinGameText", null, 0, 0, 0);
		game.winGameTextUI.SetActive (false);
		game.objectiveCompleted = Make ("ObjectiveCompleted", null, 0, 0, 0);
		game.objectiveCompletedText = Label ("ObjectiveCompletedText", game.objectiveCompleted);

		// Layer 9 is in neither the pickup mask nor the investigator's, so rays pass through
		// Barry.
		GameObject barry = Box ("Barry", null, 2, 0, 2, 1, 9);
		barry.tag = "Barry";
		barry.AddComponent<Rigidbody> ();
		// Off until the menu click, so Goto leaves Barry where he stands until then.
		barry.AddComponent<RigidbodyFirstPersonController> ().enabled = false;
		barry.AddComponent<Animator> ();
		game.BarryFPScontroller = barry;
		GameObject cam = Make ("MainCamera", barry, 0, 1.7f, 0);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		PickupObjects pickup = cam.AddComponent<PickupObjects> ();
		// 1 << 8 = 256 selects layer 8 only.
		pickup.pickupLayer = 1 << 8;
		pickup.ikHands = barry.AddComponent<IKHands> ();
		pickup.gameStateManager = game;
		// One unit ahead of the camera. Goto puts the camera one unit short of its target, so a
		// carried piece lands at the target's centre, which the tests use for the closet.
		GameObject carryPoint = Make ("CarryPoint", cam, 0, 0, 1);
		carryPoint.AddComponent<SpringJoint> ();
		pickup.carryPoint = carryPoint.transform;
		game.selfieCamera = Make ("SelfieCamera", null, 2, 1.7f, 4);
		game.selfieCamera.AddComponent<Camera> ();
		game.selfieCamera.SetActive (false);

		// The trigger spans z 4 to 8 and y -0.5 to 3.5. "goto FrontDoor" puts Barry's unit box at
		// (0, -0.2, 5), overlapping it, so OnTriggerEnter follows.
		GameObject frontDoor = Box ("FrontDoor", null, 0, 1.5f, 6, 4, 0);
		frontDoor.GetComponent<BoxCollider> ().isTrigger = true;
		frontDoor.AddComponent<OpenDoorToCops> ();
		Sound (frontDoor, "front door", 1);
		GameObject exitDoor = Make ("ExitDoor", null, 10, 1, 5);
		game.exitDoor = exitDoor.AddComponent<ExitDoor> ();
		Sound (exitDoor, "door creaks", 1);
		// Layer 0 is outside the pickup mask, so the closet is a place, not a pickup.
		Box ("Closet", null, 6.5f, 1.7f, 12, 1, 0);
		GameObject fridge = Box ("Fridge", null, 4, 1, 4, 1, 0);
		// Child of the fridge at world (4, 1.2, 4). It is on the pickup layer but untagged, so it
		// is no evidence.
		Box ("Cherry pie", fridge, 0, 0.2f, 0, 0.3f, 8).AddComponent<Rigidbody> ();
		foreach (string loose in new[] { "Shelf", "Ceiling lamp" }) {
			// Both sit at (4, 2, 8) with no collider, so rays and triggers never meet them.
			GameObject o = Make (loose, null, 4, 2, 8);
			o.AddComponent<Joint> ();
			o.AddComponent<SomethingGetsLoose> ();
		}

		GameObject room = Make ("Room", null, 10, 0, 10);
		// At world (10, 0, 12), with the bookcase at (11.5, 0, 14), the bed at (8.5, 0, 10.5) and
		// Outside at (10, 0, 1).
		GameObject investigationTarget = Make ("InvestigationTarget", room, 0, 0, 2);
		Transform[] pointsOfInterest = { Make ("Bookcase", room, 1.5f, 0, 4).transform, Make ("Bed", room, -1.5f, 0, 0.5f).transform };
		GameObject outside = Make ("Outside", null, 10, 0, 1);
		// The four pieces step 0.4 apart in x and z, so their 0.3 boxes don't touch.
		Evidence ("Knife", room, -0.6f, 1.5f);
		Evidence ("Bloody shirt", room, -0.2f, 1.9f);
		Evidence ("Bone saw", room, 0.2f, 2.3f);
		Evidence ("Trash bag", room, 0.6f, 2.7f);
		string[][] parts = {
			new[] { "Left arm", "Right arm" }, new[] { "Left leg", "Right leg", "Foot" }, new[] { "Head", "Torso" },
			new[] { "Hand", "Finger" }, new[] { "Ear", "Nose", "Jaw" }, new[] { "Ribs", "Spine" } };
		float[] spawnerX = { -1.8f, -1.4f, -1f, 1f, 1.4f, 1.8f };
		BodyPartSpawner[] spawners = new BodyPartSpawner[6];
		for (int i = 0; i < 6; i++) {
			spawners [i] = Make ("BodyPartSpawner" + (i + 1), room, spawnerX [i], 0.5f, 3.5f).AddComponent<BodyPartSpawner> ();
			// Built unparented at (0, 0.5, 0) and then deactivated, so tag searches and Find skip
			// them until they are copied.
			spawners [i].bodyPartPrefab = parts [i].Select (name => Evidence (name, null, 0, 0)).ToArray ();
			foreach (GameObject prefab in spawners [i].bodyPartPrefab)
				prefab.SetActive (false);
		}
		game.bodyPartSpawner = spawners [0];
		game.bodyPartSpawner2 = spawners [1];
		game.bodyPartSpawner3 = spawners [2];
		game.bodyPartSpawner4 = spawners [3];
		game.bodyPartSpawner5 = spawners [4];
		game.bodyPartSpawner6 = spawners [5];

		GameObject cop = Make ("FbiInvestigator", null, 10, 0, 3);
		cop.AddComponent<NavMeshAgent> ();
		Animator copAnimator = cop.AddComponent<Animator> ();
		cop.AddComponent<AudioSource> ();
		FbiInvestigator fbi = cop.AddComponent<FbiInvestigator> ();
		fbi.eyes = Make ("Eyes", cop, 0, 1.7f, 0).transform;
		// Layers 0 and 8, so the closet and fridge can block the view and evidence can be seen,
		// but Barry on layer 9 can't.
		fbi.layerMask = 1 << 0 | 1 << 8;
		fbi.duringInvestigation = new[] { new AudioClip ("anybody home", 3), new AudioClip ("nice place you have", 3), new AudioClip ("what's that smell", 3) };
		fbi.youAreArrested = new AudioClip ("you are arrested", 3);
		fbi.thisIsThePolice = new AudioClip ("this is the police", 3);
		fbi.everythingOkayClip = new AudioClip ("everything okay", 3);
		fbi.target = investigationTarget.transform;
		fbi.exitRoomTarget = outside.transform;
		fbi.pointOfInterestTarget = pointsOfInterest;
		// Gets the cop's own Animator, which was added above.
		cop.AddComponent<BarneyAnimation> ().animator = copAnimator;
		cop.AddComponent<Barney> ();
		cop.AddComponent<StayInSamePlaceAnimation> ();
		game.fbiInvestigator = fbi;
	}
}
