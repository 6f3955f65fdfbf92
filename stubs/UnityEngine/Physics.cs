// Stand-in for UnityEngine's Physics (the engine can't be had here): ray and sphere queries against collider bounds, a plain fixed step, contact and mouse messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		/// <summary>
		/// Unlike Unity, whose RaycastHit.transform gives the hit rigidbody's transform when there
		/// is one, this stub gives the collider's own transform even when its body sits on a
		/// parent.
		/// </summary>
		public Transform transform { get { return collider ? collider.transform : null; } }

		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Vector3 impactForceSum;
		public ContactPoint[] contacts;
		public Collider collider;
		public Rigidbody rigidbody;

		public Transform transform { get { return rigidbody ? rigidbody.transform : (collider ? collider.transform : null); } }

		public GameObject gameObject { get { Transform t = transform; return t ? t.gameObject : null; } }
	}

	public static class Physics
	{
		const int IgnoreRaycastLayer = 2;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly HashSet<long> ignoredPairs = new HashSet<long>();
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();
		static List<Touching> touching = new List<Touching>();
		static Component pressed;

		class Touching
		{
			public long key;
			public Collider a, b;
			public bool trigger;
		}

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			ignoredPairs.Clear();
			ignoredLayers.Clear();
			touching = new List<Touching>();
			pressed = null;
		}

		// ---- queries ----

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Nearest(Cast(origin, direction, 0f, distance, layerMask), out hitInfo);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return Cast(origin, direction, 0f, distance, layerMask).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 line = end - start;
			return Raycast(start, line, out hitInfo, line.magnitude, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Nearest(Cast(origin, direction, radius, distance, layerMask), out hitInfo);
		}

		// Colliders whose bounds come within the radius of the position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var found = new List<Collider>();
			foreach (Collider c in Live())
			{
				if (!InMask(c, layerMask)) continue;
				// As with the casts, the distance is measured to the collider's axis-aligned
				// bounds box, whereas Unity tests the collider's real shape, so a sphere near the
				// empty corner of a bounds box counts here.
				Vector3 closest = c.ClosestPointOnBounds(position);
				if ((closest - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			long key = Key(collider1, collider2);
			if (ignore) ignoredPairs.Add(key); else ignoredPairs.Remove(key);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}

		static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		// Enabled colliders on active objects (as the engine, triggers included).
		static List<Collider> Live()
		{
			var live = new List<Collider>();
			foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled) live.Add(c);
			return live;
		}

		static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		// Hits of a ray (a sphere when radius > 0) against the bounds, nearest first. A shape that
		// already holds the start point is not hit, as in the engine.
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			float length = direction.magnitude;
			if (length < 1e-8f) return hits;
			Vector3 dir = direction / length;
			Vector3 grow = new Vector3(radius, radius, radius);
			foreach (Collider c in Live())
			{
				if (!InMask(c, layerMask)) continue;
				Vector3 min, max, normal;
				float t;
				c.WorldBox(out min, out max);
				// Each collider is tested as its world axis-aligned bounds box, not as its real
				// shape as in Unity, so a ray can hit empty corners of a sphere or a rotated box;
				// for a sphere cast the box is grown by the radius on each axis, a box rather than
				// a rounded sweep.
				if (!RayBox(origin, dir, min - grow, max + grow, out t, out normal) || t > maxDistance) continue;
				hits.Add(new RaycastHit { point = origin + dir * t - normal * radius, normal = normal, distance = t, collider = c });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		// Slab test: distance to where the ray enters the box, and the normal of the face it enters by.
		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter, out Vector3 normal)
		{
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			enter = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < lo[i] || os[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
				if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
				if (t1 > near) { near = t1; axis = i; }
				if (t2 < far) far = t2;
				if (near > far) return false;
			}
			if (axis < 0 || near < 0f) return false;
			enter = near;
			float sign = ds[axis] > 0f ? -1f : 1f;
			normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			return true;
		}

		// ---- the fixed step ----

		internal static void Step(float dt)
		{
			foreach (SpringJoint joint in (SpringJoint[])Object.FindObjectsOfType(typeof(SpringJoint)))
				joint.Pull();
			MoveBodies(dt);
			SendContacts();
		}

		// Parents first, each from its pose before the step, so a body under a moving body keeps its own path.
		static void MoveBodies(float dt)
		{
			var bodies = new List<Rigidbody>();
			foreach (Rigidbody body in (Rigidbody[])Object.FindObjectsOfType(typeof(Rigidbody)))
				if (!body.isKinematic) bodies.Add(body);
			bodies.Sort((x, y) => Depth(x.transform).CompareTo(Depth(y.transform)));
			var positions = new Vector3[bodies.Count];
			var rotations = new Quaternion[bodies.Count];
			for (int i = 0; i < bodies.Count; i++)
			{
				positions[i] = bodies[i].transform.position;
				rotations[i] = bodies[i].transform.rotation;
			}
			for (int i = 0; i < bodies.Count; i++)
				bodies[i].Integrate(dt, positions[i], rotations[i]);
		}

		static int Depth(Transform t)
		{
			int depth = 0;
			for (Transform p = t.parent; p != null; p = p.parent) depth++;
			return depth;
		}

		// Pairs whose bounds overlap: trigger pairs need a body on either side, solid pairs a moving
		// (non-kinematic) one.
		static void SendContacts()
		{
			List<Collider> colliders = Live();
			int n = colliders.Count;
			var mins = new Vector3[n];
			var maxs = new Vector3[n];
			var bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				colliders[i].WorldBox(out mins[i], out maxs[i]);
				bodies[i] = colliders[i].attachedRigidbody;
			}
			var now = new List<Touching>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (!ra && !rb) continue;
					if (ra && ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Moving(ra) && !Moving(rb)) continue;
					// Touching is judged by bounds boxes overlapping, not by the shapes meeting as
					// in Unity.
					if (Ignored(a, b) || !Overlap(mins[i], maxs[i], mins[j], maxs[j])) continue;
					now.Add(new Touching { key = Key(a, b), a = a, b = b, trigger = trigger });
				}
			var before = new HashSet<long>();
			foreach (Touching t in touching) before.Add(t.key);
			var after = new HashSet<long>();
			foreach (Touching t in now)
			{
				after.Add(t.key);
				Notify(t, before.Contains(t.key) ? "Stay" : "Enter");
			}
			foreach (Touching t in touching)
				if (!after.Contains(t.key)) Notify(t, "Exit");
			touching = now;
			foreach (Touching t in now)
				if (!t.trigger) Separate(t.a, t.b);
		}

		// After the contact messages (which carry the velocities of the impact): a moving body is pushed out of
		// the solid collider along the axis of least overlap and loses its velocity into that surface; two
		// moving bodies share the push and the stop by mass.
		static void Separate(Collider a, Collider b)
		{
			// Unity resolves contacts with friction and bounce from the physic materials; this
			// stub ignores materials, so bodies are only pushed apart and lose their closing speed
			// along the normal, never bouncing.
			if (!a || !b || !a.enabled || !b.enabled) return;
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			float ma = Moving(ra) ? ra.mass : 0f, mb = Moving(rb) ? rb.mass : 0f;
			if (ma + mb == 0f) return;
			Vector3 minA, maxA, minB, maxB;
			a.WorldBox(out minA, out maxA);
			b.WorldBox(out minB, out maxB);
			Vector3 normal = Contact(a, b).normal;
			float depth = Math.Abs(Vector3.Dot(Vector3.Min(maxA, maxB) - Vector3.Max(minA, minB), normal));
			float va = Vector3.Dot(Velocity(ra), normal), vb = Vector3.Dot(Velocity(rb), normal);
			float common = ma > 0f && mb > 0f ? (ma * va + mb * vb) / (ma + mb) : 0f;
			if (ma > 0f)
			{
				ra.transform.position += normal * (depth * (mb > 0f ? mb / (ma + mb) : 1f));
				if (va < vb) ra.velocity += normal * (common - va);
			}
			if (mb > 0f)
			{
				rb.transform.position -= normal * (depth * (ma > 0f ? ma / (ma + mb) : 1f));
				if (va < vb) rb.velocity += normal * (common - vb);
			}
		}

		static bool Moving(Rigidbody body) { return body && !body.isKinematic; }

		static bool Ignored(Collider a, Collider b)
		{
			int la = a.gameObject.layer, lb = b.gameObject.layer;
			return ignoredPairs.Contains(Key(a, b)) || ignoredLayers.Contains(Math.Min(la, lb) * 32 + Math.Max(la, lb));
		}

		static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
		{
			return minA.x <= maxB.x && minB.x <= maxA.x && minA.y <= maxB.y && minB.y <= maxA.y && minA.z <= maxB.z && minB.z <= maxA.z;
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return ((long)Math.Min(x, y) << 32) | (uint)Math.Max(x, y);
		}

		static void Notify(Touching t, string phase)
		{
			if (t.trigger)
			{
				Deliver(t.a, "OnTrigger" + phase, t.b);
				Deliver(t.b, "OnTrigger" + phase, t.a);
				return;
			}
			Deliver(t.a, "OnCollision" + phase, Hit(t.a, t.b, phase != "Exit"));
			Deliver(t.b, "OnCollision" + phase, Hit(t.b, t.a, phase != "Exit"));
		}

		// To the collider's object, and to its body's object when the body sits on a parent.
		static void Deliver(Collider self, string message, object arg)
		{
			if (!self) return;
			GameObject own = self.gameObject;
			if (own && own.activeInHierarchy) own.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body && body.gameObject != own && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// What self is told about other: velocity of other relative to self, the stopping impulse
		// (by the moving mass), one contact at the centre of the overlap with a normal toward self.
		static Collision Hit(Collider self, Collider other, bool withContact)
		{
			Rigidbody mine = self ? self.attachedRigidbody : null, theirs = other ? other.attachedRigidbody : null;
			Vector3 relative = Velocity(theirs) - Velocity(mine);
			var hit = new Collision { relativeVelocity = relative, impactForceSum = relative * Mass(mine, theirs), collider = other, rigidbody = theirs };
			hit.contacts = withContact && self && other ? new[] { Contact(self, other) } : new ContactPoint[0];
			return hit;
		}

		static Vector3 Velocity(Rigidbody body) { return body ? body.velocity : Vector3.zero; }

		static float Mass(Rigidbody a, Rigidbody b)
		{
			float ma = Moving(a) ? a.mass : 0f, mb = Moving(b) ? b.mass : 0f;
			if (ma == 0f || mb == 0f) return ma + mb;
			return ma * mb / (ma + mb);
		}

		static ContactPoint Contact(Collider self, Collider other)
		{
			Vector3 minS, maxS, minO, maxO;
			self.WorldBox(out minS, out maxS);
			other.WorldBox(out minO, out maxO);
			float[] lo = { Math.Max(minS.x, minO.x), Math.Max(minS.y, minO.y), Math.Max(minS.z, minO.z) };
			float[] hi = { Math.Min(maxS.x, maxO.x), Math.Min(maxS.y, maxO.y), Math.Min(maxS.z, maxO.z) };
			Vector3 away = (minS + maxS) - (minO + maxO);
			float[] aw = { away.x, away.y, away.z };
			int axis = 0;
			for (int i = 1; i < 3; i++)
				if (hi[i] - lo[i] < hi[axis] - lo[axis]) axis = i;
			float sign = aw[axis] < 0f ? -1f : 1f;
			return new ContactPoint
			{
				point = new Vector3((lo[0] + hi[0]) * 0.5f, (lo[1] + hi[1]) * 0.5f, (lo[2] + hi[2]) * 0.5f),
				normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f)
			};
		}

		// ---- mouse ----

		// OnMouseDown to the collider under the mouse; OnMouseUp, on release, to that same collider.
		internal static void MouseEvents()
		{
			// Only OnMouseDown and OnMouseUp are raised here; Unity also sends OnMouseEnter,
			// OnMouseOver, OnMouseExit, OnMouseDrag and OnMouseUpAsButton, which this stub never
			// does.
			if (Input.GetMouseButtonDown(0))
			{
				pressed = UnderMouse();
				if (pressed && pressed.gameObject.activeInHierarchy)
					pressed.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			if (Input.GetKeyUp("mouse 0"))
			{
				Component released = pressed;
				pressed = null;
				if (released && released.gameObject.activeInHierarchy)
					released.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>A GUI element (GUIText, GUITexture) under the mouse takes it first, the front one (highest z); else the collider under the ray.</summary>
		static Component UnderMouse()
		{
			GUIElement front = null;
			foreach (GameObject go in EngineHost.SceneObjects())
				if (go.activeInHierarchy)
					foreach (GUIElement e in go.GetComponents<GUIElement>())
						if (e.enabled && e.HitTest(Input.mousePosition) && (!front || e.transform.position.z > front.transform.position.z)) front = e;
			if (front) return front;
			Camera cam = Camera.main;
			if (!cam) return null;
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			List<RaycastHit> hits = Cast(ray.origin, ray.direction, 0f, float.PositiveInfinity, ~(1 << IgnoreRaycastLayer));
			return hits.Count > 0 ? hits[0].collider : null;
		}
	}
}
