/*
 * Drives a physics-based walking character from camera-relative input and moves it in and out of
 * cars. Each frame, Update turns the input axes into a world direction flattened against the
 * camera. Move then converts it to local space, checks the ground with a raycast, turns the body
 * and feeds the Animator, whose root motion moves the body while grounded. Entering a car hides
 * the object and parents it to the car. LeaveCar restores the camera, minimap and UI, and returns
 * the object to the parent it had at Awake.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]
public class Human : MonoBehaviour
{
	private const float runCycleLegOffset = 0.2f; 							//specific to the character in sample assets, will need to be modified to work with others
	private const float movingTurnSpeed = 360.0f;
	private const float stationaryTurnSpeed = 180.0f;
	private const float gravityMultiplier = 2f;
	private float groundCheckDistance = origGroundCheckDistance; 								// The distance to check if the character is on the ground
	private const float origGroundCheckDistance = 0.3f;

#pragma warning disable 0649
	[HideInInspector] public Transform t;
	[HideInInspector] public GameObject go;
	[HideInInspector] public Animator anim;
	[HideInInspector] public Rigidbody rb;
	[HideInInspector] public EnterExitCar car;
#pragma warning restore 0649
	/// <summary>
	/// Scaling by (1,0,1) drops the camera's vertical component, so looking down does not shorten
	/// forward movement; the later normalize restores unit length.
	/// </summary>
	private Vector3 v = new Vector3(1, 0, 1);
	private float turn, forward;
	private bool isGrounded;
	private Vector3 groundNormal;
	private Transform cam;
	private Transform parent;

	private void Awake()
	{
		t = transform;
		go = t.gameObject;
		// The start-up parent is kept so SetParent(null) can return here after leaving a car;
		// SetPositionAndRotation moves this parent rather than the body itself.
		parent = t.parent;
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();

		// ригидбоди не вращается
		rb.constraints = RigidbodyConstraints.FreezeRotation;
	}

	private void Start()
	{
		cam = Camera.main.transform;
	}

	private void Update()
	{
		Move(
			CrossPlatformInputManager.GetAxis("Vertical") * Vector3.Scale(cam.forward, v).normalized +
			CrossPlatformInputManager.GetAxis("Horizontal") * cam.right
		);
	}

	public void SetActive(bool v)
	{
		go.SetActive(v);
	}

	public void SetParent(Transform _t = null)
	{
		t.parent = _t ?? parent;
	}

	public void EnterCar(Transform t = null)
	{
		// With no transform given the car comes from EnterExitManager.currentCar; otherwise it is
		// looked up by the transform's name.
		car = t != null ? EnterExitManager.GetByName(t.name) : EnterExitManager.currentCar;
		SetActive(false);
		SetParent(car.t);
	}

	public void LeaveCar()
	{
		UI.SetControls(true);
		UI.carControls.SetActive(false);

		MyCamera.SetTarget(Player.t);

		car.vehicleInput.enabled = false;
		car.rb.velocity = Vector3.zero; // скорость машины на ноль
		// Assigning constraints replaces the previous set, so the empty car is then only held on
		// the Z axis.
		car.rb.constraints = RigidbodyConstraints.FreezePositionZ;

		MiniMap.player = Player.t;
		car = null;
		SetActive(true);
		SetParent(null);
	}

	public void StopCar(bool exit = false, bool block = false)
	{
		if (car != null) {
			car.rb.velocity = Vector3.zero;
			if (exit) {
				if (block)
					car.disabled = true;
				LeaveCar();
			}
		}
	}

	public bool CarHasName(string name)
	{
		return car != null && car.t.name == name;
	}

	private void Move(Vector3 move)
	{
		// Diagonal input can reach about 1.41 in length; clamping to 1 keeps diagonal walking no
		// faster than straight walking.
		if (move.magnitude > 1f)
			move.Normalize();
		move = t.InverseTransformDirection(move);
		CheckGroundStatus();
		move = Vector3.ProjectOnPlane(move, groundNormal);
		// turn is the angle in radians from local forward: moving straight right (x=1, z=0) gives
		// about 1.57, and straight back gives about 3.14.
		turn = Mathf.Atan2(move.x, move.z);
		forward = move.z;
		ApplyExtraTurnRotation();
		if (!isGrounded)
			HandleAirborneMovement();
		UpdateAnimator(move);
	}

	public void SetPositionAndRotation(Vector3 pos, float yRot = -1)
	{
		// Vector3.zero and -1 act as "leave unchanged" markers, so the world origin or a -1 degree
		// heading cannot be set through this method.
		if(pos != Vector3.zero)
		{
			parent.position = pos;
			t.localPosition = Vector3.zero;
		}
		if(yRot != -1)
			t.rotation = Quaternion.Euler(new Vector3(0, yRot, 0));
	}

	private void UpdateAnimator(Vector3 move)
	{
		anim.SetFloat("Forward", forward, 0.1f, Time.deltaTime);
		anim.SetFloat("Turn", turn, 0.1f, Time.deltaTime);
		anim.SetBool("OnGround", isGrounded);
		if (isGrounded)
			anim.SetFloat("JumpLeg", (Mathf.Repeat(anim.GetCurrentAnimatorStateInfo(0).normalizedTime + runCycleLegOffset, 1f) < 0.5f ? 1 : -1) * forward);
		else
			anim.SetFloat("Jump", rb.velocity.y);
	}

	private void HandleAirborneMovement()
	{
		// Physics already applies gravity once, so adding gravity*2 minus gravity gives a net pull
		// of twice normal gravity while airborne.
		rb.AddForce((Physics.gravity * gravityMultiplier) - Physics.gravity);
		// While rising, the ground ray is cut to 0.01 so takeoff does not snap back to grounded;
		// once falling, the normal 0.3 is used again.
		groundCheckDistance = rb.velocity.y < 0 ? origGroundCheckDistance : 0.01f;
	}

	private void ApplyExtraTurnRotation()
	{
		// The turn rate goes from 180 degrees per second at standstill to 360 at full forward;
		// turn=1.57 with forward=0 gives about 283 degrees per second.
		t.Rotate(0, turn * Mathf.Lerp(stationaryTurnSpeed, movingTurnSpeed, forward) * Time.deltaTime, 0);
	}

	private void CheckGroundStatus()
	{
		RaycastHit hitInfo;
		if (Physics.Raycast(t.position, Vector3.down, out hitInfo, groundCheckDistance)) {
			groundNormal = hitInfo.normal;
			isGrounded = true;
			// Root motion is used only on the ground; in the air the rigidbody's velocity carries
			// the body.
			anim.applyRootMotion = true;
		}
		else {
			isGrounded = false;
			groundNormal = Vector3.up;
			anim.applyRootMotion = false;
		}
	}
}
