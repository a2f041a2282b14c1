// Stand-in for the Unity engine's UnityEngine.Object, written for this project (not Unity's source).
// A destroyed object compares equal to null, as in Unity; Destroy takes effect at the end of the frame.
using System;

namespace UnityEngine
{
	public class Object
	{
		string mName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// A GameObject is copied with its whole tree and components; a component copies its object
		// and returns the copy's matching component; any other object is copied field by field.
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go != null) return Scene.CopyTree(go, null);
			Component c = original as Component;
			if (c != null)
			{
				Component result = null;
				Scene.CopyTree(c.gameObject, delegate(Component from, Component to) { if (from == c) result = to; });
				return result;
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Scene.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.keptOnLoad = true;
		}
	}
}
