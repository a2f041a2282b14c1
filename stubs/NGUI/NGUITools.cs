// Stand-in for NGUI's NGUITools, written for this project (not NGUI's source): the helpers the code calls.
using UnityEngine;

public static class NGUITools
{
	static AudioSource mSource;

	// Plays the clip once on a shared audio source kept across scenes.
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null) return null;
		if (mSource == null)
		{
			GameObject go = new GameObject("NGUITools sound");
			Object.DontDestroyOnLoad(go);
			mSource = go.AddComponent<AudioSource>();
		}
		mSource.PlayOneShot(clip);
		return mSource;
	}

	// True when the object and every parent above it are active.
	public static bool GetActive(GameObject go)
	{
		if (go == null) return false;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (!t.gameObject.activeSelf) return false;
		}
		return true;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
	}

	// A destroyed object leaves its parent at once, so it is no longer found under it this frame.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
