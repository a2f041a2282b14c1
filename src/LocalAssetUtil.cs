using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reads the list of asset bundles shipped in StreamingAssets (asset.txt, the format of the
/// update server's asset.txt: a version line, then one "name,version,size" line per bundle), so
/// the updater loads those bundles from the device instead of downloading them. When the list has
/// been read, or could not be, notify is called.
/// </summary>
class LocalAssetUtil : MonoBehaviour
{
	private const string ASSET_LIST_FILE = "asset.txt";

	/// <summary>
	/// Names of the bundles shipped with the build; null until read, and if there is no list.
	/// </summary>
	public IList assetList = null;
	public bool hasTryLoadAssetList = false;
	public System.Action notify = null;

	private WWW loader = null;

	void Start()
	{
		string path = System.IO.Path.Combine(Application.streamingAssetsPath, ASSET_LIST_FILE);
		if (!path.Contains("://"))
		{
			path = "file://" + path;
		}
		loader = new WWW(path);
	}

	void Update()
	{
		if (loader == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(loader.error))
		{
			if (!loader.isDone)
			{
				return;
			}
			List<string> nameList = new List<string>();
			string[] lines = loader.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string line in lines)
			{
				string[] param = line.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
				if (param.Length == 3)
				{
					nameList.Add(param[0]);
				}
			}
			assetList = nameList;
		}
		else
		{
			Debug.Log("no local asset list: " + loader.error);
		}
		loader = null;
		hasTryLoadAssetList = true;
		if (notify != null)
		{
			notify();
		}
	}

	public bool localAssetCached(string name)
	{
		return assetList != null && assetList.Contains(name);
	}
}
