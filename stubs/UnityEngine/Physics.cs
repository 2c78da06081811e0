/*
 * Stand-in for the Unity engine's physics and camera (not a physics engine): bodies move by their
 * velocity, spheres meet spheres, rays hit spheres. No bounce, friction, spin or mesh contacts;
 * mesh colliders take part in neither contacts nor raycasts, and raycasts pass through triggers.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2); } }

		/// <summary>The sphere that contacts and raycasts use; none (below 0) for a mesh.</summary>
		internal virtual float Radius { get { return -1; } }
		internal virtual Vector3 WorldCenter { get { return transform.position; } }
		internal float WorldRadius
		{
			get { Vector3 s = transform.localScale; return Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
		internal override float Radius { get { return radius; } }
		internal override Vector3 WorldCenter { get { return transform.localToWorldMatrix.MultiplyPoint(center); } }
	}

	/// <summary>A sphere of its radius that Move carries.</summary>
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		public override Bounds bounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix;
				List<Vector3> points = new List<Vector3>();
				if (sharedMesh != null) foreach (Vector3 v in sharedMesh.vertices) points.Add(m.MultiplyPoint(v));
				return Bounds.Of(points);
			}
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Rigidbody rigidbody;
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider == null ? null : collider.rigidbody; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Spheres()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				if (c.enabled && c.Radius >= 0) list.Add(c);
			}
			return list;
		}

		/// <summary>Moves the bodies, then sends one enter message each to spheres that begin to meet.</summary>
		internal static void Step(float deltaTime)
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				Rigidbody rb = g.activeInHierarchy ? g.rigidbody : null;
				if (rb == null || rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * deltaTime;
				Vector3 p = rb.position, next = p + rb.velocity * deltaTime;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) next.x = p.x;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) next.y = p.y;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) next.z = p.z;
				rb.position = next;
			}

			List<Collider> spheres = Spheres();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < spheres.Count; i++)
			{
				for (int j = i + 1; j < spheres.Count; j++)
				{
					Collider a = spheres[i], b = spheres[j];
					if (a.gameObject == b.gameObject || !Detects(a) && !Detects(b)) continue;
					if (Vector3.Distance(a.WorldCenter, b.WorldCenter) >= a.WorldRadius + b.WorldRadius) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			}
			touching = now;
			foreach (var (a, b) in entered)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
					Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
				}
				else
				{
					Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, rigidbody = b.rigidbody, collider = b });
					Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, rigidbody = a.rigidbody, collider = a });
				}
			}
		}

		static bool Detects(Collider c) { Rigidbody rb = c.rigidbody; return rb != null && rb.detectCollisions; }

		/// <summary>The nearest sphere that the ray enters; one around its origin does not count.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider s in Spheres())
			{
				if (s.isTrigger) continue;
				Vector3 toCenter = s.WorldCenter - ray.origin;
				float r = s.WorldRadius, along = Vector3.Dot(toCenter, ray.direction);
				float c = Vector3.Dot(toCenter, toCenter) - r * r;
				float disc = along * along - c;
				if (c <= 0 || along <= 0 || disc < 0) continue;
				float distance = along - (float)Math.Sqrt(disc);
				if (distance < best)
				{
					best = distance;
					hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = s };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		/// <summary>From the camera through a viewport point: each axis 0..1, 0.5 the centre.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - 0.5f) * 2 * TanHalf * aspect, (position.y - 0.5f) * 2 * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		/// <summary>Viewport x and y of a world point, z its depth in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Math.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, 0);
			return new Vector3(local.x / local.z / (2 * TanHalf * aspect) + 0.5f, local.y / local.z / (2 * TanHalf) + 0.5f, local.z);
		}
	}
}
