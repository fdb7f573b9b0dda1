using UnityEngine;

public class DragonFireBall : Fish
{
	public override Collider Ready(params object[] arg) { return null; }
}
