// Stand-in for the Unity engine's WWW and Caching, written for this project (not Unity's source).
// The request completes in the constructor: file:// URLs are read from disk (a folder is an asset
// bundle), http(s) goes only to this machine (127.0.0.1 / localhost); the device has no other network
// here, so any other host answers with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		byte[] mBytes = new byte[0];
		string mError;
		AssetBundle mBundle;

		public WWW(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				mError = "Malformed URL: " + url;
				return;
			}
			if (uri.IsFile)
			{
				string path = uri.LocalPath;
				if (Directory.Exists(path)) mBundle = new AssetBundle(path);
				else if (File.Exists(path)) mBytes = File.ReadAllBytes(path);
				else mError = "Couldn't open file " + path;
			}
			else if (uri.Scheme != "http" && uri.Scheme != "https")
			{
				mError = "Unsupported URL: " + url;
			}
			else if (uri.Host != "127.0.0.1" && uri.Host != "localhost")
			{
				mError = "Could not resolve host: " + uri.Host;
			}
			else
			{
				try
				{
					using (HttpResponseMessage r = http.GetAsync(uri).GetAwaiter().GetResult())
					{
						if (r.IsSuccessStatusCode) mBytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						else mError = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					mError = e.InnerException != null ? e.InnerException.Message : e.Message;
				}
			}
		}

		WWW(AssetBundle cached)
		{
			mBundle = cached;
		}

		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		// null when the request succeeded.
		public string error
		{
			get { return mError; }
		}

		public string text
		{
			get { return new UTF8Encoding(false).GetString(mBytes).TrimStart('\uFEFF'); }
		}

		public byte[] bytes
		{
			get { return mBytes; }
		}

		// The bundle of a folder URL (null for anything else).
		public AssetBundle assetBundle
		{
			get { return mBundle; }
		}

		// A bundle already kept for (url, version) comes from Caching; otherwise it is read and kept.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			AssetBundle cached = Caching.Get(url, version);
			if (cached != null) return new WWW(cached);
			WWW w = new WWW(url);
			if (w.mError == null && w.mBundle != null) Caching.Put(url, version, w.mBundle, new Uri(url).LocalPath);
			return w;
		}
	}

	// The bundles kept by (url, version), in memory.
	public static class Caching
	{
		const long Capacity = 4L << 30;
		static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
		static Dictionary<string, long> sizes = new Dictionary<string, long>();

		static string Key(string url, int version)
		{
			return version + " " + url;
		}

		internal static void Reset()
		{
			CleanCache();
		}

		internal static AssetBundle Get(string url, int version)
		{
			AssetBundle b;
			return bundles.TryGetValue(Key(url, version), out b) ? b : null;
		}

		internal static void Put(string url, int version, AssetBundle bundle, string folder)
		{
			long size = 0;
			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) size += new FileInfo(f).Length;
			bundles[Key(url, version)] = bundle;
			sizes[Key(url, version)] = size;
		}

		public static bool CleanCache()
		{
			bundles.Clear();
			sizes.Clear();
			return true;
		}

		public static bool IsVersionCached(string url, int version)
		{
			return bundles.ContainsKey(Key(url, version));
		}

		public static bool MarkAsUsed(string url, int version)
		{
			return IsVersionCached(url, version);
		}

		// The capacity less what the kept bundles take.
		public static long spaceFree
		{
			get
			{
				long used = 0;
				foreach (long s in sizes.Values) used += s;
				return Capacity - used;
			}
		}
	}
}
