using UnityEngine;

/// <summary>
/// Scene singleton that exposes the element pool and fish meshes; Instance is the last one that ran
/// Awake.
/// </summary>
public class ShareScene : MonoBehaviour
{
	public ElementsPool MyElementsPool;
	public MeshFilter[] FishMeshesArr;

	#region Singleton
	static ShareScene _reference = null;
	public static ShareScene Instance 
	{
		get
		{ 
			return _reference;
		}
	}
	
	void Awake()
	{
		_reference = this;
	}
	#endregion //Singleton	
}
