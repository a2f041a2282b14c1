using UnityEngine;

/// <summary>
/// This script, when attached to a dropdown list (popup list) will initialize it with a list of languages from the Localization component.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;
	
	/// <summary>
	/// The editor-set items are kept unless Localization has at least one language. Null assets are
	/// skipped.
	/// </summary>
	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		
		if (Localization.instance != null &&
		    Localization.instance.languages != null &&
		    Localization.instance.languages.Length > 0)
		{
			mList.items.Clear();
			
			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				if (asset != null) mList.items.Add(asset.name);
			}
			mList.value = Localization.instance.currentLanguage;
		}
			
		// The handler is added even when the items were not replaced.
		EventDelegate.Add(mList.onChange, OnChange);
	}
	
	void OnChange ()
	{
		if (Localization.instance != null)
		{
			// UIPopupList.current is the list raising this change.
			Localization.instance.currentLanguage = UIPopupList.current.value;
		}
	}
}
