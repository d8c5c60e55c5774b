// Stand-in for Unity's 2D physics: bodies moved in fixed steps under gravity and forces, box colliders
// from a set size or the object's sprite, a point raycast, and trigger messages when a body's collider
// starts to overlap another one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1f;
		public float mass = 1f;
		[NonSerialized] private Vector2 _force;

		public void AddForce(Vector2 force)
		{
			_force += force;
		}

		// A kinematic body is left where the scripts put it.
		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity += (Physics2D.gravity * gravityScale + _force / mass) * dt;
				transform.position += (Vector3)(velocity * dt);
			}
			_force = Vector2.zero;
		}
	}

	public class Collider2D : Behaviour
	{
		/// <summary>The box's size in the object's units; zero takes the size of the object's sprite.</summary>
		public Vector2 size;

		public Bounds bounds
		{
			get
			{
				if (size == Vector2.zero)
				{
					SpriteRenderer sprite = GetComponent<SpriteRenderer>();
					if (sprite != null)
						return sprite.bounds;
				}
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)));
			}
		}

		internal bool Holds(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}

		internal bool Overlaps(Collider2D other)
		{
			Bounds a = bounds, b = other.bounds;
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}
	}

	public class PolygonCollider2D : Collider2D
	{
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		private static HashSet<long> _overlaps = new HashSet<long>();

		/// <summary>Only the point form is served: the enabled collider holding the point, nearest
		/// the camera (lowest z) first.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D hit = Colliders()
				.Where(c => c.Holds(origin))
				.OrderBy(c => c.transform.position.z)
				.ThenByDescending(c => c.order)
				.FirstOrDefault();
			return new RaycastHit2D { collider = hit };
		}

		private static List<Collider2D> Colliders()
		{
			return Engine.LiveComponents(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
		}

		internal static void Step(float dt)
		{
			List<Rigidbody2D> bodies = Engine.LiveComponents(typeof(Rigidbody2D)).Cast<Rigidbody2D>().ToList();
			foreach (Rigidbody2D body in bodies)
				body.Step(dt);

			List<Collider2D> colliders = Colliders();
			HashSet<long> now = new HashSet<long>();
			foreach (Rigidbody2D body in bodies)
			{
				foreach (Collider2D own in body.GetComponentsInChildren<Collider2D>().Where(c => c.enabled))
				{
					foreach (Collider2D other in colliders)
					{
						if (other.GetComponentInParent<Rigidbody2D>() == body || !own.Overlaps(other))
							continue;
						long key = own.id < other.id ? ((long)own.id << 32) | (uint)other.id : ((long)other.id << 32) | (uint)own.id;
						if (!now.Add(key) || _overlaps.Contains(key))
							continue;
						own.gameObject.SendTrigger(other);
						other.gameObject.SendTrigger(own);
					}
				}
			}
			_overlaps = now;
		}

		internal static void SendTrigger(this GameObject go, Collider2D other)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (MonoBehaviour mono in go.components.OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled).ToList())
				Engine.Send(mono, "OnTriggerEnter2D", other);
		}
	}
}
