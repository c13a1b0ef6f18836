// Stands in for the Unity engine's physics: a plain rigid body with gravity, and no colliders, drag or ground.
using System.Linq;
using Numeric = System.Numerics.Vector3;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		// Radians a second, about the world's axes.
		public Vector3 angularVelocity;
		Vector3 acceleration;
		Vector3 angularAcceleration;

		// The torque turns a body of inertia mass x 1 m2 about its position.
		public void AddForceAtPosition (Vector3 force, Vector3 position, ForceMode mode)
		{
			var scale = (mode == ForceMode.Force) ? 1 / this.mass : 1;
			this.acceleration += force * scale;
			this.angularAcceleration += Numeric.Cross ((Numeric)(position - this.transform.position), (Numeric)force) * scale;
		}

		public void AddRelativeTorque (Vector3 torque, ForceMode mode)
		{
			var scale = (mode == ForceMode.Force) ? 1 / this.mass : 1;
			// The torque is divided by the mass alone, where Unity divides it by the body's
			// inertia tensor.
			this.angularAcceleration += Numeric.Transform ((Numeric)torque, this.transform.rotation) * scale;
		}

		// Semi-implicit Euler; the body is a root of the scene.
		internal void Simulate (float step)
		{
			this.velocity += (this.acceleration + Physics.gravity) * step;
			this.angularVelocity += this.angularAcceleration * step;
			this.transform.position += this.velocity * step;
			var turn = this.angularVelocity.magnitude * step;
			if (turn > 0) {
				var spin = System.Numerics.Quaternion.CreateFromAxisAngle (Numeric.Normalize ((Numeric)this.angularVelocity), turn);
				this.transform.localRotation.value = System.Numerics.Quaternion.Normalize (spin * this.transform.localRotation.value);
			}
			this.acceleration = this.angularAcceleration = new Vector3 ();
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);

		public static void Simulate (float step)
		{
			foreach (var body in GameObject.sceneObjects.Select (o => o.GetComponent (typeof(Rigidbody)))) {
				((Rigidbody)body)?.Simulate (step);
			}
		}
	}
}
