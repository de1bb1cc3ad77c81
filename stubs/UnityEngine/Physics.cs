// Stand-in for the Unity 4 engine (UnityEngine): physics without simulation. Colliders are spheres at their
// transforms; rays and overlaps test them; bodies take forces and move by their velocity each fixed step.
// Contacts are not simulated: the host sends them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool enabled { get; set; } = true;

		internal float worldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
	}

	public class CharacterController : Component { }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool isKinematic;
		public Vector3 velocity = Vector3.zero;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			// The velocity changes at once, unlike Unity, where added forces only act when the
			// next physics step runs.
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

		// a force for one fixed step, fading to nothing at the radius, away from the centre lowered by upwardsModifier
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			float d = (transform.position - explosionPosition).magnitude;
			if (d > explosionRadius) return;
			Vector3 away = transform.position - (explosionPosition + Vector3.down * upwardsModifier);
			AddForce(away.normalized * explosionForce * (1 - d / explosionRadius));
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;

		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collision(GameObject other, Vector3 relativeVelocity)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
		}

		public GameObject gameObject { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class LayerMask
	{
		static Dictionary<string, int> layers;

		// Unity's built-in layers and the project's own, read from ProjectSettings/TagManager.asset
		public static int NameToLayer(string layerName)
		{
			if (layers == null)
			{
				layers = new Dictionary<string, int>();
				string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
				bool inList = false;
				int index = 0;
				foreach (string line in File.ReadAllLines(path))
				{
					if (line.Trim() == "layers:") { inList = true; continue; }
					if (!inList) continue;
					if (!line.TrimStart().StartsWith("-")) break;
					string name = line.Trim().Substring(1).Trim();
					if (name.Length > 0) layers[name] = index;
					index++;
				}
			}
			return layers.TryGetValue(layerName, out int layer) ? layer : -1;
		}
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		static readonly bool[,] ignored = new bool[32, 32];
		public static int solverIterationCount = 6;

		internal static void Clear()
		{
			Array.Clear(ignored, 0, ignored.Length);
			solverIterationCount = 6;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored[layer1, layer2]; }

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Host.Live<Rigidbody>().ToList())
				if (!rb.isKinematic) rb.transform.position += rb.velocity * dt;
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Host.Live<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 oc = origin - c.transform.position;
				float r = c.worldRadius, b = Vector3.Dot(oc, d), q = oc.sqrMagnitude - r * r;
				if (q <= 0) continue; // a ray that starts inside a collider does not hit it
				float disc = b * b - q;
				if (disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0 || t > best) continue;
				best = t;
				found = true;
				hitInfo.collider = c;
				hitInfo.distance = t;
				hitInfo.point = origin + d * t;
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders(DefaultRaycastLayers).Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.worldRadius).ToArray();
		}
	}
}
