// Stand-in for the 2D sprite library (sprite animation), written for this project; not the vendor's code.

// One animation of a sprite: frameCount frames shown at framerate frames per second, looping or not.
// The host or a test configures these; the sprite keeps the playing state itself.
[System.Serializable]
public class UVAnimation
{
	public string name;
	public int frameCount = 1;
	public float framerate = 15;
	public bool loop;

	int position;

	// The frame the sprite was at when GetCurAnim() was called.
	public int GetCurPosition()
	{
		return position;
	}

	internal UVAnimation At(int frame)
	{
		UVAnimation a = (UVAnimation)MemberwiseClone();
		a.position = frame;
		return a;
	}
}
