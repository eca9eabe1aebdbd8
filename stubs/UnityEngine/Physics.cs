// Stand-in for UnityEngine.Collider, BoxCollider, Physics and RaycastHit: ray casts against the enabled box
// colliders of active objects (world box = axis-aligned box around the collider box moved by its transform).
// No rigidbodies, no triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public virtual Bounds bounds
		{
			// A collider that is not a BoxCollider reports a zero-size box at its transform
			// position here, while Unity reports the world bounds of its actual shape.
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 vHalf = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; ++i)
				{
					Vector3 vCorner = new Vector3((i & 1) == 0 ? -vHalf.x : vHalf.x, (i & 2) == 0 ? -vHalf.y : vHalf.y, (i & 4) == 0 ? -vHalf.z : vHalf.z);
					b.Encapsulate(transform.TransformPoint(center + vCorner));
				}
				return b;
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] vHits = RaycastAll(ray, distance, layerMask);
			hitInfo = vHits.Length > 0 ? vHits[0] : new RaycastHit();
			return vHits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask);
		}

		// Hits sorted by distance; a ray starting inside a box does not hit it.
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> vHits = new List<RaycastHit>();
			// Only BoxCollider components are cast against, so other colliders are never hit,
			// unlike Unity, which tests every collider.
			foreach (BoxCollider rBox in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!rBox.enabled || (layerMask & (1 << rBox.gameObject.layer)) == 0)
					continue;
				float fEnter;
				if (HitBox(ray, rBox.bounds, out fEnter) && fEnter <= distance)
				{
					RaycastHit rHit = new RaycastHit();
					rHit.point = ray.GetPoint(fEnter);
					rHit.distance = fEnter;
					rHit.collider = rBox;
					vHits.Add(rHit);
				}
			}
			vHits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return vHits.ToArray();
		}

		static bool HitBox(Ray ray, Bounds box, out float fEnter)
		{
			fEnter = float.NegativeInfinity;
			float fExit = float.PositiveInfinity;
			Vector3 vMin = box.min, vMax = box.max, vOrigin = ray.origin, vDir = ray.direction;
			for (int i = 0; i < 3; ++i)
			{
				float fO = Axis(vOrigin, i), fD = Axis(vDir, i), fLo = Axis(vMin, i), fHi = Axis(vMax, i);
				if (Math.Abs(fD) < 1e-8f)
				{
					if (fO < fLo || fO > fHi)
						return false;
					continue;
				}
				float fT1 = (fLo - fO) / fD, fT2 = (fHi - fO) / fD;
				if (fT1 > fT2)
				{
					float fSwap = fT1; fT1 = fT2; fT2 = fSwap;
				}
				if (fT1 > fEnter)
					fEnter = fT1;
				fExit = Math.Min(fExit, fT2);
			}
			return fEnter >= 0f && fEnter <= fExit;
		}

		static float Axis(Vector3 v, int i)
		{
			return i == 0 ? v.x : (i == 1 ? v.y : v.z);
		}
	}
}
