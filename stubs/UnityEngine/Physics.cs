// Stand-in for Unity's physics (UnityEngine): rigidbodies moved by velocity, gravity and forces each fixed step;
// colliders, contacts and raycasts are what the host says (Physics.Contact, Physics.PointerTarget).
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints { FreezeRotation = 112 }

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

		public void AddForce(Vector3 force)
		{
			_acceleration += force * (1 / mass);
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
	}

	public struct Ray { }

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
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
			hit = new RaycastHit { transform = PointerTarget.transform };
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
