// Stand-in for UnityEngine's Rect, Bounds and Ray (the engine can't be had here): plain axis-aligned shapes and rays.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Screen rectangle: (x, y) is the top-left corner in GUI space.</summary>
	[Serializable]
	public struct Rect
	{
		float _x, _y, _w, _h;

		public Rect(float x, float y, float width, float height) { _x = x; _y = y; _w = width; _h = height; }

		public void Set(float x, float y, float width, float height) { _x = x; _y = y; _w = width; _h = height; }

		/// <summary>
		/// Unlike Unity's Rect, this stub has no position, size, min or max vector properties, no
		/// Overlaps and no static zero or MinMaxRect, so code that uses them will not build against
		/// it.
		/// </summary>
		public float x { get => _x; set => _x = value; }
		public float y { get => _y; set => _y = value; }
		public float width { get => _w; set => _w = value; }
		public float height { get => _h; set => _h = value; }

		/// <summary>Setting a min edge keeps the opposite edge where it was.</summary>
		public float xMin { get => _x; set { float max = xMax; _x = value; _w = max - value; } }
		public float yMin { get => _y; set { float max = yMax; _y = value; _h = max - value; } }
		public float xMax { get => _x + _w; set => _w = value - _x; }
		public float yMax { get => _y + _h; set => _h = value - _y; }

		public Vector2 center
		{
			get => new Vector2(_x + _w / 2f, _y + _h / 2f);
			set { _x = value.x - _w / 2f; _y = value.y - _h / 2f; }
		}

		/// <summary>Min edges inclusive, max edges exclusive.</summary>
		public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
		public bool Contains(Vector3 p) => Contains((Vector2)p);

		public static bool operator ==(Rect a, Rect b) => a._x == b._x && a._y == b._y && a._w == b._w && a._h == b._h;
		public static bool operator !=(Rect a, Rect b) => !(a == b);

		public override bool Equals(object o) => o is Rect r && r == this;
		public override int GetHashCode() => HashCode.Combine(_x, _y, _w, _h);
		public override string ToString() =>
			string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _w, _h);
	}

	/// <summary>Axis-aligned box given by its center and half-size (extents).</summary>
	public struct Bounds
	{
		/// <summary>
		/// Unlike Unity's Bounds, this stub has no Intersects, Expand, ClosestPoint or SqrDistance.
		/// </summary>
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
		public Vector3 min { get => center - extents; set => SetMinMax(value, max); }
		public Vector3 max { get => center + extents; set => SetMinMax(min, value); }

		public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }

		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }

		public bool IntersectRay(Ray ray) => IntersectRay(ray, out _);

		/// <summary>Slab test; distance is along the ray to the entry point (0 when the origin is inside).</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0) return false;
			distance = Math.Max(near, 0);
			return true;
		}

		public override string ToString() => "Center: " + center + ", Extents: " + extents;
	}

	/// <summary>Half-line from origin along a unit direction.</summary>
	public struct Ray
	{
		Vector3 _origin, _direction;

		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

		public Vector3 origin { get => _origin; set => _origin = value; }
		public Vector3 direction { get => _direction; set => _direction = value.normalized; }

		public Vector3 GetPoint(float distance) => _origin + _direction * distance;

		public override string ToString() => "Origin: " + _origin + ", Dir: " + _direction;
	}
}
