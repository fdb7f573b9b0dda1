using UnityEngine;

public class CameraController : MonoBehaviour
{
	[HideInInspector]
	public Transform ViewAreaTr;

	private static CameraController _reference = null;
	public static CameraController Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}

	public void Shake(float amount, float duration) {}
}
