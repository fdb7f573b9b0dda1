// Stand-in for the 2D sprite library (SpriteBase), written for this project; not the vendor's code.
using System;
using UnityEngine;

// Plays the animations in `animations`. Frames advance in Update by Time.deltaTime, so only while
// the sprite is enabled and its object active, and not while paused. The frame delegate gets every
// frame change; the complete delegate is called when a non-looping animation runs past its last frame.
public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	public UVAnimation[] animations = new UVAnimation[0];
	public int defaultAnim;
	// In Start, play defaultAnim unless the sprite was already told what to play.
	public bool playAnimOnStart = true;

	int curIndex = -1;
	int frame;
	float timer;
	bool playing;
	bool paused;
	bool told;
	int playCount;
	AnimCompleteDelegate onComplete;
	AnimFrameDelegate onFrame;

	// Index in `animations` of the animation last played, -1 before any.
	public int CurAnimIndex
	{
		get { return curIndex; }
	}

	// Adds an animation and returns its index.
	public int AddAnimation(string name, int frames, float fps, bool loop)
	{
		UVAnimation a = new UVAnimation();
		a.name = name;
		a.frameCount = frames;
		a.framerate = fps;
		a.loop = loop;
		Array.Resize(ref animations, animations.Length + 1);
		animations[animations.Length - 1] = a;
		return animations.Length - 1;
	}

	public void SetAnimCompleteDelegate(AnimCompleteDelegate d)
	{
		onComplete = d;
	}

	public void SetAnimFrameDelegate(AnimFrameDelegate d)
	{
		onFrame = d;
	}

	public void PlayAnim(int index)
	{
		PlayAnim(index, 0);
	}

	public void PlayAnim(string name)
	{
		PlayAnim(name, 0);
	}

	public void PlayAnim(string name, int frame)
	{
		int i = IndexOf(name);
		if (i >= 0)
			PlayAnim(i, frame);
	}

	public void PlayAnim(int index, int frame)
	{
		told = true;
		if (index < 0 || index >= animations.Length)
		{
			Debug.LogWarning("Sprite " + name + " has no animation " + index);
			return;
		}
		curIndex = index;
		this.frame = Clamp(frame);
		timer = 0;
		playing = true;
		paused = false;
		playCount++;
	}

	// Plays the animation unless it is the one already playing.
	public void DoAnim(int index)
	{
		if (index != curIndex || !playing)
			PlayAnim(index);
	}

	public void DoAnim(string name)
	{
		int i = IndexOf(name);
		if (i >= 0)
			DoAnim(i);
	}

	// Stops the current animation and puts it back to its first frame.
	public void StopAnim()
	{
		told = true;
		playing = false;
		paused = false;
		frame = 0;
		timer = 0;
	}

	public void PauseAnim()
	{
		told = true;
		paused = true;
	}

	public void SetCurFrame(int f)
	{
		told = true;
		if (curIndex < 0)
			return;
		frame = Clamp(f);
		timer = 0;
	}

	// The current animation (defaultAnim before any was played) with the frame it is at, or null.
	public UVAnimation GetCurAnim()
	{
		int i = curIndex >= 0 ? curIndex : defaultAnim;
		if (i < 0 || i >= animations.Length)
			return null;
		return animations[i].At(curIndex >= 0 ? frame : 0);
	}

	protected virtual void Start()
	{
		if (playAnimOnStart && !told && defaultAnim >= 0 && defaultAnim < animations.Length)
			PlayAnim(defaultAnim);
	}

	protected virtual void Update()
	{
		if (!playing || paused || curIndex < 0)
			return;
		UVAnimation a = animations[curIndex];
		if (a.framerate <= 0)
			return;
		float step = 1f / a.framerate;
		int count = playCount;
		timer += Time.deltaTime;
		while (timer >= step)
		{
			timer -= step;
			if (frame + 1 < a.frameCount)
				frame++;
			else if (a.loop)
				frame = 0;
			else
			{
				playing = false;
				timer = 0;
				if (onComplete != null)
					onComplete(this);
				return;
			}
			if (onFrame != null)
				onFrame(this, frame);
			// The delegate may have started another animation, paused or stopped this one.
			if (count != playCount || !playing || paused)
				return;
		}
	}

	int IndexOf(string animName)
	{
		for (int i = 0; i < animations.Length; i++)
			if (animations[i] != null && animations[i].name == animName)
				return i;
		Debug.LogWarning("Sprite " + name + " has no animation " + animName);
		return -1;
	}

	int Clamp(int f)
	{
		int n = animations[curIndex].frameCount;
		return f < 0 ? 0 : f >= n ? Math.Max(n - 1, 0) : f;
	}
}
