/*
 * Pooled coin that moves between two points through its Effect. It returns itself to the pool by
 * setting Free once the move's duration has passed or when the level restarts.
 */
using UnityEngine;
using System.Collections;

public class GuiMovingCoin : Fish {

	private Effect _myEffect;

	protected override void Awake () {

		base.Awake ();

		_myEffect = this.GetComponent<Effect> ();
	}

	protected override void Start () {

		base.Start ();
		
		this.GetComponent<MeshFilter> ().sharedMesh = ShareScene.Instance.FishMeshesArr [2].sharedMesh;
	}
	
	public override void onGameState (GameState state) {
		
		base.onGameState (state);

		if (state == GameState.LevelStarted && !this.Free) {
			resetMe ();
		}
	}

	private void resetMe () {
		_myEffect.StopMove (CoreManager.Vector3Zero);
		this.Free = true;
	}
	
	/// <summary>
	/// Expects two Vector3 values and then a float duration; arguments of other types make the
	/// unboxing casts throw. Returns null, as there is no collider to hand back.
	/// </summary>
	public override Collider Ready (params object[] arg) {

		_myEffect.StartMove ((Vector3)arg[0], (Vector3)arg[1], (float)arg[2]);
		
		StartCoroutine (iSetFree ((float)arg[2]));
		
		return null;
	}
	
	private IEnumerator iSetFree (float duration) {
		
		if(duration > 0) {
			yield return new WaitForSeconds (duration);
		}
		
		this.Free = true;
	}
}
