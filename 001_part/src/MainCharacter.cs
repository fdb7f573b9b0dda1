using UnityEngine;
using System.Collections;

/// <summary>
/// The hero: moves by the flags UI_Manager sets, falls with G and stands on platforms, throws
/// wallnuts, is hurt by obstacles and enemies, and restores itself at LevelStarted.
/// </summary>
public class MainCharacter : PauseableObject
{
	[HideInInspector]
	public bool Left, Right, Jump, JumpHold, Shoot;
	public float MoveSpeed, Acceleration, JumpSpeed, MaxFallSpeed;
	public float JumpHoldGravityRate = 0.5f;	// share of G while a held jump rises
	public float HurtJumpSpeed, HurtSpeedX, StompJumpSpeed;
	// Seconds the hero cannot be hurt after landing from a hurt jump or leaving a hole.
	public float HurtBlinkDuration, GodModeDuration;
	public float MinHorizontalOverlapToHit;
	public int MaxHearts = 3;
	public Pool BulletPool;
	public Vector3 BulletOffset;	// from the hero facing right; x mirrored facing left

	private Transform _transform;
	private Collider _collider;
	private PackedSprite _spr;
	private Vector3 _speed;
	private bool _onGround, _dead, _hurtJump, _faceRight = true;
	private int _hearts, _bulletCount;
	private float _godModeTime, _blinkTime;
	private Collider _groundCollider;
	private Vector3 _groundLastPos;
	private Color _blinkColor = new Color(1f, 1f, 1f, 0.5f);

	public Vector3 Speed { get { return _speed; } }
	public bool IsDead { get { return _dead; } }
	public bool IsGodMode { get { return _godModeTime > 0f; } }
	public bool IsHurtJump { get { return _hurtJump; } }
	public bool IsOnGround { get { return _onGround; } }
	public bool HasAllHearts { get { return _hearts >= MaxHearts; } }
	public int Hearts { get { return _hearts; } }
	public int BulletCount { get { return _bulletCount; } }

