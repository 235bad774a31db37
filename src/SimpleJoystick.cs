/*
 * The on-screen stick. Pressing and dragging it sets the Horizontal and Vertical axes of
 * CrossPlatformInputManager, -1..1 across range pixels from where it was pressed; releasing it
 * clears them, so the keyboard counts again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class SimpleJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	public float range = 100;
	private Vector2 start;

	public void OnPointerDown(PointerEventData eventData)
	{
		start = eventData.position;
		OnDrag(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 v = (eventData.position - start) / range;
		if(v.magnitude > 1)
			v = v / v.magnitude;
		CrossPlatformInputManager.SetAxis("Horizontal", v.x);
		CrossPlatformInputManager.SetAxis("Vertical", v.y);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		CrossPlatformInputManager.ClearAxis("Horizontal");
		CrossPlatformInputManager.ClearAxis("Vertical");
	}

	// Скрытый джойстик отпускается
	public void SetActive(bool v, bool dialog = false)
	{
		if(!v)
			OnPointerUp(null);
		gameObject.SetActive(v);
	}
}
