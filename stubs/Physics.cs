// Stand-in for the Unity engine: rigid bodies (moved by their velocity and gravity, not simulated), colliders with bounds, ray and sphere tests, collisions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			float m = mass > 0f ? mass : 1f, dt = Time.Step;
			// This stub adds Force and Acceleration to velocity at once, scaled by Time.Step, and
			// leaves angularVelocity alone; Unity instead holds forces until its next physics
			// step.
			velocity += mode == ForceMode.Force ? force * (dt / m) : mode == ForceMode.Impulse ? force / m : mode == ForceMode.Acceleration ? force * dt : force;
		}
		/// <summary>
		/// Does nothing here: this stub has no sleeping bodies, while Unity's WakeUp wakes a
		/// sleeping rigidbody.
		/// </summary>
		public void WakeUp() { }

		internal void Step(float dt)
		{
			if (isKinematic || dt <= 0f) return;
			if (useGravity) velocity += Physics.gravity * dt;
			if (drag > 0f) velocity *= Math.Max(0f, 1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * dt;
			// Rotation is skipped only when all three rotation axes are frozen, and angularDrag is
			// never applied, unlike Unity, which freezes each axis on its own and damps spin.
			if (angularVelocity.sqrMagnitude > 1e-10f && (constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			// Tests the ray against the axis-aligned bounds box, not the collider's real shape as
			// Unity does.
			if (!enabled || !bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
			hitInfo.point = ray.GetPoint(d); hitInfo.distance = d; hitInfo.collider = this;
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale))); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get { Vector3 s = Abs(transform.lossyScale); float r = radius * Math.Max(s.x, Math.Max(s.y, s.z)); return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r); }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity, impactForceSum;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : mGameObject; } }
		internal GameObject mGameObject;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// The enabled colliders on active objects of the mask's layers whose bounds reach into the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var list = new List<Collider>();
			// Also tests each collider's axis-aligned bounds rather than its exact shape.
			foreach (GameObject go in Rt.sObjects)
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.mComponents)
						if (c is Collider col && col.enabled && !col.mDestroyed && (col.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) list.Add(col);
			return list.ToArray();
		}
	}
}
