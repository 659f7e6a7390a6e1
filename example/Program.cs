// The start program: builds the menu scene, clicks the button that each input line names and runs the game until it settles.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 0.02f;

	/// <summary>Saves go to --save-dir DIR, else $GAME_SAVE_DIR, else ./saves.</summary>
	public static int Main(string[] args)
	{
		string dir = args.Length > 1 && args[0] == "--save-dir" ? args[1] : Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		Application.persistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "saves" : dir);
		Console.WriteLine("saves: " + Application.persistentDataPath);
		RunCommands(Console.In);
		return Host.ExceptionCount == 0 ? 0 : 1;
	}

	/// <summary>Boots the menu, then clicks each named button in turn; the end of input clicks quit.</summary>
	public static void RunCommands(TextReader input)
	{
		Host.LevelLoaded = Scenes.BuildLevel;
		Scenes.BuildMenu();
		Settle();
		string line;
		while (!Host.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Click(line);
			Settle();
		}
		if (!Host.QuitRequested)
		{
			Console.WriteLine("> (end of input) quit");
			if (GameObject.Find("quit") == null)
			{
				Host.PressButton("Pause");
				Host.Step(FrameTime);
			}
			Click("quit");
			Settle();
		}
	}

	/// <summary>
	/// Sends OnClick to the shown (active) object of that name, as NGUI does for a clicked button; a name
	/// that no shown object has is pressed as an input button (Pause, PDA, Jump, ...) for one frame.
	/// </summary>
	public static void Click(string name)
	{
		GameObject button = GameObject.Find(name);
		if (button != null)
			button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		else
			Host.PressButton(name);
	}

	/// <summary>Runs frames until nothing in the scene has changed for quietSeconds (at most maxSeconds), then prints the state.</summary>
	public static void Settle(float quietSeconds = 12f, float maxSeconds = 300f)
	{
		string last = null, line = subtitlesMsg.showSubtitle ? subtitlesMsg.subTitle : null;
		float quiet = 0f;
		for (float ran = 0f; ran < maxSeconds && quiet < quietSeconds && !Host.QuitRequested; ran += 0.5f)
		{
			for (int i = 0; i < 25; i++)
			{
				Host.Step(FrameTime);
				string shown = subtitlesMsg.showSubtitle ? subtitlesMsg.subTitle : null;
				if (shown != line && shown != null) Console.WriteLine("(subtitle) " + shown);
				line = shown;
			}
			string now = Snapshot();
			quiet = now == last ? quiet + 0.5f : 0f;
			last = now;
		}
		Console.WriteLine(Status());
	}

	/// <summary>Everything observable: the game's state flags and, for every shown object, its place and its components' switches and texts.</summary>
	static string Snapshot()
	{
		StringBuilder s = new StringBuilder(Status());
		s.Append(Time.timeScale).Append(GameObject.Find("/FadeInOut") != null);
		foreach (string root in new[] { "/masterController", "/Player", "/MasterCameraRig", "/Aelita", "/triggers" })
		{
			GameObject go = GameObject.Find(root);
			if (go == null) continue;
			foreach (Component c in go.GetComponentsInChildren<Component>())
			{
				s.Append(c.name).Append(c.GetType().Name);
				if (c is Transform) s.Append(c.transform.position.x).Append(c.transform.position.y).Append(c.transform.position.z).Append(c.transform.rotation.x).Append(c.transform.rotation.y);
				if (c is Behaviour) s.Append(((Behaviour)c).enabled);
				if (c is UILabel) s.Append(((UILabel)c).text);
			}
		}
		return s.ToString();
	}

	/// <summary>One line: time, level, menu flags, chapter, player place, PDA entries and script exceptions.</summary>
	public static string Status()
	{
		StringBuilder s = new StringBuilder();
		s.AppendFormat("[t={0:0.0}s] level={1} menu={2} pause={3} chapter={4} levelStart={5} sceneStart={6}", Time.time,
			Application.loadedLevelName == "" ? "(menu scene)" : Application.loadedLevelName,
			mainMenu.showMainMenu ? "shown" : "hidden", pauseMenu.showMenu ? "shown" : "hidden", logTracker.curChap, mainMenu.levelStart, mainMenu.sceneStart);
		GameObject player = GameObject.Find("/Player");
		if (player != null) s.Append(" player=").Append(player.transform.position);
		string[] kinds = { "doc", "log", "sci" };
		for (int k = 0; k < 3; k++)
		{
			s.Append(" ").Append(kinds[k]).Append("=[");
			if (Scenes.Tables[k] != null)
				foreach (Transform entry in Scenes.Tables[k].transform)
					s.Append(entry.name).Append(" \"").Append(((UILabel)entry.Find("Title").GetComponent(typeof(UILabel))).text).Append("\" ");
			s.Append("]");
		}
		if (Host.ExceptionCount > 0) s.Append(" exceptions=").Append(Host.ExceptionCount);
		if (Host.QuitRequested) s.Append(" QUIT");
		return s.ToString();
	}
}
