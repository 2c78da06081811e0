/*
 * Stand-in for the Unity engine's physics and camera (not a physics engine): bodies move by their
 * velocity, spheres meet spheres, rays hit spheres and mesh colliders' triangles (either face).
 * A body whose step would cross such a triangle bounces off it and stays put for that step; a
 * character controller slides along it. No friction, spin or contact messages with meshes;
 * spheres pass through each other, and raycasts pass through triggers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
		/// <summary>Moves by the motion less its part into a wall that it would cross; not at all
		/// if it still crosses one.</summary>
		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position;
			Physics.Wall wall;
			if (Physics.Crosses(p, p + motion, out wall))
			{
				motion -= wall.normal * Vector3.Dot(motion, wall.normal);
				if (Physics.Crosses(p, p + motion, out wall)) return;
			}
			transform.position = p + motion;
		}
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

		/// <summary>A triangle of a mesh collider in world space: corner a, edges e1 and e2, unit normal,
		/// twice its area, and a sphere around it.</summary>
		internal struct Wall
		{
			public Vector3 a, e1, e2, normal, center;
			public float area2, radius;
			public MeshCollider collider;
		}

		static int wallsFrame = -1;
		static List<(MeshCollider, Mesh)> wallsOf = new List<(MeshCollider, Mesh)>();
		static List<Wall> walls = new List<Wall>();

		/// <summary>The triangles of the enabled mesh colliders, worked out once a frame, or again when
		/// the colliders or their meshes change.</summary>
		static List<Wall> Walls()
		{
			List<(MeshCollider, Mesh)> now = new List<(MeshCollider, Mesh)>();
			foreach (MeshCollider c in Object.FindObjectsOfType(typeof(MeshCollider)))
			{
				if (c.enabled && c.sharedMesh != null) now.Add((c, c.sharedMesh));
			}
			if (wallsFrame == Time.frameCount && now.SequenceEqual(wallsOf)) return walls;
			wallsFrame = Time.frameCount;
			wallsOf = now;
			walls = new List<Wall>();
			foreach (var (c, mesh) in now)
			{
				Matrix4x4 m = c.transform.localToWorldMatrix;
				Vector3[] v = Array.ConvertAll(mesh.vertices, m.MultiplyPoint);
				int[] t = mesh.triangles;
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					Wall w = new Wall { a = v[t[i]], e1 = v[t[i + 1]] - v[t[i]], e2 = v[t[i + 2]] - v[t[i]], collider = c };
					Vector3 cross = Vector3.Cross(w.e1, w.e2);
					w.area2 = cross.magnitude;
					w.normal = cross.normalized;
					w.center = w.a + (w.e1 + w.e2) / 3;
					w.radius = Math.Max((w.a - w.center).magnitude, Math.Max((v[t[i + 1]] - w.center).magnitude, (v[t[i + 2]] - w.center).magnitude));
					walls.Add(w);
				}
			}
			return walls;
		}

		/// <summary>Whether a point of the triangle's plane lies on it; neighbours overlap a little, so
		/// that nothing slips between them.</summary>
		static bool OnWall(Wall w, Vector3 point)
		{
			const float slack = 1e-4f;
			Vector3 q = point - w.a;
			float u = Vector3.Dot(Vector3.Cross(q, w.e2), w.normal) / w.area2, v = Vector3.Dot(Vector3.Cross(w.e1, q), w.normal) / w.area2;
			return u >= -slack && v >= -slack && u + v <= 1 + slack;
		}

		/// <summary>The first wall that a move from one point to another crosses: one whose plane the
		/// end reaches or passes, from either side. A start on a plane crosses nothing there.</summary>
		internal static bool Crosses(Vector3 from, Vector3 to, out Wall wall) { return Crosses(Walls(), from, to, out wall); }

		static bool Crosses(List<Wall> walls, Vector3 from, Vector3 to, out Wall wall)
		{
			wall = new Wall();
			float first = float.PositiveInfinity, reach = (to - from).magnitude;
			foreach (Wall w in walls)
			{
				Vector3 d = from - w.center;
				if (Vector3.Dot(d, d) > (w.radius + reach) * (w.radius + reach)) continue;
				float d0 = Vector3.Dot(from - w.a, w.normal), d1 = Vector3.Dot(to - w.a, w.normal);
				if (d0 == 0 || (d0 > 0 ? d1 > 0 : d1 < 0)) continue;
				float t = d0 / (d0 - d1);
				if (t < first && OnWall(w, from + (to - from) * t))
				{
					first = t;
					wall = w;
				}
			}
			return wall.collider != null;
		}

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
			List<Wall> walls = Walls();
			foreach (GameObject g in Engine.objects.ToArray())
			{
				Rigidbody rb = g.activeInHierarchy ? g.rigidbody : null;
				if (rb == null || rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * deltaTime;
				Vector3 p = rb.position, next = p + rb.velocity * deltaTime;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) next.x = p.x;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) next.y = p.y;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) next.z = p.z;
				Wall wall;
				if (Crosses(walls, p, next, out wall)) rb.velocity -= wall.normal * (2 * Vector3.Dot(rb.velocity, wall.normal));
				else rb.position = next;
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

		/// <summary>The nearest sphere that the ray enters, or wall that it meets; a sphere around its
		/// origin does not count.</summary>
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
			foreach (Wall w in Walls())
			{
				float d0 = Vector3.Dot(ray.origin - w.a, w.normal), along = Vector3.Dot(ray.direction, w.normal);
				if (d0 == 0 || along == 0 || (d0 > 0) == (along > 0)) continue;
				float distance = -d0 / along;
				if (distance < best && OnWall(w, ray.GetPoint(distance)))
				{
					best = distance;
					hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = w.collider };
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
