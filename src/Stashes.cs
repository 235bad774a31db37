/*
 * Runs mission 3 once it becomes the current mission: meet the boss, hear the dialogue, then
 * collect three marked stashes and return to the boss to complete the mission. Stashes are looked
 * up under a scene object named "Stashes", and a 0.1-second polling loop removes each stash the
 * player reaches.
 */
using System.Collections;
using UnityEngine;

public class Stashes : MonoBehaviour {

	bool started;
	Transform[] stashes;
	int currentStash = 1;

	void Update () {
		// The started flag makes the lookup and coroutine run only once.
		if (started || Missions.currentMission != 3) return;
		stashes = GameObject.Find ("Stashes").GetComponentsInChildren<Transform> ();
		StartCoroutine (Mission ());
		started = true;
	}

	IEnumerator Mission () {
		MiniMap.AddMarker (Boss.t, "Point", Color.yellow );
		yield return new WaitUntil (()=> Tools.getDist (Player.t, Boss.t) < 4);
		Boss.t.rotation = Quaternion.LookRotation (Player.t.position - Boss.t.position);
		MiniMap.RemoveMarker (Boss.t);

		Dialog.AddPhrase (Tools.t("Барыга спрятал в городе несколько заначек", "Dealer hid few stashes in the city"));
		Dialog.AddPhrase (Tools.t("Найди их и принеси мне как можно быстрее", "Find them and bring them to me as soon as possible"));
		Dialog.self.StartDialog ();
		yield return new WaitUntil (()=> Dialog.ended);

		UI.topText.text = string.Format( Tools.t("Заначек найдено {0} / 3", "Stashes found {0} / 3"), currentStash - 1);
		var wait = new WaitForSeconds (0.1f);
		// currentStash starts at 1 and the loop ends at 4, so three pickups finish it, even if
		// more stashes exist.
		for (int j = 0; currentStash < 4; j++) {
			// Index 0 is skipped because GetComponentsInChildren also returns the parent's own
			// Transform, so stash children start at 1.
			for (int i = 1; i < stashes.Length; i++) {
				// A destroyed stash compares equal to null under Unity's overloaded equality, so
				// it is collected only once.
				if (stashes [i] != null && Tools.getDist (Player.t, stashes [i]) < 4) {
					MiniMap.RemoveMarker (stashes [i]);
					Destroy (stashes [i].gameObject);
					currentStash++;
					UI.topText.text = string.Format (Tools.t("Заначек найдено {0} / 3", "Stashes found {0} / 3"), currentStash - 1);
				}
				if (j == 0) {
					MiniMap.AddMarker (stashes [i], "Point", Color.blue);
				}
			}
			yield return wait;
		}

		MiniMap.AddMarker (Boss.t, "Point", Color.yellow );
		UI.bottomText.text = Tools.t("Вернитесь к боссу", "Back to the boss");
		UI.topText.text = string.Empty;
		yield return new WaitUntil (()=> Tools.getDist (Player.t, Boss.t) < 4);

		Missions.self.Complete (100);
	}
}
