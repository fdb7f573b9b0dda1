using UnityEngine;

public class LevelGUI : MonoBehaviour
{
	private static LevelGUI _reference = null;
	public static LevelGUI Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}

	public void SetActive(bool active) {}
	public void SetPlayButtonsState(bool animate, bool visible) {}
	public void UpdateBossLifeBar(float rate) {}
	public bool FinishWinMenu() { return true; }
}
