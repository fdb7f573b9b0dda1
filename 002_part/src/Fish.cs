/*
 * Base for pausable objects whose Free flag toggles the whole game object: true deactivates it and
 * its children, false reactivates them. Awake caches gameObject, so Free must be set only after
 * Awake.
 */
using UnityEngine;

public abstract class Fish : PauseableObject
{
	public abstract Collider Ready(params object[] arg);
		
	private bool _free;
	public bool Free
	{
		get {return this._free;}
		set 
		{
			this._free = value;
			
			this._gameObject.SetActiveRecursively(!value);
		}
	}
	private GameObject _gameObject;
		
	protected virtual void Awake()
	{
		this._gameObject = this.gameObject;
	}
	
	protected override void Start()
	{
		base.Start();
	}
}
