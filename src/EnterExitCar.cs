/*
 * Marks a car that the player can enter: it registers itself with EnterExitManager and holds what
 * entering and leaving need. A car blocked by Human.StopCar(true, true) is disabled.
 */
using UnityEngine;

public class EnterExitCar : MonoBehaviour
{
	[HideInInspector] public Transform t;
	[HideInInspector] public Rigidbody rb;
	[HideInInspector] public VehicleInput vehicleInput;
	[HideInInspector] public bool disabled;

	private void Awake()
	{
		t = transform;
		rb = GetComponent<Rigidbody>();
		vehicleInput = GetComponent<VehicleInput>();
		EnterExitManager.cars.Add(this);
	}

	private void OnDestroy()
	{
		EnterExitManager.cars.Remove(this);
	}
}
