using UnityEngine;

public class LevelIcon : MonoBehaviour
{
	public int LevelId;
	public string LevelName;
	public Effect MyEffect;
	public LevelIconRef MyRef;
}

[System.Serializable]
public class LevelIconRef
{
	public GameObject LockIcon;
}
