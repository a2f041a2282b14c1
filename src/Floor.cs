/*
 * Loads a floor prefab whose path gets a suffix for the graphics level: "_low", "_medium",
 * "_high", or "_ultra" for any other level. For example, "floor/a" at medium becomes
 * "floor/a_medium". Load builds the instance only once; it keeps it across scene loads and parents
 * it under ModelMngr's root. Show and SetPos do nothing until Load has built the instance.
 */
using UnityEngine;

class Floor
{
	//-------------------------------------------------------------------
	public Floor(string _path)
	{
	    if(GlobalMngr.GetInstance().gfxMode == SettingLevelEnum.LOW)
	    {
	        this.path = _path + "_low";
	    }
	    else if(GlobalMngr.GetInstance().gfxMode == SettingLevelEnum.MEDIUM)
	    {
	        this.path = _path + "_medium";
	    }
	    else if(GlobalMngr.GetInstance().gfxMode == SettingLevelEnum.HIGH)
	    {
	        this.path = _path + "_high";
	    }
		else
		{
	        this.path = _path + "_ultra";
		}
		
	}

	//-------------------------------------------------------------------
	public void Load()
	{
		if (this.obj == null)
		{
			Object prefab = null;

			Res res = ResMngr.GetInstance().LoadSync("floor", this.path);

		    // The path is passed to the floor cacher even when loading fails.
		    ModelMngr.GetInstance().floorCacher.Cache(path);
			if (res != null)
			{
				prefab = res.GetObject();
			}

			if (prefab == null)
			{
			    Debug.Log("failed to load floor: " + this.path);
				return ;
			}
			
			this.obj = (GameObject)Object.Instantiate(prefab);  
			Object.DontDestroyOnLoad(this.obj);

			this.trans = obj.transform;  
			obj.transform.parent = ModelMngr.GetInstance().root;
		}
	}
	
	public void Destroy()
	{
		if (this.obj != null)
		{
		    this.trans = null;
			// The instance is removed and its references cleared, so a later Load builds it again.
			Object.Destroy(this.obj);
			this.obj = null;
		}
	}
	
	public void Show(bool show)
	{
		if (this.obj == null)
		{
			return ;
		}

		if (show)
		{
			this.obj.SetActive(true);
		}
		else
		{
			this.obj.SetActive(false);
		}
	}

	public void SetPos(Vector3 pos)
	{
		if (this.trans == null)
		{
			return ;
		}

		this.trans.position = pos;
	}

	//-------------------------------------------------------------------
	private GameObject obj;
    private Transform trans;
	private string path = string.Empty;
}
