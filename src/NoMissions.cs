/*
 * Once the shared mission index reaches 6, waits until the player is within 2 units of the boss
 * (squared distance under 4), turns the boss to face the player and starts a one-line "no
 * missions" dialog.
 */
using System.Collections;
using UnityEngine;

public class NoMissions : MonoBehaviour
{
	private bool started;

	private void Update()
	{
		if(!started && Missions.currentMission == 6) {
			StartCoroutine(Mission());
			// The flag keeps the coroutine from starting again on later frames.
			started = true;
		}
	}

	private IEnumerator Mission()
	{
		yield return new WaitUntil(() => Tools.getDist(Player.t, Boss.t) < 4);
		Boss.t.rotation = Quaternion.LookRotation(Player.t.position - Boss.t.position);
		Dialog.AddPhrase(Tools.t(
			"Для тебя пока нет поручений. Приходи позже",
			"I have no missions for you now. Come back later")
		);
		Dialog.self.StartDialog();
	}
}
