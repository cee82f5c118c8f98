// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger = false;

		/// <summary>
		/// Looks only at this object; Unity also returns a Rigidbody on a parent that the collider
		/// belongs to.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

		// World axis-aligned box.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// World AABB of a local box, through the transform (rotation and scale).
		internal Bounds boxBounds(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 h = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - h), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
			return b;
		}

		internal static float absMax(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return boxBounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				float r = radius * absMax(s.x, absMax(s.y, s.z));
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
			}
		}
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public Vector3 moveDirection;
		public float moveLength;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	// An upright capsule that does not rotate with its transform.
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f;
		public float radius = 0.5f;
		public CollisionFlags collisionFlags = CollisionFlags.None;
		public Vector3 velocity = Vector3.zero;

		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				float r = radius * absMax(s.x, s.z);
				float h = Math.Max(height * Math.Abs(s.y), r * 2f);
				return new Bounds(transform.TransformPoint(center), new Vector3(r * 2f, h, r * 2f));
			}
		}

		// Moves by motion, then pushes out of every overlapping solid collider (not in this
		// object's own hierarchy) along the axis of least overlap. Sends OnControllerColliderHit
		// for each one. (Trigger messages come from the host's frame.)
		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 start = t.position;
			t.position = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			Transform root = t.root;
			foreach (Collider c in Physics.colliders(Physics.AllLayers)) {
				if (c.transform.root == root) continue;
				Bounds me = bounds, other = c.bounds;
				if (c.isTrigger || !me.Intersects(other)) continue;
				Vector3 mn = me.min, mx = me.max, omn = other.min, omx = other.max;
				int axis = -1;
				float push = 0, best = float.MaxValue;
				for (int i = 0; i < 3; i++) {
					float up = omx[i] - mn[i], down = mx[i] - omn[i];
					if (up <= 0 || down <= 0) { axis = -2; break; }
					if (up < best) { best = up; axis = i; push = up; }
					if (down < best) { best = down; axis = i; push = -down; }
				}
				if (axis < 0) continue;
				Vector3 n = Vector3.zero;
				n[axis] = push > 0 ? 1 : -1;
				Vector3 p = t.position;
				p[axis] += push;
				t.position = p;
				flags |= axis != 1 ? CollisionFlags.Sides : push > 0 ? CollisionFlags.Below : CollisionFlags.Above;
				ControllerColliderHit hit = new ControllerColliderHit();
				hit.controller = this;
				hit.collider = c;
				hit.normal = n;
				hit.point = other.ClosestPoint(bounds.center);
				hit.moveDirection = motion.normalized;
				hit.moveLength = motion.magnitude;
				hits.Add(hit);
			}
			collisionFlags = flags;
			velocity = Time.deltaTime > 0 ? (t.position - start) / Time.deltaTime : Vector3.zero;
			foreach (ControllerColliderHit hit in hits)
				gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			return flags;
		}
	}
}
