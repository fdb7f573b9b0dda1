using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts of the menus in the chosen language. Each language is a TextAsset named after the language
/// whose text holds key=value lines; the language id is its index in LanguagesArr and is kept in
/// PlayerPrefs.
/// </summary>
public class LocalizeManager : MonoBehaviour
{
	public LanguageData[] LanguagesArr;

	private string _languageIdString = "languageId";
	private Dictionary<string, string> _texts = new Dictionary<string, string>();
	private int _textsLanguageId = -1;

	public int LanguageId { get { return PlayerPrefs.GetInt(_languageIdString, PortalManager.GetDefaultsLanguageId()); } }
	public LanguageData CurLanguage { get { return LanguagesArr[LanguageId]; } }

	private static LocalizeManager _reference = null;
	public static LocalizeManager Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}

	public void SetLanguage(int languageId)
	{
		PlayerPrefs.SetInt(_languageIdString, languageId);
	}

	/// <summary>
	/// The text of key in the current language; a key the language lacks comes back as it is.
	/// </summary>
	public string GetText(string key)
	{
		// The current language's lines are read again only when the language has changed.
		if (_textsLanguageId != LanguageId)
		{
			_textsLanguageId = LanguageId;
			_texts.Clear();
			foreach (string line in CurLanguage.MyText.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					_texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}
}

[System.Serializable]
public class LanguageData
{
	public TextAsset MyText;
}
