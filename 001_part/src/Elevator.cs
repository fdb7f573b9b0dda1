/*
 * Moves a platform back and forth between its start point and EndTransform on a fixed-period
 * schedule, and exposes its velocity, its collider top before the move and its transform. Start
 * derives a round-trip timetable from the distance, MaxSpeed and StopDuration. SetEnable maps the
 * current time within that period to one of four motion phases, places the platform directly and
 * schedules changeMoveMode through WaitManager. After that, LateUpdate integrates speed each frame
 * while changeMoveMode advances the phases. _changeMoveModeCount tags each scheduled wait so that
 * callbacks from older schedules do nothing.
 */
using UnityEngine;

public class Elevator : PauseableObject, IEnableObject {

	public float MaxSpeed;
	public float StopDuration;
	public Transform EndTransform;
	public BoxCollider EnablerBoxCollider;
	public ParticleSystem MyParticle;
	public PackedSprite AnimatedParticleSpr;
	public bool Sync;

	private Transform _transform;
	private Vector3 _startPos;
	private Vector3 _dirVector;
	private Vector3 _posA;
	private Vector3 _posB;
	private float _t1;
	private float _t2;
	private float _t3;
	private float _totalTime;
	private float _totalTimeHalf;
	private float _newTime;
	private float _pos;
	private float _tFloat;
	private float _colliderSizeHalfY;
	private float _tAcc;
	private float _tNoAcc;
	private float _deltaPos;
	private float _acc;
	private float _curAcc;
	private float _speed;
	private float _maxSpeed;
	private float _lastTrMaxY;
	private float _asyncTime;
	/// <summary>
	/// Phase in progress: 1 cruises forward from _posA to _posB, 2 brakes through the far end and
	/// back to _posB, 3 cruises back to _posA, and 0 brakes through the start and back to _posA.
	/// </summary>
	private int _moveState;
	private int _changeMoveModeCount;
	private BoxCollider _boxCollider;
	private GameObject _enablerGameObject;

	void IEnableObject.SetEnable (bool isEnable) {

		this.enabled = isEnable;

		if (isEnable) {
			if (Sync) {
				// Sync elevators take their phase from the shared game time so they stay in step
				// with each other; the others use their own time, which accumulates only while
				// enabled.
				_newTime = GameSceneManager.Instance.GameTime % _totalTime;
			} else {
				_newTime = _asyncTime % _totalTime;
			}

			if (_newTime > _t3) { // moveState = 0

				_tFloat = _newTime - _t3;
				_curAcc = _acc;
				_moveState = 0;
				// Example with _acc 2, _maxSpeed 2, _t3 10, _totalTime 12 and _newTime 11: _tFloat
				// is 1, which gives _posA minus 1 unit of direction (the start point) and speed 0,
				// the turning point of phase 0.
				_transform.position = _posA + (0.5f * _acc * _tFloat * _tFloat - _maxSpeed * _tFloat) * _dirVector;
				_speed = _acc * _tFloat - _maxSpeed;
				// Waits out the rest of the current phase; incrementing the counter voids any wait
				// scheduled earlier.
				WaitManager.Instance.Wait (_totalTime - _newTime, changeMoveMode, ++_changeMoveModeCount);

			} else if (_newTime > _t2) { // moveState = 3

				_tFloat = _newTime - _t2;
				_curAcc = 0;
				_moveState = 3;
				_transform.position = _posB - _maxSpeed * _tFloat * _dirVector;
				_speed = -_maxSpeed;
				WaitManager.Instance.Wait (_t3 - _newTime, changeMoveMode, ++_changeMoveModeCount);

			} else if (_newTime > _t1) { // moveState = 2

				_tFloat = _newTime - _t1;
				_curAcc = -_acc;
				_moveState = 2;
				_transform.position = _posB + (_maxSpeed * _tFloat - 0.5f * _acc * _tFloat * _tFloat) * _dirVector;
				_speed = _maxSpeed - _acc * _tFloat;
				WaitManager.Instance.Wait (_t2 - _newTime, changeMoveMode, ++_changeMoveModeCount);

			} else { // moveState = 1

				_curAcc = 0;
				_moveState = 1;
				_transform.position = _posA + _maxSpeed * _newTime * _dirVector;
				_speed = _maxSpeed;
				WaitManager.Instance.Wait (_t1 - _newTime, changeMoveMode, ++_changeMoveModeCount);
			}

			MyParticle.Play ();
			AnimatedParticleSpr.PlayAnim (0);

		} else {

			MyParticle.Pause ();
			AnimatedParticleSpr.PauseAnim ();
		}
	}

	public Vector3 Speed { get { return _speed * _dirVector; } }
	public float LastTrMaxY { get { return _lastTrMaxY; } }
	public Transform PublicTransform { get { return _transform; } }

