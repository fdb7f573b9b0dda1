/*
 * Runs a collectible that pulses and emits particles while in the view area. When the main
 * character touches it, it plays a sound, reports the pickup, shows and adds its Score, and hides
 * itself. It listens for game-state changes so that a collected piece reappears when a level
 * starts, and OnDestroy removes that handler.
 */
using UnityEngine;
using System.Collections;

public class PuzzlePiece : MonoBehaviour 
{
	public int Score;
	public ParticleSystem MyParticle;
	public Color PickUpColor;

	Effect _effect;
	GameObject _gameObject;
	Transform _transform;
	int _activeCount;

	void Start()
	{
		CoreManager.Instance.OnGameStateEvent += onGameState;

		_transform = transform;
		// The particle keeps the piece's x and y but sits at the back particle depth.
		MyParticle.transform.position = new Vector3( _transform.position.x, _transform.position.y, GameSceneManager.Instance.ParticleLayerBack );

		_gameObject = gameObject;
		_effect = GetComponent<Effect>();
	}

	protected virtual void OnDestroy()
	{
		CoreManager.Instance.OnGameStateEvent -= onGameState;
	}

	void onGameState( GameState state )
	{
		if( state == GameState.LevelStarted && !_gameObject.active )
		{
			resetMe();
		}
	}

	void resetMe()
	{
		_gameObject.SetActiveRecursively(true);
		_effect.StopSizeChange(1f);
		MyParticle.Stop();
	}

	void OnTriggerEnter( Collider c )
	{
		if( c.CompareTag( GameSceneManager.Instance.ViewAreaTag ) )
		{
			_effect.StopSizeChange(1f);
			// _activeCount acts as a token: each view entry or exit bumps it, so any pulse
			// coroutine still holding an older value stops at its next check.
			StartCoroutine( iIncreaseSize( ++_activeCount ) );
			MyParticle.Play();
		}
		else if( c.CompareTag( GameSceneManager.Instance.MainCharacterTag ) )
		{
			SoundManager.Instance.PlaySFX( 56, 1f );

			GameSceneManager.Instance.GotPuzzle( true, _transform.position - GameSceneManager.Instance.GameCameraTransform.position );
			GameSceneManager.Instance.ScorePopUpPool.Ready( _transform.position, Score.ToString(), (int)ScorePopUpColor.Yellow);

			GameSceneManager.Instance.AddInGameScore( Score );

			GameSceneManager.Instance.PlayPickUpParticle( _transform.position, PickUpColor );
			_gameObject.SetActiveRecursively(false);
		}
	}
	
	void OnTriggerExit( Collider c )
	{
		if( c.CompareTag( GameSceneManager.Instance.ViewAreaTag ) )
		{
			_activeCount++;
			_effect.StopSizeChange(1f);
			MyParticle.Stop();
		}
	}

	/// <summary>
	/// Alternates with iDecreaseSize: it grows from 0.9 to 1.1 over 0.2 s, then shrinks back over
	/// 0.4 s, looping until the token changes.
	/// </summary>
	IEnumerator iIncreaseSize( int count )
	{
		if( count == _activeCount )
		{
			_effect.StartSizeChange( .9f, 1.1f, .2f );
		}

		yield return new WaitForSeconds( .2f );

		if( count == _activeCount )
		{
			StartCoroutine( iDecreaseSize( count ) );
		}
	}

	
	IEnumerator iDecreaseSize( int count )
	{
		if( count == _activeCount )
		{
			_effect.StartSizeChange( 1.1f, .9f, .4f );
		}
		
		yield return new WaitForSeconds( .4f );
		
		if( count == _activeCount )
		{
			StartCoroutine( iIncreaseSize( count ) );
		}
	}
}
