/*
 * Spins its own transform about the local forward axis at speed degrees per second, until
 * togglePauseRotation stops or restarts it.
 */
using UnityEngine;

public class CubeRotator : MonoBehaviour {

	private Transform cube;
	public float speed = 15;
	private bool shouldRotate = true;

	private void Start () {
		cube = GetComponent<Transform>();
	}
	
	
	private void Update () {
		if(shouldRotate){ 
			cube.Rotate(Vector3.forward, Time.deltaTime * speed);
		}
	}
	
	public void togglePauseRotation(){
		Debug.Log("toggle pause");
		shouldRotate = !shouldRotate;
	}
}
