/*
 * Replacement for Locomotion of Unity's Mecanim sample: hands a walker's speed and direction to
 * its Animator's "Speed" and "Direction" parameters.
 */
using UnityEngine;

public class Locomotion
{
	private Animator animator;

	public Locomotion(Animator animator) { this.animator = animator; }

	public void Do(float speed, float direction)
	{
		animator.SetFloat("Speed", speed, 0.25f, Time.deltaTime);
		animator.SetFloat("Direction", direction, 0.25f, Time.deltaTime);
	}
}
