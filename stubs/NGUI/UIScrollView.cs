// Stand-in for NGUI's UIScrollView, written for this project (not NGUI's source):
// moves its own transform; ResetPosition returns to where it stood when it started.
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

	public void ResetPosition()
	{
		if (mStarted) transform.localPosition = mStartPos;
	}
}
