using UnityEngine;

public class LevelIcon : MonoBehaviour
{
	public int LevelId;
	public string LevelName;
	public Effect MyEffect;
	public LevelIconRef MyRef;

	void Start()
	{
		// The lock shows only while the level is locked.
		MyRef.LockIcon.SetActiveRecursively(!MainManager.Instance.IsLevelUnlocked(LevelId));
	}
}

[System.Serializable]
public class LevelIconRef
{
	public GameObject LockIcon;
}
