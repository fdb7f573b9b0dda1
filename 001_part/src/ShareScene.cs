using UnityEngine;

/// <summary>
/// Indexes into ShareScene.FishMeshesArr.
/// </summary>
public enum ShareSceneMeshType
{
	BULLET_1 = 0
}

/// <summary>
/// SFX ids of shared sounds, indexes into SoundManager.SFXDataArr; clear of the ids in SoundList
/// and the literal ids other scripts pass.
/// </summary>
public enum ShareSoundClip
{
	WALLNUT_BULLET_BOUNCE = 3
}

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
