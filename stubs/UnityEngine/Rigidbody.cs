// Stand-in for UnityEngine's Rigidbody (the engine can't be had here): velocity and forces by mass and ForceMode, moved by Physics.Step.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1 }

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1 }

	public class Rigidbody : Component
	{
		const float AngularDrag = 0.05f;
		const float MaxAngularVelocity = 7f;

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;

		// Velocity change that a push of this mode gives this body over one fixed step.
		Vector3 Change(Vector3 push, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return push * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return push * Time.fixedDeltaTime;
				case ForceMode.Impulse: return push / mass;
				default: return push;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic) velocity += Change(force, mode);
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeForce(new Vector3(x, y, z), mode); }

		// Torque acts on a unit inertia scaled by mass.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic) angularVelocity += Change(torque, mode);
		}

		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		// Pushes away from the point (pulls for a negative force), fading linearly to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
			Vector3 away = transform.position - from;
			float distance = away.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float fade = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 direction = distance > 1e-6f ? away / distance : Vector3.up;
			AddForce(direction * (explosionForce * fade), mode);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.position);
		}

		public Vector3 GetRelativePointVelocity(Vector3 relativePoint) { return GetPointVelocity(transform.TransformPoint(relativePoint)); }

		// One fixed step from the pose the body had before any body of this step moved.
		internal void Integrate(float dt, Vector3 position, Quaternion rotation)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Math.Max(0f, 1f - drag * dt);
			angularVelocity *= Math.Max(0f, 1f - AngularDrag * dt);
			float spin = angularVelocity.magnitude;
			if (spin > MaxAngularVelocity) { angularVelocity *= MaxAngularVelocity / spin; spin = MaxAngularVelocity; }
			transform.position = position + velocity * dt;
			if (spin > 1e-6f)
				rotation = Quaternion.AngleAxis(spin * dt * (180f / (float)Math.PI), angularVelocity / spin) * rotation;
			transform.rotation = rotation;
		}
	}
}
