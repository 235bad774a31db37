/*
 * Runs the debt collection once mission 0 is current. Every child of "Borrowers" is collected and
 * a coroutine starts: meet the boss, talk, then visit borrowers until six have paid. Distances are
 * polled every 0.1 s. A borrower within 4 units triggers a dialog and adds a random sum to the
 * player's money. That borrower's marker and list entry are then dropped. Back at the boss, money
 * is set to 0 and 100 goes to Missions.self.Complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetMoney : MonoBehaviour {
    bool started;
    /// <summary>
    /// Filled once from "Borrowers"; each entry is removed after paying, so it can't pay twice.
    /// </summary>
    List<Transform> borrowers = new List<Transform>();

    void Update()
    {
        if (!started && Missions.currentMission == 0)
        {
            Transform parent = GameObject.Find("Borrowers").transform;
            for (int i = 0; i < parent.childCount; i++)
            {
                borrowers.Add(parent.GetChild(i));
            }
            StartCoroutine(Mission());
            started = true;
        }
    }
    IEnumerator Mission()
    {
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Направляйтесь к зеленому маркеру на миникарте, чтобы встретиться с Винсентом", "Follow the green point on radar to meet Vincent");
        yield return new WaitUntil(()=> Tools.getDist(Player.t, Boss.t) < 4);
        Boss.t.rotation = Quaternion.LookRotation(Player.t.position - Boss.t.position);
        MiniMap.RemoveMarker(Boss.t);
        Dialog.AddPhrase(Tools.t("<color=yellow>Здравствуй, Винсент! Мне нужна работа, предложишь что-нибудь?</color>", 
            "<color=yellow>Hi, Vincent! I need a job, do you have something?</color>"), emotions.none);
        Dialog.AddPhrase(Tools.t("Есть одно дельце специально для тебя. Нужно забрать деньги у должников",
            "Yes, I have one job especially for you. You need to get money from borrowers"), emotions.none);
        Dialog.AddPhrase(Tools.t("<color=yellow>Можешь на меня положиться</color>", "<color=yellow>Ok, you can count on me</color>"), emotions.none);
        Dialog.self.StartDialog();
        yield return new WaitUntil(() => Dialog.ended);
        UI.bottomText.text = Tools.t("Заберите деньги у заемщиков", "Get money from borrowers");
        for (int i = 0; i < borrowers.Count; i++)
        {
            MiniMap.AddMarker(borrowers[i], "Point", Color.yellow);
        }
        int cnt = 0;
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // Needs at least six borrowers, or the loop never ends.
        while (cnt < 6)
        {
            // A borrower shifted into slot i by RemoveAt is skipped in this pass and checked on
            // the next poll.
            for (int i = 0; i < borrowers.Count; i++)
            {
                if (Tools.getDist(Player.t, borrowers[i]) < 4)
                {
                    Dialog.AddPhrase(Tools.t("<color=yellow>Я от Винсента, он хочет получить свои деньги</color>", "<color=yellow>I'm from Vincent. He wants his money back</color>"), emotions.none);
                    Dialog.AddPhrase(Tools.t("Да, конечно, здесь все", "Of course, here you are"), emotions.none);
                    Dialog.self.StartDialog();
                    // The borrower faces the player while the dialog runs.
                    borrowers[i].rotation = Quaternion.LookRotation(Player.t.position - borrowers[i].position);
                    yield return new WaitUntil(()=>Dialog.ended);
                    UI.bottomText.text = Tools.t("Заберите деньги у заемщиков", "Get money from borrowers");
                    // The integer Random.Range excludes its upper bound, so each payment is 100 to
                    // 199. Six payments add 600 to 1194.
                    Player.AddMoney(Random.Range(100, 200));
                    MiniMap.RemoveMarker(borrowers[i]);
                    borrowers.RemoveAt(i);
                    cnt++;
                }
            }
            yield return wait;
        }
        MiniMap.AddMarker(Boss.t, "Point", Color.green);
        UI.bottomText.text = Tools.t("Вернитесь к Винсенту", "Back to Vincent");
        yield return new WaitUntil(()=> Tools.getDist(Player.t, Boss.t) < 4);
        // Money is reset to 0 whatever was collected.
        Player.SetMoney(0);
        Missions.self.Complete(100);
    }
}
