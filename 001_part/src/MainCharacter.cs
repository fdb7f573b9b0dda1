using UnityEngine;

public class MainCharacter : PauseableObject
{
	[HideInInspector]
	public bool Left, Right, Jump, JumpHold, Shoot;
	public Vector3 Speed { get { return Vector3.zero; } }
	public bool IsDead { get { return false; } }
	public bool IsGodMode { get { return false; } }
	public bool IsHurtJump { get { return false; } }
	public bool IsOnGround { get { return false; } }
	public bool HasAllHearts { get { return false; } }

	private static MainCharacter _reference = null;
	public static MainCharacter Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}

	public bool UpdateHeart(bool add, Vector3 offset) { return false; }
	public void StartGodMode() {}
	public void OnHoleEnter(Transform safe) {}
	public void OnTeleportEnter(Vector3 destination) {}
}
