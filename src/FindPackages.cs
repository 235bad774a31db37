/*
 * Runs the package hunt once mission 0 is current. Every child of "Packages" is collected and a
 * coroutine starts: meet the boss, talk, then pick up packages until eight are found. Distances
 * are polled every 0.1 s. A package within 1 unit is destroyed, unmarked and removed from the
 * list. Back at the boss, 100 is passed to Missions.self.Complete, and the player's money is left
 * unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FindPackages : MonoBehaviour {
    bool started;
    /// <summary>
    /// Filled once from the children of "Packages" and shrunk as pickups happen.
    /// </summary>
    List<Transform> packages = new List<Transform>();

    void Update()
    {
        if (!started && Missions.currentMission == 0)
        {
            Transform parent = GameObject.Find("Packages").transform;
            for (int i = 0; i < parent.childCount; i++)
            {
                packages.Add(parent.GetChild(i));
            }
            StartCoroutine(Mission());
            started = true;
        }
    }
    IEnumerator Mission()
    {
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Направляйтесь к зеленому маркеру на миникарте, чтобы встретиться с Лео", "Follow the green point on radar to meet Leo");
        yield return new WaitUntil(()=> Tools.getDist(Player.t, Boss.t) < 4);
        Boss.t.rotation = Quaternion.LookRotation(Player.t.position - Boss.t.position);
        MiniMap.RemoveMarker(Boss.t);
        Dialog.AddPhrase(Tools.t("<color=yellow>Привет, Лео! Мне сказали, у тебя есть для меня работа</color>", "<color=yellow>Hi, Leo! I've heard you have a job for me</color>"),
            emotions.none);
        Dialog.AddPhrase(Tools.t("Да, слушай, мой поставщик спрятал на стройке несколько пакетов с товаром. Найди их"
            , "Yes, listen, my partner hid few packages at a construction site. Find them"), emotions.none);
        Dialog.AddPhrase(Tools.t("<color=yellow>Хорошо, скоро буду</color>", "<color=yellow>Ok, I'll be there soon</color>"), emotions.none);
        Dialog.self.StartDialog();
        yield return new WaitUntil(() => Dialog.ended);
        UI.bottomText.text = Tools.t("Найдите пакеты", "Find the packages");
        for (int i = 0; i < packages.Count; i++)
        {
            MiniMap.AddMarker(packages[i], "Point", Color.yellow);
        }
        int cnt = 0;
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // Needs at least eight packages, or the loop waits forever.
        while (cnt < 8)
        {
            for (int i = 0; i < packages.Count; i++)
            {
                if (Tools.getDist(Player.t, packages[i]) < 1)
                {
                    // Unity destroys objects at the end of the frame, so the Transform is still
                    // valid for the marker lookup on the next line.
                    Destroy(packages[i].gameObject);
                    MiniMap.RemoveMarker(packages[i]);
                    // The package that shifts into slot i is skipped in this pass and checked on
                    // the next poll.
                    packages.RemoveAt(i);
                    cnt++;
                }
            }
            yield return wait;
        }
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Вернитесь к Лео", "Back to Leo");
        yield return new WaitUntil(()=> Tools.getDist(Player.t, Boss.t) < 4);
        Missions.self.Complete(100);
    }
}
