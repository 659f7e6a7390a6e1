// The start program: builds the menu scene, clicks the button that each input line names and runs the game until it settles.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>Saves go to --save-dir DIR, else $GAME_SAVE_DIR, else ./saves.</summary>
	public static int Main(string[] args)
	{
		string dir = args.Length > 1 && args[0] == "--save-dir" ? args[1] : Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		Application.persistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "saves" : dir);
		Console.WriteLine("saves: " + Application.persistentDataPath);
		RunCommands(Console.In);
		return Host.ExceptionCount == 0 ? 0 : 1;
	}

	/// <summary>
	/// Boots the menu, then clicks each named button in turn; the end of input clicks quit. A line
	/// "load NAME" loads that scene as a game script would (the menu cannot reach startOver, say).
	/// </summary>
	public static void RunCommands(TextReader input)
	{
		Host.LevelLoaded = Scenes.BuildLevel;
		Scenes.BuildMenu();
		Frames.Settle();
		string line;
		while (!Host.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line.StartsWith("load "))
				Application.LoadLevel(line.Substring(5).Trim());
			else
				Click(line);
			Frames.Settle();
		}
		if (!Host.QuitRequested)
		{
			Console.WriteLine("> (end of input) quit");
			if (GameObject.Find("quit") == null)
			{
				Host.PressButton("Pause");
				Host.Step(Frames.FrameTime);
			}
			if (GameObject.Find("quit") == null)
			{
				Console.WriteLine("(the game shows no quit button now: leaving without saving)");
				return;
			}
			Click("quit");
			Frames.Settle();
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
		{
			Console.WriteLine("(no shown button \"" + name + "\": pressed as an input button)");
			Host.PressButton(name);
		}
	}
}
