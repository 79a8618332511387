/*
 * Drives the animator's "Walk" flag from movement: FixedUpdate compares the position with the
 * previous physics step, and Update passes the latest result to the animator.
 */
using UnityEngine;

public class BarneyAnimation : MonoBehaviour {
	
	private Vector3 previousPosition;
	public Animator animator;

	private bool isMoving;


	public float movementTreshold = 0.01f;

	void Awake (){
		
		previousPosition = transform.position;

	}

	void Update () {
		
		animator.SetBool ("Walk", isMoving);

	}

	void FixedUpdate (){
		
		Vector3 currentPosition = transform.position;

		if (Vector3.Distance(previousPosition, currentPosition) > movementTreshold) {

			isMoving = true;

		} else {

			isMoving = false;

		}

		previousPosition = currentPosition;

	}

}
