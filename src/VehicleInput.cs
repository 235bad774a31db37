/*
 * Feeds player input to a CarController each physics step, from on-screen buttons when mobile is
 * set, or from keyboard axes otherwise. Mobile steering is right minus left, giving -1..1.
 */
using UnityEngine;

public class VehicleInput : MonoBehaviour
{
	public bool mobile;
	private CarController car;
	private float steer, gas, brake;


	private void Start()
	{
		car = GetComponent<CarController>();
	}

	private void FixedUpdate()
	{
		steer = mobile ? UI.carControls.right.input - UI.carControls.left.input
			: Input.GetAxis("Horizontal");
		gas = mobile ? UI.carControls.gas.input
			: Input.GetAxis("Vertical");
		brake = mobile ? UI.carControls.brake.input
			: -1f * Mathf.Clamp(gas, -1f, 0f); // Назад -1 0
		car.Move(steer, gas, brake, 0);
	}
}
