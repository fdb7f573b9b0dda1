using UnityEngine;
using System.Collections;

//place holder also contain all relevant function to manage the spawn and free a fish
public class FishPlaceHolder : MonoBehaviour {
	public bool IsShare;  //fish from share scene

	private bool _isInView;
	private Transform _transform;

	public int ItemId = -1;  //which fish this spawner will request to spawn
	private int _gottenFishId = -1;  //the set fish Id when spawn, will set back to -1 after exit the close area and don't in view

	private void Start(){
		_transform = transform;

		StartCoroutine(iLateStart());
	}

	private IEnumerator iLateStart(){
		yield return new WaitForEndOfFrame();
		// Collider is switched on only after the first frame ends, so trigger checks start after
		// the scene has set up.
		collider.enabled = true;
	}

	//enter inview trigger: inview area = true
	//enter close area trigger: get the fish from the correct element pool by itemId, if already been gotten/locked by id, do nothing
	private void OnTriggerEnter(Collider c){
		// While in view nothing new is requested; this also skips the close-area check.
		if(_isInView)
			return;
		
		if(c.CompareTag(GameSceneManager.Instance.ViewAreaTag))
			_isInView = true;
		
		// A fish is already held, so a second trigger does not request another.
		if(_gottenFishId != -1)
			return;
		
		if(_isInView || c.CompareTag(GameSceneManager.Instance.CloseAreaTag)){
			if(IsShare)
				_gottenFishId = ShareScene.Instance.MyElementsPool.ReadyElementFish(ItemId, _transform.position, _transform.rotation);
			else
				_gottenFishId = BackgroundScene.Instance.MyElementsPool.ReadyElementFish(ItemId, _transform.position, _transform.rotation);
		}
	}

	//exit trigger: if c is close area, unlock the fish, set _gottenFishId to -1
	private void OnTriggerExit(Collider c){
		if(c.CompareTag(GameSceneManager.Instance.ViewAreaTag)) 
			_isInView = false;
		
		// The fish is kept while still in view, and freed once the view area has been exited.
		if(_gottenFishId < 0 || _isInView)
			return;
		
		if(IsShare)
			ShareScene.Instance.MyElementsPool.FreeElementFish(_gottenFishId);
		else
			BackgroundScene.Instance.MyElementsPool.FreeElementFish(_gottenFishId);
		
		// -1 marks that no fish is held, allowing the next trigger enter to request one.
		_gottenFishId = -1;
	}
}
