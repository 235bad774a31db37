// The scene of examples/Play, with its own PlayerPrefs file for each test.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	private readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

	protected SceneTest() { PlayerPrefs.path = prefs; }

	/// <summary>Starts the scene, at the given mission when it is saved first.</summary>
	protected static string Start(string variant = "Deliver", int mission = 0)
	{
		if(mission > 0)
			PlayerPrefs.SetInt("Mission", mission);
		return Play.Start(variant);
	}

	protected static string Do(string commands) => string.Concat(commands.Split(';').Select(Play.Command));

	protected static Transform Find(string name) => GameObject.Find(name).transform;

	public void Dispose() { File.Delete(prefs); }
}
