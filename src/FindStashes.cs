/*
 * Runs the stash hunt once mission 0 is current. Every child of "Stashes" is collected, and a
 * coroutine leads the player from the boss dialog to the stashes. Positions are polled every 0.1
 * s. Each stash within 1 unit is destroyed, unmarked and removed from the list until five are
 * found. Back at the boss, 100 is passed to Missions.self.Complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FindStashes : MonoBehaviour {
    bool started;
    /// <summary>
    /// Filled once from the children of "Stashes" and shrunk as pickups happen.
    /// </summary>
    List<Transform> stashes = new List<Transform>();

    void Update()
    {
        if (!started && Missions.currentMission == 0)
        {
            Transform parent = GameObject.Find("Stashes").transform;
            for (int i = 0; i < parent.childCount; i++)
            {
                stashes.Add(parent.GetChild(i));
            }
            StartCoroutine(Mission());
            started = true;
        }
    }
    IEnumerator Mission()
    {
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Направляйтесь к зеленому маркеру на миникарте, чтобы встретиться с Алексом", "Follow the green point on radar to meet Alex");
        yield return new WaitUntil(()=> Tools.getDist(Player.t, Boss.t) < 4);
        Boss.t.rotation = Quaternion.LookRotation(Player.t.position - Boss.t.position);
        MiniMap.RemoveMarker(Boss.t);
        Dialog.AddPhrase(Tools.t("<color=yellow>Дарова, Алекс! Подкинешь работу?</color>", "<color=yellow>Hi, Alex! Do you have a job for me?</color>"), emotions.none);
        Dialog.AddPhrase(Tools.t("Привет, да. Барыга спрятал несколько заначек на пляже, нужно их найти", "Hi, yes. My drug dealer hid few stashes on the beach. Can you find them?"), emotions.none);
        Dialog.AddPhrase(Tools.t("<color=yellow>Ок, скоро буду</color>", "<color=yellow>Yes, I'll do it</color>"), emotions.none);
        Dialog.self.StartDialog();
        yield return new WaitUntil(() => Dialog.ended);
        UI.bottomText.text = Tools.t("Найдите заначки", "Find the stashes");
        for (int i = 0; i < stashes.Count; i++)
        {
            MiniMap.AddMarker(stashes[i], "Point", Color.yellow);
        }
        int cnt = 0;
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // Needs at least five stashes, or the loop never exits.
        while (cnt < 5)
        {
            for (int i = 0; i < stashes.Count; i++)
            {
                if (Tools.getDist(Player.t, stashes[i]) < 1)
                {
                    // Destruction takes effect at the end of the frame, so RemoveMarker can still
                    // match this Transform.
                    Destroy(stashes[i].gameObject);
                    MiniMap.RemoveMarker(stashes[i]);
                    // After the removal, the next stash in slot i waits until the following poll.
                    stashes.RemoveAt(i);
                    cnt++;
                }
            }
            yield return wait;
        }
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Вернитесь к Алексу", "Back to Alex");
        yield return new WaitUntil(() => Tools.getDist(Player.t, Boss.t) < 4);
        Missions.self.Complete(100);
    }
}
