/*
 * Plays the scene's missions through text commands and checks the text each step returns along
 * with what is saved in PlayerPrefs. Each test gets a fresh prefs file from SceneTest, so saved
 * money and mission numbers come only from that test. Start(mission:) stores the mission before
 * the scene loads, and that is how a test reaches a later mission.
 */
using UnityEngine;
using Xunit;

public class MissionTests : SceneTest
{
	[Fact]
	public void StartShowsSavedMoneyAndMissionAndAsksForAds()
	{
		// The money is saved before Start so the scene reads it while loading, not after.
		PlayerPrefs.SetInt("Money", 700);
		string shown = Start(mission: 2);
		Assert.Contains("money: 700$", shown);
		Assert.Contains("mission: 2", shown);
		Assert.Contains("Ads: initialize", shown);
		Assert.Contains("Ads: show 8", shown);
	}

	[Fact]
	public void DialogShowsPhrasesInOrderATapEachWithControlsOff()
	{
		Start();
		// Reaching the Boss shows the first phrase without a tap and turns the joystick off until
		// the dialog ends.
		Assert.Contains("bottom: <color=yellow>Hi, Vincent!", Do("goto Boss"));
		Assert.False(Dialog.ended);
		Assert.False(UI.joystick.gameObject.activeSelf);
		Assert.Contains("bottom: Yes, I have something", Do("tap"));
		// The empty result shows that the dialog does not move on by time alone, so only a tap
		// advances it.
		Assert.Equal("", Do("wait 1"));
		Assert.Contains("bottom: <color=yellow>Yes, no problem", Do("tap"));
		Assert.False(Dialog.ended);
		Assert.Contains("bottom: Distribute the stuff", Do("tap"));
		// The dialog counts as ended once its last phrase is shown, with no extra tap, and
		// controls come back at that moment.
		Assert.True(Dialog.ended);
		Assert.True(UI.joystick.gameObject.activeSelf);
	}

	[Fact]
	public void CompleteShowsMoneyOrRespectPaysCountsAndSaves()
	{
		Start(mission: 6);
		// Completing with an amount shows the money and raises the mission from 6 to 7. After five
		// more seconds the passed text is cleared.
		Missions.self.Complete(500);
		string shown = Do("wait 1");
		Assert.Contains("passed: Mission Passed / <color=white>500 $</color>", shown);
		Assert.Contains("money: 500$", shown);
		Assert.Contains("mission: 7", shown);
		Assert.Contains("passed: \n", Do("wait 5"));
		// Without an amount, completion shows respect instead of money.
		Missions.self.Complete();
		Assert.Contains("RESPECT +", Do("wait 1"));

		// Restarting reads the saved state: two completions from mission 6 leave mission 8, and
		// the money stays at 500.
		Start();
		Assert.Equal(8, Missions.currentMission);
		Assert.Equal(500, Player.money);
	}

	[Theory]
	[InlineData("Deliver", "goto Boss;tap;tap;tap;goto Narko1;tap;tap;tap;goto Narko2;tap;tap;tap;goto Narko3;tap;tap;tap;goto Narko4;tap;tap;tap;goto Narko5;tap;tap;tap")]
	[InlineData("FindPackages", "goto Boss;tap;tap;tap;goto Package1;goto Package2;goto Package3;goto Package4;goto Package5;goto Package6;goto Package7;goto Package8")]
	[InlineData("FindStashes", "goto Boss;tap;tap;tap;goto Stash1;goto Stash2;goto Stash3;goto Stash4;goto Stash5")]
	[InlineData("GetMoney", "goto Boss;tap;tap;tap;goto Borrower1;tap;tap;goto Borrower2;tap;tap;goto Borrower3;tap;tap;goto Borrower4;tap;tap;goto Borrower5;tap;tap;goto Borrower6;tap;tap")]
	[InlineData("GetProfit", "goto Boss;tap;tap;goto HelthyFood1;tap;tap;tap;goto HelthyFood2;tap;tap;tap;goto HelthyFood3;tap;tap;tap;goto HelthyFood4;tap;tap;tap;goto HelthyFood5;tap;tap;tap")]
	public void Mission0PlaysToItsEnd(string variant, string commands)
	{
		Start(variant);
		string shown = Do(commands);
		Assert.Contains("bottom: Back to", shown);
		// The mission counter does not move on at the "Back to" prompt. It moves only on returning
		// to the Boss.
		Assert.DoesNotContain("mission: 1", shown);
		shown = Do("goto Boss");
		Assert.Contains("passed: Mission Passed / <color=white>100 $</color>", shown);
		Assert.Contains("money: 100$", shown);
		Assert.Equal(1, PlayerPrefs.GetInt("Mission"));
	}

	[Theory]
	[InlineData(1, "goto Boss;tap;tap;goto Old;car;goto Checkpoint;goto Boss;car")]
	[InlineData(2, "goto Boss;tap;goto Car1;car;goto Boss;car;goto Car2;car;goto Boss;car;goto Car3;car;goto Boss;car")]
	[InlineData(3, "goto Boss;tap;tap;goto Stash1;goto Stash2;goto Stash3;goto Boss")]
	[InlineData(4, "goto Boss;tap;goto Taxist;tap;goto Boss")]
	[InlineData(5, "goto Boss;tap;goto Taxi;car;goto Boss;car")]
	public void LaterMissionPlaysToItsEnd(int mission, string commands)
	{
		// Each command string plays missions 1 to 5 through, and the next mission number must be
		// both shown and saved.
		Start(mission: mission);
		Assert.Contains("mission: " + (mission + 1), Do(commands));
		Assert.Equal(mission + 1, PlayerPrefs.GetInt("Mission"));
	}

	[Fact]
	public void NoMissionsSaysSoAtTheBoss()
	{
		// Mission 6 is past the last mission the Boss can give.
		Start(mission: 6);
		Assert.Contains("bottom: I have no missions for you now", Do("goto Boss"));
	}
}
