// Stand-in for the Unity engine (UnityEngine): plain physics with axis-aligned box colliders, sphere/capsule casts,
// a box-shaped character controller and rigidbodies that only take velocity changes.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[System.Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	public class ControllerColliderHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;

		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>World axis-aligned box: centre and size scaled by lossyScale; rotation is ignored.</summary>
		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				Vector3 sz = Vector3.Scale(size, s);
				return new Bounds(transform.position + Vector3.Scale(center, s),
					new Vector3(Mathf.Abs(sz.x), Mathf.Abs(sz.y), Mathf.Abs(sz.z)));
			}
		}
	}

	public sealed class CharacterController : Collider {
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public float skinWidth { get; set; } = 0.08f;
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }

		/// <summary>The capsule as a box of half size (radius, height/2, radius) around position + center.</summary>
		public override Bounds bounds {
			get { return new Bounds(transform.position + center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius)); }
		}

		/// <summary>Moves axis by axis (y, x, z), stopping at the first box in the way; sets velocity and
		/// isGrounded and sends OnControllerColliderHit for each box touched. A disabled controller does nothing.</summary>
		public CollisionFlags Move(Vector3 motion) {
			if (!enabled) return CollisionFlags.None;
			List<KeyValuePair<Collider, Bounds>> boxes = Physics.Boxes(gameObject);
			Vector3 start = transform.position;
			Bounds me = bounds;
			Vector3 lo = me.min, hi = me.max;
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			foreach (int a in new[] { 1, 0, 2 }) {
				float d = Physics.Get(motion, a);
				if (d == 0f) continue;
				bool positive = d > 0f; // the direction on this axis (d itself may be clamped to 0)
				List<KeyValuePair<Collider, float>> blockers = new List<KeyValuePair<Collider, float>>();
				foreach (KeyValuePair<Collider, Bounds> box in boxes) {
					Vector3 bl = box.Value.min, bh = box.Value.max;
					bool overlaps = true;
					for (int o = 0; o < 3; o++)
						if (o != a && !(Physics.Get(lo, o) < Physics.Get(bh, o) - Eps && Physics.Get(hi, o) > Physics.Get(bl, o) + Eps)) overlaps = false;
					if (!overlaps) continue;
					float face = positive ? Physics.Get(bl, a) : Physics.Get(bh, a);
					float gap = face - (positive ? Physics.Get(hi, a) : Physics.Get(lo, a));
					if (positive ? (gap >= -Eps && gap <= d) : (gap <= Eps && gap >= d)) {
						d = gap;
						blockers.Add(new KeyValuePair<Collider, float>(box.Key, face));
					}
				}
				Vector3 step = Physics.With(Vector3.zero, a, d);
				lo += step; hi += step;
				foreach (KeyValuePair<Collider, float> b in blockers) {
					float face = b.Value;
					if (Mathf.Abs(face - (positive ? Physics.Get(hi, a) : Physics.Get(lo, a))) > Eps) continue; // a farther box, passed over by a nearer one
					flags |= a != 1 ? CollisionFlags.Sides : positive ? CollisionFlags.Above : CollisionFlags.Below;
					Bounds bb = b.Key.bounds;
					Vector3 c = (lo + hi) * 0.5f;
					Vector3 point = Physics.With(new Vector3(Mathf.Clamp(c.x, bb.min.x, bb.max.x), Mathf.Clamp(c.y, bb.min.y, bb.max.y),
						Mathf.Clamp(c.z, bb.min.z, bb.max.z)), a, face);
					hits.Add(new ControllerColliderHit { collider = b.Key, point = point, normal = Physics.With(Vector3.zero, a, positive ? -1f : 1f) });
				}
			}
			Vector3 moved = lo - me.min;
			transform.position = start + moved;
			velocity = Time.deltaTime > 0f ? moved / Time.deltaTime : Vector3.zero;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (ControllerColliderHit hit in hits) gameObject.SendToScripts("OnControllerColliderHit", hit);
			return flags;
		}

		const float Eps = 1e-4f;
	}

	public sealed class Rigidbody : Component {
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public float mass { get; set; } = 1f;
		public Vector3 velocity { get; set; }

		/// <summary>Changes velocity only (nothing integrates it): VelocityChange adds the force, Impulse force/mass,
		/// Acceleration force x fixed step, Force force x fixed step / mass.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) {
			switch (mode) {
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				default: velocity += force * Time.fixedDeltaTime / mass; break;
			}
		}
	}

	public static class Physics {
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>A sphere swept along the ray; see CapsuleCast.</summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) {
			return CapsuleCast(ray.origin, ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The capsule p1-p2 swept along direction against the enabled BoxColliders on active objects;
		/// gives the nearest hit. A box the shape already overlaps at the start is not hit, one it only touches is
		/// (at distance 0), so a character standing on a box finds it below. The layer mask is not used.</summary>
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo,
			float maxDistance = float.PositiveInfinity, int layerMask = -1) {
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized, seg = point2 - point1;
			if (dir == Vector3.zero) return false;
			float best = float.PositiveInfinity;
			foreach (KeyValuePair<Collider, Bounds> box in Boxes(null)) {
				Vector3 bl = box.Value.min, bh = box.Value.max;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					float s = Get(seg, i), p = Get(point1, i), d = Get(dir, i);
					float lo = Get(bl, i) - radius - Mathf.Max(s, 0f), hi = Get(bh, i) + radius - Mathf.Min(s, 0f);
					if (Mathf.Abs(d) < 1e-8f) { miss = p < lo - Eps || p > hi + Eps; continue; }
					float t1 = (lo - p) / d, t2 = (hi - p) / d;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > enter) { enter = t1; axis = i; }
					exit = Mathf.Min(exit, t2);
				}
				if (miss || axis < 0 || enter > exit || enter < -Eps || enter > maxDistance || enter >= best) continue;
				best = enter;
				float dist = Mathf.Max(enter, 0f);
				Vector3 a = point1 + dir * dist, b = a + seg, point = Vector3.zero;
				for (int i = 0; i < 3; i++) {
					float lo = Mathf.Max(Mathf.Min(Get(a, i), Get(b, i)), Get(bl, i)), hi = Mathf.Min(Mathf.Max(Get(a, i), Get(b, i)), Get(bh, i));
					point = With(point, i, lo <= hi ? (lo + hi) * 0.5f : Mathf.Clamp(Get(a, i), Get(bl, i), Get(bh, i)));
				}
				float n = Get(dir, axis) > 0f ? -1f : 1f;
				hitInfo = new RaycastHit { collider = box.Key, distance = dist, normal = With(Vector3.zero, axis, n),
					point = With(point, axis, n < 0f ? Get(bl, axis) : Get(bh, axis)) };
			}
			return hitInfo.collider != null;
		}

		const float Eps = 1e-3f;

		/// <summary>World boxes of the enabled BoxColliders on active objects, except those on the given object.</summary>
		internal static List<KeyValuePair<Collider, Bounds>> Boxes(GameObject except) {
			List<KeyValuePair<Collider, Bounds>> list = new List<KeyValuePair<Collider, Bounds>>();
			foreach (BoxCollider c in Engine.FindAll<BoxCollider>())
				if (c.enabled && c.gameObject != except) list.Add(new KeyValuePair<Collider, Bounds>(c, c.bounds));
			return list;
		}

		internal static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		internal static Vector3 With(Vector3 v, int i, float f) {
			if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f;
			return v;
		}
	}
}
