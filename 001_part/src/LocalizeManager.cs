using UnityEngine;

public class LocalizeManager : MonoBehaviour
{
	public LanguageData[] LanguagesArr;
	public int LanguageId { get { return 0; } }
	public LanguageData CurLanguage { get { return LanguagesArr[LanguageId]; } }

	private static LocalizeManager _reference = null;
	public static LocalizeManager Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}

	public void SetLanguage(int languageId) {}
	public string GetText(string key) { return key; }
}

[System.Serializable]
public class LanguageData
{
	public TextAsset MyText;
}
