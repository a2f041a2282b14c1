// Stand-in for the Unity engine's Application, Debug, Time, Screen, SystemInfo, Input and PlayerPrefs,
// written for this project (not Unity's source). The device is an Android phone on this machine;
// time follows the engine loop's fixed frames; PlayerPrefs live in memory, and are kept in the
// storage folder (EngineLoop.StorageFolder) when the host gives one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		WindowsEditor,
		IPhonePlayer,
		Android,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception,
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback logCallback;

		internal static void Reset()
		{
			logCallback = null;
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		// The phone is on a local network (the game server runs on this machine).
		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		// The StreamingAssets folder inside the content folder.
		public static string streamingAssetsPath
		{
			get { return Path.Combine(EngineLoop.ContentFolder ?? "", "StreamingAssets"); }
		}

		// The level loads at the end of the frame: every root object not kept by DontDestroyOnLoad
		// (nor holding a kept object) is destroyed.
		public static void LoadLevel(string name)
		{
			Scene.pendingLevel = name;
		}

		public static bool isLoadingLevel
		{
			get { return Scene.pendingLevel != null; }
		}

		// There is no browser; the request is only reported.
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler;
		}

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			if (logCallback != null) logCallback(condition, stackTrace, type);
		}
	}

	public static class Debug
	{
		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.WriteLine(Text(message));
			Application.Log(Text(message), "", LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine(Text(message));
			Application.Log(Text(message), "", LogType.Warning);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(Text(message));
			Application.Log(Text(message), "", LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception.ToString());
			Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}
	}

	public static class Time
	{
		static float mTime;
		static float mDeltaTime;
		static float mRealtime;
		static float mTimeScale = 1f;

		internal static void Reset()
		{
			mTime = 0f;
			mDeltaTime = 0f;
			mRealtime = 0f;
			mTimeScale = 1f;
		}

		// A frame of step seconds; time and deltaTime are scaled by timeScale.
		internal static void Advance(float step)
		{
			mRealtime += step;
			mDeltaTime = step * mTimeScale;
			mTime += mDeltaTime;
		}

		public static float time
		{
			get { return mTime; }
		}

		public static float deltaTime
		{
			get { return mDeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return mRealtime; }
		}

		public static float timeScale
		{
			get { return mTimeScale; }
			set { mTimeScale = value; }
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}

	public static class SystemInfo
	{
		static string id;

		// A stable id of this device (a hash of the machine and user names).
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					byte[] h = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					id = Convert.ToHexString(h).ToLowerInvariant();
				}
				return id;
			}
		}

		public static bool supportsAccelerometer
		{
			get { return true; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	// Keys come from the host (EngineLoop.PressKeyUp); there is no touch or mouse input, and the
	// phone lies still and flat.
	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();

		internal static void Reset()
		{
			pressed.Clear();
			upThisFrame.Clear();
		}

		internal static void Press(KeyCode k)
		{
			pressed.Add(k);
		}

		internal static void BeginFrame()
		{
			upThisFrame = pressed;
			pressed = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			upThisFrame.Clear();
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return upThisFrame.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static Vector3 acceleration
		{
			get { return new Vector3(0f, 0f, -1f); }
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> mValues = new Dictionary<string, object>();
		static string loadedFrom;

		// The values, read again from the storage folder's PlayerPrefs.json when that folder changed.
		static Dictionary<string, object> values
		{
			get
			{
				if (loadedFrom == EngineLoop.StorageFolder) return mValues;
				loadedFrom = EngineLoop.StorageFolder;
				mValues = new Dictionary<string, object>();
				if (File.Exists(StorageFile))
				{
					foreach (KeyValuePair<string, JsonElement> p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(StorageFile)))
					{
						mValues[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
					}
				}
				return mValues;
			}
		}

		static string StorageFile
		{
			get { return loadedFrom == null ? null : Path.Combine(loadedFrom, "PlayerPrefs.json"); }
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			if (StorageFile == null) return;
			Directory.CreateDirectory(loadedFrom);
			File.WriteAllText(StorageFile, JsonSerializer.Serialize(mValues));
		}

		internal static void Reset()
		{
			mValues.Clear();
			loadedFrom = null;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}
	}
}
