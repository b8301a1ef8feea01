// Stand-in for Unity's physics (UnityEngine): rigidbodies moved by velocity, gravity and forces each fixed step;
// colliders, contacts and raycasts are what the host says (Physics.Contact, Physics.PointerTarget).
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		Vector3 _acceleration;
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1;
		public RigidbodyConstraints constraints { get; set; }

		static Rigidbody()
		{
			Engine.FixedTick += () =>
			{
				foreach (var r in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
					r.Step(Time.deltaTime);
			};
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange)
				velocity += mode == ForceMode.Impulse ? force * (1 / mass) : force;
			else
				_acceleration += mode == ForceMode.Force ? force * (1 / mass) : force;
		}

		void Step(float dt)
		{
			Vector3 a = _acceleration;
			_acceleration = Vector3.zero;
			if (isKinematic || Destroyed)
				return;
			velocity += (useGravity ? a + Physics.gravity : a) * dt;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
	}
	public class CapsuleCollider : Collider { }

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		// Host: the object under the pointer, which every raycast hits.
		public static GameObject PointerTarget;

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			if (PointerTarget == null || !PointerTarget.activeInHierarchy)
				return false;
			hit = new RaycastHit { collider = PointerTarget.GetComponent<Collider>(), transform = PointerTarget.transform, point = PointerTarget.transform.position };
			return true;
		}

		// Host: a and b touch; both get OnCollisionEnter(Collision) or, for a trigger, OnTriggerEnter(Collider).
		public static void Contact(GameObject a, GameObject b, bool trigger)
		{
			Deliver(a, b, trigger);
			Deliver(b, a, trigger);
		}

		static void Deliver(GameObject to, GameObject other, bool trigger)
		{
			if (trigger)
				to.SendMessage("OnTriggerEnter", other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>(), SendMessageOptions.DontRequireReceiver);
			else
				to.SendMessage("OnCollisionEnter", new Collision { gameObject = other }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
