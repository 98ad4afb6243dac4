// Stand-in for the Unity engine: Rigidbody, BoxCollider and Collision. Bodies move by their
// velocity each fixed step; there is no gravity. A body moving into another box collider steps back
// and bounces back along the axis on which they met, so bodies do not pass through each other;
// OnCollisionEnter when two box colliders start to overlap.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse,
		VelocityChange
	}

	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;

		internal bool Overlaps(BoxCollider other)
		{
			Vector3 c1 = WorldCenter(), c2 = other.WorldCenter();
			Vector3 h1 = WorldHalfSize(), h2 = other.WorldHalfSize();
			return Mathf.Abs(c1.x - c2.x) < h1.x + h2.x
				&& Mathf.Abs(c1.y - c2.y) < h1.y + h2.y
				&& Mathf.Abs(c1.z - c2.z) < h1.z + h2.z;
		}

		// The unit axis on which the two overlap least, pointing from this box to the other.
		internal Vector3 MeetingAxis(BoxCollider other)
		{
			Vector3 d = other.WorldCenter() - WorldCenter();
			Vector3 depth = WorldHalfSize() + other.WorldHalfSize() - new Vector3(Mathf.Abs(d.x), Mathf.Abs(d.y), Mathf.Abs(d.z));
			if (depth.x <= depth.y && depth.x <= depth.z)
			{
				return new Vector3(d.x < 0f ? -1f : 1f, 0f, 0f);
			}
			if (depth.y <= depth.z)
			{
				return new Vector3(0f, d.y < 0f ? -1f : 1f, 0f);
			}
			return new Vector3(0f, 0f, d.z < 0f ? -1f : 1f);
		}

		private Vector3 WorldCenter()
		{
			return transform.position + Vector3.Scale(center, transform.lossyScale);
		}

		private Vector3 WorldHalfSize()
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) / 2f;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;

		private static readonly HashSet<(BoxCollider, BoxCollider)> _touching = new HashSet<(BoxCollider, BoxCollider)>();

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		// Moving towards the other along the axis (pointing to it): the step back, and back the other way.
		private void Bounce(Vector3 axis, float dt)
		{
			float towards = velocity.x * axis.x + velocity.y * axis.y + velocity.z * axis.z;
			if (towards > 0f)
			{
				transform.position -= axis * (towards * dt);
				velocity -= axis * (2f * towards);
			}
		}

		internal static void StepAll(float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				body.transform.position += body.velocity * dt;
			}

			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
			Rigidbody[] bodies = new Rigidbody[boxes.Length];
			for (int i = 0; i < boxes.Length; i++)
			{
				bodies[i] = boxes[i].GetComponent<Rigidbody>();
			}
			HashSet<(BoxCollider, BoxCollider)> nowTouching = new HashSet<(BoxCollider, BoxCollider)>();
			List<(BoxCollider, BoxCollider)> entered = new List<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Length; i++)
			{
				for (int j = i + 1; j < boxes.Length; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					// As in Unity, a collision needs a body on at least one side.
					if (!a.enabled || !b.enabled || a.gameObject == b.gameObject || (bodies[i] == null && bodies[j] == null) || !a.Overlaps(b))
					{
						continue;
					}
					Vector3 axis = a.MeetingAxis(b);
					bodies[i]?.Bounce(axis, dt);
					bodies[j]?.Bounce(-axis, dt);
					// Engine.objects only appends, so a pair always comes in the same order.
					nowTouching.Add((a, b));
					if (!_touching.Contains((a, b)))
					{
						entered.Add((a, b));
					}
				}
			}
			_touching.Clear();
			_touching.UnionWith(nowTouching);

			foreach ((BoxCollider a, BoxCollider b) in entered)
			{
				a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b }, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
