// Stand-in for NGUI's UIInput, written for this project (not NGUI's source):
// holds the typed value and shows it on its label (defaultText while empty); a changed value
// runs onChange. The host types through Submit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText = "";
	UILabel mLabel;

	// The label under the input; an input without one gets a child "Label" holding one.
	public UILabel label
	{
		get
		{
			if (mLabel == null)
			{
				mLabel = GetComponentInChildren<UILabel>();
				if (mLabel == null)
				{
					GameObject go = new GameObject("Label");
					go.transform.parent = transform;
					mLabel = go.AddComponent<UILabel>();
				}
				mLabel.text = Shown();
			}
			return mLabel;
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value;
			label.text = Shown();
		}
	}

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			label.text = Shown();
			EventDelegate.Execute(onChange);
		}
	}

	// The host's way to type: the text becomes the value.
	public void Submit(string text)
	{
		value = text;
	}

	string Shown()
	{
		return string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
