/*
 * Completes missions by advancing the shared mission counter, paying money through Player,
 * removing the boss marker from the minimap and showing a timed "passed" text. Other scripts read
 * currentMission to decide what runs next, as NoMissions does for mission 6.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Missions : MonoBehaviour
{
#pragma warning disable 0649
	public static Missions self;
	public static int currentMission;
#pragma warning restore 0649
	private string completedText;
	private WaitForSeconds wait = new WaitForSeconds(5f);

	private void Awake()
	{
		self = this;
		completedText = Tools.t("Миссия выполнена", "Mission Passed");
		Load();
	}

	private void Load()
	{
		// Progress and money are kept in PlayerPrefs under the keys "Mission" and "Money"; a
		// missing key reads as 0.
		currentMission = PlayerPrefs.GetInt("Mission");
		Player.money = PlayerPrefs.GetInt("Money");
	}

	private void Save()
	{
		PlayerPrefs.SetInt("Mission", currentMission);
		PlayerPrefs.SetInt("Money", Player.money);
	}

	public void Complete(int money = 0)
	{
		UI.ShowBanner();
		StartCoroutine(MissionComplete(money));
		UI.bottomText.text = string.Empty;
		currentMission++;
		Player.AddMoney(money);
		Save();
		MiniMap.RemoveMarker(Boss.t);
	}

	private IEnumerator MissionComplete(int money)
	{
		// With money 0 or less a respect line replaces the amount: Complete() shows respect, while
		// Complete(500) shows "500 $".
		UI.missionCompletedText.text = completedText + "\n" + (money > 0 ? "<color=white>" + money + " $</color>" : "<color=white>" + Tools.t("УВАЖЕНИЕ +", "RESPECT +") + "</color>");
		UI.missionCompletedText.enabled = true;
		yield return wait;
		UI.missionCompletedText.enabled = false;
	}
}
