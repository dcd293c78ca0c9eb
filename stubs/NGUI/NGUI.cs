// Stand-in for the NGUI user-interface package: the widgets, helper and localizer the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UITexture : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f, 1f);
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour {
}

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) {
		go.SetActive(state);
	}
}

/// <summary>
/// Key/value localizer. Setting currentLanguage loads the Resources text asset of that name, one
/// "KEY = Value" per line; Localize gives the key itself where no value is loaded.
/// </summary>
public class Localization {
	private static Localization s_instance;

	public static Localization instance {
		get {
			if (s_instance == null) {
				s_instance = new Localization();
			}
			return s_instance;
		}
	}

	private string m_language;
	private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

	public string currentLanguage {
		get { return m_language; }
		set {
			m_language = value;
			m_values.Clear();
			TextAsset asset = Resources.Load(value) as TextAsset;
			if (asset == null) {
				Debug.LogWarning("Localization: no text asset '" + value + "'");
				return;
			}
			foreach (string line in asset.text.Split('\n')) {
				int eq = line.IndexOf('=');
				if (eq > 0) {
					m_values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
				}
			}
		}
	}

	public static string Localize(string key) {
		string value;
		return instance.m_values.TryGetValue(key, out value) ? value : key;
	}
}
