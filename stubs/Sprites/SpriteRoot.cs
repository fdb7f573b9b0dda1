// Stand-in for the 2D sprite library (SpriteRoot), written for this project; not the vendor's code.
using UnityEngine;

// Size, colour and offset of a sprite. Nothing is drawn: the values are only kept.
// A negative width or height stands for a mirrored sprite; the sign is kept as given.
public abstract class SpriteRoot : MonoBehaviour
{
	public delegate void AnimFrameDelegate(SpriteRoot sprite, int frame);

	public float width = 1;
	public float height = 1;
	public Color color = Color.white;
	public Vector3 offset;

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetOffset(Vector3 o)
	{
		offset = o;
	}
}
