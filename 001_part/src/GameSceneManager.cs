using UnityEngine;

/// <summary>
/// How GameSceneManager.PlayHitParticle plays the hit particle.
/// </summary>
public enum PlayType {
	NORMAL
}

public class GameSceneManager : PauseableObject
{
	public string MainCharacterTag, ObstacleTag, ViewAreaTag, FarAreaTag, CloseAreaTag, PlatformTag, EnemyTag, BombTag, BlockTag;
	public LayerMask PlatformLayer;
	public float G;
	public float ParticleLayerBack, ParticleLayerFront;
	public Transform GameCameraTransform;
	public LevelData LevelDataObject;
	public int LevelId;
	public Pool ScorePopUpPool, DragonFireBallCavePool, DragonFireBallIcePool;
	[HideInInspector]
	public bool PlayerStart, NonStopAchievement, GotAnyHeart;
	public float GameTime { get { return 0f; } }

	private static GameSceneManager _reference = null;
	public static GameSceneManager Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}

	public void AddInGameScore(int score) {}
	public void GotDiamond(bool got, Vector3 offset) {}
	public void GotPuzzle(bool got, Vector3 offset) {}
	public void EndLevel() {}
	public void ResetGame() {}
	public string GetLevelNameWithDash() { return ""; }
	public void PlayHitParticle(Vector3 pos) {}
	public void PlayHitParticle(Vector3 pos, PlayType type) {}
	public void PlayPickUpParticle(Vector3 pos, Color color) {}
	public void PlayPortParticle(Vector3 pos) {}
	public void PlayStoneDustParticle(Vector3 pos) {}
}
