/*
 * Runs the taxi theft job once mission 5 becomes current. The hidden car is shown and the taxi
 * driver object hidden. A coroutine then walks the player through the boss dialog, stealing the
 * car named "Taxi", driving it within 100 units of the boss and leaving it. 300 is then passed to
 * Missions.self.Complete.
 */
using UnityEngine;
using System.Collections;

public class CarStealingTaxi : MonoBehaviour {
    public GameObject car;
    bool started;

    void Start()
    {
        // The car stays inactive until mission 5 starts, when Update re-enables it.
        car.SetActive(false);
    }

	void Update () {
        if (!started && Missions.currentMission == 5)
        {
            car.SetActive(true);
            Talk.taxistGO.SetActive(false);
            StartCoroutine(Mission());
            started = true;
        }
    }
    IEnumerator Mission()
    {
        yield return new WaitUntil(() => Tools.getDist(Player.t, Boss.t) < 4);
        Boss.t.rotation = Quaternion.LookRotation(Player.t.position - Boss.t.position);
        Dialog.AddPhrase(Tools.t("Парень сделал плохой выбор. Угони его машину", "The taxi driver made a bad choice. Steal his car"), emotions.none);
        Dialog.self.StartDialog();
        yield return new WaitUntil(()=> Dialog.ended);
        MiniMap.AddMarker(car.transform, "Point", Color.blue);
        UI.ShowMarker(car.transform);
        UI.bottomText.text = Tools.t("Угоните машину таксиста", "Steal the taxi driver's car");
        // Ends whenever the player drives any car matched by the name "Taxi", not only this car
        // object.
        yield return new WaitUntil(() => Player.human.CarHasName("Taxi"));
        MiniMap.AddMarker(Boss.t, "Point", Color.yellow);
        MiniMap.RemoveMarker(car.transform);

        // Passing null clears the on-screen marker set at the car.
        UI.ShowMarker(null);
        yield return new WaitUntil(() => Player.human.CarHasName("Taxi") && Tools.getDist(Player.t, Boss.t) < 100);
        UI.bottomText.text = Tools.t("Выйдите из машины", "Leave the car");
        yield return new WaitUntil(() => Player.human.car == null);
        Missions.self.Complete(300);
    }
}
