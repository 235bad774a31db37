/*
 * Runs the profit collection once mission 0 is current. It scans "Buildings" for names containing
 * "HelthyFood" and uses each match's first child as a trader. A coroutine leads the player from
 * the boss dialog to the traders. Distances are polled every 0.5 s, and each trader within 5 units
 * plays a dialog and pays a random sum. The trader is then unmarked and dropped until five have
 * paid. Back at the boss, money is set to 0 and 100 goes to Missions.self.Complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetProfit : MonoBehaviour {
    bool started;
    /// <summary>
    /// The first child of each matching building, not the building itself; each match needs at
    /// least one child.
    /// </summary>
    List<Transform> traders = new List<Transform>();

	void Update () {
        if (!started && Missions.currentMission == 0)
        {
            Transform parent = GameObject.Find("Buildings").transform;
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform t = parent.GetChild(i);
                if (t.name.IndexOf("HelthyFood") != -1)
                {
                    traders.Add(t.GetChild(0));
                }
            }
            StartCoroutine(Mission());
            started = true;
        }
	}
    IEnumerator Mission()
    {
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Направляйтесь к зеленому маркеру на миникарте, чтобы встретиться с Луиджи", "Follow the green point on radar to meet Luigy");
        yield return new WaitUntil(() => Tools.getDist(Player.t, Boss.t) < 4);
        Boss.t.rotation = Quaternion.LookRotation(Player.t.position - Boss.t.position);
        MiniMap.RemoveMarker(Boss.t);
        Dialog.AddPhrase(Tools.t("Здравствуй, Стив. Мне нужно собрать прибыль с моих точек. Сделаешь?", "Hi Steve. I need to take profit from my stalls. Can you do it for me?"), emotions.none);
        Dialog.AddPhrase(Tools.t("<color=yellow>Да, конечно</color>", "<color=yellow>Yes, of course</color>"), emotions.none);
        Dialog.self.StartDialog();
        yield return new WaitUntil(()=> Dialog.ended);
        UI.bottomText.text = Tools.t("Соберите деньги с точек Луиджи", "Take profit from Luigy's stalls");
        for (int i = 0; i < traders.Count; i++)
        {
            MiniMap.AddMarker(traders[i], "Point", Color.yellow);
        }
        int cnt = 0;
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        // Needs at least five matching buildings, or this loop never exits.
        while (cnt < 5)
        {
            // A trader shifted into slot i by RemoveAt waits for the next poll, 0.5 s later.
            for (int i = 0; i < traders.Count; i++)
            {
                if (Tools.getDist(Player.t, traders[i]) < 5)
                {
                    Dialog.AddPhrase(Tools.t("Здравствуйте! Что желаете?", "Hello! What would you like?"), emotions.none);
                    Dialog.AddPhrase(Tools.t("<color=yellow>Я от Луиджи</color>", "<color=yellow>I come from Luigy</color>"), emotions.none);
                    Dialog.AddPhrase(Tools.t("Понял, вот деньги", "Ok, here's the money"), emotions.none);
                    Dialog.self.StartDialog();
                    yield return new WaitUntil(() => Dialog.ended);
                    UI.bottomText.text = Tools.t("Соберите деньги с точек Луиджи", "Take profit from Luigy's stalls");
                    MiniMap.RemoveMarker(traders[i]);
                    traders.RemoveAt(i);
                    // Integer Random.Range excludes 200, so each stall pays 50 to 199. Five stalls
                    // add 250 to 995.
                    Player.AddMoney(Random.Range(50, 200));
                    cnt++;
                }
            }
            yield return wait;
        }
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Вернитесь к Луиджи", "Back to Luigy");
        yield return new WaitUntil(() => Tools.getDist(Player.t, Boss.t) < 4);
        // Money is reset to 0 whatever the stalls paid.
        Player.SetMoney(0);
        Missions.self.Complete(100);
    }
}
