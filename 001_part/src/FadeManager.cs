using UnityEngine;
using System.Collections;

/// <summary>
/// Fade groups FadeManager raises; FadeBase components answer the groups they hold data for.
/// </summary>
public enum FadeGroups {
	logoSplashIn,
	logoSplashOut,
	logoIn,
	logoOut,
	changeSceneIn,
	changeSceneOut,
	mainMenuIn,
	mainMenuOut,
	chapterMenuIn,
	chapterMenuOut,
	chapter1In,
	chapter1Out,
	chapter2In,
	chapter2Out,
	chapter3In,
	chapter3Out,
	howUnlockLevelIn,
	howUnlockLevelOut,
	controlEditorIn,
	controlEditorOut,
	optionsMenuIn,
	optionsMenuOut,
	socialMenuIn,
	socialMenuOut,
	CreditsIn,
	CreditsOut,
	rateMenuIn,
	rateMenuOut,
	purchaseMenuIn,
	purchaseMenuOut,
	gunMenuIn,
	gunMenuOut,
	itemUnlockedIn,
	itemUnlockedOut,
	pauseMenuIn,
	pauseMenuOut,
	gameOverMenuOut,
	winMenuOut
}

public class FadeManager : MonoBehaviour
{
	public delegate void FadeEventHandler(FadeGroups fadeGroup, ref float fadeGroupDuration);
	public event FadeEventHandler OnFadeEvent;

	private static FadeManager _reference = null;
	public static FadeManager Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}

	public float Fade(params FadeGroups[] fadeGroups) { return 0f; }
	public IEnumerator IFade(params FadeGroups[] fadeGroups) { yield break; }
}
