using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: opens a scene on a 1280x800 screen, with the rank server stand-in on loopback,
/// then reads commands, one a line, and runs the frames they ask for.
/// </summary>
public static class Program
{
	private static RankServer rankServer;

	/// <summary>The screen, the scenes, and the rank server that requests reach through http_proxy.</summary>
	public static void Setup()
	{
		Screen.width = 1280;
		Screen.height = 800;
		EngineHost.Scenes = Scenes.Names;
		EngineHost.SceneBuilder = Scenes.Build;
		if (rankServer != null) return;
		rankServer = RankServer.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + rankServer.Port);
	}

	public static void Main(string[] args)
	{
		Setup();
		com.rentarel.socialpluginunity.FacebookUnityPlugin.UserId = "1";
		com.rentarel.socialpluginunity.FacebookUnityPlugin.UserName = Environment.UserName;
		EngineHost.LoadLevel(args.Length > 0 ? args[0] : "menu_main");
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try { Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
	}

	private static void Run(string[] words)
	{
		if (words.Length == 0) return;
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
			case "show": foreach (string item in EngineHost.ScreenList) Console.WriteLine(item); return;
			case "frames": EngineHost.Frames(int.Parse(words[1])); return;
			case "wait": EngineHost.Frames((int)Math.Round(float.Parse(words[1]) / EngineHost.FrameTime)); return;
			case "hold": EngineHost.HoldKey(Enum.Parse<KeyCode>(words[1])); return;
			case "release": EngineHost.ReleaseKey(Enum.Parse<KeyCode>(words[1])); return;
			case "axis": EngineHost.SetAxis(words[1], float.Parse(words[2])); return;
			case "load": EngineHost.LoadLevel(words[1]); return;
			case "quit": EngineHost.QuitRequested = true; return;
			case "trigger": Meet("OnTriggerEnter", words); return;
			case "stay": Meet("OnTriggerStay", words); return;
			case "leave": Meet("OnTriggerExit", words); return;
			case "collide": EngineHost.Collide(Find(string.Join(" ", words.Skip(1).SkipLast(1))), Find(words.Last())); return;
			// Input is given for one frame, which the command runs.
			case "click": EngineHost.Click(float.Parse(words[1]), float.Parse(words[2])); break;
			case "touch": EngineHost.Touch(int.Parse(words[1]), Enum.Parse<TouchPhase>(words[2], true), float.Parse(words[3]), float.Parse(words[4])); break;
			case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(words[1])); break;
			case "button": EngineHost.PressButton(words[1]); break;
			case "type": EngineHost.Type(rest); break;
			default:
				Console.WriteLine("? commands: show, frames N, wait SECONDS, click X Y, touch FINGER PHASE X Y, key NAME, hold NAME, release NAME, "
					+ "axis NAME VALUE, button NAME, type TEXT, trigger A B, stay A B, leave A B, collide A B, load SCENE, quit");
				return;
		}
		EngineHost.Frame();
	}

	/// <summary>A is every word but the last, so it may be a path with spaces; B is the last word.</summary>
	private static void Meet(string message, string[] words)
	{
		EngineHost.Meet(message, Find(string.Join(" ", words.Skip(1).SkipLast(1))), Find(words.Last()));
	}

	private static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no object " + name);
		return go;
	}
}
