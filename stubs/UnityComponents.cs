/*
 * Stand-in for the Unity engine's built-in components (UnityEngine): Rigidbody (moved by the frame
 * loop, no gravity or collisions), Animator (parameters; its root motion moves the object forward
 * by "Forward"), Camera, Renderer with a box that follows its object, Mesh, MeshFilter, Material,
 * Sprite, CapsuleCollider and RectTransform.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		private Vector3 force;

		public void AddForce(Vector3 f) { force += f; }

		internal void Step(float dt)
		{
			velocity += force * dt;
			force = Vector3.zero;
			for(int i = 0; i < 3; i++)
				if(((int)constraints & (2 << i)) != 0)
					velocity[i] = 0;
			transform.position += velocity * dt;
		}
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	public class Animator : Behaviour
	{
		public bool applyRootMotion = true;
		/// <summary>Metres a second that a "Forward" of 1 moves the object while root motion is on.</summary>
		public float rootMotionSpeed = 4;
		private Dictionary<string, float> parameters = new Dictionary<string, float>();
		private float time;

		public float GetFloat(string name) => parameters.TryGetValue(name, out float v) ? v : 0;
		public void SetFloat(string name, float value) { parameters[name] = value; }
		// Damped: the value closes the share deltaTime / dampTime of the gap.
		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			SetFloat(name, dampTime > 0 ? Mathf.Lerp(GetFloat(name), value, deltaTime / dampTime) : value);
		}
		public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = time };

		internal void Step(float dt)
		{
			time += dt;
			if(applyRootMotion)
				transform.position += transform.forward * (GetFloat("Forward") * rootMotionSpeed * dt);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get {
				foreach(GameObject o in Engine.objects)
					if(o.CompareTag("MainCamera") && o.activeInHierarchy && o.GetComponent<Camera>() is Camera c)
						return c;
				return null;
			}
		}

		/// <summary>Perspective projection onto 0..1 across the view, with z the distance ahead.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float half = l.z * System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(0.5f + l.x / (2 * half), 0.5f + l.y / (2 * half), l.z);
		}
	}

	public class Material : Object { }
	public class Sprite : Object { }
	public class CapsuleCollider : Component { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		/// <summary>The box, centred at the object's position plus center, unrotated.</summary>
		public Vector3 center, size = Vector3.one;
		public Bounds bounds => new Bounds(transform.position + center, size);
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int vertexCount => vertices.Length;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class RectTransform : Component
	{
		public Vector2 sizeDelta, anchoredPosition;
	}
}
