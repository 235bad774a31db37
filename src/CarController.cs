/*
 * Drives a car's rigidbody. Gas pushes it forward and negative gas reverses; brake slows forward
 * motion and handbrake any motion; steering turns the car in proportion to its speed, up to full
 * turning at 5 units a second.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
	public float maxSpeed = 20;
	public float acceleration = 8;
	public float brakeForce = 20;
	public float turnSpeed = 60; // градусов в секунду

	private Rigidbody rb;

	private void Awake()
	{
		rb = GetComponent<Rigidbody>();
	}

	public void Move(float steer, float gas, float brake, float handbrake)
	{
		float speed = Vector3.Dot(rb.velocity, transform.forward) + gas * acceleration * Time.deltaTime;
		float slow = (handbrake + (speed > 0 ? brake : 0)) * brakeForce * Time.deltaTime;
		speed = Mathf.Abs(speed) <= slow ? 0 : speed - (speed > 0 ? slow : -slow);
		speed = Mathf.Clamp(speed, -maxSpeed / 2, maxSpeed);
		transform.Rotate(0, steer * turnSpeed * Mathf.Clamp(speed / 5, -1, 1) * Time.deltaTime, 0);
		rb.velocity = transform.forward * speed;
	}
}
