/*
 * Kill zone that, when the character enters during play, sends it to the Safe respawn point, which
 * Start first settles onto the platform below.
 */
using UnityEngine;

public class Hole : MonoBehaviour {

	public Transform Safe;

	void Start () {

		RaycastHit hit = new RaycastHit ();

		if (Physics.Raycast (Safe.position, CoreManager.Vector3Down, out hit, Mathf.Infinity, GameSceneManager.Instance.PlatformLayer)) {

			// Places Safe half the character's height above the hit point, plus the distance an
			// object falls under G in one maximum-length frame.
			Safe.Translate (
				0f,
				MainCharacter.Instance.collider.bounds.size.y / 2f - hit.distance + 0.5f * GameSceneManager.Instance.G * Time.maximumDeltaTime * Time.maximumDeltaTime,
				0f);
		} else {
			Debug.LogError ("there is no platform collider beneath Safe!", Safe);
		}

		if (!Safe) {
			Debug.LogError ("Please add safe object");
		}
	}

	private void OnTriggerEnter (Collider c) {
		if (c.CompareTag (GameSceneManager.Instance.MainCharacterTag) && CoreManager.Instance.CurrentState == GameState.StartGame) {

			MainCharacter.Instance.OnHoleEnter (Safe);

		}
	}
}
