/*
 * Stand-in for the Unity engine's player loop and services (UnityEngine): Time, Input,
 * PlayerPrefs (kept in a file), Application.systemLanguage, Resources, Debug, Physics.Raycast
 * against renderers' boxes, WaitUntil and WaitForSeconds. Engine is this stand-in's own driving
 * surface: the host builds a scene, fills the asset table, then steps frames and hands input in.
 * Each frame keeps Unity's order: every Awake, then Start before an object's first update,
 * FixedUpdate on a fixed step (rigidbodies move after it), Update, root motion, coroutines, and
 * the destruction of what was destroyed. Inactive objects and disabled behaviours get no calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> toDestroy = new List<Object>();
		private static float fixedTime;

		/// <summary>Destroys the scene and starts an empty one, with time and input reset.</summary>
		public static void NewScene()
		{
			foreach(GameObject o in objects.ToList())
				DestroyNow(o);
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			Time.time = fixedTime = 0;
			Input.axes.Clear();
			Input.tapped = false;
		}

		/// <summary>Puts an object into the asset table that Resources.Load reads; a GameObject leaves the scene.</summary>
		public static void AddAsset(string path, Object asset)
		{
			if(asset is GameObject go)
				objects.Remove(go);
			Resources.assets[path] = asset;
		}

		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

		/// <summary>A tap on the screen, seen by Input.GetMouseButtonDown(0) during the next frame.</summary>
		public static void Tap() { Input.tapped = true; }

		public static void PointerDown(GameObject go, Vector2 position) { Send<EventSystems.IPointerDownHandler>(go, h => h.OnPointerDown(Event(position))); }
		public static void Drag(GameObject go, Vector2 position) { Send<EventSystems.IDragHandler>(go, h => h.OnDrag(Event(position))); }
		public static void PointerUp(GameObject go, Vector2 position) { Send<EventSystems.IPointerUpHandler>(go, h => h.OnPointerUp(Event(position))); }

		private static EventSystems.PointerEventData Event(Vector2 position) => new EventSystems.PointerEventData(EventSystems.EventSystem.current) { position = position };

		private static void Send<T>(GameObject go, Action<T> call)
		{
			foreach(T h in go.components.OfType<T>().ToList())
				if(((Behaviour)(object)h).isActiveAndEnabled)
					call(h);
		}

		/// <summary>Runs frames for the given time.</summary>
		public static void Run(float seconds, Action afterFrame = null)
		{
			for(float t = 0; t < seconds - 1e-4f; t += Time.frameTime) {
				Frame();
				afterFrame?.Invoke();
			}
		}

		public static void Frame()
		{
			foreach(MonoBehaviour b in Components<MonoBehaviour>().Where(b => !b.awoken)) {
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach(MonoBehaviour b in Components<MonoBehaviour>().Where(b => !b.started && b.enabled)) {
				b.started = true;
				Call(b, "Start");
			}
			Time.time += Time.frameTime;
			while(fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f) {
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				foreach(Rigidbody rb in Components<Rigidbody>())
					rb.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = Time.frameTime;
			Each("Update");
			foreach(Animator a in Components<Animator>().Where(a => a.enabled))
				a.Step(Time.deltaTime);
			foreach(Coroutine c in coroutines.ToList())
				if(c.owner == null || !c.owner.gameObject.activeInHierarchy || Ready(c) && !Advance(c))
					coroutines.Remove(c);
			foreach(Object o in toDestroy.ToList())
				DestroyNow(o);
			toDestroy.Clear();
			Input.tapped = false;
		}

		private static IEnumerable<T> Components<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		private static void Each(string method)
		{
			foreach(MonoBehaviour b in Components<MonoBehaviour>())
				if(b.started && b.isActiveAndEnabled)
					Call(b, method);
		}

		private static void Call(MonoBehaviour b, string method)
		{
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
		}

		// Whether the coroutine's yield instruction lets it go on.
		private static bool Ready(Coroutine c)
		{
			return c.routine.Current switch {
				WaitForSeconds _ => Time.time >= c.resumeAt - 1e-5f,
				WaitUntil w => w.predicate(),
				_ => true
			};
		}

		// Steps the coroutine to its next yield; false when it has ended.
		internal static bool Advance(Coroutine c)
		{
			if(!c.routine.MoveNext())
				return false;
			if(c.routine.Current is WaitForSeconds w)
				c.resumeAt = Time.time + w.seconds;
			return true;
		}

		private static void DestroyNow(Object o)
		{
			if(o.destroyed)
				return;
			if(o is GameObject go) {
				foreach(Transform child in go.transform.children.ToList())
					DestroyNow(child.gameObject);
				foreach(Component c in go.components.ToList())
					DestroyNow(c);
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if(o is Component c) {
				if(c is MonoBehaviour b && b.awoken)
					Call(b, "OnDestroy");
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}
	}

	public static class Time
	{
		public static float deltaTime, time;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>The length of one frame of the stand-in's loop.</summary>
		public static float frameTime = 0.02f;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitUntil
	{
		internal Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	public static class Input
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool tapped;
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
		public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
	}

	/// <summary>Kept in a "key=value" file, written on every change so that a restart resumes.</summary>
	public static class PlayerPrefs
	{
		private static string _path = "PlayerPrefs.txt";
		private static Dictionary<string, int> values;

		public static string path { get => _path; set { _path = value; values = null; } }

		private static Dictionary<string, int> Values => values ??= File.Exists(_path)
			? File.ReadAllLines(_path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(_path, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		public static SystemLanguage systemLanguage =>
			(Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Transform transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>Casts against the boxes of active renderers; a box is hit only when the ray enters it from outside.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = ~0)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			direction.Normalize();
			foreach(Renderer r in Engine.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0).SelectMany(o => o.components.OfType<Renderer>())) {
				if(!r.enabled)
					continue;
				Bounds b = r.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				for(int i = 0; i < 3; i++) {
					if(Mathf.Abs(direction[i]) < 1e-8f) {
						if(origin[i] < b.min[i] || origin[i] > b.max[i])
							far = -1;
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
					if(Math.Min(t1, t2) > near) {
						near = Math.Min(t1, t2);
						axis = i;
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if(axis < 0 || near < 0 || near > far || near > maxDistance || near >= hit.distance)
					continue;
				var normal = Vector3.zero;
				normal[axis] = -Math.Sign(direction[axis]);
				hit = new RaycastHit { point = origin + direction * near, normal = normal, distance = near, transform = r.transform };
			}
			return hit.transform != null;
		}
	}
}
