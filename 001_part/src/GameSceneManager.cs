using UnityEngine;

/// <summary>
/// How GameSceneManager.PlayHitParticle plays the hit particle.
/// </summary>
public enum PlayType {
	NORMAL
}