	private static MainCharacter _reference = null;
	public static MainCharacter Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
		_transform = transform;
		_collider = collider;
		_spr = GetComponent<PackedSprite>();
		_hearts = MaxHearts;
	}

	protected override void Start()
	{
		base.Start();
		resetMe();
	}

	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		if (state == GameState.LevelStarted) {
			resetMe();
		}
	}

	private void resetMe()
	{
		LevelData data = GameSceneManager.Instance.LevelDataObject;
		_transform.position = data.StartPositionTr.position;
		_speed = CoreManager.Vector3Zero;
		_onGround = _dead = _hurtJump = false;
		_groundCollider = null;
		_hearts = MaxHearts;
		_bulletCount = 0;
		_godModeTime = _blinkTime = 0f;
		setFace(data.IsCharacterFaceRight);
		if (_spr) _spr.SetColor(CoreManager.ColorWhite);
		LevelGUI.Instance.UpdateHearts(_hearts);
		// A game over left the hero disabled; the restarted level has it running again.
		enabled = true;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (_godModeTime > 0f) _godModeTime -= dt;
		if (_blinkTime > 0f) _blinkTime -= dt;

		if (!_hurtJump) {
			float target = Right == Left ? 0f : (Right ? MoveSpeed : -MoveSpeed);
			float step = Acceleration * dt;
			_speed.x = Mathf.Abs(target - _speed.x) <= step ? target : _speed.x + Mathf.Sign(target - _speed.x) * step;
			if (target != 0f) setFace(target > 0f);
		}

		// Jump is true for one frame per press; it is used here whether or not the hero can jump.
		if (Jump) {
			Jump = false;
			if (_onGround && !_hurtJump) {
				_speed.y = JumpSpeed;
				_onGround = false;
			}
		}
		if (Shoot) {
			Shoot = false;
			shoot();
		}

		// The hero rides what it stands on.
		if (_onGround && _groundCollider) {
			_transform.position += _groundCollider.transform.position - _groundLastPos;
		}

		float g = GameSceneManager.Instance.G;
		if (JumpHold && _speed.y > 0f && !_hurtJump) g *= JumpHoldGravityRate;
		_speed.y = Mathf.Max(_speed.y - g * dt, MaxFallSpeed);

		LevelData data = GameSceneManager.Instance.LevelDataObject;
		float halfWidth = _collider.bounds.size.x / 2f;
		Vector3 pos = _transform.position + _speed * dt;
		float minX = data.RestrictLeft.position.x + halfWidth, maxX = data.RestrictRight.position.x - halfWidth;
		if (pos.x < minX || pos.x > maxX) {
			pos.x = Mathf.Clamp(pos.x, minX, maxX);
			_speed.x = 0f;
		}
		_transform.position = pos;
		checkGround(dt);

		if (_collider.bounds.max.y < data.RestrictDown.position.y) {
			// Fell out of the level.
			_hearts = 0;
			LevelGUI.Instance.UpdateHearts(_hearts);
			die();
			return;
		}
		updateSprite();
	}

	/// <summary>
	/// Lands on the highest platform top (PlatformLayer) passed by the feet in this frame; platforms
	/// are passed from below and from the sides.
	/// </summary>
	private void checkGround(float dt)
	{
		_onGround = false;
		_groundCollider = null;
		if (_speed.y > 0f) return;
		Bounds b = _collider.bounds;
		float tolerance = b.size.y / 8f;
		float originY = b.min.y - _speed.y * dt + tolerance;
		float distance = -_speed.y * dt + 2f * tolerance;
		float best = float.NegativeInfinity;
		Collider ground = null;
		for (int i = 0; i < 2; i++) {
			Vector3 origin = new Vector3(i == 0 ? b.min.x + 1f : b.max.x - 1f, originY, b.center.z);
			foreach (RaycastHit hit in Physics.RaycastAll(origin, CoreManager.Vector3Down, distance, GameSceneManager.Instance.PlatformLayer)) {
				float top = hit.collider.bounds.max.y;
				if (top <= originY && top > best) {
					best = top;
					ground = hit.collider;
				}
			}
		}
		if (ground == null) return;
		_transform.Translate(0f, best - b.min.y, 0f, Space.World);
		_speed.y = 0f;
		_onGround = true;
		_groundCollider = ground;
		_groundLastPos = ground.transform.position;
		if (_hurtJump) {
			_hurtJump = false;
			_blinkTime = HurtBlinkDuration;
		}
	}

	private void updateSprite()
	{
		if (!_spr) return;
		_spr.DoAnim(_hurtJump ? "Hurt" : !_onGround ? (_speed.y > 0f ? "Jump" : "Fall") : (_speed.x != 0f ? "Run" : "Stand"));
		_spr.SetColor(_blinkTime > 0f ? _blinkColor : CoreManager.ColorWhite);
	}

	private void setFace(bool right)
	{
		_faceRight = right;
		if (_spr) _spr.SetSize(right ? Mathf.Abs(_spr.width) : -Mathf.Abs(_spr.width), _spr.height);
	}

	/// <summary>
	/// Throws a wallnut when the gun is unlocked, at most LevelData.BulletMaxCount per attempt.
	/// </summary>
	private void shoot()
	{
		if (!PurchaseManager.Instance.GunUnlocked || _hurtJump || !BulletPool) return;
		if (_bulletCount >= GameSceneManager.Instance.LevelDataObject.BulletMaxCount) return;
		Vector3 offset = BulletOffset;
		if (!_faceRight) offset.x = -offset.x;
		if (BulletPool.Ready(_transform.position + offset, _faceRight) != null) {
			_bulletCount++;
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		checkHit(c);
	}

	private void OnTriggerStay(Collider c)
	{
		// Staying contacts count once the hero is no longer rising, e.g. when the blink is over.
		if (_speed.y <= 0f) checkHit(c);
	}

	/// <summary>
	/// Asks an obstacle or enemy touched whether it hurts; a contact that does not hurt is a stomp,
	/// and the hero bounces off it.
	/// </summary>
	private void checkHit(Collider c)
	{
		if (_dead || !enabled) return;
		if (!c.CompareTag(GameSceneManager.Instance.ObstacleTag) && !c.CompareTag(GameSceneManager.Instance.EnemyTag)) return;
		IHitObject hitObject = c.GetComponent(typeof(IHitObject)) as IHitObject;
		if (hitObject == null || !hitObject.IsActive) return;
		if (hitObject.OnMainCharacterHit(_transform.position, _collider.bounds, MinHorizontalOverlapToHit)) {
			if (!IsGodMode && !_hurtJump && _blinkTime <= 0f) {
				hurt(hitObject.PublicTransform.position.x);
			}
		} else if (!IsGodMode) {
			_speed.y = StompJumpSpeed;
			_onGround = false;
		}
	}

	private void hurt(float fromX)
	{
		UpdateHeart(false, CoreManager.Vector3Zero);
		if (_hearts <= 0) {
			die();
			return;
		}
		GameSceneManager.Instance.PlayHitParticle(_transform.position);
		_hurtJump = true;
		_onGround = false;
		_speed = new Vector3(fromX > _transform.position.x ? -HurtSpeedX : HurtSpeedX, HurtJumpSpeed, 0f);
	}

	private void die()
	{
		if (_dead) return;
		_dead = true;
		_hurtJump = false;
		_speed = new Vector3(0f, HurtJumpSpeed, 0f);
		if (_spr) _spr.DoAnim("Die");
		GameSceneManager.Instance.GameOver();
		StartCoroutine(iDeathFall());
	}

	// The death jump and fall through everything; runs while the game is closed.
	private IEnumerator iDeathFall()
	{
		float bottom = GameSceneManager.Instance.LevelDataObject.RestrictDown.position.y - 1000f;
		while (_dead && _transform.position.y > bottom) {
			_speed.y = Mathf.Max(_speed.y - GameSceneManager.Instance.G * Time.deltaTime, MaxFallSpeed);
			_transform.Translate(_speed * Time.deltaTime, Space.World);
			yield return null;
		}
	}

	/// <summary>
	/// Adds a heart (kept at MaxHearts when full) or takes one; false when the hero is dead or has
	/// no heart to lose. offset is where a picked heart was, from the game camera.
	/// </summary>
	public bool UpdateHeart(bool add, Vector3 offset)
	{
		if (_dead || !add && _hearts <= 0) return false;
		_hearts = add ? Mathf.Min(_hearts + 1, MaxHearts) : _hearts - 1;
		LevelGUI.Instance.UpdateHearts(_hearts);
		// The hearts display's place from the GUI camera is its place from the game camera too.
		if (add) GameSceneManager.Instance.flyToGUI(offset, LevelGUI.Instance.HeartsArr[_hearts - 1].transform.position - Camera.main.transform.position);
		return true;
	}

	public void StartGodMode()
	{
		_godModeTime = GodModeDuration;
	}

	/// <summary>
	/// A hole costs a heart and puts the hero at its safe point, or ends the run on the last heart.
	/// </summary>
	public void OnHoleEnter(Transform safe)
	{
		if (_dead) return;
		UpdateHeart(false, CoreManager.Vector3Zero);
		if (_hearts <= 0) {
			die();
			return;
		}
		_transform.position = new Vector3(safe.position.x, safe.position.y, _transform.position.z);
		_speed = CoreManager.Vector3Zero;
		_hurtJump = _onGround = false;
		_blinkTime = HurtBlinkDuration;
	}

	public void OnTeleportEnter(Vector3 destination)
	{
		_transform.position = new Vector3(destination.x, destination.y, _transform.position.z);
		_speed.y = 0f;
		_onGround = false;
		_groundCollider = null;
	}
}
