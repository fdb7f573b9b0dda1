/*
 * Switches targets on when something tagged EnableTag enters this trigger and off when something
 * tagged DisableTag leaves. A target can be a GameObject, an IEnableObject component or a Sprite,
 * and any of them may be unset. Start switches the GameObject target off first and turns the tag
 * enums into strings for CompareTag.
 */
using UnityEngine;

/// <summary>
/// Tags an Enabler can switch on; a name is the tag string itself. Unknown means no tag.
/// </summary>
public enum Tags
{
	Unknown,
	Obstacle,
	ViewArea,
	FarArea,
	CloseArea,
	MainCharacter,
	Platform,
	Enemy,
	Bomb,
	Block
}

/// <summary>
/// Something an Enabler switches on and off.
/// </summary>
public interface IEnableObject
{
	void SetEnable( bool isEnable );
}

public class Enabler : MonoBehaviour 
{
	public Tags EnableTag;
	public Tags DisableTag;
	public GameObject GameObjectTarget;
	public GameObject IEnableTarget;
	public Sprite SpriteTarget;

	string _sEnableTag, _sDisableTag;
	IEnableObject _iEnableTarget;

	void Start()
	{
		if( GameObjectTarget )
		{
			// Warns when the target is this object: deactivating it would also stop this Enabler's
			// own trigger calls.
			if( GameObjectTarget == gameObject )
				Debug.LogWarning( "don't do this!", this );
			GameObjectTarget.SetActiveRecursively(false);
		}

		if( IEnableTarget )
		{
			if( IEnableTarget.gameObject == gameObject )
				Debug.LogWarning( "don't do this!" );
			// The component is looked up once here; a target without IEnableObject leaves the
			// field null and is skipped later.
			_iEnableTarget = IEnableTarget.GetComponent( typeof( IEnableObject ) ) as IEnableObject;
		}

		// An Unknown tag leaves its string null.
		if( EnableTag != Tags.Unknown )
			_sEnableTag = EnableTag.ToString();

		if( DisableTag != Tags.Unknown )
			_sDisableTag = DisableTag.ToString();
	}

	void OnTriggerEnter( Collider c )
	{
		if( c.CompareTag( _sEnableTag ) )
		{
			if( GameObjectTarget )
			{
				GameObjectTarget.SetActiveRecursively( true );
			}

			if( _iEnableTarget != null )
				_iEnableTarget.SetEnable(true);
				
			if( SpriteTarget )
				SpriteTarget.enabled = true;
		}
	}

	void OnTriggerExit( Collider c )
	{
		if( c.CompareTag( _sDisableTag ) )
		{

			if( GameObjectTarget )
				GameObjectTarget.SetActiveRecursively( false ); 

			if( _iEnableTarget != null )
				_iEnableTarget.SetEnable(false);
				
			if( SpriteTarget )
				SpriteTarget.enabled = false;
		}
	}
}
