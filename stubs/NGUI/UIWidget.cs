// Stand-in for NGUI's UIWidget, written for this project (not NGUI's source):
// holds size, colour/alpha and pivot; resizes its BoxCollider to its size on request.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;
	Pivot mPivot = Pivot.Center;

	public bool autoResizeBoxCollider;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor = new Color(mColor.r, mColor.g, mColor.b, value); }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = value;
			if (autoResizeBoxCollider) ResizeCollider();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value;
			if (autoResizeBoxCollider) ResizeCollider();
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
	}
}
