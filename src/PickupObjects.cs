/*
 * Lets the player carry rigidbodies on a spring joint. FixedUpdate raycasts forward for a pickup
 * while the hands are free, and LateUpdate shows the prompt and toggles pick-up or drop on a left
 * click. A pickup notifies both the IK hands and the game state manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickupObjects : MonoBehaviour {

	public Text raycastTextUI;

	public Transform carryPoint;
	private SpringJoint carryJoint;

	private Camera cam;
	public LayerMask pickupLayer;

	public GameObject raycastObject;
	public IKHands ikHands;
	public GameStateManager gameStateManager;

	/// <summary>
	/// Holds the last raycast result, which TryPickup reuses; it is cleared on each physics step
	/// while nothing is carried.
	/// </summary>
	private RaycastHit hit;

	void Start() {

		carryJoint = carryPoint.GetComponent<SpringJoint>();
		cam = Camera.main;

		raycastTextUI = GameObject.FindGameObjectWithTag ("RaycastHitTextUI").GetComponent<Text> ();

	}

	void FixedUpdate (){

		// Raycasting stops while carrying, so hit and raycastObject keep naming the carried item
		// for the prompt.
		if (IsCarrying ()) {
			return;
		}

		hit = new RaycastHit();

		raycastObject = null;

		if (Physics.Raycast (this.transform.position, this.transform.forward, out hit, 2.5f, pickupLayer)) {

			Debug.DrawRay (cam.transform.position, this.transform.forward, Color.green);
			raycastObject = hit.transform.gameObject;

		}

	}

	public void TryPickup () {

		// A freshly built RaycastHit has no transform, so after a miss there is nothing to pick
		// up.
		if (hit.transform != null) {

			Debug.Log ("hit transform: " + hit.transform.gameObject.name);

			Rigidbody body = hit.transform.GetComponent<Rigidbody>();
			if (body != null) {
				carryJoint.connectedBody = body;
				ikHands.PickedUpObject (body.transform);
				gameStateManager.PickedUpObject(body.transform);
			}

		} else {

			Debug.Log ("hit noting :/");

		}

	}

	public void Drop () {

		carryJoint.connectedBody = null;

		raycastObject = null;

		ikHands.DroppedObject ();

	}

	bool IsCarrying (){

		if (carryJoint.connectedBody == null) {
			return false;
		}

		return true;

	}

	void LateUpdate (){

		if (raycastObject != null) {

			if (IsCarrying ()) {

				raycastTextUI.text = "Carrying " + raycastObject.name.ToUpper () + " (left mouse button to drop)";	

			} else {

				raycastTextUI.text = "Left mouse button to pick up " + raycastObject.name.ToUpper ();	

			}

		} else {

			raycastTextUI.text = string.Empty;

		}

		// custom input! :)

		bool leftMouseDown = Input.GetMouseButtonDown (0);

		if (IsCarrying ()) {

			if (leftMouseDown) {
				Drop ();
			}	

		} else if (!IsCarrying () && leftMouseDown) {

			TryPickup ();

		}

	}

}
