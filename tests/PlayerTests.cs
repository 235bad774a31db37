/*
 * Drives the player's walking, joystick, camera rig, cars, minimap and HUD through scene commands
 * and direct calls on the scene's static classes. At start the player faces +z, so movement and
 * yaw are checked against that axis. Some states carry across commands within one test: the dialog
 * started by "goto Boss" blocks the stick until three taps end it, and a car entered with "car"
 * stays occupied until "car" is sent again.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PlayerTests : SceneTest
{
	[Fact]
	public void WalkMovesForwardAndTurnsRelativeToTheCamera()
	{
		Start();
		// Holding Vertical and then letting go moves the player along +z with almost no drift in
		// x.
		Do("hold Vertical 1;hold Vertical 0");
		Assert.True(Player.t.position.z > 2);
		Assert.InRange(Player.t.position.x, -0.1f, 0.1f);

		Do("hold Horizontal 1;hold Horizontal 0");
		// Holding Horizontal turns the player toward +x, so the yaw lands near 90.
		Assert.InRange(Player.t.eulerAngles.y, 45, 135);
	}

	[Fact]
	public void StickWalksAndIsReleasedByDialogOrHiddenUI()
	{
		Start();
		Do("press Joystick;drag Joystick 0 100");
		// A 100-unit drag gives exactly 1, and the 50-unit drag below gives 0.5, so the axis
		// follows the drag offset.
		Assert.Equal(1, CrossPlatformInputManager.GetAxis("Vertical"));
		Assert.True(Player.t.position.z > 1);
		float z = Player.t.position.z;
		Do("release Joystick");
		Assert.Equal(0, CrossPlatformInputManager.GetAxis("Vertical"));
		// After release the player may coast at most half a unit.
		Assert.InRange(Player.t.position.z - z, 0, 0.5f);

		Do("press Joystick;drag Joystick 50 0");
		Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Horizontal"), 3);
		// Starting a dialog releases a stick that is still held.
		Do("goto Boss");
		Assert.Equal(0, CrossPlatformInputManager.GetAxis("Horizontal"));
		Do("tap;tap;tap;press Joystick;drag Joystick 0 100");
		UI.Show(false);
		// Hiding the UI zeroes a held stick, and pressing it again while hidden has no effect.
		Assert.Equal(0, CrossPlatformInputManager.GetAxis("Vertical"));
		Do("press Joystick;drag Joystick 0 100");
		Assert.Equal(0, CrossPlatformInputManager.GetAxis("Vertical"));
	}

	[Fact]
	public void CameraFollowsTurnsAndCanBeHeld()
	{
		Start();
		Transform rig = Find("CameraRig"), cam = Camera.main.transform;
		// The walking camera offset is (0, 3, -8). In a car it becomes (0, 3, -12).
		Assert.Equal(new Vector3(0, 3, -8), cam.localPosition);
		Do("goto Boss;wait 5");
		Assert.True(Tools.getDist(rig, Player.t) < 1);
		float yaw = rig.eulerAngles.y;
		Do("tap;tap;tap;hold Mouse X 1;hold Mouse X 0;wait 5");
		// Mouse X turns the rig by between 10 and 90 degrees relative to the yaw it had before.
		Assert.InRange(rig.eulerAngles.y, yaw + 10, yaw + 90);

		Do("goto Old;car");
		Assert.Equal(new Vector3(0, 3, -12), cam.localPosition);
		Assert.Equal(Find("Old"), MyCamera.target);
		Find("Old").rotation = Quaternion.Euler(0, 90, 0);
		Do("wait 2");
		// The rig takes the car's yaw, here 90, to within a degree in two seconds.
		Assert.InRange(rig.eulerAngles.y, 89, 91);

		MyCamera.SetPositionAndRotation(new Vector3(1, 2, 3), Quaternion.identity);
		Do("wait 2");
		// After SetPositionAndRotation the camera stays where it was put instead of following the
		// car. Reset brings back the walking offset.
		Assert.Equal(new Vector3(1, 2, 3), cam.localPosition);
		Assert.Equal(0, rig.eulerAngles.y, 3);
		MyCamera.Reset();
		Assert.Equal(new Vector3(0, 3, -8), cam.localPosition);
		GameObject camPos = new GameObject("CamPos");
		camPos.transform.SetParent(Find("Old"), false);
		camPos.transform.localPosition = new Vector3(0, 5, -20);
		// A child named CamPos on the target sets the camera offset once UpdateTarget is called.
		MyCamera.UpdateTarget();
		Assert.Equal(new Vector3(0, 5, -20), cam.localPosition);
	}

	[Fact]
	public void CarButtonEntersAndLeavesCars()
	{
		Start();
		Do("car");
		// Pressing car with no car nearby leaves the player on foot.
		Assert.Null(Player.human.car);

		Do("goto Old;car");
		EnterExitCar car = Player.human.car;
		Assert.Equal("Old", car.t.name);
		Assert.False(Player.t.gameObject.activeSelf);
		Assert.True(GameObject.Find("CarControls").activeSelf);
		Assert.False(UI.joystick.gameObject.activeSelf);
		Assert.Equal(car.t, MiniMap.player);
		Assert.True(car.vehicleInput.enabled);

		Do("car");
		Assert.Null(Player.human.car);
		Assert.True(Player.t.gameObject.activeSelf);
		// CarControls is inactive once the player leaves the car, so Find returns null.
		Assert.Null(GameObject.Find("CarControls"));
		Assert.Equal(Player.t, MyCamera.target);
		Assert.Equal(Player.t, MiniMap.player);
		Assert.False(car.vehicleInput.enabled);
	}

	[Fact]
	public void StopCarStopsEjectsAndBlocks()
	{
		Start();
		Do("goto Old;car;press Gas;wait 2;release Gas");
		EnterExitCar car = Player.human.car;
		Player.human.StopCar();
		// StopCar with no arguments halts the car but keeps the player inside. With true it also
		// ejects the player, and with a second true it also stops "car" from entering again.
		Assert.Equal(Vector3.zero, car.rb.velocity);
		Assert.Equal(car, Player.human.car);
		Player.human.StopCar(true);
		Assert.Null(Player.human.car);
		Do("wait 1;car");
		Assert.Equal(car, Player.human.car);
		Player.human.StopCar(true, true);
		Do("wait 1;car");
		Assert.Null(Player.human.car);

		EnterExitManager.DestroyByName("Car1");
		// Destruction waits until the end of a frame, so a short wait comes before both lookups
		// are checked.
		Do("wait 0.1");
		Assert.Null(GameObject.Find("Car1"));
		Assert.Null(EnterExitManager.GetByName("Car1"));
	}

	[Fact]
	public void CarButtonsDriveTheCar()
	{
		Start();
		Do("goto Old;car");
		Transform car = Player.human.car.t;
		Do("press Gas;wait 2");
		Assert.True(car.position.z > 15);
		Do("press Left;wait 1");
		// Steering left swings the yaw below 0, and it wraps into 180 to 359.
		Assert.InRange(car.eulerAngles.y, 180, 359);
		Do("release Left;release Gas;press Brake;wait 3");
		Assert.Equal(0, Player.human.car.rb.velocity.magnitude, 3);
		Do("release Brake");
	}

	[Fact]
	public void KeyboardDrivesACarWithoutMobileInput()
	{
		Start();
		Do("goto Old;car");
		Transform car = Player.human.car.t;
		// With mobile off, the car reads the keyboard axes instead of the on-screen buttons.
		Player.human.car.vehicleInput.mobile = false;
		Do("hold Vertical 1;wait 1;hold Vertical 0");
		Assert.True(car.position.z > 12);
		Do("hold Vertical -1;wait 5;hold Vertical 0");
		// Holding reverse must give a velocity pointing backward in the car's own frame.
		Assert.True(car.InverseTransformDirection(Player.human.car.rb.velocity).z < -1);
		Do("hold Horizontal 1;wait 1");
		Assert.InRange(car.eulerAngles.y, 180, 359);
	}

	[Fact]
	public void MiniMapFollowsAndShowsMarkers()
	{
		Start();
		Transform map = Find("MapCamera"), area = Find("MapArea");
		// At start one marker is shown. Reaching the Boss clears it, and ending the dialog adds
		// five.
		Assert.Equal(1, area.childCount);
		Do("goto Boss");
		Assert.Equal(Player.t.position.x, map.position.x, 3);
		Assert.Equal(Player.t.position.z, map.position.z, 3);
		Assert.Equal(0, area.childCount);
		Do("tap;tap;tap");
		Assert.Equal(5, area.childCount);
		MiniMap.RemoveMarker(Find("Narko1"));
		Do("wait 0.1");
		// A removed marker disappears only after a frame.
		Assert.Equal(4, area.childCount);
		MiniMap.AddMarkers("Shop", Color.white);
		// AddMarkers adds one marker for each of the two Shop objects found here, taking the count
		// from 4 to 6.
		Assert.Equal(6, area.childCount);
		Do("goto Old;car;press Gas;wait 1");
		// While driving, the map camera follows the car rather than the hidden player.
		Assert.Equal(Find("Old").position.z, map.position.z, 3);
		MiniMap.Show(false);
		Assert.Null(GameObject.Find("MapCamera"));
		Do("release Gas");
	}

	[Fact]
	public void UIShowsMoneyHealthAndMarker()
	{
		Start();
		Player.AddMoney(50);
		// AddMoney adds to the current sum, here 0 + 50, while SetMoney replaces it.
		Assert.Equal("50$", Find("Money").GetComponent<UnityEngine.UI.Text>().text);
		Player.SetMoney(20);
		Assert.Equal("20$", Find("Money").GetComponent<UnityEngine.UI.Text>().text);
		UI.UpdateHealthBar(100);
		// Health 100 gives a fill 150 wide.
		Assert.Equal(150, Find("Fill").GetComponent<RectTransform>().sizeDelta.x);

		UI.ShowMarker(Find("Old"));
		Transform marker = Find("NPCMarker");
		Assert.Equal(new Vector3(10, 0.8f + 1.6f + 1.5f, 10), marker.position);
		Find("Old").position = new Vector3(0, 0, 50);
		// The marker follows its target when the target moves.
		Assert.Equal(50, marker.position.z);
		UI.ShowMarker(null);
		Assert.Null(GameObject.Find("NPCMarker"));

		Do("goto Old;car");
		UI.Show(false);
		foreach(string hidden in new[] { "HealthBar", "Weapon", "ActionButtons", "CarControls", "MiniMap" })
			Assert.Null(GameObject.Find(hidden));
		// Hiding the UI deactivates the HUD groups but only disables the money Text.
		Assert.False(Find("Money").GetComponent<UnityEngine.UI.Text>().enabled);
		UI.Show(true);
		Assert.NotNull(GameObject.Find("ActionButtons"));
		// Showing the UI again does not bring back the car controls, even though the player is
		// still in the car.
		Assert.Null(GameObject.Find("CarControls"));
	}
}
