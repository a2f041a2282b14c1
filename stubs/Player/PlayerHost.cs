// The host's part (stand-in for the engine's player, which loads the first scene and delivers
// input): what the player program and the tests share. Start loads the first scene (object
// code_group carrying the game's bootstrap GameMain) with the content folder Resources/; Find
// resolves an object path from a root object; Show lists the labels on the screen.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class PlayerHost
{
	// Resources/ in the folder holding Game.sln, found by walking up from start.
	public static string FindContentFolder(string start)
	{
		for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
		{
			if (File.Exists(Path.Combine(dir.FullName, "Game.sln"))) return Path.Combine(dir.FullName, "Resources");
		}
		throw new DirectoryNotFoundException("no Game.sln above " + start);
	}

	// A fresh engine with the first scene: the code_group object with the bootstrap.
	public static void Start(string contentFolder)
	{
		EngineLoop.Reset();
		EngineLoop.ContentFolder = contentFolder;
		new GameObject("code_group").AddComponent<GameMain>();
	}

	// The object at path ("root/child/..."), preferring active ones; null when there is none.
	public static GameObject Find(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		List<Transform> level = new List<Transform>();
		foreach (GameObject root in EngineLoop.RootObjects) level.Add(root.transform);
		Transform found = null;
		foreach (string part in parts)
		{
			found = null;
			foreach (Transform t in level)
			{
				if (t.gameObject.name != part) continue;
				if (found == null || (!found.gameObject.activeSelf && t.gameObject.activeSelf)) found = t;
			}
			if (found == null) return null;
			level.Clear();
			for (int i = 0; i < found.childCount; i++) level.Add(found.GetChild(i));
		}
		return found.gameObject;
	}

	// Each active object holding a label: (path, text).
	public static List<KeyValuePair<string, string>> Labels()
	{
		List<KeyValuePair<string, string>> labels = new List<KeyValuePair<string, string>>();
		foreach (GameObject root in EngineLoop.RootObjects)
		{
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
			{
				labels.Add(new KeyValuePair<string, string>(PathOf(label.transform), label.text ?? ""));
			}
		}
		return labels;
	}

	// The lines of the player's show: "path = text".
	public static List<string> Show()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> l in Labels()) lines.Add(l.Key + " = " + l.Value.Replace("\n", "\\n"));
		return lines;
	}

	public static string PathOf(Transform t)
	{
		string path = t.gameObject.name;
		for (Transform p = t.parent; p != null; p = p.parent) path = p.gameObject.name + "/" + path;
		return path;
	}

	// Input, then a frame.
	public static void Click(GameObject go)
	{
		UICamera.Click(go);
		EngineLoop.Frame();
	}

	public static void Type(GameObject go, string text)
	{
		go.GetComponent<UIInput>().Submit(text);
		EngineLoop.Frame();
	}

	public static void Press(GameObject go, bool pressed)
	{
		UICamera.Press(go, pressed);
		EngineLoop.Frame();
	}

	// A drag by delta on go, e.g. a list's scroll view.
	public static void Drag(GameObject go, Vector2 delta)
	{
		UICamera.Drag(go, delta);
		EngineLoop.Frame();
	}

	// A finger pressed on from, dragged and lifted over to.
	public static void Drag(GameObject from, GameObject to)
	{
		UICamera.Press(from, true);
		Vector3 d = to.transform.position - from.transform.position;
		UICamera.Drag(from, new Vector2(d.x, d.y));
		UICamera.Release(from, to);
		EngineLoop.Frame();
	}

	// A finger on a home building, or on a character model while the creation window is up. The
	// scenes are blank placeholders here, so no ray can hit either: this hands on to what HomeState
	// (CharacterCreateState) does when a tap is released over one.
	public static void Tap(string name)
	{
		if (Game.GetInstance().curStateType == GameStateEnum.CHAR_CREATE) CharacterCreateState.PickModel(name);
		else Game.GetInstance().home.TriggerFuncBuilding(name);
		EngineLoop.Frame();
	}

	public static void Key(KeyCode key)
	{
		EngineLoop.PressKeyUp(key);
		EngineLoop.Frame();
	}
}
