using UnityEngine;

public class EmperorBoss : MonoBehaviour
{
	public bool IsHurt { get { return false; } }
	public bool IsDead { get { return false; } }
}
