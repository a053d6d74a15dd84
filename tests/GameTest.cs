using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using SocialPlugin = com.rentarel.socialpluginunity.FacebookUnityPlugin;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, fresh settings and a signed-out social plug-in, builds its scenes
/// with the example's builders and drives frames and input as the example does; what is printed is kept.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter printed = new StringWriter();

	protected GameTest()
	{
		Program.Setup();
		EngineHost.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
		PlayerPrefs.DeleteAll();
		typeof(ScoreHandler).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		SocialPlugin.Logout();
		SocialPlugin.UserId = "42";
		SocialPlugin.UserName = "Tess Ter";
		SocialPlugin.CancelsLogin = false;
		SocialPlugin.Feed.Clear();
		FacebookUnityPlugin.response = string.Empty;
		Console.SetOut(printed);
	}

	public void Dispose() { Console.SetOut(console); }

	protected string Printed { get { return printed.ToString(); } }
	protected static void Load(string scene) { EngineHost.LoadLevel(scene); }
	protected static void Frames(int count) { EngineHost.Frames(count); }
	protected static void Wait(float seconds) { EngineHost.Frames((int)Math.Round(seconds / EngineHost.FrameTime)); }
	protected static void Click(float x, float y) { EngineHost.Click(x, y); EngineHost.Frame(); }
	protected static void Key(KeyCode key) { EngineHost.PressKey(key); EngineHost.Frame(); }
	protected static void Touch(int finger, TouchPhase phase, float x, float y) { EngineHost.Touch(finger, phase, x, y); EngineHost.Frame(); }
	protected static void Trigger(string a, string b) { EngineHost.Meet("OnTriggerEnter", GameObject.Find(a), GameObject.Find(b)); }
	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	protected static string Scene { get { return Application.loadedLevelName; } }
	protected static bool Shows(string text) { return EngineHost.ScreenList.Any(line => line.Contains(text)); }

	/// <summary>Era walks into the three keys of the level.</summary>
	protected static InGameMenuHandler FindAllKeys()
	{
		for (int i = 1; i <= 3; i++)
			Trigger("Key" + i, "Era");
		return Get<InGameMenuHandler>("Main Camera");
	}

	/// <summary>Finds the keys, walks into the exit door and waits for the round-complete menu.</summary>
	protected static void CompleteRound()
	{
		FindAllKeys();
		Trigger("ExitDoor", "Era");
		Wait(3.1f);
	}
}
