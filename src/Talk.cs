/*
 * Runs mission 4: the taxi driver object is cached at Start, shown when mission 4 begins, and a
 * coroutine leads the player from the boss to the driver and back. Each step waits until the
 * player is within 4 units of the current target, then turns that character to face the player
 * before its dialogue starts.
 */
using UnityEngine;
using System.Collections;

public class Talk : MonoBehaviour {

	public Transform taxist;
	/// <summary>
	/// Static, so other code can reach the driver object once this component's Start has run.
	/// </summary>
	public static GameObject taxistGO;

	bool started;

	void Start () {
		// Update depends on this assignment, because SetActive is called on taxistGO.
		taxistGO = taxist.gameObject;
	}

	void Update () {
		if (!started && Missions.currentMission == 4) {
			taxistGO.SetActive (true);
			StartCoroutine (Mission ());
			started = true;
		}
	}

	IEnumerator Mission () {
		MiniMap.AddMarker (Boss.t, "Point", Color.yellow );
		// The boss marker is taken off on arrival and added again for the return.
		yield return new WaitUntil (()=> Tools.getDist (Player.t, Boss.t) < 4);
		Boss.t.rotation = Quaternion.LookRotation (Player.t.position - Boss.t.position);
		MiniMap.RemoveMarker (Boss.t);

		Dialog.AddPhrase (Tools.t("Тут, недалеко, живет один таксист, я хочу, чтобы он работал на меня. Поговори с ним", "One taxi driver lives not far away from here. I want to make him work for me. Talk to him"));
		Dialog.self.StartDialog ();
		yield return new WaitUntil (()=> Dialog.ended);

		MiniMap.AddMarker (taxist, "Point", Color.yellow);
		UI.bottomText.text = Tools.t("Поговорите с таксистом", "Talk with the taxi driver");
		
		yield return new WaitUntil (()=> Tools.getDist (Player.t, taxist) < 4);
		taxist.rotation = Quaternion.LookRotation (Player.t.position - taxist.position);

		Dialog.AddPhrase (Tools.t("Я знаю зачем ты пришел. Я не буду работать на твоего босса. Вали отсюда", "I know why you came. I'm not going to work for your boss. Fuck off"));
		Dialog.self.StartDialog ();
		yield return new WaitUntil (()=> Dialog.ended);

		// The driver's marker is removed only after his dialogue, so it stays visible while the
		// player approaches.
		MiniMap.RemoveMarker (taxist);
		MiniMap.AddMarker (Boss.t, "Point", Color.yellow);
		UI.bottomText.text = Tools.t("Вернитесь к боссу", "Back to the boss");
		yield return new WaitUntil (()=> Tools.getDist (Player.t, Boss.t) < 4);

		Missions.self.Complete (100);
	}

}
