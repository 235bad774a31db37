/*
 * Checks the Tools helpers on bare objects, with no scene or prefs file.
 */
using UnityEngine;
using Xunit;

public class ToolsTests
{
	[Fact]
	public void DistancesAreSquared()
	{
		Transform a = new GameObject("A").transform, b = new GameObject("B").transform;
		b.position = new Vector3(3, 4, 0);
		// The point (3, 4, 0) is 5 away, so both helpers give 25.
		Assert.Equal(25, Tools.getDist(a, b));
		Assert.Equal(25, Tools.getDistPos(a.position, b.position));
	}

	[Fact]
	public void TextFollowsTheSystemLanguage()
	{
		string expected = Application.systemLanguage == SystemLanguage.Russian ? "привет" : "hello";
		Assert.Equal(expected, Tools.t("привет", "hello"));
	}

	[Fact]
	public void IsBackMeasuresAlongTheFacingWithRange()
	{
		Transform t = new GameObject("Facing").transform;
		t.rotation = Quaternion.Euler(0, 90, 0);
		// Facing +x, a point 3 ahead is not behind with the default range but is with range 5. A
		// point behind, or one level with the player at the side, also counts.
		Assert.False(Tools.IsBack(t, new Vector3(3, 0, 0)));
		Assert.True(Tools.IsBack(t, new Vector3(3, 0, 0), 5));
		Assert.True(Tools.IsBack(t, new Vector3(-1, 0, 0)));
		Assert.True(Tools.IsBack(t, new Vector3(0, 0, 3), 0.001f));
	}

	[Fact]
	public void ShuffleIsAPermutationAndChanceKeepsItsEdges()
	{
		int[] shuffled = Tools.Shuffle(10);
		System.Array.Sort(shuffled);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, shuffled);
		for(int i = 0; i < 100; i++) {
			// Chance(100) holds and Chance(0) fails on every one of 100 tries.
			Assert.True(Tools.Chance(100));
			Assert.False(Tools.Chance(0));
		}
	}
}
