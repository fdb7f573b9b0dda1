using UnityEngine;

public class BackgroundScene : MonoBehaviour
{
	public ElementsPool MyElementsPool;

	private static BackgroundScene _reference = null;
	public static BackgroundScene Instance { get { return _reference; } }

	void Awake()
	{
		_reference = this;
		// MainManager destroys this object when it loads another background.
		MainManager.Instance.BackgroundObject = gameObject;
	}
}
