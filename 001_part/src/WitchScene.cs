using UnityEngine;

/// <summary>
/// The boss level's scene object: holds the level's WitchBoss;
/// the witch's hat finds her and her magic through Instance.
/// </summary>
public class WitchScene : MonoBehaviour
{
	public WitchBoss MyWitchBoss;

	private static WitchScene _reference = null;
	public static WitchScene Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
	}
}
