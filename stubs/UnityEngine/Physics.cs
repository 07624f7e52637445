// Stand-in for the Unity 3.x engine (UnityEngine), which cannot be had here: plain physics. Colliders
// are axis-aligned boxes centred on their object; rigidbodies fall, move and stop on what they meet;
// triggers report what enters, stays and leaves; bodies joined by joints move as one.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RigidbodyInterpolation { None, Interpolate }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public RigidbodyInterpolation interpolation;
		internal Vector3 force;
		internal Vector3? target;

		public void AddForce(Vector3 f) {
			force += f;
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			Vector3 away = transform.position - explosionPosition;
			float falloff = explosionRadius > 0 ? Mathf.Clamp01(1 - away.magnitude / explosionRadius) : 1;
			force += away.normalized * explosionForce * falloff;
		}

		public void MovePosition(Vector3 position) {
			target = position;
		}
	}

	public class Collider : Component {
		static int count;
		internal readonly int id = ++count;
		public bool isTrigger;

		internal virtual Vector3 Extents {
			get { return Vector3.zero; }
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		internal override Vector3 Extents {
			get { return size / 2; }
		}
	}

	public class CharacterController : Collider {
		public float radius = 0.5f;
		public float height = 2;
		public bool isGrounded;

		internal override Vector3 Extents {
			get { return new Vector3(radius, height / 2, radius); }
		}

		// moves by speed for this frame and stands on the first solid box it meets below
		public bool SimpleMove(Vector3 speed) {
			// Unity's SimpleMove ignores the y of speed and adds gravity itself, but this stub
			// moves along all three axes of speed and applies no gravity.
			transform.position += speed * Time.deltaTime;
			isGrounded = false;
			foreach (Collider solid in Physics.Live<Collider>())
				if (!solid.isTrigger && solid.gameObject != gameObject && Physics.PushOut(this, solid).y > 0)
					isGrounded = true;
			return isGrounded;
		}
	}

	public struct JointMotor {
		public float force;
	}

	public class Joint : Component {
		Rigidbody body;
		internal Vector3 offset;

		public Rigidbody connectedBody {
			get { return body; }
			set {
				body = value;
				if (value)
					offset = value.transform.position - transform.position;
			}
		}
	}

	/// <summary>
	/// Physics in this stub never reads axis, motor or useMotor, so a hinge holds its bodies at
	/// their joined offset just as a fixed joint does. In Unity the bodies swing about axis and the
	/// motor can drive them.
	/// </summary>
	public class HingeJoint : Joint {
		public Vector3 axis;
		public JointMotor motor;
		public bool useMotor;
	}

	public class FixedJoint : Joint { }

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	/// <summary>
	/// This stub fills only collider, while Unity's hit also gives point, normal and distance.
	/// </summary>
	public struct RaycastHit {
		public Collider collider;

		public Rigidbody rigidbody {
			get { return collider.rigidbody; }
		}
	}

	public class Collision {
		public GameObject gameObject;
		public Vector3 relativeVelocity;
		public Vector3 impactForceSum;
	}

	public static class Physics {
		const float Touching = 0.01f;
		const float Friction = 0.6f;

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<long> contacts = new HashSet<long>();
		static HashSet<long> triggers = new HashSet<long>();
		static readonly Dictionary<long, Collider[]> pairs = new Dictionary<long, Collider[]>();

		internal static void Reset() {
			gravity = new Vector3(0, -9.81f, 0);
			contacts.Clear();
			triggers.Clear();
			pairs.Clear();
		}

		internal static IEnumerable<T> Live<T>() where T : Component {
			foreach (GameObject go in Engine.objects)
				if (go.activeSelf && !go.destroyed)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed)
							yield return (T)c;
		}

		static long Key(Collider a, Collider b) {
			return a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id;
		}

		static bool Remember(HashSet<long> set, long key, Collider a, Collider b) {
			if (!set.Add(key))
				return false;
			pairs[key] = new Collider[] { a, b };
			return true;
		}

		// how far two boxes reach into each other on each axis (negative: the gap between them)
		static Vector3 Overlap(Collider a, Collider b) {
			Vector3 pa = a.transform.position, pb = b.transform.position, ea = a.Extents, eb = b.Extents;
			return new Vector3(ea.x + eb.x - Math.Abs(pa.x - pb.x), ea.y + eb.y - Math.Abs(pa.y - pb.y), ea.z + eb.z - Math.Abs(pa.z - pb.z));
		}

		// moves a out of b along the shorter of x and y; returns the push's direction
		internal static Vector3 PushOut(Collider a, Collider b) {
			Vector3 o = Overlap(a, b);
			if (o.x <= 0 || o.y <= 0 || o.z <= 0)
				return Vector3.zero;
			Vector3 pa = a.transform.position, pb = b.transform.position;
			Vector3 normal = o.x < o.y ? new Vector3(pa.x < pb.x ? -1 : 1, 0, 0) : new Vector3(0, pa.y < pb.y ? -1 : 1, 0);
			a.transform.position += Vector3.Scale(normal, o);
			return normal;
		}

		static bool Dynamic(Collider c) {
			Rigidbody rb = c.rigidbody;
			return !c.isTrigger && rb != null && !rb.isKinematic;
		}

		internal static void Step(float dt) {
			List<Collider> colliders = new List<Collider>(Live<Collider>());
			foreach (Rigidbody rb in new List<Rigidbody>(Live<Rigidbody>())) {
				if (rb.isKinematic) {
					if (rb.target.HasValue)
						rb.transform.position = rb.target.Value;
				} else {
					rb.velocity += ((rb.useGravity ? gravity : Vector3.zero) + rb.force / rb.mass) * dt;
					rb.transform.position += rb.velocity * dt;
					// Only the z part of angularVelocity turns the body in this stub, while Unity
					// integrates all three axes.
					if (!rb.freezeRotation && rb.angularVelocity.z != 0)
						rb.transform.rotation = rb.transform.rotation * Quaternion.Euler(0, 0, rb.angularVelocity.z * dt * 57.29578f);
				}
				rb.target = null;
				rb.force = Vector3.zero;
			}
			Dictionary<Rigidbody, Dictionary<Rigidbody, Vector3>> groups = Join();
			Collide(colliders, dt, groups);
			Trigger(colliders);
			foreach (long key in new List<long>(pairs.Keys))
				if (!contacts.Contains(key) && !triggers.Contains(key))
					pairs.Remove(key);
		}

		// joined bodies move as one: a kinematic member carries the others (a screw before a drag's
		// hinge); without one they share their momentum about their centre of mass. Returns each body's
		// group: every member at the offset it had to the group's first body when joined
		static Dictionary<Rigidbody, Dictionary<Rigidbody, Vector3>> Join() {
			Dictionary<Rigidbody, List<KeyValuePair<Rigidbody, Vector3>>> links = new Dictionary<Rigidbody, List<KeyValuePair<Rigidbody, Vector3>>>();
			foreach (Joint joint in Live<Joint>()) {
				Rigidbody own = joint.rigidbody, body = joint.connectedBody;
				if (own && body && body.gameObject.activeSelf) {
					Link(links, own, body, joint.offset);
					Link(links, body, own, -joint.offset);
				}
			}
			Dictionary<Rigidbody, Dictionary<Rigidbody, Vector3>> groups = new Dictionary<Rigidbody, Dictionary<Rigidbody, Vector3>>();
			foreach (Rigidbody first in links.Keys) {
				if (groups.ContainsKey(first))
					continue;
				Dictionary<Rigidbody, Vector3> g = new Dictionary<Rigidbody, Vector3>();
				groups[first] = g;
				g[first] = Vector3.zero;
				Queue<Rigidbody> queue = new Queue<Rigidbody>();
				queue.Enqueue(first);
				while (queue.Count > 0) {
					Rigidbody rb = queue.Dequeue();
					foreach (KeyValuePair<Rigidbody, Vector3> link in links[rb])
						if (!groups.ContainsKey(link.Key)) {
							groups[link.Key] = g;
							g[link.Key] = g[rb] + link.Value;
							queue.Enqueue(link.Key);
						}
				}
				Rigidbody anchor = null;
				Vector3 origin = Vector3.zero, velocity = Vector3.zero;
				float mass = 0;
				foreach (KeyValuePair<Rigidbody, Vector3> m in g) {
					if (m.Key.isKinematic && (!anchor || anchor.GetComponent<HingeJoint>()))
						anchor = m.Key;
					mass += m.Key.mass;
					origin += (m.Key.transform.position - m.Value) * m.Key.mass;
					velocity += m.Key.velocity * m.Key.mass;
				}
				if (anchor)
					Place(g, anchor.transform.position - g[anchor], Vector3.zero);
				else
					Place(g, origin / mass, velocity / mass);
			}
			return groups;
		}

		static void Link(Dictionary<Rigidbody, List<KeyValuePair<Rigidbody, Vector3>>> links, Rigidbody from, Rigidbody to, Vector3 offset) {
			if (!links.ContainsKey(from))
				links[from] = new List<KeyValuePair<Rigidbody, Vector3>>();
			links[from].Add(new KeyValuePair<Rigidbody, Vector3>(to, offset));
		}

		static void Place(Dictionary<Rigidbody, Vector3> g, Vector3 origin, Vector3 velocity) {
			foreach (KeyValuePair<Rigidbody, Vector3> m in g)
				if (!m.Key.isKinematic) {
					m.Key.transform.position = origin + m.Value;
					m.Key.velocity = velocity;
				}
		}

		static void Collide(List<Collider> colliders, float dt, Dictionary<Rigidbody, Dictionary<Rigidbody, Vector3>> groups) {
			List<Collider> moving = colliders.FindAll(Dynamic);
			moving.Sort((a, b) => a.transform.position.y.CompareTo(b.transform.position.y));
			HashSet<long> touching = new HashSet<long>();
			HashSet<Collider> done = new HashSet<Collider>();
			List<object[]> events = new List<object[]>();
			Dictionary<Rigidbody, Vector3> before = new Dictionary<Rigidbody, Vector3>();
			foreach (Rigidbody member in groups.Keys)
				before[member] = member.transform.position;
			// each body stands on what is fixed and on the moving bodies below it
			foreach (Collider a in moving) {
				done.Add(a);
				foreach (Collider b in colliders) {
					if (b.isTrigger || b.gameObject == a.gameObject || Dynamic(b) && !done.Contains(b))
						continue;
					long key = Key(a, b);
					Rigidbody ra = a.rigidbody, rb = b.rigidbody;
					if (rb && groups.ContainsKey(ra) && groups.ContainsKey(rb) && groups[ra] == groups[rb])
						continue;
					Vector3 relative = ra.velocity - (rb ? rb.velocity : Vector3.zero);
					Vector3 normal = PushOut(a, b);
					if (normal != Vector3.zero) {
						float closing = Vector3.Dot(relative, normal);
						if (!contacts.Contains(key) && !touching.Contains(key)) {
							float mass = rb && !rb.isKinematic ? ra.mass * rb.mass / (ra.mass + rb.mass) : ra.mass;
							events.Add(new object[] { "OnCollisionEnter", a, b, relative, normal * Math.Max(0, -closing) * mass });
						}
						if (Dynamic(b) && closing < 0) {
							// two moving bodies: they go on together along the normal (momentum kept)
							ra.velocity -= normal * closing * (rb.mass / (ra.mass + rb.mass));
							rb.velocity += normal * closing * (ra.mass / (ra.mass + rb.mass));
						} else if (!Dynamic(b) && Vector3.Dot(ra.velocity, normal) < 0)
							ra.velocity -= normal * Vector3.Dot(ra.velocity, normal);
						if (normal.y > 0)
							ra.velocity.x = Math.Sign(ra.velocity.x) * Math.Max(0, Math.Abs(ra.velocity.x) + Friction * gravity.y * dt);
						Remember(touching, key, a, b);
					} else {
						Vector3 o = Overlap(a, b);
						if (o.x > -Touching && o.y > -Touching && o.z > 0 && (o.x > 0 || o.y > 0))
							Remember(touching, key, a, b);
					}
				}
			}
			// a joined body pushed out of another takes its group along, and the group stops as it does
			foreach (Dictionary<Rigidbody, Vector3> g in new HashSet<Dictionary<Rigidbody, Vector3>>(groups.Values)) {
				Rigidbody leader = null;
				Vector3 push = Vector3.zero;
				foreach (Rigidbody member in g.Keys)
					if ((member.transform.position - before[member]).sqrMagnitude > push.sqrMagnitude) {
						leader = member;
						push = member.transform.position - before[member];
					}
				Vector3 normal = push.normalized;
				if (leader)
					foreach (Rigidbody member in g.Keys)
						if (!member.isKinematic) {
							member.transform.position = leader.transform.position - g[leader] + g[member];
							member.velocity -= normal * Math.Min(0, Vector3.Dot(member.velocity, normal));
						}
			}
			// This stub sends only OnCollisionEnter and OnCollisionExit, while Unity also sends
			// OnCollisionStay on each step that two bodies keep touching.
			foreach (long key in contacts)
				if (!touching.Contains(key) && Alive(key))
					events.Add(new object[] { "OnCollisionExit", pairs[key][0], pairs[key][1], Vector3.zero, Vector3.zero });
			contacts = touching;
			foreach (object[] e in events) {
				Collider a = (Collider)e[1], b = (Collider)e[2];
				Collision toA = new Collision(), toB = new Collision();
				toA.gameObject = b.gameObject;
				toB.gameObject = a.gameObject;
				toA.relativeVelocity = (Vector3)e[3];
				toB.relativeVelocity = -(Vector3)e[3];
				toA.impactForceSum = (Vector3)e[4];
				toB.impactForceSum = -(Vector3)e[4];
				Engine.SendEvent(a.gameObject, (string)e[0], toA);
				Engine.SendEvent(b.gameObject, (string)e[0], toB);
			}
		}

		static bool Alive(long key) {
			Collider[] pair = pairs[key];
			return pair[0] && pair[1] && pair[0].gameObject.activeSelf && pair[1].gameObject.activeSelf;
		}

		static void Trigger(List<Collider> colliders) {
			HashSet<long> now = new HashSet<long>();
			List<object[]> events = new List<object[]>();
			foreach (Collider t in colliders) {
				if (!t.isTrigger)
					continue;
				foreach (Collider c in colliders) {
					if (c.gameObject == t.gameObject)
						continue;
					Vector3 o = Overlap(t, c);
					long key = Key(t, c);
					// Any overlapping pair in which one collider is a trigger raises trigger
					// messages here, with or without a rigidbody, while Unity sends them only when
					// one of the two has a rigidbody.
					if (o.x > 0 && o.y > 0 && o.z > 0 && Remember(now, key, t, c))
						events.Add(new object[] { triggers.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter", t, c });
				}
			}
			foreach (long key in triggers)
				if (!now.Contains(key) && Alive(key))
					events.Add(new object[] { "OnTriggerExit", pairs[key][0], pairs[key][1] });
			triggers = now;
			foreach (object[] e in events) {
				Collider a = (Collider)e[1], b = (Collider)e[2];
				Engine.SendEvent(a.gameObject, (string)e[0], b);
				Engine.SendEvent(b.gameObject, (string)e[0], a);
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) {
			return Raycast(ray, out hit, float.PositiveInfinity);
		}

		// the nearest solid box along the ray, within the distance
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			float best = distance;
			foreach (Collider c in Live<Collider>()) {
				if (c.isTrigger)
					continue;
				Vector3 p = c.transform.position, e = c.Extents;
				float near = 0, far = float.PositiveInfinity;
				for (int axis = 0; axis < 3 && near <= far; axis++) {
					float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
					float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
					float min = (axis == 0 ? p.x - e.x : axis == 1 ? p.y - e.y : p.z - e.z) - o;
					float max = (axis == 0 ? p.x + e.x : axis == 1 ? p.y + e.y : p.z + e.z) - o;
					if (Math.Abs(d) < 1e-6f) {
						if (min > 0 || max < 0)
							far = -1;
					} else {
						float t1 = min / d, t2 = max / d;
						near = Math.Max(near, Math.Min(t1, t2));
						far = Math.Min(far, Math.Max(t1, t2));
					}
				}
				// A ray that starts inside a box gives near 0 and so hits that box in this stub,
				// while Unity's raycast does not report colliders that contain its origin.
				if (near <= far && near <= best) {
					best = near;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}

		// every collider whose box meets the sphere
		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live<Collider>()) {
				Vector3 p = c.transform.position, e = c.Extents;
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, p.x - e.x, p.x + e.x), Mathf.Clamp(position.y, p.y - e.y, p.y + e.y), Mathf.Clamp(position.z, p.z - e.z, p.z + e.z));
				if ((closest - position).sqrMagnitude <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}
	}
}
