/*
 * Turns a held UI button into a value that ramps between 0 and 1, which the car controls read like
 * an axis. Pointer events only set a flag, and Update moves input toward 1 while pressed and back
 * toward 0 when released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// Количество поворотов рулем в секунду, зависит от sensitivity.
// Например, при sensitivity = 1 руль повернется лева на макс. угол за 1 секунду,
// при sensitivity = 2 руль повернется на макс. угол за 0.5 секунды
public class MobileInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	private bool pressing;
	private const float sensitivity = 1;
	[HideInInspector]
	public float input;
	
	public void OnPointerDown(PointerEventData eventData)
	{
		pressing = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		pressing = false;
	}

	private void Update()
	{
		// With sensitivity 1 a full press takes one second; at 60 fps each frame adds about 0.017,
		// and Clamp01 keeps the value in range.
		input = Mathf.Clamp01(input + Time.deltaTime * sensitivity * (pressing ? 1 : -1));
	}
}
