/*
 * Replacement for the traffic asset's TSTrafficAI and TSSimpleCar_Wheel. The AI reads its
 * object's speed through UpdateCarSpeed every physics step and hands steering, brake and throttle
 * to OnUpdateAI, holding cruiseSpeed and steering toward its waypoint when it has one. The wheel
 * measures its suspension's compression with a ray down and pushes the car's rigidbody by
 * AntiRollBarForce.
 */
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
	public delegate void UpdateAI(float steering, float brake, float throttle, bool isUpSideDown);
	public delegate void CarSpeed(out float speed);

	public UpdateAI OnUpdateAI;
	public CarSpeed UpdateCarSpeed;
	public float cruiseSpeed = 1.5f;
	public Transform waypoint;

	private void FixedUpdate()
	{
		if(OnUpdateAI == null || UpdateCarSpeed == null)
			return;
		UpdateCarSpeed(out float speed);
		float steering = 0;
		if(waypoint != null) {
			Vector3 p = transform.InverseTransformPoint(waypoint.position);
			steering = Mathf.Clamp(Mathf.Atan2(p.x, p.z) * Mathf.Rad2Deg / 45, -1, 1);
		}
		OnUpdateAI(steering, Mathf.Clamp01(speed - cruiseSpeed), Mathf.Clamp01(cruiseSpeed - speed), transform.up.y < 0);
	}
}

public class TSSimpleCar_Wheel : MonoBehaviour
{
	public float suspensionLength = 0.5f;
	public float compression;
	public float AntiRollBarForce;

	private void FixedUpdate()
	{
		compression = Physics.Raycast(transform.position, -transform.up, out RaycastHit hit, suspensionLength)
			? 1 - hit.distance / suspensionLength : 0;
		transform.root.GetComponent<Rigidbody>()?.AddForce(transform.up * AntiRollBarForce);
	}
}
