using UnityEngine;

/// <summary>
/// Colour of a score pop-up; passed as an int to GameSceneManager.ScorePopUpPool.Ready.
/// </summary>
public enum ScorePopUpColor {
	White,
	Green
}
