// Stand-in for the Unity engine's WWW and Caching, written for this project (not Unity's source).
// The request completes in the constructor: file:// URLs are read from disk (a folder is an asset
// bundle; a relative path, e.g. file://../stubs/ResourceServer/, is taken from the content folder),
// http(s) goes only to this machine (127.0.0.1 / localhost); the device has no other network here,
// so any other host answers with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(30) };

		byte[] mBytes = new byte[0];
		string mError;
		AssetBundle mBundle;

		public WWW(string url)
		{
			Uri uri;
			string path = FilePath(url);
			if (path != null)
			{
				if (Directory.Exists(path)) mBundle = new AssetBundle(path);
				else if (File.Exists(path)) mBytes = File.ReadAllBytes(path);
				else mError = "Couldn't open file " + path;
			}
			else if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				mError = "Malformed URL: " + url;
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

		// The local path of a file:// URL (a relative path is taken from the content folder), or null.
		static string FilePath(string url)
		{
			const string scheme = "file://";
			if (!url.StartsWith(scheme, StringComparison.OrdinalIgnoreCase)) return null;
			string path = Uri.UnescapeDataString(url.Substring(scheme.Length));
			return Path.GetFullPath(Path.Combine(EngineLoop.ContentFolder ?? "", path));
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
			if (w.mError == null && w.mBundle != null) w.mBundle = Caching.Put(url, version, w.mBundle, FilePath(url));
			return w;
		}
	}

	// The bundles kept by name (the URL's last part; the game asks IsVersionCached with the bundle's
	// name) and version. With a storage folder (EngineLoop.StorageFolder) a kept bundle is a copy in
	// its Caching folder, <name>/<version>/, so it stays for the next start; without one, the bundles
	// are kept in memory.
	public static class Caching
	{
		const long Capacity = 4L << 30;
		static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
		static Dictionary<string, long> sizes = new Dictionary<string, long>();

		static string Folder
		{
			get { return EngineLoop.StorageFolder == null ? null : Path.Combine(EngineLoop.StorageFolder, "Caching"); }
		}

		static string Key(string url, int version)
		{
			return Path.Combine(Path.GetFileName(url.TrimEnd('/', '\\')), version.ToString());
		}

		// Forgets the bundles kept in memory; a storage folder keeps its own.
		internal static void Reset()
		{
			bundles.Clear();
			sizes.Clear();
		}

		internal static AssetBundle Get(string url, int version)
		{
			AssetBundle b;
			if (Folder == null) return bundles.TryGetValue(Key(url, version), out b) ? b : null;
			string dir = Path.Combine(Folder, Key(url, version));
			return Directory.Exists(dir) ? new AssetBundle(dir) : null;
		}

		// Keeps the bundle read from folder; gives the bundle to use (the kept copy).
		internal static AssetBundle Put(string url, int version, AssetBundle bundle, string folder)
		{
			if (Folder == null)
			{
				bundles[Key(url, version)] = bundle;
				sizes[Key(url, version)] = SizeOf(folder);
				return bundle;
			}
			string dir = Path.Combine(Folder, Key(url, version));
			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(dir, Path.GetRelativePath(folder, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to, true);
			}
			Directory.CreateDirectory(dir);
			return new AssetBundle(dir);
		}

		static long SizeOf(string folder)
		{
			long size = 0;
			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) size += new FileInfo(f).Length;
			return size;
		}

		public static bool CleanCache()
		{
			bundles.Clear();
			sizes.Clear();
			if (Folder != null && Directory.Exists(Folder)) Directory.Delete(Folder, true);
			return true;
		}

		public static bool IsVersionCached(string url, int version)
		{
			if (Folder == null) return bundles.ContainsKey(Key(url, version));
			return Directory.Exists(Path.Combine(Folder, Key(url, version)));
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
				if (Folder == null) foreach (long s in sizes.Values) used += s;
				else if (Directory.Exists(Folder)) used = SizeOf(Folder);
				return Capacity - used;
			}
		}
	}
}
