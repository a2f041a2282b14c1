// Stand-in for the Unity engine's Transform, written for this project (not Unity's source):
// the parent/children tree with local position, rotation and scale, and the world values made from them.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 mLocalPosition = Vector3.zero;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 position
		{
			get { return parentT == null ? mLocalPosition : parentT.TransformPoint(mLocalPosition); }
			set { mLocalPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? mLocalRotation : Quaternion.Mul(parentT.rotation, mLocalRotation); }
			set { mLocalRotation = parentT == null ? value : Quaternion.Mul(Quaternion.Inverse(parentT.rotation), value); }
		}

		internal Vector3 lossyScale
		{
			get { return parentT == null ? mLocalScale : Vector3.Scale(parentT.lossyScale, mLocalScale); }
		}

		// Setting the parent keeps the world position, rotation and scale (as Unity does).
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Transform p = value == null ? null : value;
				if (ReferenceEquals(p, parentT)) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (parentT != null) parentT.children.Remove(this);
				parentT = p;
				if (p != null) p.children.Add(this);
				position = pos;
				rotation = rot;
				mLocalScale = p == null ? scale : Vector3.Unscale(scale, p.lossyScale);
				Scene.RefreshTree(owner);
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// A child by name or "a/b" path (inactive ones too); below a placeholder a missing one is created.
		public Transform Find(string name)
		{
			return Scene.FindChild(this, name);
		}

		public Transform FindChild(string name)
		{
			return Scene.FindChild(this, name);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Rotate(mLocalRotation, Vector3.Scale(mLocalScale, p)) + mLocalPosition;
			return parentT == null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentT == null ? p : parentT.InverseTransformPoint(p);
			return Vector3.Unscale(Quaternion.Rotate(Quaternion.Inverse(mLocalRotation), v - mLocalPosition), mLocalScale);
		}

		internal Vector3 TransformDirection(Vector3 d)
		{
			return Quaternion.Rotate(rotation, d);
		}

		// Moves along the object's own axes.
		public void Translate(float x, float y, float z)
		{
			position = position + TransformDirection(new Vector3(x, y, z));
		}
	}
}
