// Stand-in for UnityEngine's Joint and SpringJoint (the engine can't be had here): a plain spring pulling the body toward its connected body.
using System;

namespace UnityEngine
{
	public class Joint : Component
	{
		public Rigidbody connectedBody;
	}

	public class SpringJoint : Joint
	{
		public float spring = 10f;
		public float damper = 0.2f;
		public float minDistance;
		public float maxDistance;
		bool anchored;
		Vector3 worldAnchor;

		// Without a connected body the spring holds to the point where its body was first stepped.
		Vector3 Target()
		{
			if (connectedBody) return connectedBody.transform.position;
			if (!anchored) { anchored = true; worldAnchor = transform.position; }
			return worldAnchor;
		}

		// Called by Physics.Step before the bodies move.
		internal void Pull()
		{
			Rigidbody body = GetComponent(typeof(Rigidbody)) as Rigidbody;
			if (!body) return;
			Vector3 toTarget = Target() - transform.position;
			float length = toTarget.magnitude;
			float stretch = length > maxDistance ? length - maxDistance : (length < minDistance ? length - minDistance : 0f);
			Vector3 pull = length > 1e-6f ? toTarget * (spring * stretch / length) : Vector3.zero;
			Vector3 otherVelocity = connectedBody ? connectedBody.velocity : Vector3.zero;
			Vector3 force = pull - (body.velocity - otherVelocity) * damper;
			body.AddForce(force);
			if (connectedBody) connectedBody.AddForce(-force);
		}
	}
}
