/*
 * Heart pickup that pulses with a sound while inside the view area. When the main character
 * touches it, it asks the character to add a heart, and only if that succeeds does it play sounds,
 * report achievements and deactivate. If all hearts were already full, the pickup instead adds
 * Score and shows a green popup. The pulse coroutines follow the same _activeCount generation rule
 * as the other pickups: each enter or exit of the view area ends the running loop.
 */
using UnityEngine;
using System.Collections;

public class Heart : MonoBehaviour {

	public int Score;
	public ParticleSystem MyParticle;
	public Color PickUpColor;

	private Effect _effect;
	private GameObject _gameObject;
	private Transform _transform;

	private int _activeCount;

	void Start () {

		CoreManager.Instance.OnGameStateEvent += onGameState;

		_transform = this.transform;

		MyParticle.transform.position = new Vector3 (
			_transform.position.x,
			_transform.position.y,
			GameSceneManager.Instance.ParticleLayerBack);

		_gameObject = this.gameObject;

		_effect = this.GetComponent<Effect>();
	}

	protected virtual void OnDestroy () {
		CoreManager.Instance.OnGameStateEvent -= onGameState;
	}

	private void onGameState (GameState state) {
		if (state == GameState.LevelStarted && !_gameObject.active) {
			resetMe ();
		}
	}

	private void resetMe () {
		_gameObject.SetActiveRecursively (true);
		_effect.StopSizeChange (1f);
		MyParticle.Stop ();
	}

	private void OnTriggerEnter (Collider c) {// Reaching view area

		if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag)) {

			_effect.StopSizeChange (1f);

			StartCoroutine (iIncreaseSize (++_activeCount));

			MyParticle.Play ();

		} else if(c.CompareTag(GameSceneManager.Instance.MainCharacterTag)) {

			// Read before UpdateHeart, since the update may fill the last slot.
			bool wasFull = MainCharacter.Instance.HasAllHearts;

			// A false result leaves the heart active and in place.
			if (MainCharacter.Instance.UpdateHeart(
				true,
				_transform.position - GameSceneManager.Instance.GameCameraTransform.position)) {
				
				GameSceneManager.Instance.GotAnyHeart = true;

				if (wasFull) {

					SocialManager.Instance.ReportAchievementProgress (AchievementsList.ava_gethearwhilefull, 10f);

					GameSceneManager.Instance.ScorePopUpPool.Ready (_transform.position, Score.ToString(), (int)ScorePopUpColor.Green);

					GameSceneManager.Instance.AddInGameScore (Score);

					SoundManager.Instance.PlaySFX (SoundManager.Instance.BonusPickedIndex);

				} else {
					SoundManager.Instance.PlaySFX (SoundManager.Instance.HearthPickedIndex);
				}

				if (MainCharacter.Instance.IsHurtJump) {
					SocialManager.Instance.ReportAchievementProgress (AchievementsList.ava_heartwhilehurt, 100f);
					
				}

				GameSceneManager.Instance.PlayPickUpParticle (_transform.position, PickUpColor);
				
				_gameObject.SetActiveRecursively (false);
			}
		}
	}

	private void OnTriggerExit (Collider c) {

		if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag)) {

			++_activeCount;

			_effect.StopSizeChange (1f);

			MyParticle.Stop ();
		}
	}

	private IEnumerator iIncreaseSize (int count) {

		if (count == _activeCount) {

			// Each pulse plays a sound at the heart's x position with a random pitch between 0.9
			// and 1.1.
			SoundManager.Instance.SetSFXPitch (SoundManager.Instance.PlaySFX (26, 1f, _transform.position.x), Random.Range(0.9f, 1.1f));
			_effect.StartSizeChange (0.9f, 1.1f, 0.1f);
		}

		yield return new WaitForSeconds (0.1f);

		if (count == _activeCount) {
			StartCoroutine (iDecreaseSize (count));
		}
	}

	private IEnumerator iDecreaseSize (int count) {

		if (count == _activeCount) {
			_effect.StartSizeChange (1.1f, 0.9f, 0.1f);
		}

		yield return new WaitForSeconds (0.1f);

		// Adds a 0.6 s pause, making one cycle 0.1 s up, 0.1 s down and 0.6 s still, 0.8 s in all.
		// The check is repeated after the pause in case the heart left the view during it.
		if (count == _activeCount) {
			yield return new WaitForSeconds (0.6f);
		}

		if (count == _activeCount) {
			StartCoroutine (iIncreaseSize (count));
		}
	}
}
