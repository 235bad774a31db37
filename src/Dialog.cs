/*
 * Plays a dialog: phrases added with AddPhrase show one at a time in the bottom text, and a tap on
 * the screen shows the next. The controls are off while it runs; after the last phrase they are
 * back on and ended turns true.
 */
using System.Collections.Generic;
using UnityEngine;

// Эмоция говорящего
public enum emotions { none }

public class Dialog : MonoBehaviour
{
	public static Dialog self;
	public static bool ended = true;
	private List<string> phrases = new List<string>();
	private int current;

	private void Awake()
	{
		self = this;
	}

	public static void AddPhrase(string text, emotions emotion = emotions.none)
	{
		self.phrases.Add(text);
	}

	public void StartDialog()
	{
		ended = false;
		current = 0;
		UI.SetControls(false, false, true);
		UI.bottomText.text = phrases[0];
	}

	private void Update()
	{
		// Тап по экрану - следующая фраза
		if(ended || !Input.GetMouseButtonDown(0))
			return;
		if(++current < phrases.Count) {
			UI.bottomText.text = phrases[current];
			return;
		}
		phrases.Clear();
		UI.bottomText.text = string.Empty;
		UI.SetControls(true);
		ended = true;
	}
}
