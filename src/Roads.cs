/*
 * Turns every road mesh under the second child of this object into a Road and picks which road a
 * moving object should follow next. Each Road samples two point lists along its mesh, one per
 * direction of travel. GetPoints returns the list whose first point is nearer. GetClosest keeps
 * the roads that are near and ahead, then chooses one at random or the one nearest a destination.
 */
using UnityEngine;

public class Roads : MonoBehaviour
{
	// Все дороги
	private static Road[] roads;

	private void Awake()
	{
		// Roads are read from child index 1; the child order sets the array order and so decides
		// which road is the fallback roads[0].
		Transform parent = transform.GetChild(1);
		roads = new Road[parent.childCount];
		for(int i = 0; i < parent.childCount; i++)
			roads[i] = new Road(parent.GetChild(i));
	}

	/// <summary>
	/// Запретить или разрешить машине/пешеходу двигаться по дороге
	/// </summary>
	/// <param name="t">Дорога</param>
	/// <param name="v">Заблокирована ли дорога</param>
	public static void Block(Transform t, bool v = true)
	{
		System.Array.Find(roads, el => el.t == t).blocked = v;
	}

	/// <summary>
	/// Найти ближайшую дорогу для машины
	/// </summary>
	/// <param name="t">Трансформ, двигающейся по дорогам</param>
	/// <param name="currentRoad">Текущая дорога трансформа</param>
	/// <param name="destination">Куда нужно приехать</param>
	public static Road GetClosest(Transform t, Road currentRoad, Transform destination)
	{
		// Candidates exclude the current road, blocked roads and any road whose nearer start is behind the
		// object; a road is also dropped when both starts are beyond about 31.6 units, since the
		// 1e3 limit compares squared distances.
		Road[] a = System.Array.FindAll(roads, el => el != currentRoad && !el.blocked && el.Check(t));

		// If nothing qualifies, the object keeps its current road, or gets the first road when it
		// has none yet.
		if(a.Length > 0)
			return destination != null ? GetClosestToTransform(destination, a) : a[Random.Range(0, a.Length)];
		else
			return currentRoad ?? roads[0];
	}

	/// <summary>
	/// Найти ближайшую дорогу из массива
	/// </summary>
	/// <param name="t">Трансформ, двигающийся по дорогам</param>
	/// <param name="_roads">Массив дорог</param>
	private static Road GetClosestToTransform(Transform t, Road[] _roads)
	{
		float minDist = float.MaxValue;
		float dist = 0;
		int index = 0;

		for(int i = 0; i < _roads.Length; i++)
		{
			// Each road is measured from the destination to the start of the list the destination
			// would use; the nearest wins, and ties keep the earlier road.
			if((dist = Tools.getDistPos(t.position, _roads[i].GetPoints(t)[0])) < minDist)
			{
				minDist = dist;
				index = i;
			}
		}
		return _roads[index];
	}

	/// <summary>
	/// Получить все дороги, доступные пешеходу
	/// </summary>
	public static Road[] GetPeopleRoads()
	{
		// The internal array itself is returned, so a caller that changes it changes the shared
		// road list.
		return roads;
	}
}

// Дорога
public class Road
{
	public Transform t; // игровой объект траффика
	public bool blocked;

	private float width;
	private int vc;
	private Vector3[] vertices;
	private Vector3[] points; // точки для езды пешехода и машинок (пешходы ездят по центру машин. дорог)
	private Vector3[] points2;

	// Смещение в вершинах
	// Смещение может меняться для производительности и баланса близи и производительности
	// Ближи - разный угол поворота пешехода рядом с вершиной, это можно устранить "Разбиением по точкам 2D"
	private int offset = 10;

	// Конструктор дороги
	public Road(Transform t)
	{
		this.t = t;
		Mesh mesh = t.GetComponent<MeshFilter>().sharedMesh;
		vertices = mesh.vertices;
		vc = mesh.vertexCount;
		GeneratePoints();
	}

	// Проверяем, что дорога доступна для человека
	public bool Check(Transform t)
	{
		// Дистанция от пешехода до ближайшей и дальней точки дороги
		float dist1 = Tools.getDistPos(t.position, points[0]);
		float dist2 = Tools.getDistPos(t.position, points2[0]);
		if(dist1 > 1e3 && dist2 > 1e3) // если дорога далеко, то выходим
			return false;
		// The road is accepted when its nearer start point lies ahead of or exactly beside the
		// object's facing.
		return !Tools.IsBack(t, dist2 < dist1 ? points2[0] : points[0]);
	}

	// Генерирует точки вдоль дороги
	// Точки генерируются так, чтобы преследующая или едущая манинка могли выбирать следующую точку.
	// Следущика точка должна находиться впереди. Тем самым создается иллюзия движения
	private void GeneratePoints()
	{
		int j = 0;
		// Each list gets one slot per point of its loop and one more: with 105 vertices the forward
		// loop fills i = 5, 15, ..., 95 and the backward loop i = 99, 89, ..., 9, ten points each.
		points = new Vector3[(vc - 6) / offset + 2];
		points2 = new Vector3[(vc - 7) / offset + 2];

		// при 5 и при vc - 6 - оптимальные числа, ближе к краям будут отрицательные вершины, что вызывает ошибки
		for(int i = 5; i < vc; i += offset) {
			// Forward points sit 20% of the way from vertex i toward i-1; backward points sit 80%
			// of the way from i+1 toward i.
			points[j++] = Vector3.Lerp(
				vertices[i],
				vertices[i - 1],
				0.2f
			);
		}
		j = 0;
		for(int i = vc - 6; i > 0; i -= offset) {
			points2[j++] = Vector3.Lerp(
				vertices[i + 1],
				vertices[i],
				0.8f
			);
		}
		// The last slot extends the path past its end: LerpUnclamped with t=5 from the second-last
		// to the last point lands four spacings beyond the last point.
		points[points.Length - 1] = Vector3.LerpUnclamped(points[points.Length - 3], points[points.Length - 2], 5);
		points2[j] = Vector3.LerpUnclamped(points2[j - 2], points2[j - 1], 5);
	}

	// Возвращает массив точек в зависимости от того пришли мы по root или path.
	// Если dist (дистанция до первой точки) отсюда меньше, значит мы приехали по path-у.
	// Это нужно при смене дороги на другую
	public Vector3[] GetPoints(Transform t)
	{
		// Choosing the list whose first point is nearer means an object arriving at either end
		// travels away from that end.
		return Tools.getDistPos(t.position, points2[0]) < Tools.getDistPos(t.position, points[0])
			? points2 : points;
	}
}
