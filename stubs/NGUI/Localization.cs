// Stand-in for NGUI 2.x: Localization. It loads the language file Resources/Vietnamese.txt through
// Resources.Load, as NGUI does: `key = text` a line, the two characters \n a line break. A key the
// file lacks stands for its own text.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization mInstance;
	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization();
			return mInstance;
		}
	}

	Localization()
	{
		TextAsset asset = Resources.Load("Vietnamese") as TextAsset;
		if (asset == null) return;
		foreach (string line in asset.ToString().Split('\n'))
		{
			string[] split = line.Split(new char[] { '=' }, 2);
			if (split.Length == 2) mDictionary[split[0].Trim()] = split[1].Trim().Replace("\\n", "\n");
		}
	}

	public string Get(string key)
	{
		string text;
		return mDictionary.TryGetValue(key, out text) ? text : key;
	}
}
