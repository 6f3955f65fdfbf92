// Stand-in for UnityEngine's Camera (the engine can't be had here): a plain perspective projection over the full screen; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		/// <summary>Old names of fieldOfView and nearClipPlane.</summary>
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		float Aspect { get { return (float)Screen.width / Mathf.Max(Screen.height, 1); } }

		/// <summary>Half the view's height at one unit in front of the camera.</summary>
		float HalfHeight { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		/// <summary>x, y from 0 to 1 across the view; z the distance along the camera's forward.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Mathf.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
			float h = HalfHeight * z;
			return new Vector3(0.5f + p.x / (2f * h * Aspect), 0.5f + p.y / (2f * h), p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		/// <summary>The world point under a screen point (pixels, bottom-left origin) at z units in front.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight * position.z;
			float x = (position.x / Screen.width - 0.5f) * 2f * h * Aspect;
			float y = (position.y / Screen.height - 0.5f) * 2f * h;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(start, (start - transform.position).normalized);
		}
	}
}
