// Stand-in for the Unity engine's Ray, RaycastHit, Bounds, Plane, Physics and LayerMask, written for
// this project (not Unity's source). There is no physics world: Physics.Raycast hits nothing.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		internal Vector3 origin;
		internal Vector3 direction;

		internal Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		internal float mDistance;

		public float distance
		{
			get { return mDistance; }
		}
	}

	public struct Bounds
	{
		Vector3 mCenter;
		Vector3 mExtents;

		public Bounds(Vector3 center, Vector3 size)
		{
			mCenter = center;
			mExtents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return mCenter; }
		}

		public Vector3 extents
		{
			get { return mExtents; }
		}

		public Vector3 size
		{
			get { return mExtents * 2f; }
		}

		public void Encapsulate(Bounds b)
		{
			Vector3 min = Min(mCenter - mExtents, b.mCenter - b.mExtents);
			Vector3 max = Max(mCenter + mExtents, b.mCenter + b.mExtents);
			mCenter = (min + max) * 0.5f;
			mExtents = (max - min) * 0.5f;
		}

		// Slab test; distance is where the ray enters the box (0 when it starts inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			float tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { mCenter.x - mExtents.x, mCenter.y - mExtents.y, mCenter.z - mExtents.z };
			float[] hi = { mCenter.x + mExtents.x, mCenter.y + mExtents.y, mCenter.z + mExtents.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0f) return false;
			distance = Math.Max(tmin, 0f);
			return true;
		}

		static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}
	}

	public struct Plane
	{
		Vector3 mNormal;
		float mDistance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			mNormal = inNormal.normalized;
			mDistance = -Vector3.Dot(mNormal, inPoint);
		}

		public Vector3 normal
		{
			get { return mNormal; }
		}

		public float distance
		{
			get { return mDistance; }
		}
	}

	public static class Physics
	{
		// No colliders take part in a physics scene here, so nothing is hit.
		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			return false;
		}
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water" };

		// The engine's built-in layers; a name the project never defined gives -1.
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(builtIn, layerName);
		}
	}
}
