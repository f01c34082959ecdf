// Stand-in for the Unity engine: Rigidbody and the colliders. They keep the values they are given
// and simulate nothing.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5,
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126,
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set
			{
				if (value) constraints |= RigidbodyConstraints.FreezeRotation;
				else constraints &= ~RigidbodyConstraints.FreezeRotation;
			}
		}

		// Turns nothing here: no physics is simulated.
		public void AddTorque(float x, float y, float z, ForceMode mode) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}
}
