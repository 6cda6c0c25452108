// Stand-in for the Unity engine: bodies, colliders, joints and contacts. Forces change the velocities that the
// scripts read back; nothing moves by velocity, there is no gravity and no contact detection: the host raises
// collisions and triggers with SendMessage.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic, freezeRotation, useConeFriction;
		public float maxAngularVelocity = 7;
		public int solverIterationCount = 6;

		private Vector3 Change(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				// Force and Acceleration scale by Time.deltaTime; Unity applies them over the
				// fixed physics timestep.
				case ForceMode.Force: return force * Time.deltaTime / mass;
				case ForceMode.Acceleration: return force * Time.deltaTime;
				case ForceMode.Impulse: return force / mass;
				default: return force;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * torque, mode); }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			// Torque is taken about the transform's position and divided by mass; Unity uses the
			// centre of mass and the inertia tensor.
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider { }

	public class WheelCollider : Collider { }

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = Mathf.Infinity, breakTorque = Mathf.Infinity;
	}

	public class HingeJoint : Joint
	{
		public bool useLimits;
	}

	public class FixedJoint : Joint { }

	public class ConfigurableJoint : Joint { }

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	// Built by the host (Host.Collision) as the engine would report a contact with another collider.
	public class Collision
	{
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public Transform transform { get; internal set; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>
		/// Empty in this stub; Unity stops the two colliders from colliding with each other.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }

		// Every object is on the Default layer (0). The ray meets the nearest box of an enabled collider's position and scale.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = distance;
			if ((layerMask & 1) == 0) return false;
			foreach (Collider collider in Engine.objects.SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled))
			{
				Bounds box = collider.bounds;
				// A ray that starts inside a box hits it at distance zero; Unity does not report
				// colliders that contain the ray's origin.
				float enter = 0, exit = distance;
				for (int axis = 0; axis < 3; axis++)
				{
					float origin = ray.origin[axis], direction = ray.direction[axis], center = box.center[axis], half = box.size[axis] / 2;
					float t1 = (center - half - origin) / direction, t2 = (center + half - origin) / direction;
					if (direction == 0 && Math.Abs(origin - center) > half) exit = -1;
					if (direction == 0) continue;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter <= exit && enter < nearest)
				{
					nearest = enter;
					hitInfo.transform = collider.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}
}
