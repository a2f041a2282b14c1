// Stand-in for NGUI's UIScrollView, written for this project (not NGUI's source):
// moves its own transform, also on a drag (along its movement, by the drag's distance);
// ResetPosition returns to where it stood when it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public Movement movement = Movement.Horizontal;

	bool mStarted;
	Vector3 mStartPos;

	void Start()
	{
		mStarted = true;
		mStartPos = transform.localPosition;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
	}

	void OnDrag(Vector2 delta)
	{
		if (movement == Movement.Horizontal) delta.y = 0f;
		if (movement == Movement.Vertical) delta.x = 0f;
		MoveRelative(new Vector3(delta.x, delta.y, 0f));
	}

	public void ResetPosition()
	{
		if (mStarted) transform.localPosition = mStartPos;
	}
}
