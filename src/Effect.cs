/*
 * Wraps one effect prefab loaded through ResMngr under the "effect" group. Loading, either
 * synchronous or asynchronous and completed by polling IsValid, instantiates the prefab under
 * EffectMngr's root, indexes its child transforms by name and leaves it stopped. Subclasses add
 * behaviour through the OnLoad, OnPlay, OnStop, OnUpdate and OnDestroy hooks. Attach and AttachTo
 * hand named nodes over to a model or a fixed pose and record them, so Detach can re-parent them
 * under the effect's own object before Destroy removes the instance.
 */
using UnityEngine;
using System.Collections.Generic;

class Effect : Node
{
	//-------------------------------------------------------------------
	protected GameObject obj;
	protected string path = string.Empty;

	public string name {get; private set;}

	//-------------------------------------------------------------------
	public Effect(string _path)
	{
		this.path = _path;
		// The name is the last segment of the path; for example "Effect/skill/fire" gives "fire".
		this.name = EffectMngr.GetInstance().TrimEffectName(this.path);
	}

	public override string ToString()
	{
		return this.name + " (" + base.ToString() + ")";
	}

	public void LoadSync()
	{
		// A non-null res means loading has already started or finished, so repeat calls do
		// nothing.
		if (this.res != null)
		{
			return ;
		}

		this.res = ResMngr.GetInstance().LoadSync("effect", this.path);
		
		if (this.res == null)
		{
			Debug.LogError("failed to load effect: " + this.path);

			return ;
		}

		Object prefab = this.res.GetObject();
		if (prefab == null)
		{
			// Clearing res lets a later load call try again.
			this.res = null;
			Debug.LogError("failed to load effect: " + this.path);

			return ;
		}

		Build(prefab);
	}

	public void LoadAsync()
	{
		if (this.res != null)
		{
			return ;
		}

		// Only starts the request; the instance is built later, by IsValid.
		this.res = ResMngr.GetInstance().LoadAsync("effect", this.path);
		if (this.res == null)
		{
			Debug.LogError("failed to load effect: " + this.path);

			return ;
		}
	}

	public bool IsValid()
	{
		// Returns true once the instance exists; otherwise it builds the instance as soon as the
		// resource reports ready.
		if (this.obj != null)
		{
			return true;
		}

		if (res == null)
		{
			return false;
		}

		if (this.res.IsValid() == false)
		{
			return false;
		}

		Object prefab = this.res.GetObject();
		if (prefab == null)
		{
			this.res = null;
			Debug.LogError("failed to load effect: " + this.path);

			return false;
		}

		Build(prefab);

		return false;
	}

	private void Build(Object prefab)
	{
		this.obj =(GameObject)Object.Instantiate(prefab);
		this.objTrans = obj.transform;
		// The effect is parented under EffectMngr's root, so EffectMngr.Load must have run first.
		this.objTrans.parent = EffectMngr.GetInstance().root;

		// The list includes the root transform itself. When two nodes share a name, the later one
		// replaces the earlier in transDict.
		Transform[] allTrans = obj.GetComponentsInChildren<Transform>();
		foreach (Transform t in allTrans)
		{
			if (transDict.ContainsKey(t.name) == false)
			{
				transDict.Add(t.name, t);
			}
			else
			{
				transDict[t.name] = t;
			}
		}

		OnLoad(obj);
		// stopped starts false, so this Stop always runs OnStop and leaves a new effect stopped.
		Stop();
	}

	public void Destroy()
	{
		// Detach runs first because it needs obj and objTrans, which are cleared below.
		Detach();
		detachList.Clear();
		transDict.Clear();

		OnDestroy();
		if (this.obj != null)
		{
			objTrans = null;
			Object.Destroy(this.obj);
			this.obj = null;
		}

		res = null;
		stopped = false;
	}

	public void Update()
	{
		OnUpdate();
	}

	public void Play()
	{
		if (this.obj == null)
		{
			return ;
		}

		this.stopped = false;

		OnPlay();
	}

	public void Stop()
	{
		if (this.obj == null)
		{
			return ;
		}

		// OnStop runs only once between Play calls, while Play calls OnPlay every time.
		if (this.stopped)
		{
			return ;
		}

		this.stopped = true;

		OnStop();
	}

	public void Attach(Model model)
	{
		if (this.obj == null)
		{
			return ;
		}

		if (model == null)
		{
			return ;
		}

		// Only names found in both the effect and the model are handed over. Each node taken from
		// the indexer is recorded for Detach.
		foreach (KeyValuePair<string, Transform> kvp in transDict)
		{
			if (model[kvp.Key] == null || this[kvp.Key] == null)
			{
				continue;
			}

			this[kvp.Key] = model[kvp.Key];
			detachList.Add(this[kvp.Key]);
		}

		OnStop();
	}

	public void AttachTo(string nodeName, Vector3 pos, Quaternion rot)
	{
		if (this.obj == null)
		{
			return ;
		}

		// A name the effect lacks does nothing; otherwise the node gets the given world position
		// and rotation and is recorded for Detach.
		if (this[nodeName] == null)
		{
			return ;
		}

		this[nodeName] = null;
		this[nodeName].position = pos;
		this[nodeName].rotation = rot;
		detachList.Add(this[nodeName]);

		OnStop();
	}

	public void Detach()
	{
		if (this.obj == null)
		{
			return ;
		}

		for (int i = 0; i < detachList.Count; i++)
		{
			// A node destroyed with the model it was attached to is skipped.
			if (detachList[i] == null)
			{
				continue;
			}
			detachList[i].parent = null;
			detachList[i].parent = objTrans;
		}

		detachList.Clear();
	}

	protected override void OnChangeParent(Transform childTrans, Transform parentTrans)
	{
		// Whenever a child is re-parented, it is snapped to its new parent's origin and
		// orientation.
		childTrans.localPosition = Vector3.zero;
		childTrans.localRotation = Quaternion.identity;
	}
	
	protected virtual void OnLoad(GameObject obj)
	{
	}

	protected virtual void OnDestroy()
	{
	}

	protected virtual void OnPlay()
	{
	}

	protected virtual void OnStop()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	//-------------------------------------------------------------------
	private Transform objTrans;
	private Res res = null;
	private bool stopped = false;
	private List<Transform> detachList = new List<Transform>(32);
}
