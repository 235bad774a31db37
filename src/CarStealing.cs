/*
 * Runs the car theft job once mission 2 becomes current. A coroutine waits for the player to reach
 * the boss, plays a dialog and marks three cars under "CarsForSteal". It then loops through
 * stealing a car, driving it back and stepping out. currentCar counts delivered cars and drives
 * both the objective text and the loop exit. After three deliveries, 900 is passed to
 * Missions.self.Complete.
 */
using UnityEngine;
using System.Collections;

public class CarStealing : MonoBehaviour {
    bool started;
    Transform cars;
    int currentCar;
	// Use this for initialization
	void Start () {
        cars = GameObject.Find("CarsForSteal").transform;
	}
	
	// Update is called once per frame
	void Update () {
        if (!started && Missions.currentMission == 2)
        {
            cars = GameObject.Find("CarsForSteal").transform;
            StartCoroutine(Mission());
            started = true;
        }
    }
    IEnumerator Mission()
    {
        MiniMap.AddMarker(Boss.t, "Point", Color.yellow);
        yield return new WaitUntil(() => Tools.getDist(Player.t, Boss.t) < 4);
        Boss.t.rotation = Quaternion.LookRotation(Player.t.position - Boss.t.position);
        Dialog.AddPhrase(Tools.t("Мне нужно угнать 3 машины. За каждую плачу 300$", "Steal 3 cars for me. I'll pay 300$ for each"), emotions.none);
        Dialog.self.StartDialog();
        yield return new WaitUntil(() => Dialog.ended);
        // Needs at least three children, or GetChild throws. Only the first three get markers, but
        // RightCar accepts any child.
        for (int i = 0; i < 3; i++)
        {
            MiniMap.AddMarker(cars.GetChild(i), "Point", Color.blue);
        }
        UI.bottomText.text = string.Format(Tools.t("Угоните {0} машину", "Steal {0} car"), currentCar + 1);
        while(currentCar < 3)
        {
            yield return new WaitUntil(() => RightCar());
            MiniMap.RemoveMarker(Player.human.car.t);
            MiniMap.AddMarker(Boss.t, "Point", Color.yellow);
            yield return new WaitUntil(() => RightCar() && Tools.getDist(Player.t, Boss.t) < 100);
            // The name is read while the player is still driving, because the next wait ends only
            // once Player.human.car is null.
            string prevCar = Player.human.car.t.name;
            UI.bottomText.text = Tools.t("Выйдите из машины", "Leave the car");
            yield return new WaitUntil(() => Player.human.car == null);
            currentCar++;
            if (currentCar < 3)
            {
                MiniMap.RemoveMarker(Boss.t);
                UI.bottomText.text = string.Format(Tools.t("Угоните {0} машину", "Steal {0} car"), currentCar + 1);
                // The delivered car is destroyed only once the player is more than 300 units from
                // the boss. After the third delivery this step is skipped.
                yield return new WaitUntil(() => Tools.getDist(Player.t, Boss.t) > 300);
                
                EnterExitManager.DestroyByName(prevCar);
            }
        }
        Missions.self.Complete(900);
    }
    /// <summary>
    /// Polled by WaitUntil each frame; true when the player's current car matches the name of any
    /// child of cars.
    /// </summary>
    bool RightCar()
    {
        for (int i = 0; i < cars.childCount; i++)
        {
            if (Player.human.CarHasName(cars.GetChild(i).name)) return true;
        }
        return false;
    }
}
