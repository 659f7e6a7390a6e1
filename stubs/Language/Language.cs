// Working replacement of the localization package: texts looked up by sheet and key in the game's own lang/<code>.txt files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Language
{
	// lang/<CODE>.txt next to the program: UTF-8 lines "sheet<TAB>key<TAB>value", value verbatim (a literal \n stays those two characters).
	private static Dictionary<string, string> texts;

	public static string Get(string key)
	{
		return Get(key, "default");
	}

	public static string Get(string key, string sheetTitle)
	{
		if (texts == null)
			SwitchLanguage("EN");
		string value;
		return texts.TryGetValue(sheetTitle + "\t" + key, out value) ? value : "empty";
	}

	public static void SwitchLanguage(string langCode)
	{
		texts = new Dictionary<string, string>();
		string path = Path.Combine(AppContext.BaseDirectory, "lang", langCode + ".txt");
		if (!File.Exists(path))
			return;
		foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
		{
			string[] fields = line.Split('\t', 3);
			if (fields.Length == 3)
				texts[fields[0] + "\t" + fields[1]] = fields[2];
		}
	}
}
