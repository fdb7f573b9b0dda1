using UnityEngine;

public class Effect : MonoBehaviour
{
	public float SizeCurRate { get { return 1f; } }
	public void StartSizeChange(float fromRate, float toRate, float duration) {}
	public void StartSizeChangeTo(float toRate, float duration) {}
	public void StopSizeChange(float rate) {}
	public void StartMove(Vector3 from, Vector3 to, float duration) {}
	public void StartMoveTo(Vector3 to, float duration) {}
	public void StopMove(Vector3 pos) {}
	public void StartFade(bool fadeIn, float duration) {}
	public void StopFade(bool visible) {}
	public void StartShake(float amount, float duration) {}
}
