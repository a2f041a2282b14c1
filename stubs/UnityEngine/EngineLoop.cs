// Part of the stand-in for the Unity engine, written for this project (not Unity's source):
// the host's handle on the engine. Each frame is a fixed step of 1/30 s, so runs repeat exactly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal const float Step = 1f / 30f;

		// The folder holding the text assets (Resources.Load reads path.<any extension> there).
		public static string ContentFolder { get; set; }

		// The device's storage, where PlayerPrefs and the bundles that Caching keeps stay from one
		// start to the next; null (the default): they live in memory only.
		public static string StorageFolder { get; set; }

		// Set by Application.Quit().
		public static bool QuitRequested { get; internal set; }

		// Every live root object of the scene.
		public static IEnumerable<GameObject> RootObjects
		{
			get
			{
				foreach (GameObject go in Scene.objects.ToArray())
				{
					if (!go.destroyed && go.transform.parentT == null) yield return go;
				}
			}
		}

		// Forgets every object, PlayerPrefs, the clock, input, the quit flag and the cached bundles
		// (what the storage folder holds is read again).
		public static void Reset()
		{
			Scene.Reset();
			PlayerPrefs.Reset();
			Time.Reset();
			Input.Reset();
			Caching.Reset();
			Resources.Reset();
			Random.Reset();
			Application.Reset();
			QuitRequested = false;
		}

		// One frame: Start (once, before a behaviour's first Update), Update, the agents' moves,
		// LateUpdate, then the frame's Destroy calls and level load take effect.
		public static void Frame()
		{
			Input.BeginFrame();
			Time.Advance(Step);
			MonoBehaviour[] list = Scene.behaviours.ToArray();
			foreach (MonoBehaviour b in list)
			{
				if (b.destroyed || !b.enabledNow || b.started) continue;
				b.started = true;
				Scene.Call(b, "Start", null);
			}
			foreach (MonoBehaviour b in list)
			{
				if (!b.destroyed && b.enabledNow && b.started) Scene.Call(b, "Update", null);
			}
			foreach (NavMeshAgent a in Scene.agents.ToArray())
			{
				if (!a.destroyed && a.enabled && a.gameObject.activeInHierarchy) a.Move(Time.deltaTime);
			}
			foreach (MonoBehaviour b in list)
			{
				if (!b.destroyed && b.enabledNow && b.started) Scene.Call(b, "LateUpdate", null);
			}
			Scene.EndOfFrame();
			Input.EndFrame();
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void RunSeconds(float s)
		{
			Run((int)Math.Ceiling(s / Step - 0.001));
		}

		// Input.GetKeyUp(k) is true during the next frame only.
		public static void PressKeyUp(KeyCode k)
		{
			Input.Press(k);
		}
	}
}
