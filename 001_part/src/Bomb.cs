using UnityEngine;

/// <summary>
/// How a bomb explodes when Bomb.Explode is called.
/// </summary>
public enum BombExplodeType {
	NORMAL
}