	protected override void Start () {

		base.Start ();

		_transform = this.transform;

		_enablerGameObject = EnablerBoxCollider.gameObject;
		_boxCollider = this.GetComponent<BoxCollider> ();

		_colliderSizeHalfY = _boxCollider.size.y / 2f;

		_dirVector = Vector3.Normalize (EndTransform.position - _transform.position);

		_deltaPos = Vector3.Magnitude (EndTransform.position - _transform.position);

		_tAcc = StopDuration;
		// Half period rounded to whole seconds. Example: distance 10, MaxSpeed 2 and StopDuration
		// 1 give 6 s; _maxSpeed is then recomputed as 10 / 5 = 2 so the trip still covers the
		// distance, and _acc is 2.
		_totalTimeHalf = Mathf.Round (_deltaPos / MaxSpeed + _tAcc);
		_maxSpeed = _deltaPos / (_totalTimeHalf - _tAcc);
		_acc = _maxSpeed / _tAcc;

		_tNoAcc = _totalTimeHalf - 2 * _tAcc;
		_totalTime = 2 * _totalTimeHalf;

		_moveState = 0;

		// With that example _t1 is 4, _t2 6, _t3 10 and _totalTime 12, while _posA lies 1 unit
		// past the start and _posB 9 units past it, leaving 1 unit of braking at each end.
		_t1 = _tNoAcc;
		_t2 = _t1 + 2 * _tAcc;
		_t3 = _t2 + _tNoAcc;

		_startPos = _transform.position;
		_posA = _startPos + 0.5f * _acc * _tAcc * _tAcc * _dirVector;
		_posB = _posA + _maxSpeed * _tNoAcc * _dirVector;

		EndTransform.name += _totalTimeHalf.ToString ();

		MyParticle.transform.position = new Vector3 (
			MyParticle.transform.position.x,
			MyParticle.transform.position.y,
			GameSceneManager.Instance.ParticleLayerBack);

		MyParticle.Pause ();
		AnimatedParticleSpr.PauseAnim ();

		// Stretches the enabler over the whole path, centred between the two ends, with extra
		// length equal to its width.
		EnablerBoxCollider.transform.position = (EndTransform.position + _transform.position) / 2f;
		EnablerBoxCollider.size = new Vector3 (
			EnablerBoxCollider.size.x,
			_deltaPos + EnablerBoxCollider.size.x,
			EnablerBoxCollider.size.z);

		float angle = Vector3.Angle (EndTransform.position - _transform.position, CoreManager.Vector3Up);

		// Vector3.Angle is unsigned, so the sign comes from which side the end point lies on.
		if (EndTransform.position.x > _transform.position.x) {
			angle = -angle;
		}

		EnablerBoxCollider.transform.Rotate (0f, 0f, angle);
		
		// The elevator stays still until SetEnable(true).
		this.enabled = false;
	}

	public override void onGameState (GameState state) {

		base.onGameState (state);

		if (state == GameState.LevelStarted) {
			// A disabled synced elevator needs no reset, because its phase is taken from game time
			// when it is enabled.
			if (this.enabled || !Sync) {
				resetMe ();
			}
		}
	}

	private void resetMe () {

		this.enabled = false;
		_asyncTime = 0;

		// Deactivating and reactivating the enabler object resets it for the new level.
		_enablerGameObject.active = false;
		_enablerGameObject.active = true;
	}

	private void LateUpdate () {

		// Recorded before this frame's move.
		_lastTrMaxY = _transform.position.y + _colliderSizeHalfY;

		_speed += _curAcc * Time.deltaTime;

		_transform.Translate (_dirVector * _speed * Time.deltaTime);
		_boxCollider.center = _dirVector * _speed * Time.deltaTime;
		
		_asyncTime += Time.deltaTime;
	}

	private void changeMoveMode (int count) {

		if (this.enabled) {
			// Only the most recently scheduled wait may advance the phase.
			if (count == _changeMoveModeCount) {

				switch (_moveState) {
					
				case 0:

					WaitManager.Instance.Wait (_tNoAcc, changeMoveMode, ++_changeMoveModeCount);
					_speed = _maxSpeed;
					_curAcc = 0;
					// Moves halfway from the current position toward _posA as cruising starts,
					// pulling drift from frame integration back toward the exact phase start.
					_transform.position = (_posA + _transform.position) / 2f;
					break;
					
				case 1:
					WaitManager.Instance.Wait (2f * _tAcc, changeMoveMode, ++_changeMoveModeCount);
					_curAcc = -_acc;
					break;
					
				case 2:
					WaitManager.Instance.Wait (_tNoAcc, changeMoveMode, ++_changeMoveModeCount);
					_speed = -_maxSpeed;
					_curAcc = 0;
					break;
					
				case 3:
					WaitManager.Instance.Wait (2f * _tAcc, changeMoveMode, ++_changeMoveModeCount);
					_curAcc = _acc;
					break;
				}
				
				_moveState++;
				
				if (_moveState > 3) {
					_moveState = 0;
				}
			}
		}
	}
}
