/*
 * Does Unity's part for the scripts: builds the scene they look up (placeholder boxes for art),
 * runs its frames and hands the player's typed commands over as input. It prints what the screen
 * shows whenever that changes. Run: dotnet run --project examples/Play [-- VARIANT]
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Play keeps its shared state in these static fields, so Start must run before any Command: Start
/// clears the screen record, builds the scene and looks up the money text that every frame report
/// reads.
/// </summary>
public static class Play
{
	/// <summary>
	/// These are the mission-0 script types Main accepts by name; with no argument it uses the
	/// first, Deliver.
	/// </summary>
	private static readonly string[] variants = { "Deliver", "FindPackages", "FindStashes", "GetMoney", "GetProfit" };
	/// <summary>
	/// This holds the last text reported for each screen slot, so Show prints a slot only when it
	/// changes; Start clears it so a new scene reports every slot once.
	/// </summary>
	private static Dictionary<string, string> shown = new Dictionary<string, string>();
	private static Text money;

	public static void Main(string[] args)
	{
		string variant = args.Length > 0 ? args[0] : "Deliver";
		if(Array.IndexOf(variants, variant) < 0) {
			Console.WriteLine("Unknown variant " + variant + "; one of: " + string.Join(", ", variants));
			Environment.Exit(1);
		}
		Console.Write(Start(variant));
		string line;
		// Console.ReadLine returns null at end of input, which ends the program; each typed line
		// is run and its captured output printed.
		while((line = Console.ReadLine()) != null)
			Console.Write(Command(line));
	}

	/// <summary>Builds the scene with the given mission-0 script, wakes it and returns what the screen shows.</summary>
	public static string Start(string variant = "Deliver")
	{
		Engine.NewScene();
		shown.Clear();
		// The variant name is looked up as a type in the assembly that holds Missions, and Build
		// adds it to the Missions object as the mission-0 script.
		Build(typeof(Missions).Assembly.GetType(variant));
		money = GameObject.Find("Money").GetComponent<Text>();
		// This runs one second of frames, which is 50 frames at the 0.02 s frame time; the first
		// frame calls every Awake and Start.
		return Capture(() => Run(1));
	}

	/// <summary>Runs one typed command and the frames it needs; returns what was printed.</summary>
	public static string Command(string line)
	{
		return Capture(() => {
			try {
				Execute(line);
			}
			catch(FormatException) {
				Console.WriteLine("Error: not a number: " + line);
			}
		});
	}

	private static void Execute(string line)
	{
		// Empty entries are dropped, so repeated or trailing spaces do not change the words.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = w.Length > 0 ? w[0] : "";
		// A name may hold spaces ("Mouse X"); the numbers stand after it.
		int numbers = verb == "hold" ? 1 : verb == "drag" ? 2 : 0;
		// The name is every word between the verb and the trailing numbers. For "hold Mouse X 0.5"
		// there are 4 words and 1 number, so Take(2) gives "Mouse X". For "drag Joystick 30 -10",
		// Take(1) gives "Joystick".
		string name = string.Join(" ", w.Skip(1).Take(w.Length - 1 - numbers));
		GameObject target = GameObject.Find(name);
		// By default each command is followed by one second of frames.
		float seconds = 1;
		switch(verb) {
			// When a guard fails, the case falls to default, so a missing target or a missing
			// number prints the error and runs no frames.
			case "goto" when target != null: Goto(target.transform); break;
			case "tap": Engine.Tap(); break;
			case "car": GameObject.Find("EnterExit")?.GetComponent<EnterExitManager>().EnterExit(); break;
			// This sets the engine's own input axis; CrossPlatformInputManager falls back to it
			// only while no on-screen control has set that axis.
			case "hold" when w.Length > 2: Engine.SetAxis(name, Number(w[^1])); break;
			case "press" when target != null: Engine.PointerDown(target, new Vector2(0, 0)); break;
			// The position is absolute. Press sends (0, 0), so "drag Joystick 50 0" after "press
			// Joystick" gives Horizontal 0.5 with the stick's range of 100.
			case "drag" when target != null && w.Length > 3: Engine.Drag(target, new Vector2(Number(w[^2]), Number(w[^1]))); break;
			case "release" when target != null: Engine.PointerUp(target, new Vector2(0, 0)); break;
			// "wait 0" runs no frames, because Engine.Run's loop condition fails at once.
			case "wait" when w.Length == 2: seconds = Number(w[1]); break;
			default:
				Console.WriteLine("Error: unknown command or name: " + line);
				return;
		}
		Run(seconds);
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any locale.
	/// </summary>
	private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	private static string Capture(Action action)
	{
		// Debug.Log writes through Console, so engine and script logs are captured with the screen
		// reports.
		TextWriter output = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try {
			action();
		}
		finally {
			// The finally block restores the real console even when the action throws.
			Console.SetOut(output);
		}
		return w.ToString();
	}

	private static void Run(float seconds)
	{
		Engine.Run(seconds, () => {
			Show("bottom", UI.bottomText.text);
			Show("top", UI.topText.text);
			// While MissionCompletedText is disabled, this slot reports an empty string instead of
			// its text.
			Show("passed", UI.missionCompletedText.enabled ? UI.missionCompletedText.text : "");
			Show("money", money.text);
			Show("mission", Missions.currentMission.ToString());
		});
	}

	private static void Show(string what, string text)
	{
		// A slot not yet in the dictionary is always printed.
		if(shown.TryGetValue(what, out string old) && old == text)
			return;
		shown[what] = text;
		// Newlines become " / " so that each report stays on one line.
		Console.WriteLine(what + ": " + text.Replace("\n", " / "));
	}

	/// <summary>Puts what the player controls, on foot or in a car, beside the target.</summary>
	private static void Goto(Transform target)
	{
		// The target spot is half a unit along +x from the target.
		Vector3 pos = target.position + new Vector3(0.5f, 0, 0);
		if(Player.human.car != null) {
			Player.human.car.t.position = pos;
			// Zeroing the velocity stops the moved car from coasting on after the jump.
			Player.human.car.rb.velocity = Vector3.zero;
		}
		else
			Player.human.SetPositionAndRotation(pos);
	}

	// The scene, with the names and child orders that the scripts read.
	private static void Build(Type mission0)
	{
		// Box gives a centre at half height, and this replaces it. The 1-high ground then spans y
		// -1.05 to -0.05, with its top just below the y = 0 that other boxes stand on.
		Box("Ground", null, 0, 0, new Vector3(1000, 1, 1000)).GetComponent<Renderer>().center = new Vector3(0, -0.55f, 0);

		GameObject player = Box("Player", Obj("PlayerRoot", null, 0, 0).transform, 0, 0, new Vector3(0.6f, 2, 0.6f));
		player.layer = 8;
		player.AddComponent<Human>();
		player.AddComponent<Player>();

		GameObject cam = Obj("Main Camera", Obj("CameraRig", null, 0, 0).AddComponent<MyCamera>().transform, 0, 0);
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 3, -8);
		cam.AddComponent<Camera>();

		Transform map = Obj("MiniMap", null, 0, 0).transform;
		GameObject mapCam = Obj("Camera", Obj("MapCamera", map, 0, 0).AddComponent<MiniMap>().transform, 0, 0);
		mapCam.transform.localPosition = new Vector3(0, 50, 0);
		mapCam.transform.localRotation = Quaternion.Euler(90, 0, 0);
		mapCam.AddComponent<Camera>();
		Obj("MapArea", Obj("MapUI", map, 0, 0).transform, 0, 0).AddComponent<RectTransform>().sizeDelta = new Vector2(140, 140);
		GameObject prefab = new GameObject("Marker");
		prefab.AddComponent<Image>();
		prefab.AddComponent<RectTransform>();
		// AddAsset takes the prefab out of the scene, so it gets no frame calls and is reached
		// only through Resources.Load("Markers/Marker").
		Engine.AddAsset("Markers/Marker", prefab);
		Engine.AddAsset("Markers/Point", new Sprite { name = "Point" });

		Transform ui = Obj("UI", null, 0, 0).transform;
		ui.gameObject.AddComponent<UI>();
		ui.gameObject.AddComponent<Dialog>();
		Transform texts = Obj("Texts", ui, 0, 0).transform;
		foreach(string text in new[] { "BottomText", "TopText", "MissionCompletedText" })
			Obj(text, texts, 0, 0).AddComponent<Text>();
		// Child 2 is MissionCompletedText, by the order of the loop above; it starts hidden.
		texts.GetChild(2).GetComponent<Text>().enabled = false;
		Transform health = Obj("HealthBar", ui, 0, 0).transform;
		Obj("Back", health, 0, 0);
		Obj("Fill", health, 0, 0).AddComponent<RectTransform>();
		Obj("Joystick", ui, 0, 0).AddComponent<SimpleJoystick>();
		Obj("Weapon", ui, 0, 0).AddComponent<Image>();
		Obj("EnterExit", Obj("ActionButtons", ui, 0, 0).transform, 0, 0).AddComponent<EnterExitManager>();
		Obj("Money", ui, 0, 0).AddComponent<Text>();
		Transform carControls = Obj("CarControls", ui, 0, 0).transform;
		foreach(string button in new[] { "Gas", "Brake", "Left", "Right" })
			Obj(button, carControls, 0, 0).AddComponent<MobileInput>();
		Box("NPCMarker", null, 0, 0, new Vector3(0.5f, 0.5f, 0.5f));

		Box("Boss", null, 0, 10, new Vector3(0.6f, 2, 0.6f)).AddComponent<Boss>();
		Row("Narkos", "Narko", 5, -20, 6);
		Row("Packages", "Package", 8, -30, 3);
		Row("Stashes", "Stash", 8, -40, 3);
		Row("Borrowers", "Borrower", 6, 20, 6);
		Transform buildings = Obj("Buildings", null, 0, 0).transform;
		buildings.gameObject.AddComponent<ForMinimap>().mat = new Material { name = "Minimap" };
		// For i from 0 to 4 this makes HelthyFood1..5, each with Trader1..5. For i = 5 it makes a
		// House with a Tenant. They stand at x 30 and z 0, 8, ..., 40.
		for(int i = 0; i <= 5; i++) {
			Transform stall = Box(i < 5 ? "HelthyFood" + (i + 1) : "House", buildings, 30, i * 8, new Vector3(2, 3, 2)).transform;
			Box(i < 5 ? "Trader" + (i + 1) : "Tenant", stall, 30, i * 8 + 1, new Vector3(0.6f, 2, 0.6f));
		}
		Car("Old", null, 10, 10);
		Box("Checkpoint", null, 10, 100, Vector3.one);
		Transform steal = Obj("CarsForSteal", null, 0, 0).transform;
		for(int i = 1; i <= 3; i++)
			Car("Car" + i, steal, -10, 20 + i * 10);
		GameObject taxist = Box("Taxist", null, 20, -20, new Vector3(0.6f, 2, 0.6f));
		taxist.SetActive(false);
		Transform missionBuildings = Obj("MissionBuildings", null, 0, 0).transform;
		foreach(string name in new[] { "Shop1", "Shop2", "Garage" })
			Box(name, missionBuildings, name == "Garage" ? 15 : 5, -30, new Vector3(3, 3, 3));

		GameObject missions = Obj("Missions", null, 0, 0);
		missions.AddComponent<Missions>();
		missions.AddComponent(mission0);
		missions.AddComponent<TestDrive>();
		missions.AddComponent<CarStealing>();
		missions.AddComponent<Stashes>();
		missions.AddComponent<Talk>().taxist = taxist.transform;
		missions.AddComponent<CarStealingTaxi>().car = Car("Taxi", null, 15, -20);
		missions.AddComponent<NoMissions>();

		// Traffic: a road along z that forks into two, a car and a pedestrian.
		Transform roads = Obj("Roads", null, 0, 0).transform;
		roads.gameObject.AddComponent<Roads>();
		Transform traffic = Obj("Traffic", roads, 0, 0).transform;
		Transform paths = Obj("Paths", roads, 0, 0).transform;
		// Road1 covers x 56..64 and z 0..40. Road2 (x 64..72) and Road3 (x 48..56) both start at z
		// 80, one on each side.
		Road("Road1", paths, 56, 0);
		Road("Road2", paths, 64, 80);
		Road("Road3", paths, 48, 80);
		GameObject car = Box("TrafficCar", traffic, 62, 2, new Vector3(2, 1.6f, 4));
		car.layer = 9;
		car.AddComponent<Rigidbody>();
		car.AddComponent<CarController>();
		car.AddComponent<TrafficCar>();
		TSAntiRollBar antiRollBar = car.AddComponent<TSAntiRollBar>();
		// Obj sets world positions, so the wheels sit at world z 3.5, beside the car at z 2.
		antiRollBar.wheel1 = Obj("WheelL", car.transform, 61, 3.5f).AddComponent<TSSimpleCar_Wheel>();
		antiRollBar.wheel2 = Obj("WheelR", car.transform, 63, 3.5f).AddComponent<TSSimpleCar_Wheel>();
		GameObject walker = Box("Pedestrian", traffic, 66, 10, new Vector3(0.6f, 2, 0.6f));
		walker.AddComponent<Rigidbody>();
		walker.AddComponent<Animator>();
		walker.AddComponent<TSTrafficAI>().waypoint = Obj("Crossing", traffic, 70, 20).transform;
		walker.AddComponent<PedestrianController>();

		// The editor's road tool, with one EasyRoads road.
		Transform network = Obj("RoadNetwork", null, 0, -60).transform;
		network.gameObject.AddComponent<FixHeight>();
		var road = Obj("Road A", Obj("Road Objects", network, 0, -60).transform, 0, -60).AddComponent<EasyRoads3Dv3.ERModularRoad>();
		for(int i = 0; i < 2; i++)
			road.markers.Add(new EasyRoads3Dv3.ERMarker { position = new Vector3(0, 3 + i * 4, -60 + i * 10) });
	}

	private static GameObject Obj(string name, Transform parent, float x, float z)
	{
		var go = new GameObject(name);
		// The parent is set first and the world position second, so x and z are world coordinates
		// at any depth, with y at 0.
		go.transform.SetParent(parent, false);
		go.transform.position = new Vector3(x, 0, z);
		return go;
	}

	// A placeholder box standing on the ground.
	private static GameObject Box(string name, Transform parent, float x, float z, Vector3 size)
	{
		GameObject go = Obj(name, parent, x, z);
		Renderer r = go.AddComponent<Renderer>();
		r.size = size;
		// A centre at half height makes the box stand on y = 0; a size.y of 2 spans 0..2.
		r.center = new Vector3(0, size.y / 2, 0);
		return go;
	}

	// count children item1, item2... in a row along z
	private static void Row(string name, string item, int count, float x, float step)
	{
		Transform parent = Obj(name, null, 0, 0).transform;
		for(int i = 0; i < count; i++)
			Box(item + (i + 1), parent, x, i * step, new Vector3(0.6f, 0.6f, 0.6f));
	}

	// An enterable car, driven by the on-screen car buttons as on a phone.
	private static GameObject Car(string name, Transform parent, float x, float z)
	{
		GameObject go = Box(name, parent, x, z, new Vector3(2, 1.6f, 4));
		go.tag = "EnterExit";
		go.layer = 9;
		go.AddComponent<Rigidbody>();
		go.AddComponent<CarController>();
		VehicleInput input = go.AddComponent<VehicleInput>();
		input.mobile = true;
		// VehicleInput stays off until EnterExitManager.EnterCar enables it for the car the player
		// enters.
		input.enabled = false;
		go.AddComponent<EnterExitCar>();
		return go;
	}

	// A road strip 8 wide and 40 long from (x0, z0): vertex pairs (left, right) every 2 units, in world space.
	private static void Road(string name, Transform parent, float x0, float z0)
	{
		var vertices = new Vector3[42];
		for(int i = 0; i < vertices.Length; i++)
			vertices[i] = new Vector3(x0 + i % 2 * 8, 0, z0 + i / 2 * 2);
		// The object stands on the strip's centre line, x0 + 4, while the mesh vertices stay in
		// world space.
		Obj(name, parent, x0 + 4, z0).AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = vertices };
	}
}
