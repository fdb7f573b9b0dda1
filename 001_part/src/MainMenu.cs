/*
 * Sets up the main menu scene. Start disables purchase buttons according to portal and version,
 * points the chapter and level scrollers at MainMenuFocusLevel, loads a background scene, sets the
 * sound crosses and chapter locks, and then starts iStart. One frame later, iStart picks which
 * fade group to reveal from the message state MainManager reports after a game scene. Update moves
 * the background camera back and forth and scrolls the credits. The control-editor methods share
 * two arrays built in Awake and copy button positions and slider alpha to and from MainManager.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
	public float SplashScreenOutWaitDuration;
	public float PerspectiveCameraSpeed;
	public float BackgroundEnd;
	public float CreditsScrollSpeed, CreditsEndY;
	public GameObject MainMenuCamera, EffectsCross, MusicCross;
	public PackedSprite LangugeSelectorSpr;
	public GameObject ChapterTwoLock, ChapterThreeLock, ChapterTwoTitle, ChapterThreeTitle;
	public GameObject AchievementBtn, LeaderboardBtn, ControlsEditorBtn, FullscreenToggleBtn;
	public Transform PerspectiveCamera;
	
	public FadeBase AppStoreBtn;
	public FadeBase GunMenuBtn;
	public FadeBase UnlockAllLevelsBtn;
	public FadeBase BuyGunBtn;
	public FadeBase ExitBtn;
	
	public SpriteScaleToFade OptionsBack;
	public SpriteScaleToFade SocialBack;
	public RotateByFade SocialBtnFade;

	public Renderer[] CreditsRendererArr;
	public ItemScroller[] ChapterItemsArr;
	public MoveToFade[] ControlButtonsArr;
	public PackedSprite[] ControlButtonsSprArr;
	public UI_Slider ControlsVisibilitySlider;
	public TextMesh UnlockTextL1, ShadowUnlockTextL1;
	public TextMesh UnlockTextL2, ShadowUnlockTextL2;
	public TextMesh LevelUnlockText, ShadowLevelUnlockText;
	public Transform CreditsParent;
	public ItemScroller ChaptersItemScroller;
	public Effect[] ChaptersEffectArr;

	PackedSprite _gunAdDragonSpr;
	bool _isPerspectiveCameraGoingRight = true; 
	Vector3 _creditsResetPos;
	
	Transform[] _controlButtonsTrArr;
	Vector3[] _controlButtonsPosArr;
	
	[HideInInspector]
	public bool CreditsScrolling;
	#region Singleton
	/// <summary>
	/// Holds whichever MainMenu ran Awake last; it is null before that.
	/// </summary>
	static MainMenu _reference = null;
	public static MainMenu Instance 
	{
		get
		{ 
			return _reference;
		}
	}

	void Awake()
	{
		_reference = this;
		
		{
			// Only transforms are cached here. The positions array is sized to match and is filled
			// later, index for index, by SendControlValuesToMainManager or
			// PutControlsDefaultsValuse.
			_controlButtonsTrArr = new Transform[ControlButtonsArr.Length];
			_controlButtonsPosArr = new Vector3[ControlButtonsArr.Length];
			for(int i=0; i<_controlButtonsTrArr.Length; i++)
			{
				_controlButtonsTrArr[i] = ControlButtonsArr[i].transform;
			}
		}
		
		// This writes to sharedMaterial, so every renderer using the same material gets alpha 1.
		// ResetCredits repeats this step.
		for(int i=0; i<CreditsRendererArr.Length; i++)
		{
			Color color = CreditsRendererArr[i].sharedMaterial.color;
			color.a = 1;
			CreditsRendererArr[i].sharedMaterial.color = color;
		}
	}
	#endregion //Singleton

	// Use this for initialization
	void Start () 
	{
		ControlsEditorBtn.SetActiveRecursively(false);
		LeaderboardBtn.SetActiveRecursively(false);
		AchievementBtn.SetActiveRecursively(false);

		// Overwrites the animation data at runtime. The first social-back step grows to height 205
		// over 0.5 s, and the second starts after a 0.4 s delay.
		SocialBack.SpriteScaleToFadeDataArr[0].EndSize.y = 205;
		SocialBack.SpriteScaleToFadeDataArr[0].Duration = 0.5f;
		SocialBack.SpriteScaleToFadeDataArr[1].Delay = 0.4f;
		
		SocialBtnFade.RotateByFadeDataArr[0].Duration = SocialBtnFade.RotateByFadeDataArr[1].Duration = 0.65f;

		// In the full version, BuyGunBtn, UnlockAllLevelsBtn and AppStoreBtn are disabled, and
		// GunMenuBtn is disabled only once the gun was purchased. Otherwise the app store, gun
		// menu and unlock-all buttons are disabled, which leaves BuyGunBtn enabled.
		if(PortalManager.IsFullVersion)
		{
			BuyGunBtn.SetEnable(false);
			UnlockAllLevelsBtn.SetEnable(false);
			AppStoreBtn.SetEnable(false);
			if(PurchaseManager.Instance.GunUnlocked)
			{
				GunMenuBtn.SetEnable(false);
			}
		}
		else
		{
			AppStoreBtn.SetEnable(false);
			GunMenuBtn.SetEnable(false);
			UnlockAllLevelsBtn.SetEnable(false);
		}
		if(PortalManager.MyPortal == PortalNames.FGL)
		{
			AppStoreBtn.SetEnable(false);
		}
		
		// This sets ChaptersItemScroller.CurrentItem, which iStart's case 0 reads to choose the
		// chapter to reveal.
		updateItemScrollers();
		
		// The background is chosen in bands of twelve levels: 0–11 Jungle, 12–23 Ice, 24–35 Cave.
		// A focus of 15 loads Ice, and 36 or above loads nothing here.
		if(MainManager.Instance.MainMenuFocusLevel<12)
		{
			MainManager.Instance.LoadBackScene(BackScnenNames.Jungle);
		}
		else if(MainManager.Instance.MainMenuFocusLevel<24)
		{
			MainManager.Instance.LoadBackScene(BackScnenNames.Ice);
		}
		else if(MainManager.Instance.MainMenuFocusLevel<36)
		{
			MainManager.Instance.LoadBackScene(BackScnenNames.Cave);
		}
		
		SoundManager.Instance.PlayMusic(0);
		
		// A cross stays visible only when its volume is zero. When music is muted, the SEN sound
		// for the loaded background scene plays instead.
		if(SoundManager.Instance.SFX_SENVolume>0)
		{
			EffectsCross.SetActiveRecursively(false);
		}
		if(SoundManager.Instance.MusicVolume>0)
		{
			MusicCross.SetActiveRecursively(false);
		}
		else
		{
			SoundManager.Instance.PlaySEN(MainManager.Instance.LoadedBackSceneId);
		}
		
		// When the menu is loaded additively under the Logo scene, its own camera is switched off.
		// iStart then reveals nothing and leaves Logo's final fade to show mainMenuIn.
		if(Application.loadedLevelName=="Logo")
		{
			MainMenuCamera.SetActiveRecursively(false);
		}

		InputManager.Instance.InputCamera = Camera.mainCamera;
		// MainManager.LoadScene turns input off before the load; this scene takes it back.
		InputManager.Instance.EnableInput = true;
		
		// Level 25 being unlocked opens chapters two and three. Level 13 opens only chapter two.
		// Otherwise both titles are hidden and both locks stay.
		if(MainManager.Instance.IsLevelUnlocked(25))
		{
			ChapterTwoLock.SetActiveRecursively(false);
			ChapterThreeLock.SetActiveRecursively(false);
		}
		else if(MainManager.Instance.IsLevelUnlocked(13))
		{
			ChapterTwoLock.SetActiveRecursively(false);
			ChapterThreeTitle.SetActiveRecursively(false);
		}
		else
		{
			ChapterTwoTitle.SetActiveRecursively(false);
			ChapterThreeTitle.SetActiveRecursively(false);
		}

		// This is captured once. Update and ResetCredits both return the credits to this position.
		_creditsResetPos = CreditsParent.position;

		iCadeBinding.setActive(false);	

		EasyAnalytics.Instance.sendView("main_screen");
		TextMesh credits = CreditsRendererArr[0].GetComponent<TextMesh>();
		credits.text += PortalManager.Instance.GetCopyrightString();
		CreditsRendererArr[1].GetComponent<TextMesh>().text = credits.text;
		StartCoroutine(iStart());
	}
	IEnumerator iStart()
	{
		// Waits one frame, so every object loaded with the scene has run Start before LevelGUI and
		// the language sprite are used.
		yield return null;
		LevelGUI.Instance.SetActive(false);
		// Playing, setting the frame and then pausing leaves the sprite frozen on the frame that
		// matches LanguageId.
		LangugeSelectorSpr.PlayAnim(0);
		LangugeSelectorSpr.SetCurFrame(LocalizeManager.Instance.LanguageId);
		LangugeSelectorSpr.PauseAnim();
		
		if(Application.loadedLevelName!="Logo")
		{
			if(MainManager.Instance.IsComeFromGameScene)
			{
				// States 1–3 fill the unlock banner and clear the matching unlock flags, but they
				// leave IsComeFromGameScene set, as state 6 also does. States 0, 4 and 5 clear it.
				// Any other value reveals nothing.
				switch(MainManager.Instance.GetMainMenuMessageState())
				{
					case 1:
						ShadowUnlockTextL1.text = UnlockTextL1.text = LocalizeManager.Instance.GetText("bonusgununlockl1");
						ShadowUnlockTextL2.text = UnlockTextL2.text = LocalizeManager.Instance.GetText("bonusgununlockl2");
						StartCoroutine(iItemUnlockedIn());
						MainManager.Instance.IsBonusUnlocked = MainManager.Instance.IsGunUnlockedByPuzzles = false;
					break;
					case 2:	
						ShadowUnlockTextL1.text = UnlockTextL1.text = LocalizeManager.Instance.GetText("bonusunlock");
						ShadowUnlockTextL2.text = UnlockTextL2.text = "";

						StartCoroutine(iItemUnlockedIn());
						MainManager.Instance.IsBonusUnlocked = false;
					break;
					case 3:	
						ShadowUnlockTextL1.text = UnlockTextL1.text = LocalizeManager.Instance.GetText("gununlock");
						ShadowUnlockTextL2.text = UnlockTextL2.text = "";

						StartCoroutine(iItemUnlockedIn());
						MainManager.Instance.IsGunUnlockedByPuzzles = false;
					break;
					case 4:
						StartCoroutine(iRateMenuIn());
						MainManager.Instance.IsComeFromGameScene = false;
					break;
					case 5:	
						StartCoroutine(iPurchaseMenuIn());
						MainManager.Instance.IsComeFromGameScene = false;
					break;
					case 6:
						StartCoroutine(iGunMenuIn());
					break;
					case 0:
						StartCoroutine(iChapterIn(ChaptersItemScroller.CurrentItem));
						MainManager.Instance.IsComeFromGameScene = false;
					break;
				}
			}
			else
			{
				StartCoroutine(iMainMenuIn());
			}
		}
	}
	/// <summary>
	/// The camera moves at PerspectiveCameraSpeed units per second until x passes BackgroundEnd,
	/// then moves back until x drops below 0. Each turn can overshoot by one frame's step. For
	/// example, speed 2 at 60 fps overshoots by about 0.033.
	/// </summary>
	void Update()
	{
		if(_isPerspectiveCameraGoingRight)
		{
			PerspectiveCamera.Translate(PerspectiveCameraSpeed*Time.deltaTime, 0, 0);
			if(PerspectiveCamera.position.x>BackgroundEnd)
			{
				_isPerspectiveCameraGoingRight = false;
			}
		}
		else
		{
			PerspectiveCamera.Translate(-PerspectiveCameraSpeed*Time.deltaTime, 0, 0);
			if(PerspectiveCamera.position.x<0)
			{
				_isPerspectiveCameraGoingRight = true;
			}
		}
		// Once the credits rise past CreditsEndY, they jump back to the start position captured in
		// Start.
		if(CreditsScrolling)
		{
			CreditsParent.Translate(0, CreditsScrollSpeed*Time.deltaTime, 0);
			if(CreditsParent.position.y>CreditsEndY)
			{
				CreditsParent.position = _creditsResetPos;
			}
		}
	}
	/// <summary>
	/// Like the other i…In coroutines, this waits SplashScreenOutWaitDuration only if it is
	/// positive, then starts the fade without waiting for it to finish.
	/// </summary>
	IEnumerator iMainMenuIn()
	{
		if(SplashScreenOutWaitDuration>0) yield return new WaitForSeconds(SplashScreenOutWaitDuration);
		FadeManager.Instance.Fade( new FadeGroups[]{FadeGroups.mainMenuIn});
	}
	IEnumerator iChapterIn(int chapterId)
	{
		if(SplashScreenOutWaitDuration>0) yield return new WaitForSeconds(SplashScreenOutWaitDuration); 
		// Only chapter ids 0–2 map to a fade group; any other id reveals nothing.
		switch(chapterId)
		{
		case 0:
			FadeManager.Instance.Fade( new FadeGroups[]{FadeGroups.chapter1In});
			break;
		case 1:
			FadeManager.Instance.Fade( new FadeGroups[]{FadeGroups.chapter2In});
			break;
		case 2:
			FadeManager.Instance.Fade( new FadeGroups[]{FadeGroups.chapter3In});
			break;
		}
	}
	IEnumerator iRateMenuIn()
	{
		if(SplashScreenOutWaitDuration>0) yield return new WaitForSeconds(SplashScreenOutWaitDuration);
		FadeManager.Instance.Fade( new FadeGroups[]{FadeGroups.rateMenuIn});
	}
	IEnumerator iPurchaseMenuIn()
	{
		if(SplashScreenOutWaitDuration>0) yield return new WaitForSeconds(SplashScreenOutWaitDuration);
		FadeManager.Instance.Fade( new FadeGroups[]{FadeGroups.purchaseMenuIn});
	}
	IEnumerator iGunMenuIn()
	{
		if(SplashScreenOutWaitDuration>0) yield return new WaitForSeconds(SplashScreenOutWaitDuration);
		FadeManager.Instance.Fade( new FadeGroups[]{FadeGroups.gunMenuIn});
	}
	IEnumerator iItemUnlockedIn()
	{
		if(SplashScreenOutWaitDuration>0) yield return new WaitForSeconds(SplashScreenOutWaitDuration);
		FadeManager.Instance.Fade( new FadeGroups[] {FadeGroups.itemUnlockedIn});
	}
	/// <summary>
	/// Only buttons whose first move step belongs to controlEditorIn take their target from
	/// MainManager.ButtonPositionsArr at the same index. That array needs at least as many entries
	/// as ControlButtonsArr.
	/// </summary>
	public void UpdateControlInPos()
	{
		for(int i=0; i<ControlButtonsArr.Length; i++)
		{
			if(ControlButtonsArr[i].MoveToDataArr[0].MyFadeGroup==FadeGroups.controlEditorIn)
			{
				ControlButtonsArr[i].MoveToDataArr[0].EndPosition = MainManager.Instance.ButtonPositionsArr[i];
			}
		}
	}
	public void UpdateControlsAlpha(float alpha)
	{
		// The alpha is applied to white, and every control sprite gets the same color.
		Color color = CoreManager.ColorWhite;
		color.a = alpha;
		for(int i=0; i<ControlButtonsSprArr.Length; i++)
		{
			ControlButtonsSprArr[i].SetColor(color);
		}
	}
	public void UpdateControlsVisibilitySlider(float alpha)
	{
		ControlsVisibilitySlider.SliderValue = alpha;
	}
	/// <summary>
	/// Reads each button's current world position into the cached array and hands that same array
	/// instance to MainManager. Later writes to _controlButtonsPosArr, such as in
	/// PutControlsDefaultsValuse, therefore also show in MainManager.ButtonPositionsArr.
	/// </summary>
	public void SendControlValuesToMainManager()
	{
		for(int i=0; i<ControlButtonsArr.Length; i++)
		{
			_controlButtonsPosArr[i] = _controlButtonsTrArr[i].position;
		}
		
		MainManager.Instance.ButtonPositionsArr = _controlButtonsPosArr;
		MainManager.Instance.ControlsAlpha = ControlsVisibilitySlider.SliderValue;
	}
	
	/// <summary>
	/// Sets the slider and sprites to the default alpha, then moves each button to its default x
	/// and y while keeping its own z. The alpha reaches MainManager only through
	/// SendControlValuesToMainManager.
	/// </summary>
	public void PutControlsDefaultsValuse()
	{
		ControlsVisibilitySlider.SliderValue = MainManager.Instance.ControlDefaultAlpha;
		UpdateControlsAlpha(MainManager.Instance.ControlDefaultAlpha);
		
		for(int i=0; i<_controlButtonsTrArr.Length; i++)
		{
			_controlButtonsPosArr[i] = MainManager.Instance.ButtonsPositionDefaultsArr[i];
			_controlButtonsPosArr[i].z = _controlButtonsTrArr[i].position.z;
			_controlButtonsTrArr[i].position = _controlButtonsPosArr[i];
		}
	}
	
	/// <summary>
	/// Searches every chapter's items for the LevelIcon whose LevelId equals the focus level. On
	/// the first match it sets both scrollers and ends both loops by pushing i past the end. With
	/// no match, both scrollers are left unchanged.
	/// </summary>
	void updateItemScrollers()
	{
		for(int i=0; i<ChapterItemsArr.Length; i++)
		{
			for(int j=0; j<ChapterItemsArr[i].ItemsArr.Length; j++)
			{
				if(ChapterItemsArr[i].ItemsArr[j].GetComponent<LevelIcon>().LevelId == MainManager.Instance.MainMenuFocusLevel)
				{
					ChaptersItemScroller.CurrentItem = i;
					ChapterItemsArr[i].CurrentItem = j;
					i=ChapterItemsArr.Length;
					break;
				} 
			}
		}
	}
	/// <summary>
	/// Hides the lock on every level icon in every chapter and shows both chapter titles without
	/// their locks.
	/// </summary>
	public void RemoveAllLocksObj()
	{
		for(int j=0; j<ChapterItemsArr.Length; j++)
		{
			for(int i=0; i<ChapterItemsArr[j].ItemsArr.Length; i++)
			{
				ChapterItemsArr[j].ItemsArr[i].GetComponent<LevelIcon>().MyRef.LockIcon.SetActiveRecursively(false);
			}
		}
		
		ChapterTwoLock.SetActiveRecursively(false);
	    ChapterTwoTitle.SetActiveRecursively(true);
		ChapterThreeLock.SetActiveRecursively(false);
	    ChapterThreeTitle.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Stops scrolling, puts the credits back at the start position and restores full alpha on the
	/// shared materials, as Awake does.
	/// </summary>
	public void ResetCredits()
	{
		CreditsScrolling = false;
		CreditsParent.position = _creditsResetPos;
		for(int i=0; i<CreditsRendererArr.Length; i++)
		{
			Color color = CreditsRendererArr[i].sharedMaterial.color;
			color.a = 1;
			CreditsRendererArr[i].sharedMaterial.color = color;
		}
	}
}
