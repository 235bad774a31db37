/*
 * Steers an AI car along road points through CarController.Move. Each physics step it moves to the
 * next point once the current one lies less than 5 units ahead along its facing. When the list
 * runs out it asks Roads for a new road. It also stops with the handbrake when a forward ray hits
 * something.
 */
using UnityEngine;

public class TrafficCar : MonoBehaviour
{
	/// <summary>
	/// The forward ray tests only layers 8 and 9.
	/// </summary>
	const int raycastLayers = (1 << 8) | (1 << 9);

	public Transform destination;

	private Transform t;
	private CarController car;
	private Vector3[] roadPoints;
	private Vector3 point;
	private RaycastHit hit;
	private Road currentRoad;
	private int currentPoint, diff;
	private float gas, brake, handbrake;
	private int raycastLength;
	private Rigidbody rb;



	private void Start()
	{
		t = transform;
		car = GetComponent<CarController>();
		rb = GetComponent<Rigidbody>();
		SetRoadPoints();
	}

	private void FixedUpdate()
	{
		gas = 1f;
		handbrake = 0;
		brake = 0;

		diff = roadPoints.Length - currentPoint;

		// Движемся по дороге (roadPoints - точки дороги, currentPoint - текущая точка)
		if(Tools.IsBack(t, roadPoints[currentPoint], 5)) {
			// diff of 1 or less means currentPoint is the last point of the list, so a new road is
			// chosen instead of stepping past the end.
			if(diff <= 1)
				SetRoadPoints();
			else
				currentPoint++;
		}
		// The ray starts one unit up and reaches 15 units; a hit cuts gas and sets the handbrake
		// for this step only, because both are reset at the top.
		if(Physics.Raycast(t.position + Vector3.up, t.forward, out hit, 15, raycastLayers)) {
			gas = 0;
			handbrake = 1;
		}
		// The signed angle in degrees is scaled by 0.02, so 50 degrees or more gives full lock; a
		// point 25 degrees right gives 0.5.
		car.Move(Mathf.Clamp(GetAngle() * 0.02f, -1, 1), gas, brake, handbrake);
	}

	/** Установить точки дорог, с которых мы не свернем
	 * Назначить "текущею дорогу" для переключения на другую (при выборе)
	 */
	private void SetRoadPoints()
	{
		currentRoad = Roads.GetClosest(t, currentRoad, destination);
		roadPoints = currentRoad.GetPoints(t);
		currentPoint = 0;
	}

	/** Вычисление угла манинка до текущей точки дороги,
	 * по аналогии машины для игрока/земли
	 */
	private float GetAngle()
	{
		point = t.InverseTransformPoint(roadPoints[currentPoint]);
		return Mathf.Atan2(point.x, point.z) * Mathf.Rad2Deg;
	}
}
