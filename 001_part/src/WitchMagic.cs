using UnityEngine;

public class WitchMagic : MonoBehaviour
{
	public void Fire(Vector3 position, Vector3 direction, float duration) {}
}
