using UnityEngine;

/// <summary>
/// The game camera: follows the hero within the level's restrict transforms (LevelData), shakes on
/// demand, and carries the view area (and the areas under it) along.
/// </summary>
public class CameraController : MonoBehaviour
{
	[HideInInspector]
	public Transform ViewAreaTr;
	/// <summary>
	/// Where the camera looks, from the hero.
	/// </summary>
	public Vector2 Offset;
	/// <summary>
	/// Share of the distance to the target closed per second (at most all of it).
	/// </summary>
	public float FollowRate = 8f;

	private Transform _transform;
	private Camera _camera;
	private float _shakeAmount, _shakeDuration, _shakeTime;
	private Vector3 _shakeOffset;
	private bool _snap = true;

	private static CameraController _reference = null;
	public static CameraController Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
		_transform = transform;
		_camera = GetComponent<Camera>();
	}

	void Start()
	{
		CoreManager.Instance.OnGameStateEvent += onGameState;
		// Sounds are panned and faded from here, the listener.
		SoundManager.Instance.AudioListenerTransform = _transform;
	}

	void OnDestroy()
	{
		CoreManager.Instance.OnGameStateEvent -= onGameState;
	}

	private void onGameState(GameState state)
	{
		// A restarted level starts with the camera on the hero.
		if (state == GameState.LevelStarted) {
			_shakeTime = 0f;
			_snap = true;
		}
	}

	void LateUpdate()
	{
		// No shaking or following while paused or closed.
		if (CoreManager.Instance.CurrentState == GameState.PauseGame) return;
		follow(_snap ? 1f : Mathf.Min(1f, FollowRate * Time.deltaTime));
		_snap = false;
		if (_shakeTime > 0f) {
			_shakeTime -= Time.deltaTime;
			float amount = _shakeAmount * Mathf.Max(0f, _shakeTime) / _shakeDuration;
			_shakeOffset = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0f);
			_transform.position += _shakeOffset;
		}
		if (ViewAreaTr) {
			ViewAreaTr.position = new Vector3(_transform.position.x, _transform.position.y, ViewAreaTr.position.z);
		}
	}

	/// <summary>
	/// Moves the given share of the way to the hero, kept inside the restrict transforms.
	/// </summary>
	private void follow(float rate)
	{
		if (!MainCharacter.Instance || !GameSceneManager.Instance) return;
		Vector3 pos = _transform.position - _shakeOffset;
		_shakeOffset = CoreManager.Vector3Zero;
		Vector3 target = MainCharacter.Instance.transform.position;
		pos.x += (target.x + Offset.x - pos.x) * rate;
		pos.y += (target.y + Offset.y - pos.y) * rate;

		LevelData data = GameSceneManager.Instance.LevelDataObject;
		float halfHeight = _camera ? _camera.orthographicSize : 0f;
		float halfWidth = halfHeight * Screen.width / Screen.height;
		float left = data.RestrictLeft.position.x + halfWidth, right = data.RestrictRight.position.x - halfWidth;
		pos.x = left > right ? (left + right) / 2f : Mathf.Clamp(pos.x, left, right);
		pos.y = Mathf.Max(pos.y, data.RestrictDown.position.y + halfHeight);
		_transform.position = pos;
	}

	/// <summary>
	/// Shakes by up to amount, fading out over duration seconds.
	/// </summary>
	public void Shake(float amount, float duration)
	{
		_shakeAmount = amount;
		_shakeDuration = Mathf.Max(duration, 0.001f);
		_shakeTime = duration;
	}
}
