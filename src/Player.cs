/*
 * Holds static references to the player's transform and Human plus the money total, so other
 * scripts reach them without lookups. AddMoney and SetMoney both refresh the money label after
 * changing the total.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
#pragma warning disable 0649
	public static Transform t;
	public static Human human;
#pragma warning restore 0649

	public static int money; // coins

	private void Awake()
	{
		t = transform;
		human = GetComponent<Human>();
	}

	public static void AddMoney(int _money)
	{
		money += _money;
		UI.UpdateMoney();
	}

	public static void SetMoney(int _money)
	{
		money = _money;
		UI.UpdateMoney();
	}
}
