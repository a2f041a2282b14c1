// Stand-in for the Unity engine's assets and their loading (TextAsset, Texture, AudioClip, Material,
// Shader, RenderSettings, Resources, AssetBundle), written for this project (not Unity's source).
// Text assets are real files: path.<any extension> under the content folder (Resources) or inside a
// bundle folder; a .png or .jpg file loads as a Texture. A prefab whose file is not there loads as a
// blank placeholder GameObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data;

		public string text
		{
			get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
		}

		public byte[] bytes
		{
			get { return data; }
		}
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader { get; internal set; }

		public void SetColor(string propertyName, Color color)
		{
			properties[propertyName] = color;
		}

		public void SetFloat(string propertyName, float value)
		{
			properties[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			properties[propertyName] = texture;
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogStartDistance = 0f;
		public static float fogEndDistance = 300f;
		public static Material skybox;
	}

	// Loads assets by path from one folder and keeps them, so a path gives the same object each time.
	internal class AssetFolder
	{
		internal readonly string folder;
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal AssetFolder(string folder)
		{
			this.folder = folder;
		}

		// The file path.<any extension> (or path itself), or null.
		internal string FileFor(string path)
		{
			if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(path)) return null;
			string full = Path.Combine(folder, path);
			if (File.Exists(full)) return full;
			string dir = Path.GetDirectoryName(full);
			string stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			List<string> found = new List<string>();
			foreach (string f in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(f) == stem) found.Add(f);
			}
			found.Sort(string.CompareOrdinal);
			return found.Count > 0 ? found[0] : null;
		}

		internal Object Load(string path, Type type)
		{
			Object obj;
			if (!loaded.TryGetValue(path, out obj) || obj == null)
			{
				string file = FileFor(path);
				if (file != null && (file.EndsWith(".png") || file.EndsWith(".jpg")))
				{
					obj = new Texture();   // an image: a texture, its pixels not read
					obj.name = Path.GetFileNameWithoutExtension(file);
				}
				else if (file != null && file.EndsWith(".prefab"))
				{
					obj = Scene.NewPlaceholderView(Path.GetFileName(path), File.ReadAllLines(file));
				}
				else if (file != null)
				{
					TextAsset t = new TextAsset();
					t.name = Path.GetFileNameWithoutExtension(file);
					t.data = File.ReadAllBytes(file);
					obj = t;
				}
				else
				{
					obj = Scene.NewPlaceholderAsset(Path.GetFileName(path));
				}
				loaded[path] = obj;
			}
			if (type != null && !type.IsInstanceOfType(obj)) return null;
			return obj;
		}

		internal void Forget(Object obj)
		{
			foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(loaded))
			{
				if (ReferenceEquals(p.Value, obj)) loaded.Remove(p.Key);
			}
		}

		internal void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in loaded.Values) o.destroyed = true;
			}
			loaded.Clear();
		}
	}

	public static class Resources
	{
		static AssetFolder content;

		static AssetFolder Content
		{
			get
			{
				if (content == null || content.folder != EngineLoop.ContentFolder) content = new AssetFolder(EngineLoop.ContentFolder);
				return content;
			}
		}

		internal static void Reset()
		{
			content = null;
		}

		// A text file ContentFolder/path.<any extension> gives a TextAsset; no file gives a blank
		// placeholder GameObject (the prefab's stand-in, which Instantiate copies).
		public static Object Load(string path)
		{
			return Content.Load(path, null);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return Content.Load(path, systemTypeInstance);
		}

		// The next Load of its path reads the file again.
		public static void UnloadAsset(Object assetToUnload)
		{
			Content.Forget(assetToUnload);
		}
	}

	// A bundle is a folder of asset files.
	public class AssetBundle : Object
	{
		readonly AssetFolder assets;
		bool unloaded;

		internal AssetBundle(string folder)
		{
			name = Path.GetFileName(folder.TrimEnd('/', '\\'));
			assets = new AssetFolder(folder);
		}

		public bool Contains(string name)
		{
			return !unloaded && assets.FileFor(name) != null;
		}

		public Object Load(string name)
		{
			return unloaded ? null : assets.Load(name, null);
		}

		public Object Load(string name, Type type)
		{
			return unloaded ? null : assets.Load(name, type);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			assets.Unload(unloadAllLoadedObjects);
			unloaded = true;
		}
	}
}
