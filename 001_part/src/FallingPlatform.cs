/*
 * Platform that shakes when the main character stands on it, then falls under gravity while fading
 * out and deactivates. After AppearDelay it reappears at its start positions and fades back in.
 * OnTriggerStay starts the shaking and schedules fall through WaitManager; fall switches Update to
 * its falling branch, which schedules appear once the platform has fully faded. Update also runs
 * the fade-in and the shaking, and turns itself off when neither is active. _activatedOnce marks a
 * platform that must be restored at level start.
 */
using UnityEngine;

public class FallingPlatform : PauseableObject {

	public float ShakeDuration;
	public float MaxShakeDelta;
	public float ShakeSpeed;
	public float AppearDelay;
	public float AppearDuration;
	public float DisappearSpeed;

	public Transform SpriteTransform;
	public Transform PlatformTransform;

	private bool _appearing;
	private bool _shaking;
	private bool _falling;
	private bool _right;
	private bool _activatedOnce;

	private float _fallSpeed;
	private float _appearSpeed;
	
	private GameObject _gameObject;
	private Collider _platformCollider;
	private Collider _collider;

	private Vector3 _startPos;
	private Vector3 _spriteStartPos;

	private PackedSprite _spr;
	private Color _fadingColor = Color.white;

	protected override void Start () {

		base.Start ();

		_startPos = PlatformTransform.position;
		_spriteStartPos = SpriteTransform.position;

		_platformCollider = PlatformTransform.collider;
		_gameObject = this.gameObject;

		_spr = SpriteTransform.GetComponent (typeof(PackedSprite)) as PackedSprite;
		
		_collider = this.collider;

		// Alpha gained per second; an AppearDuration of 0.5 gives 2 per second, so the platform is
		// opaque again after 0.5 s.
		_appearSpeed = 1f / AppearDuration;
		
		// Update runs only while the platform is shaking, falling or fading in.
		this.enabled = false;
	}

	public override void onGameState (GameState state) {

		base.onGameState (state);

		if (state == GameState.LevelStarted && _activatedOnce) {
			PlatformTransform.position = _startPos;
			SpriteTransform.position = _spriteStartPos;
			
			_falling = _shaking = _activatedOnce =_appearing = false;
			_fallSpeed = 0;
			_fadingColor = CoreManager.ColorWhite;
			_spr.SetColor (CoreManager.ColorWhite);
			_collider.enabled = _platformCollider.enabled = this.enabled = _gameObject.active = true;
		}
	}

	private void Update () {

		if (_falling) {

			// G is subtracted, so a positive G speeds the platform downward; with G at 20 the
			// speed is -10 after 0.5 s.
			_fallSpeed -= GameSceneManager.Instance.G * Time.deltaTime;
			
			PlatformTransform.Translate (0, _fallSpeed * Time.deltaTime, 0);

			// A DisappearSpeed of 2 empties alpha in 0.5 s, which ends the fall.
			_fadingColor.a -= DisappearSpeed * Time.deltaTime;

			if (_fadingColor.a <= 0) {

				_fadingColor.a = _fallSpeed = 0;

				WaitManager.Instance.Wait (AppearDelay, appear);
				_falling = false;
				
				_gameObject.SetActiveRecursively (false);
			}

			_spr.SetColor (_fadingColor);

		} else {

			if (_appearing) {

				_fadingColor.a += _appearSpeed * Time.deltaTime;

				if (_fadingColor.a >= 1f) {

					_fadingColor.a = 1f;

					_appearing = false;

					// A character who steps on during the fade-in has started the shaking again,
					// so Update must keep running.
					if (!_shaking) {
						this.enabled = false;
					}
				}

				_spr.SetColor (_fadingColor);
			}


			if (_shaking) {

				if (_right) {

					SpriteTransform.Translate (ShakeSpeed * Time.deltaTime, 0, 0);

					// Ping-pongs the sprite in local x between -MaxShakeDelta and MaxShakeDelta.
					if (SpriteTransform.localPosition.x > MaxShakeDelta) {
						_right = false;
					}

				} else {

					SpriteTransform.Translate (-ShakeSpeed * Time.deltaTime, 0, 0);

					if (SpriteTransform.localPosition.x < -MaxShakeDelta) {
						_right = true;
					}
				}
			}
		}
	}

	private void fall (int count) {
		_shaking = false;
		_falling = true;
		// Only the solid platform collider is turned off here; the trigger was turned off on
		// contact.
		_platformCollider.enabled = false;
	}

	private void appear (int count) {
		_gameObject.SetActiveRecursively (true);
		// Re-enabling the trigger lets the character set the platform off again, even during the
		// fade-in.
		_collider.enabled = true;
		_platformCollider.enabled = true;
		
		PlatformTransform.position = _startPos;
		SpriteTransform.position = _spriteStartPos;

		_appearing = true;
	}

	private void OnTriggerStay (Collider c) {
		if (c.CompareTag (GameSceneManager.Instance.MainCharacterTag) && MainCharacter.Instance.IsOnGround) {

			SoundManager.Instance.SetSFXPitch (
				SoundManager.Instance.PlaySFX(SoundManager.Instance.PlatformCrackIndex, Random.Range(0.2f, 0.7f), _startPos.x),
				Random.Range (0.75f, 1.25f));

			// Turning off the trigger stops it from firing again on every frame the character
			// stays on the platform.
			_collider.enabled = false;

			this.enabled = _shaking = _activatedOnce = true;

			WaitManager.Instance.Wait (ShakeDuration, fall);
		}
	}
}
