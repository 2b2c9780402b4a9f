// Stand-in for the Unity engine (UnityEngine): plain physics. Bodies have mass 1 and no gravity;
// colliders are boxes aligned with the world axes and every contact is a trigger.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public bool isKinematic;
		Vector3 force;
		Quaternion? nextRotation;

		public Quaternion rotation {
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		/// <summary>
		/// A force over the next fixed step.
		/// </summary>
		public void AddForce(Vector3 force) {
			this.force += force;
		}

		/// <summary>
		/// Pushes away from the origin, weaker with distance and none beyond the radius.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance <= explosionRadius) {
				Vector3 direction = distance > 1e-5f ? away / distance : Vector3.up;
				AddForce(direction * (explosionForce * (1f - distance / explosionRadius)));
			}
		}

		public void MoveRotation(Quaternion rot) {
			nextRotation = rot;
		}

		internal void Step(float dt) {
			if (nextRotation.HasValue) {
				transform.rotation = nextRotation.Value;
				nextRotation = null;
			}
			if (!isKinematic) {
				velocity += force * dt;
				velocity = velocity * Mathf.Max(0f, 1f - drag * dt);
				transform.position += velocity * dt;
			}
			force = Vector3.zero;
		}
	}

	public class Collider : Component {
		public bool enabled = true;

		/// <summary>
		/// The nearest rigidbody on this object or an ancestor.
		/// </summary>
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t; t = t.parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb) {
						return rb;
					}
				}
				return null;
			}
		}

		internal virtual bool Overlaps(Collider other) {
			return false;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Overlaps(Collider other) {
			BoxCollider box = other as BoxCollider;
			if (box == null) {
				return false;
			}
			Vector3 d = (transform.position + center) - (box.transform.position + box.center);
			Vector3 reach = (size + box.size) * 0.5f;
			return Mathf.Abs(d.x) < reach.x && Mathf.Abs(d.y) < reach.y && Mathf.Abs(d.z) < reach.z;
		}
	}

	public static class Physics {
		static bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static void Reset() {
			ignored = new bool[32, 32];
			contacts.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			if (layer1 >= 0 && layer2 >= 0 && layer1 < 32 && layer2 < 32) {
				ignored[layer1, layer2] = ignore;
				ignored[layer2, layer1] = ignore;
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) {
			return ignored[layer1, layer2];
		}

		/// <summary>
		/// Moves the bodies, then sends OnTriggerEnter, OnTriggerStay and OnTriggerExit for the pairs
		/// of enabled colliders on active objects that overlap, where at least one side has a
		/// rigidbody, the sides are not the same rigidbody and their layers are not ignored.
		/// </summary>
		internal static void Step(List<Rigidbody> bodies, List<Collider> colliders) {
			foreach (Rigidbody rb in bodies.ToArray()) {
				if (rb && rb.gameObject.activeInHierarchy) {
					rb.Step(Time.fixedDeltaTime);
				}
			}
			List<Collider> live = colliders.FindAll(c => c && c.enabled && c.gameObject.activeInHierarchy);
			Rigidbody[] attached = live.ConvertAll(c => c.attachedRigidbody).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					Collider a = live[i], b = live[j];
					Rigidbody rbA = attached[i], rbB = attached[j];
					if ((rbA || rbB) && rbA != rbB && !ignored[a.gameObject.layer, b.gameObject.layer] && a.Overlaps(b)) {
						now.Add((a, b));
					}
				}
			}
			foreach ((Collider a, Collider b) in contacts) {
				if (!now.Contains((a, b))) {
					Deliver("OnTriggerExit", a, b);
				}
			}
			foreach ((Collider a, Collider b) in now) {
				Deliver(contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
			}
			contacts = now;
		}

		static void Deliver(string message, Collider a, Collider b) {
			Notify(message, a, b);
			Notify(message, b, a);
		}

		static void Notify(string message, Collider self, Collider other) {
			if (!self || !other) {
				return;
			}
			Host.SendToObject(self.gameObject, message, other);
			Rigidbody rb = self.attachedRigidbody;
			if (rb && rb.gameObject != self.gameObject) {
				Host.SendToObject(rb.gameObject, message, other);
			}
		}
	}
}
