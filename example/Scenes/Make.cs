using UnityEngine;

/// <summary>
/// Small helpers the scene builders share: objects, colliders, sprites and clips. Art is blank.
/// </summary>
public static class Make
{
	public const int UILayer = 5;

	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static BoxCollider Box(GameObject go, float width, float height, float depth = 10)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, depth);
		box.isTrigger = true;
		return box;
	}

	/// <summary>A UI object of layer 5 with a trigger box collider, as the InputManager raycasts them.</summary>
	public static T UI<T>(string name, Transform parent, float x, float y, int id, int second, float w, float h) where T : UI_BaseClass
	{
		GameObject go = Obj(name, parent, x, y);
		go.layer = UILayer;
		Box(go, w, h);
		T b = go.AddComponent<T>();
		b.Id = id;
		b.SecondId = second;
		return b;
	}

	/// <summary>A sprite with the named animations, each given as name, frame count, frame rate, loop.</summary>
	public static T Sprite<T>(GameObject go, params object[] anims) where T : SpriteBase
	{
		T spr = go.AddComponent<T>();
		for (int i = 0; i + 3 < anims.Length; i += 4)
			spr.AddAnimation((string)anims[i], (int)anims[i + 1], (float)anims[i + 2], (bool)anims[i + 3]);
		return spr;
	}

	public static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	public static Camera Camera(string name, Transform parent, float orthographicSize, bool main)
	{
		GameObject go = Obj(name, parent, 0, 0, -1000);
		if (main) go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographicSize = orthographicSize;
		return cam;
	}
}
