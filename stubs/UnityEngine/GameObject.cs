// Stand-in for the Unity engine's GameObject, written for this project (not Unity's source).
// Placeholders stand for scene and prefab content that is not written: a placeholder creates a
// missing component when GetComponent asks for it (and Transform.Find creates missing children).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;      // false for an asset (a loaded prefab), which is never updated
		internal bool keptOnLoad;            // DontDestroyOnLoad
		internal string tag = "Untagged";
		bool mActive = true;
		int mLayer;
		Transform mTransform;

		// True for a placeholder of missing scene or prefab content, the children it creates, and copies.
		public bool isPlaceholder;

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			mTransform = new Transform();
			mTransform.owner = this;
			components.Add(mTransform);
			if (inScene) Scene.objects.Add(this);
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return mActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!mActive) return false;
				Transform p = mTransform.parentT;
				return p == null || p.owner.activeInHierarchy;
			}
		}

		public int layer
		{
			get { return mLayer; }
			set { mLayer = value; }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public void SetActive(bool value)
		{
			if (mActive == value) return;
			mActive = value;
			Scene.RefreshTree(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (FindComponent(req.type) == null) AddComponent(req.type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (inScene) Scene.Register(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			Component c = FindComponent(typeof(T));
			if (c == null && isPlaceholder && !typeof(T).IsAbstract) c = AddComponent(typeof(T));
			return (T)c;
		}

		// Depth first, this object first; inactive objects (and all below them) are skipped.
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list) where T : Component
		{
			if (!go.mActive) return;
			foreach (Component c in go.components)
			{
				if (!c.destroyed && c is T) list.Add((T)c);
			}
			foreach (Transform child in go.mTransform.children.ToArray()) Collect(child.owner, list);
		}

		// Calls the method of that name (any access level) on every behaviour of this object that has it.
		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) Scene.Call(b, methodName, null);
			}
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) Scene.Call(b, methodName, new object[] { value });
			}
		}

		// An active object of that name ("a/b" is a path from a root object); a missing one is a
		// placeholder root object, kept and found again next time.
		public static GameObject Find(string name)
		{
			return Scene.FindObject(name);
		}
	}
}
