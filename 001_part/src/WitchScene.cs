using UnityEngine;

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
