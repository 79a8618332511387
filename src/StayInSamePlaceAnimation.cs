/*
 * Defining OnAnimatorMove takes over root motion, so the Animator no longer moves this object.
 */
using UnityEngine;

public class StayInSamePlaceAnimation : MonoBehaviour
{
	private Animator animator;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	private void OnAnimatorMove()
	{
		if (animator)
		{
		}
	}
}
