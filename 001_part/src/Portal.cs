/*
 * Paired teleporter. When the main character enters a sending portal that has a Destination, it
 * plays a sound and a particle here and a delayed particle at the destination. It then marks the
 * destination as receiving and moves the character there. The receiving portal widens its trigger
 * on arrival and switches back to sending, with the small radius, only once the character leaves,
 * so an arrival does not bounce straight back. Its own particle plays only while the portal is in
 * view.
 */
using UnityEngine;
using System.Collections;

public class Portal : MonoBehaviour {

	public float ColliderSmallRadius;

	public Portal Destination;

	public ParticleSystem MyParticle;

	private CapsuleCollider _cCollider;

	private float _colliderBigRadius;
	private float _destPostParticleDelay;

	private Vector3 _destinationPosition;
	private Vector3 _myPosition;
	
	private GameObject _gameObject;

	[HideInInspector]
	public bool IsSending = true;

	void Start () {

		CoreManager.Instance.OnGameStateEvent += onGameState;

		MyParticle.transform.position = new Vector3 (
			MyParticle.transform.position.x,
			MyParticle.transform.position.y,
			GameSceneManager.Instance.ParticleLayerBack);

		if (Destination) {
			_destinationPosition = Destination.transform.position;
		}
		_cCollider = this.GetComponent<CapsuleCollider> ();

		_colliderBigRadius = _cCollider.radius;
		_cCollider.radius = ColliderSmallRadius;

		_myPosition = this.transform.position;

		// The delay grows with distance but is at least 0.15 s; 1000 units give 0.18 s, while 500
		// units give 0.09 s, which is raised to 0.15 s.
		_destPostParticleDelay = Mathf.Max (0.15f, (Vector3.Magnitude (_myPosition - _destinationPosition) * 0.00018f));

		_gameObject = this.gameObject;
	}

	protected virtual void OnDestroy () {
		 CoreManager.Instance.OnGameStateEvent -= onGameState;
	}

	private void onGameState (GameState state) {
		if (state == GameState.LevelStarted && !IsSending) {
			resetMe ();
		}
	}

	private void resetMe () {
		IsSending = true;
		_cCollider.radius = ColliderSmallRadius;
		MyParticle.Stop ();
		_gameObject.active = false;
		_gameObject.active = true;
	}
	
	private void OnTriggerEnter (Collider c) {
		if (c.CompareTag (GameSceneManager.Instance.MainCharacterTag)) {
			if (Destination) {
				if (IsSending) {

					SoundManager.Instance.SetSFXPitch(
						SoundManager.Instance.PlaySFX(22),
						Random.Range(0.8f, 1.2f));
					

					GameSceneManager.Instance.PlayPortParticle (_myPosition);

					StartCoroutine(playDestPortParticle());

					// Must be set before the character moves, so its arrival at the destination is
					// treated as receiving.
					Destination.IsSending = false;
					
					MainCharacter.Instance.OnTeleportEnter (_destinationPosition);
				} else {
					
					// With the wider trigger, the exit that re-arms this portal fires only after
					// the character moves past the full radius.
					_cCollider.radius = _colliderBigRadius;
				}
			}
		} else if (c.CompareTag (GameSceneManager.Instance.ViewAreaTag)) {
			MyParticle.Play ();
		}
	}
	
	private void OnTriggerExit (Collider c) {
		
		if (c.CompareTag (GameSceneManager.Instance.MainCharacterTag)) {
			if (Destination && !IsSending) {
				_cCollider.radius = ColliderSmallRadius;
				IsSending = true;
			}
		} else if (c.CompareTag (GameSceneManager.Instance.ViewAreaTag)) {
			MyParticle.Stop ();
		}
	}

	private IEnumerator playDestPortParticle () {

		if(_destPostParticleDelay > 0){

			yield return new WaitForSeconds(_destPostParticleDelay);
		}

		GameSceneManager.Instance.PlayPortParticle (_destinationPosition);
	}
}
