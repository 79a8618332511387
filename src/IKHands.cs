/*
 * Pins both hands of the animated character to the carried object: PickedUpObject and
 * DroppedObject set or clear the target, and OnAnimatorIK reads it on each IK pass, which requires
 * IK Pass to be enabled on an animator layer.
 */
using UnityEngine;

public class IKHands : MonoBehaviour {

	// Reference to hands gameobject
	public Transform  leftHandObj= null;
	public Transform  rightHandObj = null;
	public Transform  attachLeft = null;
	public Transform  attachRight = null;

	// Amount of influence the target position and rotation has on the IK
	public float            leftHandPositionWeight;
	public float            leftHandRotationWeight;
	public float            rightHandPositionWeight;
	public float            rightHandRotationWeight;

	public Transform pickedObject;

	Animator animator;

	public void PickedUpObject (Transform t) {

		pickedObject = t;

	}

	public void DroppedObject (){

		pickedObject = null;

	}

	void Start(){

		animator = gameObject.GetComponent<Animator>();

	}
	 
	// Targets both hands' IK to the position and rotation of the picked object
	void OnAnimatorIK(int layerIndex){

		if (pickedObject != null) {

			// Full position weight pulls both hands onto the object's pivot, while a rotation
			// weight of 0.1 blends in only a tenth of its rotation.
			animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
			animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0.1f);

			animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
			animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0.1f);

			animator.SetIKPosition(AvatarIKGoal.RightHand, pickedObject.position);
			animator.SetIKRotation(AvatarIKGoal.RightHand, pickedObject.rotation);

			animator.SetIKPosition(AvatarIKGoal.LeftHand, pickedObject.position);
			animator.SetIKRotation(AvatarIKGoal.LeftHand, pickedObject.rotation);

		} else {

			// Zeroing every weight returns the hands to the plain animation and also clears the
			// look-at weight.
			animator.SetIKPositionWeight (AvatarIKGoal.LeftHand, 0);
			animator.SetIKRotationWeight (AvatarIKGoal.LeftHand, 0);

			animator.SetIKPositionWeight (AvatarIKGoal.RightHand, 0);
			animator.SetIKRotationWeight (AvatarIKGoal.RightHand, 0);

			animator.SetLookAtWeight (0);

		}
 
	}
 
}
