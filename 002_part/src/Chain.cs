/*
 * Links form a ring through ChainLink; CanSwitch and Switch walk from a link back round to
 * firstLink, and Awake has the ring checked once.
 */
using UnityEngine;

public abstract class Chain : MonoBehaviour {

	public Chain ChainLink;
	private bool _tested;
	
	public abstract void OnSwitch(bool on);
	protected bool _canOff = true;
	
	public virtual void Awake() {
		if (ChainLink && !_tested)
			ChainLink.TestChain(this);
	}
	
	/// <summary>
	/// Returns false at the first link whose _canOff equals on, and otherwise true only if every
	/// link up to firstLink has _canOff unequal to on.
	/// </summary>
	public bool CanSwitch(bool on, Chain firstLink){
		
		if (firstLink == this || (!on && !_canOff || on && _canOff))
			return (on || _canOff) && !(on && _canOff);
		else
			return ChainLink.CanSwitch(on, firstLink);

	}
	public void Switch(bool on, Chain firstLink){
		
		OnSwitch(on);
		if (firstLink == this)
			return;
        
		ChainLink.Switch(on, firstLink);
	
	}
	
	/// <summary>
	/// Marks each link in turn, so meeting an already marked link before firstLink is reported as a
	/// loop.
	/// </summary>
	public void TestChain(Chain firstLink){
		
		if (_tested)
			{Debug.LogError("There is a loop in chain!", this); return;}
		if (!ChainLink)
			{Debug.LogError("The chain is torn!", this); return;}
		_tested = true;
		if (firstLink == this)
			return;
		
		ChainLink.TestChain(firstLink);
	}

}
