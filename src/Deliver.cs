/*
 * Runs the delivery job once mission 0 is current. It collects every child of "Narkos" as a buyer
 * and starts a coroutine: meet the boss, talk, then visit buyers until five sales are made. It
 * polls buyer distances every 0.1 s, and each buyer within 4 units gets a dialog and pays 100. The
 * buyer's marker and list entry are then removed, so nobody is served twice. Back at the boss, the
 * player's money is set to 0 and 100 goes to Missions.self.Complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Deliver : MonoBehaviour {
    bool started;
    /// <summary>
    /// Filled once from the children of "Narkos"; entries are removed as buyers are served.
    /// </summary>
    List<Transform> narkos = new List<Transform>();

    void Update()
    {
        if (!started && Missions.currentMission == 0)
        {
            Transform parent = GameObject.Find("Narkos").transform;
            for (int i = 0; i < parent.childCount; i++)
            {
                narkos.Add(parent.GetChild(i));
            }
            StartCoroutine(Mission());
            started = true;
        }
    }
    IEnumerator Mission()
    {
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Направляйтесь к зеленому маркеру на миникарте, чтобы встретиться с Винсентом", "Follow the green point on radar to meet Vincent");
        yield return new WaitUntil(() => Tools.getDist(Player.t, Boss.t) < 4);
        Boss.t.rotation = Quaternion.LookRotation(Player.t.position - Boss.t.position);
        MiniMap.RemoveMarker(Boss.t);
        Dialog.AddPhrase(Tools.t("<color=yellow>Привет, Винсент! Есть работа для меня?</color>", "<color=yellow>Hi, Vincent! Do you have any job for me?</color>"),
            emotions.none);
        Dialog.AddPhrase(Tools.t("Да, есть кое-что. Нужно распостранить этот товар. Сможешь?",
            "Yes, I have something. Can you distribute this stuff?"), emotions.none);
        Dialog.AddPhrase(Tools.t("<color=yellow>Да, без проблем</color>", "<color=yellow>Yes, no problem</color>"), emotions.none);
        Dialog.self.StartDialog();
        yield return new WaitUntil(() => Dialog.ended);
        UI.bottomText.text = Tools.t("Распостраните товар", "Distribute the stuff");
        for (int i = 0; i < narkos.Count; i++)
        {
            MiniMap.AddMarker(narkos[i], "Point", Color.yellow);
        }
        int cnt = 0;
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // Needs at least five buyers, or this loop never ends.
        while (cnt < 5)
        {
            // After RemoveAt(i), the next buyer shifts into slot i and i still advances. That
            // buyer is skipped in this pass and checked on the next poll.
            for (int i = 0; i < narkos.Count; i++)
            {
                if (Tools.getDist(Player.t, narkos[i]) < 4)
                {
                    Dialog.AddPhrase(Tools.t("Есть что-нибудь для меня?", "Do you have something for me?"), emotions.none);
                    Dialog.AddPhrase(Tools.t("<color=yellow>Да, товар первоклассный</color>", "<color=yellow>Yes, this stuff is perfect</color>"), emotions.none);
                    Dialog.AddPhrase(Tools.t("Ок, я возьму", "Ok, I'll take it"), emotions.none);
                    Dialog.self.StartDialog();
                    // Turns the buyer toward the player while the dialog plays.
                    narkos[i].rotation = Quaternion.LookRotation(Player.t.position - narkos[i].position);
                    yield return new WaitUntil(()=>Dialog.ended);
                    UI.bottomText.text = Tools.t("Распостраните товар", "Distribute the stuff");
                    // Five sales add 5 × 100 = 500 before the money is reset at the end.
                    Player.AddMoney(100);
                    MiniMap.RemoveMarker(narkos[i]);
                    narkos.RemoveAt(i);
                    cnt++;
                }
            }
            yield return wait;
        }
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Вернитесь к Винсенту", "Back to Vincent");
        yield return new WaitUntil(()=> Tools.getDist(Player.t, Boss.t) < 4);
        // Money is set to 0 whatever the player holds, including the 500 from sales.
        Player.SetMoney(0);
        Missions.self.Complete(100);
    }
}
