/*
 * Keeps the joint hard to break from Start until MakeMeBreakable lowers its force and torque
 * limits.
 */
using UnityEngine;

public class SomethingGetsLoose : MonoBehaviour {

	public Joint joint;

	void Start(){

		joint = GetComponent<Joint> ();
		joint.breakForce = 15000;
		joint.breakTorque = 15000;

	}

	public void MakeMeBreakable () {

		joint.breakForce = 120;
		joint.breakTorque = 100;

	}


}
