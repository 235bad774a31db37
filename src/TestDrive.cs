/*
 * Runs mission 1, a test drive: after the boss's dialogue the player must get into the car named
 * "Old", drive near the checkpoint, bring it back to the boss and get out. Every stage is a
 * WaitUntil that polls player state on each frame.
 */
using UnityEngine;
using System.Collections;

public class TestDrive : MonoBehaviour {
	Transform car;
	Transform checkpoint;
	bool started;

	void Update () {
		if (started || Missions.currentMission != 1) return;
		car = GameObject.Find ("Old").transform;
		checkpoint = GameObject.Find ("Checkpoint").transform;
		StartCoroutine (Mission ());
		started = true;
	}

	IEnumerator Mission () {
		MiniMap.AddMarker (Boss.t, "Point", Color.yellow );
		yield return new WaitUntil (()=> Tools.getDist (Player.t, Boss.t) < 4);
		Boss.t.rotation = Quaternion.LookRotation (Player.t.position - Boss.t.position);
		MiniMap.RemoveMarker (Boss.t);

		Dialog.AddPhrase (Tools.t("Посмотрим, как ты за рулем", "Let's see how you are able to drive"));
		Dialog.AddPhrase (Tools.t("Бери мою тачку и прокатись вокруг города", "Take my car and drive around the city"));
		Dialog.self.StartDialog ();
		yield return new WaitUntil (()=> Dialog.ended);

		UI.ShowMarker (car);
		// CarHasName compares against car.name, so progress requires this exact car, not any
		// vehicle.
		yield return new WaitUntil (()=> Player.human.CarHasName( car.name ));
		UI.ShowMarker (null);

		MiniMap.AddMarker (checkpoint, "Point", Color.blue );
		UI.bottomText.text = Tools.t("Езжайте к чекпоинту", "Drive to the checkpoint");

		// The checkpoint counts as reached within 120 units, and only while still in that car.
		yield return new WaitUntil (()=> Player.human.CarHasName(car.name) && Tools.getDist(Player.t, checkpoint) < 120 );
		UI.bottomText.text = Tools.t("Езжайте обратно", "Back to the boss");
		MiniMap.RemoveMarker (checkpoint);

		MiniMap.AddMarker (Boss.t, "Point", Color.blue );
		// The return radius is 100 units, and the player must again be in the boss's car.
		yield return new WaitUntil (()=> Player.human.CarHasName(car.name) && Tools.getDist(Player.t, Boss.t) < 100 );

		UI.bottomText.text = Tools.t("Выйдите из машины", "Leave the car");
		// Completion waits until the player has left any car.
		yield return new WaitUntil(()=> Player.human.car == null);

		Missions.self.Complete (100);
	}
}	
