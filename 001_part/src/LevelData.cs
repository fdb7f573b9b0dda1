/*
 * Holds per-level settings filled in from the scene: time limits, music, story level, bullet cap,
 * start and boundary transforms, back scene and facing.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {

	public int LevelAchievementTime;
	public int LevelTrophyTime;
	public int LevelMaxTime;
	
	public int MusicId;
	
	public int StoryLevelId = -2;
	
	public int BulletMaxCount;
		
	public Transform StartPositionTr;
	
	public Transform RestrictDown;
	public Transform RestrictLeft;
	public Transform RestrictRight;
	
	public BackScnenNames BackScene;
	public bool IsCharacterFaceRight = true;
}
