// The host's part (stand-in for the engine's player): loads the first scene, runs frames and takes
// typed commands from standard input, one a line:
//   wait SECONDS   run frames for that long (30 a second)
//   click PATH     NGUI click on the object at PATH, e.g. ui_root/ui_camera/ui_anchor/ui_main_panel/ui_login(Clone)/btn_login
//   type PATH TEXT type TEXT into the UIInput at PATH (value + onChange)
//   key NAME       release a key (e.g. Escape) for one frame
//   show           print each active object that holds a label: path = text
//   quit           end
// The game advances only by commands. At the end of input (or with none) it runs frames in real
// time until the game quits; the program also ends as soon as the game quits.
// Argument (optional): the content folder; default Resources/ beside Game.sln.
using System;
using System.Threading;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		PlayerHost.Start(args.Length > 0 ? args[0] : PlayerHost.FindContentFolder(AppContext.BaseDirectory));
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string rest = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
			case "wait":
				EngineLoop.RunSeconds(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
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

	static GameObject Found(string path)
	{
		GameObject go = PlayerHost.Find(path);
		if (go == null) Console.WriteLine("no object: " + path);
		return go;
	}
}
