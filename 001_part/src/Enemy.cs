using UnityEngine;

public class Enemy : PauseableObject
{
	public float Speed;
	protected Vector3 _speed;
	protected Transform _transform;
	protected GameObject _gameObject;
	protected PackedSprite _spr;
	protected bool _dead;
	protected bool _right;
	protected bool _activatedOnce;
	protected Transform _mainCharacterTransform;

	public Vector3 EnemySpeed { get { return _speed; } }
	public bool IsDead { get { return _dead; } }

	protected void setActiveAll(bool active) {}
	protected virtual void Update() {}
	protected virtual void OnTriggerEnter(Collider c) {}
	protected virtual void OnTriggerExit(Collider c) {}
	protected virtual void ResetMe() {}
	public virtual bool OnUpHit(Vector3 characterPos) { return true; }
	public virtual void Die(bool jumpDie, Vector3 otherPos) {}
	protected virtual void setDir(bool right) {}
}
