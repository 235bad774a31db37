/*
 * Follows a target with a camera rig. This object is moved and turned toward the target in
 * FixedUpdate, while the main camera, its child, supplies the offset. The state is static, so
 * SetTarget, SetPositionAndRotation and Reset can be called from anywhere. SetPositionAndRotation
 * stops the rig turning until Reset is called. On foot the rig turns by mouse and horizontal axes;
 * in a car it follows the car's heading.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class MyCamera : MonoBehaviour
{
	public static Transform target;

	private static Transform t, camT;
	private static Vector3 origPos;
	private static Quaternion origRot;
	private static float lookAngle;
	private static bool noRotation;
	private float x, y, tiltAngle;

	public float moveSpeed = 1;
	[Range(0, 10)]
	public float turnSpeed = 1.5f;
	public float turnSmoothing = 0.1f;
	public float tiltMax = 75f;
	public float tiltMin = 45f;

	private void Awake()
	{
		t = transform;
		camT = Camera.main.transform;
		origPos = camT.localPosition;
		origRot = camT.localRotation;
	}

	private void Start()
	{
		SetTarget(Player.t);
	}

	private void FixedUpdate()
	{
		// Lerping by deltaTime*moveSpeed covers a fraction of the remaining gap each step, so the
		// rig trails the target and slows as it closes in.
		t.position = Vector3.Lerp(t.position, target.position, Time.deltaTime * moveSpeed);
		if(!noRotation) {
			if(Player.human.car != null)
				HandleCarRotation();
			else {

				// Движение мыши
				HandleHumanRotation();

				// Можно вращать камеру клавишей A или D
				// по-умолчанию - Horizontal
				HandleHumanRotation(true);
			}
		}
	}

	// Горизонтальный и вертикальный поворот камеры
	private void HandleHumanRotation(bool basic = false) {
		x = CrossPlatformInputManager.GetAxis(basic ? "Horizontal" : "Mouse X");
		y = basic ? 0 : CrossPlatformInputManager.GetAxis("Mouse Y");

		// lookAngle is not wrapped and keeps growing with turning; Quaternion.Euler accepts any
		// angle.
		lookAngle += x * turnSpeed;

		// Если персонаж побежал/пошел(vertical != 0) вперед, то наклон камеры принимает стандартое положение
		if(basic && CrossPlatformInputManager.GetAxis("Vertical") != 0)
			tiltAngle = Mathf.Lerp(tiltAngle, 0, Time.deltaTime);

		// Наклон камеры
		else
			tiltAngle = Mathf.Clamp(tiltAngle - y * turnSpeed, -tiltMin, tiltMax);

		// Tilt is clamped to -tiltMin..tiltMax, by default -45..75 degrees; with turnSmoothing 0.1
		// the rig closes only a small share of the gap each step.
		t.rotation = Quaternion.Lerp(t.rotation, Quaternion.Euler(tiltAngle, lookAngle, 0), turnSmoothing * Time.deltaTime);
	}

	private void HandleCarRotation()
	{
		// Only the target's yaw is copied, so the rig does not pitch or roll with the car.
		t.rotation = Quaternion.Lerp(t.rotation, Quaternion.Euler(0, target.rotation.eulerAngles.y, 0), Time.deltaTime * 5);
	}

	public static void SetTarget(Transform t)
	{
		target = t;
		// lookAngle starts at the new target's heading, so switching targets does not swing the
		// camera around.
		lookAngle = t.eulerAngles.y;

		// A child named "CamPos" overrides the offset; otherwise objects tagged "EnterExit" get 12
		// units back, and others get 8 back, both 3 up.
		Transform camPos = t.Find("CamPos");

		// Если есть, то выходим
		if (camPos != null) {
			camT.localPosition = camPos.localPosition;
			return;
		}

		// Устанавливает позицию камеры для человека
		if (!t.CompareTag("EnterExit"))
			camT.localPosition = new Vector3(0, 3, -8);

		// Устанавливает позицию камеры для транспорта
		else
			camT.localPosition = new Vector3(0, 3, -12);
	}

	// Обновить цель камеры
	public static void UpdateTarget()
	{
		SetTarget(target);
	}

	public static void SetPositionAndRotation(Vector3 pos, Quaternion rot)
	{
		t.rotation = Quaternion.identity; // t == camT.parent
		noRotation = true;
		camT.localPosition = pos;
		camT.localRotation = rot;
	}

	// Сбросить вращение и позицию камеры, так же как при запуске игры
	public static void Reset()
	{
		noRotation = false;
		camT.localPosition = origPos;
		camT.localRotation = origRot;
	}
}
