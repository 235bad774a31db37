/*
 * Runs the scene's traffic, roads, pedestrian, anti-roll bar, minimap materials and FixHeight
 * editor tools, and checks positions, forces and settings after timed waits. Roads.GetClosest
 * picks among roads at random, so the road test draws it 40 times and compares the set of results.
 * FixHeight's menu items are private, so Menu calls them by reflection and captures their console
 * output.
 */
using System;
using System.IO;
using System.Linq;
using EasyRoads3Dv3;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
	[Fact]
	public void TrafficCarFollowsItsRoadAndForksTowardItsDestination()
	{
		Start();
		Transform car = Find("TrafficCar");
		Do("wait 2");
		Assert.True(car.position.z > 30);
		// The car keeps to a lane with x between 61.5 and 63.5 while driving along +z.
		Assert.InRange(car.position.x, 61.5f, 63.5f);
		car.GetComponent<TrafficCar>().destination = Find("Road3");
		Do("wait 3");
		Assert.True(car.position.z > 90);
		// Setting a destination makes the car take the fork toward Road3, which moves it to x
		// below 58.
		Assert.True(car.position.x < 58);
	}

	[Fact]
	public void TrafficCarStopsWhileSomethingIsAhead()
	{
		Start();
		Transform car = Find("TrafficCar");
		Player.human.SetPositionAndRotation(car.position + car.forward * 12);
		Do("wait 2");
		// With the player 12 units ahead, the car stands still. Once the player moves behind it,
		// the car speeds up past 5 within a second.
		Assert.Equal(0, car.GetComponent<Rigidbody>().velocity.magnitude, 3);
		Player.human.SetPositionAndRotation(new Vector3(0, 0, -5));
		Do("wait 1");
		Assert.True(car.GetComponent<Rigidbody>().velocity.magnitude > 5);
	}

	[Fact]
	public void GetClosestTakesARoadAheadThatIsNotBlocked()
	{
		Start();
		Road[] roads = Roads.GetPeopleRoads();
		// GetPeopleRoads returns the three roads in name order.
		Assert.Equal(new[] { "Road1", "Road2", "Road3" }, roads.Select(r => r.t.name));
		Transform probe = new GameObject("Probe").transform;
		probe.position = new Vector3(62.4f, 0, 69);

		var picked = Enumerable.Range(0, 40).Select(_ => Roads.GetClosest(probe, roads[0], null)).Distinct();
		// With no destination, 40 draws give both roads ahead of Road1 and never Road1 itself.
		Assert.Equal(new[] { roads[1], roads[2] }, picked.OrderBy(r => r.t.name));
		Assert.Same(roads[2], Roads.GetClosest(probe, roads[0], Find("Road3")));
		Roads.Block(roads[2].t);
		// Blocking Road3 leaves Road2 as the only choice. The block is lifted on the next line.
		Assert.All(Enumerable.Range(0, 40), _ => Assert.Same(roads[1], Roads.GetClosest(probe, roads[0], null)));
		Roads.Block(roads[2].t, false);

		probe.rotation = Quaternion.Euler(0, 180, 0);
		// Turned to face -z, the probe gets its current road back, and with no current road it
		// gets Road1.
		Assert.Same(roads[1], Roads.GetClosest(probe, roads[1], null));
		Assert.Same(roads[0], Roads.GetClosest(probe, null, null));
	}

	[Fact]
	public void RoadPointsKeepTheirSpacingWhateverTheVertexCount()
	{
		// forward points at z = 4, 14, ..., then one four spacings past the last
		foreach(int count in new[] { 46, 47 }) {
			var vertices = new Vector3[count];
			for(int i = 0; i < count; i++)
				vertices[i] = new Vector3(i % 2 * 8, 0, i / 2 * 2);
			var road = new GameObject("Road" + count);
			road.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = vertices };
			Vector3[] points = new Road(road.transform).GetPoints(road.transform);
			Assert.Equal(new float[] { 4, 14, 24, 34, 44, 84 }, points.Select(p => p.z));
		}
	}

	[Fact]
	public void PedestrianWalksAsTheTrafficAIHandsOverAndStaysUpright()
	{
		Start();
		GameObject walker = GameObject.Find("Pedestrian");
		Animator animator = walker.GetComponent<Animator>();
		Do("wait 2");
		// Once the AI hands over, the walker's Speed is 1 and its Direction is between 15 and 30.
		Assert.Equal(1, animator.GetFloat("Speed"), 2);
		Assert.InRange(animator.GetFloat("Direction"), 15, 30);
		// Freezing rotation is what keeps the walker upright.
		Assert.Equal(RigidbodyConstraints.FreezeRotation, walker.GetComponent<Rigidbody>().constraints);

		// faster than the AI's cruise speed: it brakes, and speed stops at 0
		walker.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
		Do("wait 2");
		Assert.Equal(0, animator.GetFloat("Speed"), 2);

		// the same pace along x
		walker.transform.rotation = Quaternion.Euler(0, 90, 0);
		// The walker is turned to face +x first, so the extra speed again lies along its facing.
		walker.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 0);
		Do("wait 2");
		Assert.Equal(0, animator.GetFloat("Speed"), 2);
	}

	[Fact]
	public void AntiRollBarPushesUnequalWheelsApart()
	{
		Start();
		TSAntiRollBar bar = Find("TrafficCar").GetComponent<TSAntiRollBar>();
		Assert.Equal(0, bar.wheel1.AntiRollBarForce);
		bar.wheel1.transform.localPosition += new Vector3(0, 0.2f, 0);
		Do("wait 0.1");
		// Raising wheel1 by 0.2 pushes the two wheels with equal and opposite forces of 2400.
		Assert.Equal(-2400, bar.wheel1.AntiRollBarForce, 0);
		Assert.Equal(2400, bar.wheel2.AntiRollBarForce, 0);
	}

	[Fact]
	public void ForMinimapPutsItsMaterialOnEveryRendererBelow()
	{
		Start();
		Renderer[] renderers = Find("Buildings").GetComponentsInChildren<Renderer>();
		// All 12 renderers under Buildings, at any depth, get the Minimap material.
		Assert.Equal(12, renderers.Length);
		Assert.All(renderers, r => Assert.Equal("Minimap", r.material.name));
	}

	[Fact]
	public void FixHeightToolsSetThingsDown()
	{
		Start();
		FixHeight fix = Find("RoadNetwork").GetComponent<FixHeight>();
		Transform checkpoint = Find("Checkpoint"), narkos = Find("Narkos");
		checkpoint.position = new Vector3(10, 7, 100);
		narkos.GetChild(0).position += new Vector3(0, 3, 0);
		// With obj and parent unset, each item logs its error and moves nothing, so the checkpoint
		// stays at y 7.
		Assert.Equal("Error: Choose object\nError: Choose parent\n", Menu(fix, "FixObjectPosition") + Menu(fix, "FixObjectsPosition"));
		Assert.Equal(7, checkpoint.position.y);

		fix.obj = checkpoint;
		fix.parent = narkos;
		Menu(fix, "FixObjectPosition");
		Menu(fix, "FixObjectsPosition");
		Assert.Equal(-0.05f, checkpoint.position.y, 3);
		// After the tools run, the checkpoint and all five Narkos children, including the one
		// raised earlier, sit at y -0.05.
		Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(-0.05f, narkos.GetChild(i).position.y, 3));

		Menu(fix, "FixRoads");
		ERModularRoad road = Find("Road A").GetComponent<ERModularRoad>();
		Assert.False(road.followTerrainContours);
		// FixRoads turns off terrain following on the road and on each of its markers and puts the
		// markers at y 5.
		Assert.All(road.markers, m => Assert.Equal((5f, false), (m.position.y, m.followTerrainContours)));
	}

	// Calls a context-menu item as the editor does, returning what it logged.
	private static string Menu(FixHeight fix, string item)
	{
		TextWriter output = Console.Out;
		var log = new StringWriter();
		// Console output is redirected so the item's log can be returned, and it is restored right
		// after the call.
		Console.SetOut(log);
		// The items are private instance methods, so they are looked up with NonPublic. A name
		// that matches none of them makes GetMethod return null, and Invoke then throws.
		typeof(FixHeight).GetMethod(item, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(fix, null);
		Console.SetOut(output);
		return log.ToString();
	}
}
