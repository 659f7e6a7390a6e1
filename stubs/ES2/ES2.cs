// Working replacement of the Easy Save 2 library: typed values kept by tag in plain text files under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

// An identifier "lpSave.txt?tag=curChap" names a file and a tag in it. File format, UTF-8, one line
// per tag: "tag<TAB>type<TAB>value", and for arrays "tag<TAB>type[]<TAB>count<TAB>item<TAB>item...";
// type is the .NET name (Boolean, Int32, Single, String, Vector3); numbers use the invariant culture,
// a Vector3 is "x,y,z", and tags and strings escape backslash, tab, CR and LF as \\ \t \r \n.
public static class ES2
{
	public static void Save<T>(T param, string identifier)
	{
		Write(identifier, typeof(T).Name, new List<string> { Format(param) });
	}

	public static void Save<T>(T[] param, string identifier)
	{
		List<string> fields = new List<string> { param.Length.ToString(CultureInfo.InvariantCulture) };
		foreach (T item in param)
			fields.Add(Format(item));
		Write(identifier, typeof(T).Name + "[]", fields);
	}

	public static T Load<T>(string identifier)
	{
		string[] fields = Read(identifier, typeof(T).Name);
		return (T)Parse(typeof(T), fields[2]);
	}

	public static T[] LoadArray<T>(string identifier)
	{
		string[] fields = Read(identifier, typeof(T).Name + "[]");
		T[] result = new T[int.Parse(fields[2], CultureInfo.InvariantCulture)];
		for (int i = 0; i < result.Length; i++)
			result[i] = (T)Parse(typeof(T), fields[3 + i]);
		return result;
	}

	public static bool Exists(string identifier)
	{
		string path, tag;
		Split(identifier, out path, out tag);
		if (!File.Exists(path))
			return false;
		return tag.Length == 0 || FindLine(File.ReadAllLines(path, Encoding.UTF8), tag) >= 0;
	}

	private static void Split(string identifier, out string path, out string tag)
	{
		int at = identifier.IndexOf("?tag=", StringComparison.Ordinal);
		string file = at < 0 ? identifier : identifier.Substring(0, at);
		tag = at < 0 ? "" : identifier.Substring(at + 5);
		path = Path.Combine(UnityEngine.Application.persistentDataPath, file);
	}

	private static int FindLine(string[] lines, string tag)
	{
		string escaped = Escape(tag);
		for (int i = 0; i < lines.Length; i++)
			if (lines[i].StartsWith(escaped + "\t", StringComparison.Ordinal))
				return i;
		return -1;
	}

	private static void Write(string identifier, string type, List<string> fields)
	{
		string path, tag;
		Split(identifier, out path, out tag);
		List<string> lines = new List<string>();
		if (File.Exists(path))
			lines.AddRange(File.ReadAllLines(path, Encoding.UTF8));
		else
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		string line = Escape(tag) + "\t" + type + "\t" + string.Join("\t", fields);
		int at = FindLine(lines.ToArray(), tag);
		if (at >= 0)
			lines[at] = line;
		else
			lines.Add(line);
		File.WriteAllLines(path, lines, new UTF8Encoding(false));
	}

	private static string[] Read(string identifier, string type)
	{
		string path, tag;
		Split(identifier, out path, out tag);
		string[] lines = File.ReadAllLines(path, Encoding.UTF8);
		int at = FindLine(lines, tag);
		if (at < 0)
			throw new KeyNotFoundException("ES2: no tag \"" + tag + "\" in " + path);
		string[] fields = lines[at].Split('\t');
		if (fields[1] != type)
			throw new InvalidCastException("ES2: tag \"" + tag + "\" holds " + fields[1] + ", not " + type);
		return fields;
	}

	private static string Format(object value)
	{
		if (value is string)
			return Escape((string)value);
		if (value is UnityEngine.Vector3)
		{
			UnityEngine.Vector3 v = (UnityEngine.Vector3)value;
			return string.Join(",", Format(v.x), Format(v.y), Format(v.z));
		}
		if (value is bool || value is int || value is float)
			return ((IConvertible)value).ToString(CultureInfo.InvariantCulture);
		// Only string, Vector3, bool, int and float can be saved here, and any other type throws,
		// whereas Easy Save 2 saves many more types.
		throw new NotSupportedException("ES2: cannot save " + value.GetType());
	}

	private static object Parse(Type type, string field)
	{
		if (type == typeof(string))
			return Unescape(field);
		if (type == typeof(UnityEngine.Vector3))
		{
			string[] xyz = field.Split(',');
			return new UnityEngine.Vector3((float)Parse(typeof(float), xyz[0]), (float)Parse(typeof(float), xyz[1]), (float)Parse(typeof(float), xyz[2]));
		}
		if (type == typeof(bool))
			return bool.Parse(field);
		if (type == typeof(int))
			return int.Parse(field, CultureInfo.InvariantCulture);
		if (type == typeof(float))
			return float.Parse(field, CultureInfo.InvariantCulture);
		// Loading likewise covers only those five types.
		throw new NotSupportedException("ES2: cannot load " + type);
	}

	private static string Escape(string s)
	{
		return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
	}

	private static string Unescape(string s)
	{
		StringBuilder result = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] != '\\' || i + 1 == s.Length)
			{
				result.Append(s[i]);
				continue;
			}
			char c = s[++i];
			result.Append(c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c);
		}
		return result.ToString();
	}
}
