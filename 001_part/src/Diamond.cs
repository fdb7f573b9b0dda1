/*
 * Collectible that pulses in size and plays its particle while inside the view area. When the main
 * character touches it, it adds its Score, shows a popup and a pickup particle, plays a sound and
 * deactivates itself until the next level start. The size pulse runs as two coroutines that start
 * each other in turn. _activeCount works as a generation number: every enter or exit of the view
 * area changes it, so any older pulse loop sees a mismatch and stops.
 */
using UnityEngine;
using System.Collections;

public class Diamond : MonoBehaviour {

	public int Score;
	public ParticleSystem MyParticle;

	public Color PickUpColor;

	private Effect _effect;
	private GameObject _gameObject;
	private Transform _transform;

	/// <summary>
	/// Generation counter for the pulse coroutines; only a loop started with the current value may
	/// keep resizing.
	/// </summary>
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
		// Only a diamond that was picked up, and so is inactive, needs restoring at level start.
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

			SoundManager.Instance.PlaySFX (SoundManager.Instance.DiamondPickedIndex);

			// Passes the diamond's position relative to the game camera rather than its world
			// position.
			GameSceneManager.Instance.GotDiamond (true, _transform.position - GameSceneManager.Instance.GameCameraTransform.position);

			GameSceneManager.Instance.ScorePopUpPool.Ready (_transform.position, Score.ToString("0"), (int)ScorePopUpColor.White);

			GameSceneManager.Instance.AddInGameScore (Score);

			GameSceneManager.Instance.PlayPickUpParticle (_transform.position, PickUpColor);

			_gameObject.SetActiveRecursively (false);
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

		// Example: entering starts a loop with count 1 and exiting bumps the counter to 2, so this
		// check and the one after the wait both fail and the loop ends.
		if (count == _activeCount) {
			_effect.StartSizeChange (0.9f, 1.1f, 0.2f);
		}

		yield return new WaitForSeconds (0.2f);

		if (count == _activeCount) {
			StartCoroutine (iDecreaseSize (count));
		}

	}

	private IEnumerator iDecreaseSize (int count) {

		if (count == _activeCount) {
			_effect.StartSizeChange (1.1f, 0.9f, 0.4f);
		}

		yield return new WaitForSeconds (0.4f);

		if (count == _activeCount) {
			StartCoroutine (iIncreaseSize (count));
		}
	}
}
