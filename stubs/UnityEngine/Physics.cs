// Stand-in for the Unity engine's physics, a plain one: spheres that move by their velocity, slow
// by their drag, bounce apart by their masses and sleep when nearly still; no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag;
		public bool freezeRotation;
		internal bool sleeping;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse)
			{
				force = force / mass;
			}
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
			{
				force = force * Time.fixedDeltaTime;
			}
			velocity += force;
			sleeping = false;
		}

		// Away from the centre, fading to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 d = transform.position - explosionPosition;
			if (d.magnitude < explosionRadius)
			{
				AddForce(d.normalized * explosionForce * (1f - d.magnitude / explosionRadius), mode);
			}
		}

		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		internal HashSet<Collider> inside;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	public static class Physics
	{
		static readonly HashSet<int> ignored = new HashSet<int>();
		// The pairs that have met in this step: the engine tells of a step's contact once.
		static readonly HashSet<(Collider, Collider)> touched = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { ignored.Add(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }

		static bool Ignored(int layer1, int layer2) { return ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Spheres().Where(s => Vector3.Distance(s.transform.position, position) < radius + s.radius).ToArray();
		}

		static List<SphereCollider> Spheres() { return Engine.components.OfType<SphereCollider>().Where(s => s.gameObject.active).ToList(); }

		/// <summary>
		/// One step: triggers hear who left them by the positions that the step starts from, as a
		/// marble that a collision of this step destroys is gone before the next; then bodies move in
		/// small enough parts that a fast one meets what lies in its way, slow by their drag and sleep
		/// when nearly still.
		/// </summary>
		internal static void Step(float dt)
		{
			List<SphereCollider> spheres = Spheres();
			Rigidbody[] bodies = spheres.Select(s => s.rigidbody).ToArray();
			List<Rigidbody> moving = Engine.components.OfType<Rigidbody>().Where(b => b.gameObject.active).ToList();
			foreach (SphereCollider t in spheres.Where(s => s.isTrigger))
			{
				t.inside = t.inside ?? new HashSet<Collider>();
				t.inside.RemoveWhere(c => c.destroyed);
				for (int i = 0; i < spheres.Count; i++)
				{
					if (spheres[i].isTrigger || bodies[i] == null)
					{
						continue;
					}
					if (Vector3.Distance(spheres[i].transform.position, t.transform.position) < spheres[i].radius + t.radius)
					{
						t.inside.Add(spheres[i]);
					}
					else if (t.inside.Remove(spheres[i]))
					{
						t.gameObject.SendMessage("OnTriggerExit", spheres[i]);
					}
				}
			}
			float fastest = moving.Select(b => b.sleeping ? 0f : b.velocity.magnitude).DefaultIfEmpty(0f).Max();
			int parts = Math.Min(1000, 1 + (int)(fastest * dt / 0.1f));
			touched.Clear();
			for (int k = 0; k < parts; k++)
			{
				foreach (Rigidbody b in moving)
				{
					if (!b.sleeping)
					{
						b.transform.position += b.velocity * (dt / parts);
					}
				}
				for (int i = 0; i < spheres.Count; i++)
				{
					for (int j = i + 1; j < spheres.Count; j++)
					{
						Collide(spheres[i], bodies[i], spheres[j], bodies[j]);
					}
				}
			}
			foreach (Rigidbody b in moving)
			{
				b.velocity *= Math.Max(0f, 1f - b.drag * dt);
				if (b.velocity.sqrMagnitude < 0.0196f)
				{
					b.Sleep();
				}
			}
		}

		static void Collide(SphereCollider a, Rigidbody ra, SphereCollider b, Rigidbody rb)
		{
			if (a.isTrigger || b.isTrigger || (ra == null && rb == null) || Ignored(a.gameObject.layer, b.gameObject.layer))
			{
				return;
			}
			Vector3 d = b.transform.position - a.transform.position;
			float dist = d.magnitude;
			if (dist >= a.radius + b.radius || dist == 0f)
			{
				return;
			}
			Vector3 n = d / dist;
			float ia = ra == null ? 0f : 1f / ra.mass;
			float ib = rb == null ? 0f : 1f / rb.mass;
			float approach = Vector3.Dot((ra == null ? Vector3.zero : ra.velocity) - (rb == null ? Vector3.zero : rb.velocity), n);
			if (approach <= 0f)
			{
				return;
			}
			// An elastic bounce along the line of the centres; a sphere with no body does not move.
			float impulse = 2f * approach / (ia + ib);
			if (ra != null)
			{
				ra.velocity -= n * (impulse * ia);
				ra.sleeping = false;
			}
			if (rb != null)
			{
				rb.velocity += n * (impulse * ib);
				rb.sleeping = false;
			}
			// They still bounce, but hear of it once a step.
			if (!touched.Add((a, b)))
			{
				return;
			}
			Vector3 point = a.transform.position + n * a.radius;
			a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = point, normal = -n } } });
			b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { point = point, normal = n } } });
		}
	}
}
