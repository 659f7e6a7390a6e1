// The start program's frame loop: runs the game until nothing changes any more and prints the state it settled in.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Frames
{
	public const float FrameTime = 0.02f;

	/// <summary>Runs frames until nothing in the scene has changed for quietSeconds (at most maxSeconds), printing the HUD's
	/// subtitles, alerts and chapter titles as they appear, then prints the state.</summary>
	public static void Settle(float quietSeconds = 20f, float maxSeconds = 300f)
	{
		string last = null;
		string[] hud = { "subtitleLabel", "alertLabel", "chapterLabel" }, shown = new string[3];
		float quiet = 0f;
		for (float ran = 0f; ran < maxSeconds && quiet < quietSeconds && !Host.QuitRequested; ran += 0.5f)
		{
			for (int i = 0; i < 25; i++)
			{
				Host.Step(FrameTime);
				for (int k = 0; k < hud.Length; k++)
				{
					GameObject label = GameObject.Find(hud[k]);
					string text = label == null ? null : ((UILabel)label.GetComponent(typeof(UILabel))).text;
					if (text != shown[k] && !string.IsNullOrEmpty(text)) Console.WriteLine("(" + hud[k].Replace("Label", "") + ") " + text);
					shown[k] = text;
				}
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
		string status = Status();
		StringBuilder s = new StringBuilder(status.Substring(status.IndexOf(']')));
		s.Append(Time.timeScale).Append(subtitlesMsg.showSubtitle).Append(subtitlesMsg.subTitle);
		List<GameObject> roots = new List<GameObject>(Scenes.Roots);
		roots.Add(GameObject.Find("/FadeInOut"));
		foreach (GameObject go in roots)
		{
			if (go == null) continue;
			foreach (Component c in go.GetComponentsInChildren<Component>())
			{
				s.Append(c.name).Append(c.GetType().Name);
				if (c is Transform) s.Append(Round(c.transform.position, 10f)).Append(Round(c.transform.eulerAngles, 1f));
				if (c is Behaviour) s.Append(((Behaviour)c).enabled);
				if (c is UILabel) s.Append(((UILabel)c).text);
				if (c is FadeInOrOut) s.Append(Math.Round(((FadeInOrOut)c).alpha, 1));
			}
		}
		return s.ToString();
	}

	// Places to a tenth of a unit and angles to a degree, so that a camera's shake of a few millimetres counts as still.
	static Vector3 Round(Vector3 v, float steps)
	{
		return new Vector3((float)Math.Round(v.x * steps) + 0f, (float)Math.Round(v.y * steps) + 0f, (float)Math.Round(v.z * steps) + 0f);
	}

	/// <summary>One line: time, level, menu flags, chapter, PDA state and shown windows, player place, PDA entries and script exceptions.</summary>
	public static string Status()
	{
		StringBuilder s = new StringBuilder();
		s.AppendFormat("[t={0:0.0}s] level={1} menu={2} pause={3} chapter={4} levelStart={5} sceneStart={6}", Time.time,
			Application.loadedLevelName == "" ? "(menu scene)" : Application.loadedLevelName,
			mainMenu.showMainMenu ? "shown" : "hidden", pauseMenu.showMenu ? "shown" : "hidden", logTracker.curChap, mainMenu.levelStart, mainMenu.sceneStart);
		s.Append(" pda=").Append(showHidePDA.disablePDA ? "disabled" : showHidePDA.pdaIsOpen ? "shown" : "hidden");
		GameObject master = GameObject.Find("/masterController");
		showHidePDA handheld = master == null ? null : (showHidePDA)master.GetComponent(typeof(showHidePDA));
		if (showHidePDA.pdaIsOpen && handheld != null)
			s.Append(" window=").Append((handheld.docPanel.active ? "doc," : "") + (handheld.logPanel.active ? "log," : "") + (handheld.sciPanel.active ? "sci," : "")).Length--;
		GameObject player = GameObject.Find("/Player");
		GameObject rig = GameObject.Find("/MasterCameraRig");
		if (player != null) s.Append(" player=").Append(player.transform.position);
		foreach (GameObject point in Scenes.Roots)
			if (point != null && player != null && point.name.EndsWith("SpawnPoint") && point.transform.position == player.transform.position) s.Append(" at ").Append(point.name);
		if (player != null && rig != null)
			s.Append(" control=").Append(((Behaviour)player.GetComponent(typeof(LPThirdPersonController))).enabled && ((Behaviour)rig.GetComponent(typeof(MasterCamera))).enabled ? "player" : "script");
		GameObject aelita = GameObject.Find("/Aelita");
		if (aelita != null) s.Append(" aelita=").Append(aelita.transform.position);
		if ((mainMenu.showMainMenu || pauseMenu.showMenu) && Scenes.MenuCamera != null)
		{
			s.AppendFormat(" options: invertY={0} camAutoCenter={1} highQuality={2} brightenDark={3} lang={4}", userPrefs.invertY, userPrefs.camAutoCenter, userPrefs.highQuality, userPrefs.brightenDark, userPrefs.langChoice);
			GameObject sun = GameObject.Find("/SunPrimaryDay");
			if (sun != null) s.Append(" sun=").Append(sun.light.intensity.ToString("0.00"));
			s.Append(" newGame=\"").Append(((UILabel)Scenes.MenuCamera.transform.Find("Anchor/newGame/Label").GetComponent(typeof(UILabel))).text).Append("\"");
			StringBuilder chapters = new StringBuilder();
			for (int n = 1; n <= 20; n++)
			{
				string title = ((UILabel)Scenes.MenuCamera.transform.Find(n + "/Label").GetComponent(typeof(UILabel))).text;
				if (!string.IsNullOrEmpty(title)) chapters.Append(" ").Append(n).Append(" \"").Append(title).Append("\"");
			}
			if (chapters.Length > 0) s.Append(" chapters=[").Append(chapters).Append(" ]");
		}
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
