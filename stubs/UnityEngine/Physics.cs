// Stand-in for the Unity engine: axis-aligned box colliders, rays, triggers and a carrying spring joint; no forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {

		public bool isTrigger;
	}

	/// <summary>
	/// A box of size centred on the transform, ignoring rotation.
	/// </summary>
	public class BoxCollider : Collider {

		public Vector3 size = new Vector3 (1, 1, 1);

		internal bool Overlaps (BoxCollider other) {
			float[] gap = Axes (transform.position - other.transform.position), reach = Axes ((size + other.size) * 0.5f);
			return Enumerable.Range (0, 3).All (i => Math.Abs (gap [i]) < reach [i]);
		}

		/// <summary>
		/// Distance along the ray at which it enters the box; negative when it misses or starts inside.
		/// </summary>
		internal float Enter (Vector3 origin, Vector3 direction) {
			float[] o = Axes (origin), d = Axes (direction), low = Axes (transform.position - size * 0.5f), high = Axes (transform.position + size * 0.5f);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (d [i] == 0) {
					if (o [i] < low [i] || o [i] > high [i])
						return -1;
					continue;
				}
				float a = (low [i] - o [i]) / d [i], b = (high [i] - o [i]) / d [i];
				near = Math.Max (near, Math.Min (a, b));
				far = Math.Min (far, Math.Max (a, b));
			}
			return near <= far ? near : -1;
		}

		static float[] Axes (Vector3 v) {
			return new[] { v.x, v.y, v.z };
		}
	}

	/// <summary>A body that stays where it is put.</summary>
	public class Rigidbody : Component {
	}

	public class Joint : Component {

		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
	}

	/// <summary>Each physics step puts its connected body at the joint's own position.</summary>
	public class SpringJoint : Joint {
	}

	public struct RaycastHit {

		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {

		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)> ();

		/// <summary>
		/// The nearest non-trigger box on a layer of the mask that the ray enters within maxDistance.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit ();
			direction = direction.normalized;
			foreach (BoxCollider box in Engine.Active<BoxCollider> ()) {
				float d = box.Enter (origin, direction);
				if (!box.isTrigger && (layerMask & 1 << box.gameObject.layer) != 0 && d > 0 && d <= maxDistance && (hitInfo.collider == null || d < hitInfo.distance))
					hitInfo = new RaycastHit { collider = box, point = origin + direction * d, distance = d };
			}
			return hitInfo.collider != null;
		}

		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
			return Raycast (start, end - start, out hitInfo, Vector3.Distance (start, end), layerMask);
		}

		/// <summary>
		/// Spring joints carry their bodies, then OnTriggerEnter goes to a trigger's object when a
		/// non-trigger box starts to overlap it.
		/// </summary>
		internal static void Step () {
			foreach (SpringJoint joint in Engine.Active<SpringJoint> ())
				if (joint.connectedBody != null)
					joint.connectedBody.transform.position = joint.transform.position;
			List<BoxCollider> boxes = Engine.Active<BoxCollider> ();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)> ();
			foreach (BoxCollider trigger in boxes.Where (b => b.isTrigger))
				foreach (BoxCollider other in boxes.Where (b => !b.isTrigger && b.gameObject != trigger.gameObject && b.Overlaps (trigger))) {
					now.Add ((trigger, other));
					if (!touching.Contains ((trigger, other)))
						Engine.Broadcast (trigger.gameObject.components.OfType<MonoBehaviour> (), "OnTriggerEnter", other);
				}
			touching = now;
		}
	}
}
