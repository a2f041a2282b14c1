// The host's part (stand-in for the engine's player): loads the first scene, runs frames and takes
// typed commands from standard input, one a line:
//   wait SECONDS   run frames for that long (30 a second, paced in real time)
//   click PATH     NGUI click on the object at PATH, e.g. ui_root/ui_camera/ui_anchor/ui_main_panel/ui_login(Clone)/layerLogin/btn_login
//   type PATH TEXT type TEXT into the UIInput at PATH (value + onChange)
//   press PATH     NGUI press (OnPress true) on the object at PATH; release PATH lifts it (OnPress false)
//   drag PATH DX DY  NGUI drag by (DX, DY) on the object at PATH, e.g. a list's scroll_view
//   drag FROM TO   press on FROM, drag it and lift it over TO (the hovered object when FROM gets OnPress false)
//   tap NAME       a finger on a home building (home_zhao_jiang, home_lei_tai, home_shang_chen, home_shi_lian,
//                  home_huo_dong, home_zhen_zhan, shang_ren), or on a character model while the creation
//                  window is up (create_male, create_female)
//   key NAME       release a key (e.g. Escape) for one frame
//   show           print each active object that holds a label: path = text
//   quit           end
// The game advances only by commands. At the end of input (or with none) it runs frames in real
// time until the game quits; the program also ends as soon as the game quits.
// Arguments (optional): --settings NAME, the settings file the game reads instead of run_param (read
// by the game's RunParam), e.g. run_param_download; the content folder, default Resources/ beside
// Game.sln. PlayerPrefs and the downloaded bundles stay in game-player/ in the system temp folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		List<string> folder = new List<string>(args);
		int settings = folder.IndexOf("--settings");
		if (settings >= 0) folder.RemoveRange(settings, Math.Min(2, folder.Count - settings));
		EngineLoop.StorageFolder = Path.Combine(Path.GetTempPath(), "game-player");
		PlayerHost.Start(folder.Count > 0 ? folder[0] : PlayerHost.FindContentFolder(AppContext.BaseDirectory));
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string rest = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
			case "wait":
				int frames = (int)(Number(rest) * 30);
				for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
				{
					EngineLoop.Frame();
					Thread.Sleep(33); // in step with the clock, so the server's answers arrive meanwhile
				}
				break;
			case "click":
				GameObject go = Found(rest);
				if (go != null) PlayerHost.Click(go);
				break;
			case "type":
				int space = rest.IndexOf(' ');
				GameObject input = Found(space < 0 ? rest : rest.Substring(0, space));
				if (input != null) PlayerHost.Type(input, space < 0 ? "" : rest.Substring(space + 1));
				break;
			case "press":
			case "release":
				GameObject pressed = Found(rest);
				if (pressed != null) PlayerHost.Press(pressed, words[0] == "press");
				break;
			case "drag":
				string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				GameObject from = Found(parts[0]);
				GameObject to = parts.Length == 2 ? Found(parts[1]) : null;
				if (from != null && parts.Length == 3) PlayerHost.Drag(from, new Vector2(Number(parts[1]), Number(parts[2])));
				else if (from != null && to != null) PlayerHost.Drag(from, to);
				break;
			case "tap":
				PlayerHost.Tap(rest);
				break;
			case "key":
				PlayerHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				break;
			case "show":
				foreach (string l in PlayerHost.Show()) Console.WriteLine(l);
				break;
			case "quit":
				return 0;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
		}
		while (!EngineLoop.QuitRequested)
		{
			EngineLoop.Frame();
			Thread.Sleep(33);
		}
		return 0;
	}

	static float Number(string text)
	{
		return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
	}

	static GameObject Found(string path)
	{
		GameObject go = PlayerHost.Find(path);
		if (go == null) Console.WriteLine("no object: " + path);
		return go;
	}
}
