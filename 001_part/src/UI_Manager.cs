/*
 * Turns player input into game actions. The component polls keyboard, iCade and joystick state
 * each frame while play is active, and routes every tap on a UI element to menu, sound, purchase
 * and sharing actions. Play input is on only between SetKeyState(playing) and SetKeyState(none);
 * that switch also enables or disables the component, so Update runs only during play. Keyboard
 * and joystick input, and touch input, all write the same movement, jump and shoot flags on
 * MainCharacter.Instance. Menu changes run as coroutines that wait for each FadeManager fade
 * before starting the next step.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Whether the in-game control keys drive the hero (playing) or are ignored (none).
/// </summary>
public enum KeyStates {
	none,
	playing
}

/// <summary>
/// SFX ids of the menu sounds, indexes into SoundManager.SFXDataArr; they stay clear of the literal
/// ids other scripts pass.
/// </summary>
public static class SoundList {
	public const int appearGUIelement = 0;
	public const int disappearGUIelement = 1;
	public const int trowItem = 2;
}

/// <summary>
/// Scene-wide singleton that handles both in-level controls and the main menu; UI elements report
/// their taps here through ReceiveMouseTouchEvent, identified by Id and SecondId.
/// </summary>
public class UI_Manager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so Instance is null until then; if a second instance wakes later, it replaces
	/// the first.
	/// </summary>
	private static UI_Manager _reference = null;
	public static UI_Manager Instance {
		get {return _reference;}
	}

	

	/// <summary>
	/// Only SetKeyState writes this; Update and cancelKeys act only when it is playing.
	/// </summary>
	private KeyStates _keyState = KeyStates.none;

	private bool _isOptionsMenuOpen;
	private bool _isSocialMenuOpen;
	/// <summary>
	/// These four flags track whether each action was already held last frame. They let Update fire
	/// the press branch once per press and the release branch once per release. Touch input
	/// bypasses them and writes MainCharacter directly.
	/// </summary>
	private bool _leftPressed;
	private bool _rightPressed;
	private bool _jumpPressed;
	private bool _shootPressed;


	/// <summary>
	/// Set when the Facebook link is opened; the next call to onApplicationFocusOrPause with false
	/// reports the like achievement and clears it.
	/// </summary>
	private bool _fbOpened;

	/// <summary>
	/// Drag state for a control button being repositioned in the control editor (Id 19). Only one
	/// button can be dragged at a time, and while this is non-null taps on other buttons are
	/// ignored.
	/// </summary>
	private UI_Button _movingControlButton;
	/// <summary>
	/// Slider currently being dragged (Id 22); null when none.
	/// </summary>
	private UI_Slider _movingSlider;
	private Transform _tTr;
	private Transform _movingControlButtonTr;
	private Vector3 _tVector3;
	
	/// <summary>
	/// PlayerPrefs key that stores the language id last reported to analytics.
	/// </summary>
	private string _prevLanguageString = "prevLanguage";
	
	/// <summary>
	/// Starts at -1, so the first tap on any locked level counts as a new level and resets
	/// _tapCount.
	/// </summary>
	private int _prevLevel = -1;
	private int _tapCount;


	
	
	void Awake() {
		_reference = this;
	}
	
	/// <summary>
	/// Starts disabled so Update does not poll input until SetKeyState switches to playing.
	/// </summary>
	void Start() {
		CoreManager.Instance.OnGameStateEvent += onGameState;
		enabled = false;
	}
	
	/// <summary>
	/// Unsubscribes so the game-state event no longer calls into this destroyed component.
	/// </summary>
	void OnDestroy() {
		CoreManager.Instance.OnGameStateEvent -= onGameState;
	}
	

	
	/// <summary>
	/// When the game closes, clears all held inputs so the character is not left moving or
	/// shooting.
	/// </summary>
	void onGameState(GameState state) {
		if (state == GameState.CloseGame) cancelKeys();
	}
	

	
	/// <summary>
	/// Runs only while the component is enabled, which SetKeyState ties to the playing state.
	/// </summary>
	void Update() {
		switch (_keyState) {
		case KeyStates.playing:
			
			// Refreshes the iCade snapshot before any of the reads below, so all checks this frame
			// see the same state.
			iCadeBinding.updateState();
			
			
			// Left counts as held if any one source is held: the Left button, the iCade joystick,
			// or a negative joystick axis. The release branch needs all three released. For
			// example, if the Left key is let go while the stick still reads -1, Left stays true.
			if (!_leftPressed && (Input.GetButton("Left") || iCadeBinding.state.JoystickLeft
								|| Input.GetAxisRaw("JoystickHorizontal") < 0)) {
				
				// Any first input in a level sets PlayerStart, so the first press starts the run.
				if (!GameSceneManager.Instance.PlayerStart) {
					GameSceneManager.Instance.PlayerStart = true;
				}
				
				MainCharacter.Instance.Left = _leftPressed = true;
				
			} else if (_leftPressed && !Input.GetButton("Left") && !iCadeBinding.state.JoystickLeft
								&& Input.GetAxisRaw("JoystickHorizontal") >= 0) {
				
				MainCharacter.Instance.Left = _leftPressed = false;
				
			}
		

			
			if (!_rightPressed && (Input.GetButton("Right") || iCadeBinding.state.JoystickRight
								|| Input.GetAxisRaw("JoystickHorizontal") > 0)) {
				
				if (!GameSceneManager.Instance.PlayerStart) {
					// NonStopAchievement is set only when Right is the input that starts the run.
					// Releasing Right clears it in the branch below.
					GameSceneManager.Instance.PlayerStart = GameSceneManager.Instance.NonStopAchievement = true;
				}
				
				MainCharacter.Instance.Right = _rightPressed = true;
				
			} else if (_rightPressed&& !Input.GetButton("Right") && !iCadeBinding.state.JoystickRight
								&& Input.GetAxisRaw("JoystickHorizontal") <= 0) {
				
				GameSceneManager.Instance.NonStopAchievement =
					MainCharacter.Instance.Right = _rightPressed = false;
				
			}
			

			
			// Jump is a one-frame pulse. On the first frame of a press, Jump is set to true. On
			// each later frame while held, JumpHold is true and Jump is false. On release, all
			// three flags are cleared. Any of the iCade buttons B, D, F or H counts as the jump
			// key.
			if (Input.GetButton("Jump") || iCadeBinding.state.ButtonB || iCadeBinding.state.ButtonD || 
										iCadeBinding.state.ButtonF || iCadeBinding.state.ButtonH) {
				if (_jumpPressed) {
					
					MainCharacter.Instance.JumpHold = true;
					MainCharacter.Instance.Jump = false;
					
				} else {
				
					if (!GameSceneManager.Instance.PlayerStart) {
						GameSceneManager.Instance.PlayerStart = true;
					}
					
					MainCharacter.Instance.Jump = _jumpPressed = true;
					
				}
				
			} else if (_jumpPressed) {
				
				MainCharacter.Instance.Jump = _jumpPressed = MainCharacter.Instance.JumpHold = false;
				
			}
			

			
			// Shoot input is read only after the gun is unlocked. The shoot key input does nothing
			// otherwise and leaves _shootPressed unchanged.
			if (PurchaseManager.Instance.GunUnlocked) {
			
				if (Input.GetButton("Shoot") || iCadeBinding.state.ButtonA || iCadeBinding.state.ButtonC ||
											iCadeBinding.state.ButtonE || iCadeBinding.state.ButtonG) {
					if (_shootPressed) {
											
						// Shoot is true only on the frame of the press; holding the button does
						// not fire again until it is released and pressed again.
						MainCharacter.Instance.Shoot = false;
						
					} else {
						
						if (!GameSceneManager.Instance.PlayerStart) {
							GameSceneManager.Instance.PlayerStart = true;
						}
						
						MainCharacter.Instance.Shoot = _shootPressed = true;
						
					}
					
				} else if (_shootPressed) {
					
					MainCharacter.Instance.Shoot = _shootPressed = false;
					
				}
			
			}
			

			
			// pauseGame sets the key state to none, which disables this component, so Update stops
			// polling from the next frame.
			if (Input.GetKeyDown(KeyCode.Escape)) {
				pauseGame();
			}
			break;	
		}
	}
	
	
	/// <summary>
	/// Clears every movement flag on the character and the pressed flags, but only while playing, so
	/// no input stays stuck on it and a key still held counts as pressed again.
	/// </summary>
	void cancelKeys() {
		switch (_keyState) {
		case KeyStates.playing:
			MainCharacter.Instance.Left = MainCharacter.Instance.Right =
			MainCharacter.Instance.Jump = MainCharacter.Instance.JumpHold =
			MainCharacter.Instance.Shoot = _leftPressed = _rightPressed = _jumpPressed = _shootPressed = false;
			break;
		}
	}
	
	
	/// <summary>
	/// Only two transitions take effect: from none to a non-none state, and from a non-none state
	/// back to none. Any other call, such as playing to playing, does nothing.
	/// </summary>
	public void SetKeyState(KeyStates state) {
		if (_keyState == KeyStates.none) {
			if (state != KeyStates.none) {
				enabled = true;
				_keyState = state;
			}
		} else {
			if (state == KeyStates.none) {
				// cancelKeys runs before _keyState is set to none, because it only clears flags
				// while the state is still playing.
				cancelKeys();
				_keyState = state;
				enabled = false;
			}
		}
	}
	
	
	
	/// <summary>
	/// Stops input, then switches the play buttons off. It sets PauseGame only if the run has
	/// started, and fades in the pause menu either way. closePauseMenuAndResume undoes these steps
	/// in reverse.
	/// </summary>
	void pauseGame() {
	
		Instance.SetKeyState(KeyStates.none);
		
		LevelGUI.Instance.SetPlayButtonsState(false, false);
		if (GameSceneManager.Instance.PlayerStart) {
			CoreManager.Instance.SetState(GameState.PauseGame);
		}
		
		FadeManager.Instance.Fade(FadeGroups.pauseMenuIn);
		

		EasyAnalytics.Instance.sendEventWith("Playing", "event", "pause_menu");


	}
	

	
	
	/// <summary>
	/// Fades out whichever popups are open, one after another, and waits for each fade to finish.
	/// Then it clears both flags, so the menu that opens next starts with no popups.
	/// </summary>
	IEnumerator closeOptionsAndSocialMenus() {
		if (_isOptionsMenuOpen) yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.optionsMenuOut));
		if (_isSocialMenuOpen) yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.socialMenuOut));
		_isOptionsMenuOpen = _isSocialMenuOpen = false;
	}
	
	/// <summary>
	/// Each open helper first closes the options and social popups, then cross-fades the main menu
	/// out and the target menu in.
	/// </summary>
	IEnumerator openChapterSelectMenu() {
	
		yield return StartCoroutine(closeOptionsAndSocialMenus());
	
		yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.mainMenuOut, FadeGroups.chapterMenuIn));
		
	}
	
	IEnumerator openControlEditor() {
	
		yield return StartCoroutine(closeOptionsAndSocialMenus());
		
		yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.mainMenuOut, FadeGroups.controlEditorIn));
		
	}
	
	IEnumerator openCredits() {
	
		yield return StartCoroutine(closeOptionsAndSocialMenus());
		
		yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.mainMenuOut, FadeGroups.CreditsIn));
		
		// The credits start scrolling only after their fade-in has finished.
		MainMenu.Instance.CreditsScrolling = true;
		
	}
	
	/// <summary>
	/// Waits for the credits to fade out and resets them while hidden. The main-menu fade-in is
	/// started but not awaited.
	/// </summary>
	IEnumerator closeCredits() {
	
		yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.CreditsOut));
		
		MainMenu.Instance.ResetCredits();
		
		StartCoroutine(FadeManager.Instance.IFade(FadeGroups.mainMenuIn));
		
	}
	
	IEnumerator openGunMenu() {
	
		yield return StartCoroutine(closeOptionsAndSocialMenus());
		
		yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.mainMenuOut, FadeGroups.gunMenuIn));
		
	}
	

	
	
	IEnumerator closeGameOverMenuAndReset() {
	
		// The game-over menu finishes fading out before ResetGame rebuilds the level.
		yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.gameOverMenuOut));
		
		GameSceneManager.Instance.ResetGame();
		
	}
	
	IEnumerator closeWinMenuAndReset() {
	
		yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.winMenuOut));
		
		// After the state change, the coroutine waits one rendered frame and then one physics step
		// before ResetGame runs.
		CoreManager.Instance.SetState(GameState.StartGame);
		
		yield return null;
		yield return new WaitForFixedUpdate();
		
		GameSceneManager.Instance.ResetGame();
		
	}
	
	/// <summary>
	/// Fades out the pause menu first, then restores the play buttons and key input. It returns to
	/// StartGame only if the run had started, matching the condition used in pauseGame.
	/// </summary>
	IEnumerator closePauseMenuAndResume() {
		yield return StartCoroutine(FadeManager.Instance.IFade(FadeGroups.pauseMenuOut));
		LevelGUI.Instance.SetPlayButtonsState(false, true);
		Instance.SetKeyState(KeyStates.playing);
		if (GameSceneManager.Instance.PlayerStart) {
			CoreManager.Instance.SetState(GameState.StartGame);
		}
	}
	

	
	
	/// <summary>
	/// Toggles the SEN and SFX volume between 0 and 1; any positive volume counts as on. The
	/// button's RelatedObject is shown while sound is muted. SEN plays only while music is off, so
	/// unmuting restarts SEN only when MusicVolume is 0.
	/// </summary>
	void onChangeVolumeSFX_SEN(UI_BaseClass uObject) {
	
		if (SoundManager.Instance.SFX_SENVolume > 0) {
			SoundManager.Instance.SFX_SENVolume = 0;
			SoundManager.Instance.StopSEN();
			
			uObject.GetComponent<UI_Button>().RelatedObject.SetActiveRecursively(true);
			
			// The analytics label depends on whether a GameSceneManager exists in the current
			// scene, using Unity's implicit bool check on the object.
			if (GameSceneManager.Instance) {
			EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "ingame_sound_off");

			}else {
			EasyAnalytics.Instance.sendEventWith("pause_screen", "tap_button", "settings_sound_off");

			}

		} else {
			SoundManager.Instance.SFX_SENVolume = 1;
			if (SoundManager.Instance.MusicVolume == 0) {
				SoundManager.Instance.PlaySEN(MainManager.Instance.LoadedBackSceneId);
			}
			SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
			
			uObject.GetComponent<UI_Button>().RelatedObject.SetActiveRecursively(false);
			
			if (GameSceneManager.Instance) {
			EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "ingame_sound_on");

			}else {
			EasyAnalytics.Instance.sendEventWith("pause_screen", "tap_button", "settings_sound_on");

			}
		}
	
	}
	
	/// <summary>
	/// Toggles music between 0 and 1. Music and SEN replace each other: muting music stops it and
	/// starts SEN, and unmuting stops SEN and plays musicId. In a level, musicId is the level's
	/// MusicId; the options menu passes 0.
	/// </summary>
	void onChangeVolumeMusic(int musicId, UI_BaseClass uObject) {
	
		if (SoundManager.Instance.MusicVolume > 0) {
			SoundManager.Instance.MusicVolume = 0;
			SoundManager.Instance.StopMusic();
			SoundManager.Instance.PlaySEN(MainManager.Instance.LoadedBackSceneId);
			SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
			
			uObject.GetComponent<UI_Button>().RelatedObject.SetActiveRecursively(true);
			
			if (GameSceneManager.Instance) {
			EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "ingame_music_off");

			}else {
			EasyAnalytics.Instance.sendEventWith("pause_screen", "tap_button", "settings_music_off");

			}

		} else {
			SoundManager.Instance.MusicVolume = 1;
			SoundManager.Instance.StopSEN();
			SoundManager.Instance.PlayMusic(musicId);
			SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
			
			uObject.GetComponent<UI_Button>().RelatedObject.SetActiveRecursively(false);
			
			if (GameSceneManager.Instance) {
			EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "ingame_music_on");

			}else {
			EasyAnalytics.Instance.sendEventWith("pause_screen", "tap_button", "settings_music_on");
			}
		}
	
	}
	

	

	
	/// <summary>
	/// Both focus and pause callbacks go to one handler, which receives their flags unchanged.
	/// </summary>
	void OnApplicationFocus(bool focus) {
		onApplicationFocusOrPause(focus);
	}
	
	void OnApplicationPause(bool pause) {
		onApplicationFocusOrPause(pause);
	}
	
	/// <summary>
	/// The !state branch runs when focus is lost, or when OnApplicationPause reports false.
	/// </summary>
	void onApplicationFocusOrPause(bool state) {
		if (!state) {
			if (_fbOpened) {
				SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_fblike, 100);
				_fbOpened = false;
			}
		}
		// Pauses only during active play. Because pauseGame sets the key state to none, a second
		// callback right after does not pause again.
		if ((CoreManager.Instance.CurrentState == GameState.StartGame) && (_keyState == KeyStates.playing)) {
			
			pauseGame();
			
		}
	}
	

	
	
	/// <summary>
	/// Dispatches on the element's Id, and for some menus on SecondId. Each case also filters the
	/// touch type: most buttons act on TouchOrMouseDown, scrollers and option lists act on
	/// DetouchOrMouseUp, and drag handles use all event types.
	/// </summary>
	public void ReceiveMouseTouchEvent(UI_BaseClass UI_Object, MouseOrTouchEvent mouseOrTouchEvent) {

		switch (UI_Object.Id) {
		case 1://Left
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown || mouseOrTouchEvent.type == MouseOrTouchType.TouchingOrHold) {

				if (!GameSceneManager.Instance.PlayerStart) {
					GameSceneManager.Instance.PlayerStart = true;
				}

				// The touch controls set MainCharacter flags directly, without the pressed flags,
				// so touch and keys can both drive the same flag.
				MainCharacter.Instance.Left = true;

			} else if (mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp || mouseOrTouchEvent.type == MouseOrTouchType.CANCEL) {
				
				MainCharacter.Instance.Left = false;
				
			}
			break;
		
		case 2://Right
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown || mouseOrTouchEvent.type == MouseOrTouchType.TouchingOrHold) {

				if (!GameSceneManager.Instance.PlayerStart) {
					GameSceneManager.Instance.PlayerStart = GameSceneManager.Instance.NonStopAchievement = true;
				}

				MainCharacter.Instance.Right = true;

			} else if (mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp || mouseOrTouchEvent.type == MouseOrTouchType.CANCEL) {
				
				GameSceneManager.Instance.NonStopAchievement =
					MainCharacter.Instance.Right = false;
				
			}
			break;
			
		case 3://Jump
			// This matches the keyboard pulse: down sets Jump, each hold event sets JumpHold and
			// clears Jump, and up or cancel clears both.
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				
				if (!GameSceneManager.Instance.PlayerStart) {
					GameSceneManager.Instance.PlayerStart = true;
				}
				
				MainCharacter.Instance.Jump = true;
				
			} else if (mouseOrTouchEvent.type == MouseOrTouchType.TouchingOrHold) {
				
				MainCharacter.Instance.JumpHold = true;
				MainCharacter.Instance.Jump = false;

			} else if (mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp || mouseOrTouchEvent.type == MouseOrTouchType.CANCEL) {
				
				MainCharacter.Instance.Jump = MainCharacter.Instance.JumpHold = false;
				
			}
			break;
			
		case 4://Shoot
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				
				if (!GameSceneManager.Instance.PlayerStart) {
					GameSceneManager.Instance.PlayerStart = true;
				}
				
				MainCharacter.Instance.Shoot = true;
				
			} else if (mouseOrTouchEvent.type == MouseOrTouchType.TouchingOrHold || mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp
					|| mouseOrTouchEvent.type == MouseOrTouchType.CANCEL) {
				
				MainCharacter.Instance.Shoot = false;
					
			}
			break;

		case 5://Reset
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				
				GameSceneManager.Instance.ResetGame();
				
			}
			break;

		case 6://In Game Menu
			
			// The pause, game-over and win menu buttons respond only to the initial touch.
			if (mouseOrTouchEvent.type != MouseOrTouchType.TouchOrMouseDown) break;
			switch (UI_Object.SecondId) {
			case 1:
				onChangeVolumeSFX_SEN(UI_Object);
				break;

			case 2:
				onChangeVolumeMusic(GameSceneManager.Instance.LevelDataObject.MusicId, UI_Object);
				break;

			case 3:
				SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
				StartCoroutine(closePauseMenuAndResume());
				EasyAnalytics.Instance.sendEventWith("pause_screen", "tap_button", "resume");

				break;

			case 4:
				SoundManager.Instance.StopSEN();
				SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
				MainManager.Instance.LoadScene("MainMenu");
				EasyAnalytics.Instance.sendEventWith("pause_screen", "tap_button", "menu_gameover_or_pause");

				break;

			case 5:
				SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
				StartCoroutine(closeGameOverMenuAndReset());
				EasyAnalytics.Instance.sendEventWith("pause_screen", "tap_button", "retry_gameover");

				break;
			case 6:
				// The retry, menu, next and share actions run only when FinishWinMenu returns
				// true. Case 8 calls it only for its side effect.
				if (LevelGUI.Instance.FinishWinMenu()) {
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					StartCoroutine(closeWinMenuAndReset());
					EasyAnalytics.Instance.sendEventWith("level_completed_screen", "tap_button", "retry_win");

				}
				break;
			case 7:
				if (LevelGUI.Instance.FinishWinMenu()) {
					SoundManager.Instance.StopSEN();
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					// If the story level tied to this level has not been seen yet, the scene named
					// by its StoryLevelId number loads instead of the main menu.
					if (MainManager.Instance.LastSeenStoryLevel < GameSceneManager.Instance.LevelDataObject.StoryLevelId) {
						MainManager.Instance.LoadScene(GameSceneManager.Instance.LevelDataObject.StoryLevelId.ToString());
					} else {
						MainManager.Instance.LoadScene("MainMenu");
					EasyAnalytics.Instance.sendEventWith("level_completed_screen", "tap_button", "menu_win");

					}
				}
				break;
			case 8:
				LevelGUI.Instance.FinishWinMenu();
				break;
			case 9:
				if (LevelGUI.Instance.FinishWinMenu()) {
					SoundManager.Instance.StopSEN();
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					if (PortalManager.IsFullVersion) {
						// The next level comes from the full or demo unlock table, indexed by the
						// current LevelId, and is loaded as a scene named by that number.
						MainManager.Instance.LoadScene(MainManager.Instance.NextUnlockLevelsFullArr[GameSceneManager.Instance.LevelId].ToString());
					} else {
						MainManager.Instance.LoadScene(MainManager.Instance.NextUnlockLevelsDemoArr[GameSceneManager.Instance.LevelId].ToString());
					}
					EasyAnalytics.Instance.sendEventWith("level_completed_screen", "tap_button", "next");

				}
				break;
			case 10:
				if (LevelGUI.Instance.FinishWinMenu()) {
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					ShareManager.Instance.ShareOnFacebook
						(MainManager.Instance.GetLevelTime(GameSceneManager.Instance.LevelId),
						 MainManager.Instance.GetLevelScore(GameSceneManager.Instance.LevelId));
					EasyAnalytics.Instance.sendEventWith("level_completed_screen", "tap_button", "share_fb");

				}
				break;
			case 11:
				if (LevelGUI.Instance.FinishWinMenu()) {
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					ShareManager.Instance.ShareOnTwitter
						(MainManager.Instance.GetLevelTime(GameSceneManager.Instance.LevelId),
						 MainManager.Instance.GetLevelScore(GameSceneManager.Instance.LevelId));
					EasyAnalytics.Instance.sendEventWith("level_completed_screen", "tap_button", "share_tw");

				}
				break;
			}
			break;
			
		case 7://Pause Button
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				pauseGame();
			}
			break;

		case 10://Main Menu
			
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				if (UI_Object.SecondId == 0) {//Play Button

					// The language is sent to analytics only when it differs from the id stored
					// under _prevLanguageString. The default of -1 makes the first Play always
					// report it.
					if (LocalizeManager.Instance.LanguageId !=
						PlayerPrefs.GetInt(_prevLanguageString, -1)) {
						
						EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button",
						                                     "language_" + LocalizeManager.Instance.CurLanguage.MyText.name);

						PlayerPrefs.SetInt(_prevLanguageString, LocalizeManager.Instance.LanguageId);
					}
					
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					StartCoroutine(openChapterSelectMenu());
					EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "tap_play");

					
				} else if (UI_Object.SecondId == 1) {//Language Button
					// Cycles through languages with wraparound. With 3 languages the ids go 0, 1,
					// 2, 0.
					LocalizeManager.Instance.SetLanguage((LocalizeManager.Instance.LanguageId <
						LocalizeManager.Instance.LanguagesArr.Length - 1) ? 
						LocalizeManager.Instance.LanguageId + 1 : 0);

					PackedSprite languageBttonPS = UI_Object.GetComponent<PackedSprite>();
					// The button sprite shows the language as a frame: it starts animation 0,
					// jumps to the frame equal to the language id, and pauses there.
					languageBttonPS.PlayAnim(0);
					languageBttonPS.SetCurFrame(LocalizeManager.Instance.LanguageId);
					languageBttonPS.PauseAnim();
					
				} else if (UI_Object.SecondId == 2) {//Quit Button
					Application.Quit();
				}
			}
			break;
			
			
		case 11://Go Back Button From ChapterMenu To Main Menu
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
			
				SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
				FadeManager.Instance.Fade(FadeGroups.chapterMenuOut, FadeGroups.mainMenuIn);
				EasyAnalytics.Instance.sendEventWith("chapters_screen", "tap_button", "tap_back_from_chaptermenu");
			}
			break;
		
		case 12://Item Scroller In ChapterMenu
			if (mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp) {
				int CurrentItem =  UI_Object.GetComponent<ItemScroller>().CurrentItem;
				
				// Chapter 0 is always open. Any other chapter opens only if it is below
				// NumberOfChapters and level CurrentItem * 12 + 1 is unlocked; for example, item 1
				// checks level 13 and item 2 checks level 25.
				if (CurrentItem == 0 || (CurrentItem < MainManager.Instance.NumberOfChapters 
					&& MainManager.Instance.IsLevelUnlocked(CurrentItem * 12 + 1))) {

					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					switch (CurrentItem) {
					case 0:
						EasyAnalytics.Instance.sendEventWith("chapters_screen", "tap_button", "tap_chapter_1");
						FadeManager.Instance.Fade(FadeGroups.chapterMenuOut, FadeGroups.chapter1In);
						break;
					case 1:
						EasyAnalytics.Instance.sendEventWith("chapters_screen", "tap_button", "tap_chapter_2");
						FadeManager.Instance.Fade(FadeGroups.chapterMenuOut, FadeGroups.chapter2In);
						break;
					case 2:
						EasyAnalytics.Instance.sendEventWith("chapters_screen", "tap_button", "tap_chapter_3");
						FadeManager.Instance.Fade(FadeGroups.chapterMenuOut, FadeGroups.chapter3In);
						break;
					}

				} else {
					SoundManager.Instance.PlaySFX(SoundList.trowItem, 1);
					// A locked chapter shakes the effect at index CurrentItem - 1; chapter 0 never
					// reaches this branch.
					MainMenu.Instance.ChaptersEffectArr[CurrentItem - 1].StartShake(10, 0.4f);
				}
				
			}
			break;

		// Toggles the options popup, and _isOptionsMenuOpen follows its visibility. The Id 14
		// entries inside it are ignored while it is closed.
		case 13://Settings Button
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				if (_isOptionsMenuOpen) {
					SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
					_isOptionsMenuOpen = false;
					FadeManager.Instance.Fade(FadeGroups.optionsMenuOut);
				} else {
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					_isOptionsMenuOpen = true;
					FadeManager.Instance.Fade(FadeGroups.optionsMenuIn);

				EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "settings_menu");
				}
			}
			break;

		case 14://Options
			if (mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp && _isOptionsMenuOpen) {
				switch (UI_Object.SecondId) {
				case 0://Customize Controls
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					// Loads the saved control positions and alpha into the editor before it fades
					// in.
					MainMenu.Instance.UpdateControlInPos();
					MainMenu.Instance.UpdateControlsAlpha(MainManager.Instance.ControlsAlpha);
					MainMenu.Instance.UpdateControlsVisibilitySlider(MainManager.Instance.ControlsAlpha);
					StartCoroutine(openControlEditor());
					EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "settings_interface");

					break;
				case 1:
					onChangeVolumeSFX_SEN(UI_Object);
					break;
				case 2:
					onChangeVolumeMusic(0, UI_Object);
					break;
				case 3:
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_credits, 100);
					StartCoroutine(openCredits());
					EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "settings_about");

					break;
				case 4:
					// Toggles fullscreen, with a different sound for each direction.
					if (Screen.fullScreen) {
						SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
						Screen.fullScreen = false;
					} else {
						SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
						Screen.fullScreen = true;
					}
					break;
				}
			}
			break;
			
		case 15://Social Button
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				if (_isSocialMenuOpen) {
					SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
					_isSocialMenuOpen = false;
					FadeManager.Instance.Fade(FadeGroups.socialMenuOut);
				} else {
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					_isSocialMenuOpen = true;
					FadeManager.Instance.Fade(FadeGroups.socialMenuIn);
					EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "social_menu");

				}
			}
			break;
			
		case 16://Social
			if (mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp && _isSocialMenuOpen) {
				SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
				switch (UI_Object.SecondId) {
				case 0:
					// Flags the Facebook visit so that returning to the app can report the like
					// achievement.
					_fbOpened = true;
					Application.OpenURL(PortalManager.Instance.GetFacebookURLString());
					EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "social_facebook");
					break;
				case 1:
					SocialManager.Instance.ShowLeaderboardUI();
					EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "social_gameCenter");
					break;
				case 2:
					SocialManager.Instance.ShowAchievementUI();
					EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "social_achievements");
					break;
				case 3:
					Application.OpenURL(PortalManager.Instance.GetMoreGamesURLString());
					EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "social_more games");
					break;
				}
			}
			break;
		case 17:
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
				// Leaving the control editor saves its values to MainManager before fading back to
				// the main menu.
				MainMenu.Instance.SendControlValuesToMainManager();
				FadeManager.Instance.Fade(FadeGroups.controlEditorOut, FadeGroups.mainMenuIn);
			}
			break;
		case 18:
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
				MainMenu.Instance.PutControlsDefaultsValuse();
			}
			break;
		
		case 19:
			
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				
				if (_movingControlButton == null) {
					
					// On touch down, the button is grabbed if no drag is active. Its RelatedObject
					// is translated by the offset from touch to button, and the button then snaps
					// to the touch point, keeping its z. For example, with the button at (5,2) and
					// the touch at (4,2), RelatedObject moves by (1,0) and the button moves to
					// (4,2).
					_movingControlButton = UI_Object as UI_Button;
					_movingControlButtonTr = _movingControlButton.transform;
					_movingControlButton.RelatedObject.transform.Translate(
						_movingControlButtonTr.position.x - mouseOrTouchEvent.pos.x,
						_movingControlButtonTr.position.y - mouseOrTouchEvent.pos.y, 0);
					
					_tVector3 = mouseOrTouchEvent.pos;
					_tVector3.z = _movingControlButtonTr.position.z;
					_movingControlButtonTr.position = _tVector3;
				}
				
			} else if (mouseOrTouchEvent.type == MouseOrTouchType.TouchingOrHold) {
				
				// While held, only the x position follows the touch; y stays where the touch-down
				// left it.
				if (_movingControlButton == UI_Object) {
					_tVector3 = _movingControlButtonTr.position;
					_tVector3.x = mouseOrTouchEvent.pos.x;
					_movingControlButtonTr.position = _tVector3;
				}
				
			} else {
				
				// Any other event, such as release or cancel, ends the drag. The button takes
				// RelatedObject's world position but keeps its own z. RelatedObject's local
				// position is then reset to zero, except for z, and the drag slot is freed.
				if (_movingControlButton == UI_Object) {
				
					_tTr = _movingControlButton.RelatedObject.transform;
					
					_tVector3 = _tTr.position;
					_tVector3.z = _movingControlButtonTr.position.z;
					_movingControlButtonTr.position = _tVector3;
				
					_tVector3 = CoreManager.Vector3Zero;
					_tVector3.z = _tTr.localPosition.z;
					_tTr.localPosition = _tVector3;
					
					_movingControlButton = null;
				}
			}
			break;
		case 20://Go to Level Button
			if (mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp) {
				
				ItemScroller levelScroller = UI_Object.GetComponent<ItemScroller>();
				LevelIcon curLevelIcon = levelScroller.ItemsArr[levelScroller.CurrentItem].GetComponent<LevelIcon>();
				
				// An unlocked level remembers its id as the main-menu focus level and loads the
				// scene named by LevelName.
				if (MainManager.Instance.IsLevelUnlocked(curLevelIcon.LevelId)) {
				
					SoundManager.Instance.StopSEN();
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					MainManager.Instance.MainMenuFocusLevel = curLevelIcon.LevelId;
					MainManager.Instance.LoadScene(curLevelIcon.LevelName);

				if (GameSceneManager.Instance) {
					EasyAnalytics.Instance.sendEventWith("chapters_screen", "tap_button",
					                                     "tap_" + GameSceneManager.Instance.GetLevelNameWithDash());
				}

				} else {
					
					// Counts consecutive taps on the same locked level. The first tap sets the
					// count to 0, and each repeat adds 1, so the achievement is reported on the
					// eleventh tap in a row and on every tap after that. Tapping a different
					// locked level restarts the count.
					if (_prevLevel == curLevelIcon.LevelId) {
						_tapCount++;
						if (_tapCount >= 10) {
							SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_taplockedlevelxtimes, 100);
						}
					} else {
						_tapCount = 0;
						_prevLevel = curLevelIcon.LevelId;
					}
					
					SoundManager.Instance.PlaySFX(SoundList.trowItem, 1);
					curLevelIcon.MyEffect.StartShake(10, 0.4f);
					
					// Bonus levels show the bonus unlock hint. Other levels show a hint only in
					// the full version and only when they need badges. Demo levels that are not
					// bonus levels just shake.
					if (MainManager.Instance.LevelTypesArr[curLevelIcon.LevelId] == LevelType.Bonus) {
						TextMesh levelUnlockText = MainMenu.Instance.LevelUnlockText;
						string tText = LocalizeManager.Instance.GetText("howunlockbonus");
						MainMenu.Instance.ShadowLevelUnlockText.text = tText;
						levelUnlockText.text = tText;
						// The in and out groups are passed together, so the hint shows and then
						// hides in one call.
						FadeManager.Instance.Fade(new FadeGroups[] {FadeGroups.howUnlockLevelIn, FadeGroups.howUnlockLevelOut});
					} else if (PortalManager.IsFullVersion && MainManager.Instance.BadgesToUnlockLevelArr[curLevelIcon.LevelId] > 0) {
						TextMesh levelUnlockText = MainMenu.Instance.LevelUnlockText;
						// The hint is built from three localized parts. The number comes from a
						// key built from the badge count; for example, 3 badges gives the key
						// "digit3".
						string tText = LocalizeManager.Instance.GetText("howunlocklevelp1") + " "
										+ LocalizeManager.Instance.GetText("digit" +
											MainManager.Instance.BadgesToUnlockLevelArr[curLevelIcon.LevelId].ToString())
										+ " " + LocalizeManager.Instance.GetText("howunlocklevelp2");
						MainMenu.Instance.ShadowLevelUnlockText.text = tText;
						levelUnlockText.text = tText;
						FadeManager.Instance.Fade(new FadeGroups[] {FadeGroups.howUnlockLevelIn, FadeGroups.howUnlockLevelOut});
					}
				}
				
			}
			break;

		case 21://Go back from chapter
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
				// Each chapter's back button uses SecondId 1 to 3 for chapters 1 to 3 and fades
				// that chapter out and the chapter menu in. Any other SecondId only plays the
				// sound.
				switch (UI_Object.SecondId) {
				case 1:
					FadeManager.Instance.Fade(FadeGroups.chapter1Out, FadeGroups.chapterMenuIn);
					EasyAnalytics.Instance.sendEventWith("chapters_screen", "tap_button", "tap_back_from_chapter1");
					break;
				case 2:
					FadeManager.Instance.Fade(FadeGroups.chapter2Out, FadeGroups.chapterMenuIn);
					EasyAnalytics.Instance.sendEventWith("chapters_screen", "tap_button", "tap_back_from_chapter2");
					break;
				case 3:
					FadeManager.Instance.Fade(FadeGroups.chapter3Out, FadeGroups.chapterMenuIn);
					EasyAnalytics.Instance.sendEventWith("chapters_screen", "tap_button", "tap_back_from_chapter3");
					break;
				}
			}
			break;
			
		case 22:
			
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
			
				// Grabs the slider only if none is held. Later events from other sliders are
				// ignored until it is released.
				if (_movingSlider == null) {

					_movingSlider = UI_Object as UI_Slider;

				}
				
				
			} else if (mouseOrTouchEvent.type == MouseOrTouchType.TouchingOrHold) {
				
				if (_movingSlider == UI_Object) {

						// Applies the slider value to the controls' alpha on every hold event
						// while dragging.
						MainMenu.Instance.UpdateControlsAlpha(_movingSlider.SliderValue);
					
				}
				
			} else {
				
				if (_movingSlider == UI_Object) {
					
					_movingSlider = null;
				}
				
			}
			
			break;
		
		case 23:
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
				Debug.Log("appstore");

			}
			break;
		
		case 24://Unlock Gun Button In Main Menu
			if (mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp) {
				SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
				StartCoroutine(openGunMenu());
				EasyAnalytics.Instance.sendEventWith("main_screen", "tap_button", "tap_unlock_gun");

			}
			break;
		
		case 25://Unlock Gun Menu
			
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				if (UI_Object.SecondId == 0) {//Yes button In Unlock Gun Menu
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					// The Yes button only starts the purchase; this handler changes no menus.
					PurchaseManager.Instance.PurchaseItem(PurchaseItems.ava_unlockgun_iap);
					
				} else {//No button In Unlock Gun Menu
					SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
					
					// If the player came from a level, it returns to the chapter currently
					// selected in the scroller and clears the flag; otherwise it returns to the
					// main menu.
					if (MainManager.Instance.IsComeFromGameScene) {
						MainManager.Instance.IsComeFromGameScene = false;
	
						// Items 0 to 2 map to chapters 1 to 3. Any other scroller value fades
						// nothing, and the gun menu stays visible. The rate, purchase and
						// unlocked-item cases below use the same mapping.
						switch (MainMenu.Instance.ChaptersItemScroller.CurrentItem) {
						case 0:
							FadeManager.Instance.Fade(FadeGroups.gunMenuOut, FadeGroups.chapter1In);
							break;
						case 1:
							FadeManager.Instance.Fade(FadeGroups.gunMenuOut, FadeGroups.chapter2In);
							break;
						case 2:
							FadeManager.Instance.Fade(FadeGroups.gunMenuOut, FadeGroups.chapter3In);
							break;
						}
						
					} else {
						FadeManager.Instance.Fade(FadeGroups.gunMenuOut, FadeGroups.mainMenuIn);
					}
					
				}
			}
			break;
		
		case 26://Skip Button In StoryScene
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				UI_Object.GetComponent<StorySceneBase>().SkipStory();
			}
			
			break;
		
		case 27://Rate Menu
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				if (UI_Object.SecondId == 0) {//Rate Button
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					// IsRated is set as soon as Rate is tapped. The store page opens only if a
					// rate address is available.
					MainManager.Instance.IsRated = true;
					string rateAdr = PortalManager.Instance.GetRateAddress();
					if (rateAdr != null) {
						Application.OpenURL(rateAdr);
					}
				} else {//Not now Button
					SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
				}
				switch (MainMenu.Instance.ChaptersItemScroller.CurrentItem) {
						case 0:
							FadeManager.Instance.Fade(FadeGroups.rateMenuOut, FadeGroups.chapter1In);
							break;
						case 1:
							FadeManager.Instance.Fade(FadeGroups.rateMenuOut, FadeGroups.chapter2In);
							break;
						case 2:
							FadeManager.Instance.Fade(FadeGroups.rateMenuOut, FadeGroups.chapter3In);
							break;
						}
			}
			break;
		
		case 28://Purchase Menu
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				if (UI_Object.SecondId == 0) {//Buy Full Version Button
					SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
					// The full-version page opens only when the portal returns a non-null address.
					// Both buttons then return to the selected chapter.
					string fullVersionAdr = PortalManager.Instance.GetFullVersionAddress();
					if (fullVersionAdr != null) {
						Application.OpenURL(fullVersionAdr);
					}
				} else {//Not now Button
					SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
				}
				switch (MainMenu.Instance.ChaptersItemScroller.CurrentItem) {
						case 0:
							FadeManager.Instance.Fade(FadeGroups.purchaseMenuOut, FadeGroups.chapter1In);
							break;
						case 1:
							FadeManager.Instance.Fade(FadeGroups.purchaseMenuOut, FadeGroups.chapter2In);
							break;
						case 2:
							FadeManager.Instance.Fade(FadeGroups.purchaseMenuOut, FadeGroups.chapter3In);
							break;
						}
			}
			break;

		case 29://Item Unlocked
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
				switch (MainMenu.Instance.ChaptersItemScroller.CurrentItem) {
						case 0:
							FadeManager.Instance.Fade(FadeGroups.itemUnlockedOut, FadeGroups.chapter1In);
							break;
						case 1:
							FadeManager.Instance.Fade(FadeGroups.itemUnlockedOut, FadeGroups.chapter2In);
							break;
						case 2:
							FadeManager.Instance.Fade(FadeGroups.itemUnlockedOut, FadeGroups.chapter3In);
							break;
						}
			}
		break;
		
		case 30://Unlock All Levels button
			if (mouseOrTouchEvent.type == MouseOrTouchType.DetouchOrMouseUp) {
				SoundManager.Instance.PlaySFX(SoundList.appearGUIelement, 1);
				PurchaseManager.Instance.PurchaseItem(PurchaseItems.ava_unlockalllevels_iap);
				EasyAnalytics.Instance.sendEventWith("chapters_screen", "tap_button", "tap_unlock_all");

			}
		break;
		case 31:
			if (mouseOrTouchEvent.type == MouseOrTouchType.TouchOrMouseDown) {
				SoundManager.Instance.PlaySFX(SoundList.disappearGUIelement, 1);
				// The credits close on the first touch, fade out, and the main menu fades back in.
				StartCoroutine(closeCredits());
			}
		break;
		}
	}
}
