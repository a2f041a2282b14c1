// Stand-in for NGUI's Localization component, written for this project (not NGUI's source):
// the latest one awoken is the instance; it holds the language assets and the chosen language's name.
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public static Localization instance
	{
		get { return mInstance; }
	}

	public TextAsset[] languages;

	string mLanguage;

	public string currentLanguage
	{
		get { return mLanguage; }
		set { mLanguage = value; }
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if ((object)mInstance == (object)this) mInstance = null;
	}
}
