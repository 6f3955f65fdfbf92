// Stand-in for UnityEngine's Collider and its shapes (the engine can't be had here): trigger flag, material, attached body and a world box from the transform.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool on = true;
		PhysicMaterial physicMaterial;

		public bool enabled { get { return on; } set { on = value; } }

		public bool isTrigger;

		// Like the engine, reading the material gives this collider its own one when it has none.
		public PhysicMaterial material
		{
			get { if (physicMaterial == null) physicMaterial = new PhysicMaterial(); return physicMaterial; }
			set { physicMaterial = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (body) return body;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get { Vector3 min, max; WorldBox(out min, out max); return new Bounds((min + max) * 0.5f, max - min); }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 min, max;
			WorldBox(out min, out max);
			return new Vector3(Clamp(position.x, min.x, max.x), Clamp(position.y, min.y, max.y), Clamp(position.z, min.z, max.z));
		}

		// The shape as a box in local space; a bare collider or a mesh is a unit box.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		// World axis-aligned box around the eight transformed corners of the local box.
		internal virtual void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c, s;
			LocalBox(out c, out s);
			Vector3 h = s * 0.5f;
			min = max = transform.TransformPoint(c - h);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z);
				Grow(ref min, ref max, transform.TransformPoint(c + corner));
			}
		}

		static void Grow(ref Vector3 min, ref Vector3 max, Vector3 p)
		{
			min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
			max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
		}

		static float Clamp(float v, float lo, float hi) { return v < lo ? lo : (v > hi ? hi : v); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 scale = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
			min = c - new Vector3(r, r, r);
			max = c + new Vector3(r, r, r);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			float across = radius * 2f, along = Math.Max(height, across);
			c = center;
			s = new Vector3(direction == 0 ? along : across, direction == 1 ? along : across, direction == 2 ? along : across);
		}
	}

	public class MeshCollider : Collider
	{
	}
}
