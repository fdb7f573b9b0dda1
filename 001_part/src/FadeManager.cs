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
	winMenuOut,
	gameOverMenuIn,
	winMenuIn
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

	/// <summary>
	/// Raises OnFadeEvent for each group in turn; the listeners raise the duration to their longest
	/// Duration + Delay, which is returned (0 when no component holds the groups).
	/// </summary>
	public float Fade(params FadeGroups[] fadeGroups)
	{
		float duration = 0f;
		if (OnFadeEvent != null)
			for (int i = 0; i < fadeGroups.Length; i++)
				OnFadeEvent(fadeGroups[i], ref duration);
		return duration;
	}

	/// <summary>
	/// Starts the groups' fades and waits until the longest of them is over.
	/// </summary>
	public IEnumerator IFade(params FadeGroups[] fadeGroups)
	{
		float duration = Fade(fadeGroups);
		if (duration > 0f)
			yield return new WaitForSeconds(duration);
	}
}
