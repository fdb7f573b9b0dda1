using UnityEngine;

/// <summary>
/// Small timed changes of one object, run in Update: size as a rate of the scale it had at Awake,
/// moves of localPosition, fades of the alpha of its sprite, TextMesh or renderer material, and
/// shakes around the local position it had when the shake began. A new start of a kind replaces
/// the running one of that kind.
/// </summary>
public class Effect : MonoBehaviour
{
	private Transform _transform;
	private Vector3 _scale;
	private SpriteRoot _sprite;
	private TextMesh _textMesh;

	private float _sizeRate = 1f;
	private bool _sizing;
	private float _sizeFrom, _sizeTo, _sizeStart, _sizeDuration;

	private bool _moving;
	private Vector3 _moveFrom, _moveTo;
	private float _moveStart, _moveDuration;

	private bool _fading;
	private float _fadeFrom, _fadeTo, _fadeStart, _fadeDuration;

	private bool _shaking;
	private Vector3 _shakeCenter;
	private float _shakeAmount, _shakeEnd;

	public float SizeCurRate { get { return _sizeRate; } }

	void Awake()
	{
		_transform = transform;
		_scale = _transform.localScale;
		_sprite = GetComponent<SpriteRoot>();
		_textMesh = GetComponent<TextMesh>();
	}

	void Update()
	{
		if (_sizing)
		{
			float t = progress(_sizeStart, _sizeDuration);
			setSize(_sizeFrom + (_sizeTo - _sizeFrom) * t);
			_sizing = t < 1f;
		}
		if (_moving)
		{
			float t = progress(_moveStart, _moveDuration);
			_transform.localPosition = _moveFrom + (_moveTo - _moveFrom) * t;
			_moving = t < 1f;
		}
		if (_fading)
		{
			float t = progress(_fadeStart, _fadeDuration);
			setAlpha(_fadeFrom + (_fadeTo - _fadeFrom) * t);
			_fading = t < 1f;
		}
		if (_shaking)
		{
			// Random offsets in x and y up to the amount; the last frame puts the object back.
			_shaking = Time.time < _shakeEnd;
			Vector3 offset = CoreManager.Vector3Zero;
			if (_shaking)
			{
				offset.x = Random.Range(-_shakeAmount, _shakeAmount);
				offset.y = Random.Range(-_shakeAmount, _shakeAmount);
			}
			_transform.localPosition = _shakeCenter + offset;
		}
	}

	// Share of the duration passed since start, 0 to 1; a duration of 0 or less is done at once.
	private float progress(float start, float duration)
	{
		return duration > 0f ? Mathf.Clamp01((Time.time - start) / duration) : 1f;
	}

	public void StartSizeChange(float fromRate, float toRate, float duration)
	{
		setSize(fromRate);
		_sizeFrom = fromRate;
		_sizeTo = toRate;
		_sizeStart = Time.time;
		_sizeDuration = duration;
		_sizing = true;
	}

	public void StartSizeChangeTo(float toRate, float duration)
	{
		StartSizeChange(_sizeRate, toRate, duration);
	}

	public void StopSizeChange(float rate)
	{
		_sizing = false;
		setSize(rate);
	}

	private void setSize(float rate)
	{
		_sizeRate = rate;
		_transform.localScale = _scale * rate;
	}

	public void StartMove(Vector3 from, Vector3 to, float duration)
	{
		_transform.localPosition = _moveFrom = from;
		_moveTo = to;
		_moveStart = Time.time;
		_moveDuration = duration;
		_moving = true;
	}

	public void StartMoveTo(Vector3 to, float duration)
	{
		StartMove(_transform.localPosition, to, duration);
	}

	public void StopMove(Vector3 pos)
	{
		_moving = false;
		_transform.localPosition = pos;
	}

	/// <summary>
	/// Fades from the current alpha to 1 (in) or 0 (out).
	/// </summary>
	public void StartFade(bool fadeIn, float duration)
	{
		_fadeFrom = getAlpha();
		_fadeTo = fadeIn ? 1f : 0f;
		_fadeStart = Time.time;
		_fadeDuration = duration;
		_fading = true;
	}

	public void StopFade(bool visible)
	{
		_fading = false;
		setAlpha(visible ? 1f : 0f);
	}

	private float getAlpha()
	{
		if (_sprite)
			return _sprite.color.a;
		if (_textMesh)
			return _textMesh.color.a;
		return renderer ? renderer.material.color.a : 1f;
	}

	private void setAlpha(float alpha)
	{
		if (_sprite)
		{
			Color c = _sprite.color;
			c.a = alpha;
			_sprite.SetColor(c);
		}
		else if (_textMesh)
		{
			Color c = _textMesh.color;
			c.a = alpha;
			_textMesh.color = c;
		}
		else if (renderer)
		{
			Color c = renderer.material.color;
			c.a = alpha;
			renderer.material.color = c;
		}
	}

	/// <summary>
	/// Shakes by up to amount in x and y for duration seconds, then returns to where it began; a
	/// shake started during another keeps the first one's centre.
	/// </summary>
	public void StartShake(float amount, float duration)
	{
		if (!_shaking)
			_shakeCenter = _transform.localPosition;
		_shakeAmount = amount;
		_shakeEnd = Time.time + duration;
		_shaking = true;
	}
}
