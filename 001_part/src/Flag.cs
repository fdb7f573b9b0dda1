/*
 * Level goal whose sprite shows only while the flag is inside the view area. When the main
 * character stands grounded in its trigger, it reports achievement progress, plays a sound, stops
 * the music and ends the level. It also disables its trigger so this happens once per level.
 */
using UnityEngine;

public class Flag : MonoBehaviour {

	public PackedSprite FlagSprite;

	private Collider _collider;

	void Awake () {
		_collider = this.collider;

		this.FlagSprite.enabled = false;
	}

	void Start () {

		CoreManager.Instance.OnGameStateEvent += onGameState;
	}

	void OnDestroy () {
		 CoreManager.Instance.OnGameStateEvent -= onGameState;
	}

	private void onGameState (GameState state) {
		if (state == GameState.LevelStarted) {
			resetMe ();
		}
	}

	/// <summary>
	/// Re-enables the trigger and cycles the object's active state for the new level.
	/// </summary>
	private void resetMe () {
		_collider.enabled = true;
		this.gameObject.active = false;
		this.gameObject.active = true;
	}

	private void OnTriggerEnter (Collider c) {

		if (c.CompareTag (GameSceneManager.Instance.ViewAreaTag)) {

			this.FlagSprite.enabled = true;
		}
	}

	private void OnTriggerStay(Collider c) {

		if (c.CompareTag (GameSceneManager.Instance.MainCharacterTag) && MainCharacter.Instance.IsOnGround) {

			SocialManager.Instance.ReportAchievementProgress (AchievementsList.ava_reachflagxtimes, 2f);

			_collider.enabled = false;

			SoundManager.Instance.PlaySFX (47);
			SoundManager.Instance.StopMusic ();

			GameSceneManager.Instance.EndLevel ();
		}
	}

	private void OnTriggerExit (Collider c) {

		if (c.CompareTag (GameSceneManager.Instance.ViewAreaTag)) {

			// turn off visuals

			this.FlagSprite.enabled = false;
		}
	}
}
