/*
 * The enter/exit car button. Each frame it picks the nearest car that the player on foot can
 * enter; the button's action enters it, the mirror of Human.LeaveCar, or leaves the car that the
 * player drives.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnterExitManager : MonoBehaviour
{
	public static EnterExitCar currentCar;
	public static List<EnterExitCar> cars = new List<EnterExitCar>();
	private const float enterDist = 16; // квадрат расстояния: 4 метра

	private void Update()
	{
		currentCar = null;
		if(Player.human.car != null)
			return;
		float minDist = enterDist;
		foreach(EnterExitCar car in cars) {
			float dist = Tools.getDist(Player.t, car.t);
			if(!car.disabled && car.gameObject.activeInHierarchy && dist < minDist) {
				minDist = dist;
				currentCar = car;
			}
		}
	}

	// Действие кнопки
	public void EnterExit()
	{
		if(Player.human.car != null)
			Player.human.LeaveCar();
		else if(currentCar != null)
			EnterCar();
	}

	private static void EnterCar()
	{
		UI.SetControls(false);
		UI.carControls.SetActive(true);

		MyCamera.SetTarget(currentCar.t);

		currentCar.vehicleInput.enabled = true;
		currentCar.rb.constraints = RigidbodyConstraints.None;

		MiniMap.player = currentCar.t;
		Player.human.EnterCar();
	}

	public static EnterExitCar GetByName(string name)
	{
		return cars.Find(car => car.t.name == name);
	}

	public static void DestroyByName(string name)
	{
		Destroy(GetByName(name).gameObject);
	}
}
