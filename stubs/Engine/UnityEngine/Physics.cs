// Stand-in for the Unity engine: colliders, ray casts and overlap tests in world space (no simulation), and the camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal abstract bool Raycast(Ray ray, out float distance);
		internal abstract bool Overlaps(Vector3 center, float radius);

		internal static IEnumerable<Collider> Live()
		{
			foreach (GameObject go in EngineLoop.objects.ToArray())
			{
				if (!go.running) continue;
				foreach (Component c in go.components)
					if (c is Collider collider && collider.enabled) yield return collider;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
		public Vector3 center;

		internal override bool Raycast(Ray ray, out float distance)
		{
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (ray.origin - transform.position) - center;
			Vector3 d = inverse * ray.direction;
			float near = 0f, far = float.MaxValue;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { size.x / 2f, size.y / 2f, size.z / 2f };
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (Math.Abs(origin[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - origin[i]) / dir[i], t2 = (half[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			distance = near;
			return true;
		}

		internal override bool Overlaps(Vector3 point, float radius)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (point - transform.position) - center;
			Vector3 closest = new Vector3(Math.Clamp(p.x, -size.x / 2f, size.x / 2f), Math.Clamp(p.y, -size.y / 2f, size.y / 2f), Math.Clamp(p.z, -size.z / 2f, size.z / 2f));
			return (p - closest).magnitude <= radius;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 m = ray.origin - transform.position;
			float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - radius * radius;
			distance = 0f;
			float discriminant = b * b - c;
			if (c > 0f && b > 0f || discriminant < 0f) return false;
			distance = Math.Max(0f, -b - (float)Math.Sqrt(discriminant));
			return true;
		}

		internal override bool Overlaps(Vector3 point, float r) { return (point - transform.position).magnitude <= radius + r; }
	}

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }

		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public static class Physics
	{
		/// <summary>
		/// Unlike Unity, layers are ignored, so Ignore Raycast colliders are hit, and a ray
		/// starting inside a collider hits it at distance 0 instead of skipping it.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (Collider collider in Collider.Live())
			{
				float distance;
				if (collider.Raycast(ray, out distance) && distance <= best)
				{
					best = distance;
					hitInfo.transform = collider.transform;
					found = true;
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider collider in Collider.Live())
				if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Overlaps(position, radius)) list.Add(collider);
			return list.ToArray();
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>
		/// Picks the first enabled Camera, ignoring tags, unlike Unity's MainCamera tag lookup.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop.objects)
				{
					if (!go.running) continue;
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}

		/// <summary>
		/// Shifts the origin by screen x and y in world units and aims straight forward, ignoring
		/// fieldOfView, unlike Unity's perspective ray through the pixel.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position + transform.rotation * new Vector3(position.x, position.y, 0f), transform.forward);
		}
	}
}
