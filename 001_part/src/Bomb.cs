using UnityEngine;

/// <summary>
/// How a bomb explodes when Bomb.Explode is called.
/// </summary>
public enum BombExplodeType {
	NORMAL
}

public class Bomb : MonoBehaviour
{
	public Transform SpriteTransform;
	public float RightRotationZ;
	public GameObject BombExplosion;
	[HideInInspector]
	public float FirstSpeedX;

	public bool IsExploded { get { return false; } }
	public void TurnOn() {}
	public void Explode(BombExplodeType type) {}
}
