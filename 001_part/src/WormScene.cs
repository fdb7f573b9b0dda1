using UnityEngine;

/// <summary>
/// The boss level's scene object: holds the level's WormBoss;
/// the worm's parts find it and its moves through Instance.
/// </summary>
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
