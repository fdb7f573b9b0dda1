using UnityEngine;

/// <summary>
/// The witch's magic. Fired from her wand, it flies on for the given duration, turning toward the
/// hero, and then vanishes. Its object also holds an obstacle, so touching it hurts the hero;
/// WitchBoss and the hat watch its collider, so luring it into the witch knocks her open hat off.
/// </summary>
public class WitchMagic : PauseableObject
{
	public float Speed;			// flying speed.
	public float TurnSpeed;		// how fast it turns toward the hero: direction change per second.

	private Transform _transform;
	private Vector3 _dir;
	private float _timeLeft;

	void Awake()
	{
		_transform = transform;
	}

	public void Fire(Vector3 position, Vector3 direction, float duration)
	{
		transform.position = position;
		_dir = direction.normalized;
		_timeLeft = duration;
		// Turning the object on again makes its trigger enter again whatever it touches.
		gameObject.SetActiveRecursively(true);
	}

	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		if(state == GameState.LevelStarted)
			hide();
	}

	void Update()
	{
		_timeLeft -= Time.deltaTime;
		if(_timeLeft <= 0f)
		{
			hide();
			return;
		}
		Vector3 toHero = MainCharacter.Instance.transform.position - _transform.position;
		toHero.z = 0f;
		_dir = (_dir + toHero.normalized * TurnSpeed * Time.deltaTime).normalized;
		_transform.Translate(_dir * Speed * Time.deltaTime, Space.World);
	}

	private void hide()
	{
		_timeLeft = 0f;
		gameObject.SetActiveRecursively(false);
	}
}
