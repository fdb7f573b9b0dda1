/*
 * Base for story scenes. Start flags the menu return as coming from a game scene, plays MusicId,
 * re-enables input, rescales the camera and makes sure a background scene is loaded. It then stops
 * every panel's fade, caches the panel transforms and runs the subclass's iShowStory. Subclasses
 * supply the panel sequence and OnEnd.
 */
using UnityEngine;
using System.Collections;

public abstract class StorySceneBase : MonoBehaviour 
{
	public int MusicId;
	public Effect[] PannelsArr;

	protected float _fadeDuration = 0.5f; 
	protected float _shortDelay = 0.5f;
	protected float _longDelay = 2f;

	/// <summary>
	/// Stays -1 until a subclass shows its first panel.
	/// </summary>
	protected int _curPannel = -1;
	/// <summary>
	/// These 32-unit offsets give the start points that panels slide in from.
	/// </summary>
	protected Vector3 _leftOffset = new Vector3(-32, 0, 0);
	protected Vector3 _rightOffset = new Vector3(32, 0, 0);
	protected Vector3 _upOffset = new Vector3(0, 32, 0);
	protected Vector3 _downOffset = new Vector3(0, -32, 0);

	protected Transform[] _pannelsTrArr;
	protected bool _skipped;

	// Use this for initialization
	public virtual void Start()
	{
		MainManager.Instance.IsComeFromGameScene = true;
		SoundManager.Instance.PlayMusic(MusicId);

		InputManager.Instance.InputCamera = Camera.mainCamera;
		// MainManager.LoadScene turns input off before the load; this scene takes it back.
		InputManager.Instance.EnableInput = true;
		// Scales orthographicSize so the visible world width becomes 1136. A current width of 568
		// doubles the size.
		Camera.main.orthographicSize *= 1136/ (Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)) - Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0))).x;
		
		// A negative id is treated as no background scene loaded, and Ice is loaded instead.
		if(MainManager.Instance.LoadedBackSceneId<0)
		{
			MainManager.Instance.LoadBackScene(BackScnenNames.Ice);
		}

		_pannelsTrArr = new Transform[PannelsArr.Length];
		
		for(int i=0; i<PannelsArr.Length; i++)
		{
			PannelsArr[i].StopFade(false);
			_pannelsTrArr[i] = PannelsArr[i].transform;
		}

		StartCoroutine(iShowStory());
	}

	public abstract IEnumerator iShowStory();

	protected abstract void OnEnd();

	/// <summary>
	/// OnEnd runs before _skipped is set, so the skip itself still reaches OnEnd's scene load. A
	/// subclass guard on _skipped then stops the story coroutine from ending the scene a second
	/// time.
	/// </summary>
	public void SkipStory()
	{
		SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_skipstory, 100);
		OnEnd();
		_skipped = true;
	}
}
