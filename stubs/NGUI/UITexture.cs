// Stand-in for NGUI's UITexture, written for this project (not NGUI's source):
// a widget holding its texture and material.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
}
