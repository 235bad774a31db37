/*
 * Pushes opposite forces onto two wheels: compressions 0.6 and 0.4 give 0.2 × 6000 = 1200, so
 * wheel1 gets +1200 and wheel2 gets −1200.
 */
using UnityEngine;

public class TSAntiRollBar : MonoBehaviour
{
	public TSSimpleCar_Wheel wheel1;
	public TSSimpleCar_Wheel wheel2;
	public float coefficient = 6000;
	void FixedUpdate()
	{
		var antiRollBarForce = (wheel1.compression - wheel2.compression) * coefficient;
		wheel1.AntiRollBarForce = antiRollBarForce;
		wheel2.AntiRollBarForce = -antiRollBarForce;    
	}
}
