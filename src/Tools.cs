/*
 * Static helpers shared by gameplay code: squared distances, text choice by system language, a
 * facing test, index shuffling and a percent chance.
 */
using UnityEngine;

public class Tools : MonoBehaviour
{
	/// <summary>
	/// The language is read once, when the class is first used, so later changes to the system
	/// language are not picked up.
	/// </summary>
	private static readonly bool rusLang = Application.systemLanguage == SystemLanguage.Russian;

	/** Методы */

	public static float getDist(Transform from, Transform to)
	{
		// Both distance helpers return squared length, so callers compare against squared limits;
		// getDist < 4 means within 2 units.
		return (from.position - to.position).sqrMagnitude;
	}

	public static float getDistPos(Vector3 from, Vector3 to)
	{
		return (from - to).sqrMagnitude;
	}

	/** Это функция выбирает язык текста, с которым сталкивается игрок
	 * (по языку системы)
	 */ public static string t(string rus, string eng)
	{
		return rusLang ? rus : eng;
	}

	/** Проверка, находится ли точка позади трансформа
	 * Если позади, то вернет true
	 * С помощью этого можно делать зону видимости/обнаружения мобов (например для стелса)
	 * range не обязательно
	 */ 
	public static bool IsBack(Transform t, Vector3 point, float range = 0)
	{
		// t.forward is unit length, so the dot product is distance along the facing; with range 5,
		// a point 3 units ahead still counts as behind.
		return Vector3.Dot(t.forward, point - t.position) < range;
	}

	/** Перемешать массив
	 */ public static int[] Shuffle(int length)
	{
		int[] arr = new int[length];
		for(int i = 0; i < length; i++)
			arr[i] = i;
		for(int i = 0; i < arr.Length; i++) {
			int tmp = arr[i];
			// Swapping each slot with a random slot from i to the end is a Fisher–Yates shuffle;
			// Shuffle(3) can return, for example, {2,0,1}.
			int index = UnityEngine.Random.Range(i, arr.Length);
			arr[i] = arr[index];
			arr[index] = tmp;
		}
		return arr;
	}

	/** Скучное Math.random но в процентах
	 * Например есть шанс 10 процентов на спавн
	 */ public static bool Chance(int percents)
	{
		// Chance(10) is true about one time in ten, and Chance(100) is always true, because
		// Random.value never exceeds 1.
		return Random.value <= (percents / 100f);
	}
}
