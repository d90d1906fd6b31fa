// Stand-in for NGUI's Localization and UILocalize: the "Localization" CSV text asset (KEY,English,...), language kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static TextAsset asset;
	static string[] langs;
	static Dictionary<string, string[]> dict;

	static void Load()
	{
		TextAsset a = Resources.Load<TextAsset>("Localization");
		if (ReferenceEquals(a, asset) && dict != null) return;
		asset = a;
		dict = new Dictionary<string, string[]>();
		List<string[]> rows = ReadCSV(a.text);
		langs = rows[0][1..];
		for (int i = 1; i < rows.Count; i++) dict[rows[i][0]] = rows[i][1..];
	}

	static List<string[]> ReadCSV(string text)
	{
		List<string[]> rows = new List<string[]>();
		List<string> row = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; i++)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c != '"') sb.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') sb.Append(text[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',' || c == '\n')
			{
				row.Add(sb.ToString());
				sb.Clear();
				if (c != '\n') continue;
				if (row.Count > 1 || row[0] != "") rows.Add(row.ToArray());
				row.Clear();
			}
			else if (c != '\r' && c != '\uFEFF') sb.Append(c);
		}
		return rows;
	}

	public static string[] knownLanguages { get { Load(); return langs; } }

	public static string language
	{
		get
		{
			Load();
			string l = PlayerPrefs.GetString("Language");
			return Array.IndexOf(langs, l) >= 0 ? l : langs[0];
		}
		set
		{
			PlayerPrefs.SetString("Language", value);
			foreach (GameObject g in new List<GameObject>(Host.Roots)) g.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] v;
		if (!dict.TryGetValue(key, out v)) return key;
		int i = Array.IndexOf(langs, language);
		return i < v.Length && v[i] != "" ? v[i] : v[0];
	}

	public static bool Exists(string key)
	{
		Load();
		return dict.ContainsKey(key);
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;
	bool started;

	void OnEnable() { if (started) OnLocalize(); }
	void Start() { started = true; OnLocalize(); }

	/// <summary>
	/// Only a UILabel gets text in this stub; NGUI's UILocalize also sets the sprite name of a
	/// UISprite on the same object.
	/// </summary>
	void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}
