// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour, written for this project
// (not Unity's source). MonoBehaviour messages (Awake, OnEnable, Start, Update, ...) are found by name
// and called by the engine loop (see Scene and EngineLoop).
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return owner.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null) Scene.Refresh(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;      // Awake called
		internal bool started;     // Start called
		internal bool enabledNow;  // OnEnable called and OnDisable not since
	}
}
