using UnityEngine;
using System;

internal class Shadow
{
#if UNITY_EDITOR
	public static float SHADOW_UP_FALLOFF_BEGIN = 0.8f;
	public static float SHADOW_UP_FALLOFF_END = 1.5f;
	public static float SHADOW_DOWN_FALLOFF_BEGIN = 0.08f;
	public static float SHADOW_DOWN_FALLOFF_END = 0.0f;
	public static float SHADOW_Y_BIAS = 0.05f;
#else
	public const float SHADOW_UP_FALLOFF_BEGIN = 0.8f;
	public const float SHADOW_UP_FALLOFF_END = 1.5f;
	public const float SHADOW_DOWN_FALLOFF_BEGIN = 0.08f;
	public const float SHADOW_DOWN_FALLOFF_END = 0.0f;
	public const float SHADOW_Y_BIAS = 0.05f;
#endif
	
	private GameObject obj;
	private Transform trans;
	private Renderer render;
	private Material mtrl;
	private Transform footTrans;
	private Transform centroidTrans;
	private string path = string.Empty;
	
	public Shadow(string _path)
	{
		path = _path;
	}
	
	public void Load()
	{
		if (obj == null) {
			UnityEngine.Object prefab = null;
			Res res = ResMngr.GetInstance().LoadSync("shadow", path);
			ModelMngr.GetInstance().shadowCacher.Cache(path);
			if (res != null) {
				prefab = res.GetObject();
			}
			if (prefab == null) { Debug.LogError("failed to load shadow: " + path); return; }
			obj = (GameObject)GameObject.Instantiate(prefab);
			GameObject.DontDestroyOnLoad(obj);
			trans = obj.transform;
			render = obj.renderer;
			mtrl = obj.renderer.material;
			obj.transform.parent = ModelMngr.GetInstance().root;
		}
	}
	
	public void Destroy()
	{
		if (obj != null) {
			trans = null;
			render = null;
			mtrl = null;
			GameObject.Destroy(obj);
			obj = null;
		}
	}
	
	public void Enable(bool enable)
	{
		if (render != null) {
			render.enabled = enable;
		}
	}
	
	public void SetTrans(Transform _footTrans, Transform _centroidTrans)
	{
		footTrans = _footTrans;
		centroidTrans = _centroidTrans;
	}
	
	public void LateUpdate()
	{
		if (trans == null) { return; }
		if (footTrans == null) { return; }
		if (centroidTrans == null) { return; }
		if (mtrl == null) { return; }
		trans.position = new Vector3(
			footTrans.position.x,
			footTrans.position.y + SHADOW_Y_BIAS,
			footTrans.position.z
		);
		float alphaUp = Mathf.Min(Mathf.Max((footTrans.position.y + SHADOW_UP_FALLOFF_END -
		                                     centroidTrans.position.y) / 0.7f, 0), 1);
		float alphaDown = Mathf.Min(Mathf.Max((centroidTrans.position.y -
		                                       footTrans.position.y) / SHADOW_DOWN_FALLOFF_BEGIN, 0), 1);
		mtrl.SetFloat("transparency", alphaUp * alphaDown);
	}
}
