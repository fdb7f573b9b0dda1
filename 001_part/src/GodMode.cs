/*
 * Power-up that pulses and plays its particle while inside the view area. When the main character
 * touches it, it reports achievement progress, starts god mode on the character, plays the pickup
 * particle and deactivates itself until the next level start. The pulse coroutines run a
 * generation check on _activeCount: a loop keeps going only while the count it started with is
 * still current, and any enter or exit of the view area changes that count.
 */
using UnityEngine;
using System.Collections;

public class GodMode : MonoBehaviour {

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
		// Only a power-up that was collected, and so is inactive, is restored.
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

			SocialManager.Instance.ReportAchievementProgress (AchievementsList.ava_starfirsttime, 100f);

			MainCharacter.Instance.StartGodMode ();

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
		
		if (count == _activeCount) {
			// Grows from 0.9 to 1.1 over 0.2 s; the decrease step then shrinks it back over 0.4 s,
			// for a 0.6 s cycle.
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
