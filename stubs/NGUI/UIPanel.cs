// Stand-in for NGUI's UIPanel, written for this project (not NGUI's source):
// holds alpha, depth and the clip region.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth;
	public Vector2 clipSoftness = Vector2.zero;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

	// Nothing is drawn here, so there is no draw call to rebuild.
	public void SetDirty()
	{
	}
}
