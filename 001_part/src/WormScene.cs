using UnityEngine;

public class WormScene : MonoBehaviour
{
	public WormBoss MyWormBoss;

	private static WormScene _reference = null;
	public static WormScene Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}
}
