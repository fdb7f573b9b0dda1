using UnityEngine;

/// <summary>
/// The emperor's state that EmperorHitObject reads: each hit costs a life and leaves him hurt for
/// HurtDuration; he is dead when his life is gone.
/// </summary>
public class EmperorBoss : MonoBehaviour
{
	public int MaxLife;
	public float HurtDuration;

	private int _curLife;
	private float _hurtTime;

	public bool IsHurt { get { return _hurtTime > 0f; } }
	public bool IsDead { get { return _curLife <= 0; } }

	void Awake()
	{
		_curLife = MaxLife;
	}

	void Update()
	{
		_hurtTime -= Time.deltaTime;
	}

	// A hit while hurt or dead does nothing.
	public void OnHit()
	{
		if(IsHurt || IsDead)
			return;
		_curLife--;
		_hurtTime = HurtDuration;
	}
}
