using UnityEngine;

/// <summary>
/// Colour of a score pop-up; passed as an int to GameSceneManager.ScorePopUpPool.Ready.
/// </summary>
public enum ScorePopUpColor {
	White,
	Green
}

public class ScorePopUp : Fish
{
	public override Collider Ready(params object[] arg) { return null; }
}
