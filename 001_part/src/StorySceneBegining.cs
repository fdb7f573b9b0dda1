/*
 * Plays the opening story as one timed coroutine and needs at least twelve panels. It unlocks
 * level 1, shows panels 0–4 one per _longDelay, then fades and shrinks them with _shortDelay
 * between each. Panels 5–11 follow the same pattern. At the end it reports the movie achievement
 * and calls OnEnd, which sends first-time viewers to scene "1" and everyone else to MainMenu.
 */
using UnityEngine;
using System.Collections;

public class StorySceneBegining : StorySceneBase 
{
	/// <summary>
	/// With the default delays the full sequence takes about 35 s: 2 initial, 8 for panels 0–3, 2
	/// for the shake, 2 for four short gaps, 2 after panel 4, 14 for panels 5–11, 3 for six short
	/// gaps and 2 at the end.
	/// </summary>
	public override IEnumerator iShowStory()
	{
		EasyAnalytics.Instance.sendView("1 - BeginningStory_screen");
		// Level 1 is unlocked before the first wait, so it is unlocked even when the story is
		// skipped.
		MainManager.Instance.UnlockLevel(1);
		
		yield return new WaitForSeconds(_longDelay);
		
		_curPannel = 0;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		// The panel slides from 32 units left of its layout position back to that position while
		// it fades in.
		PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position+_leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);
		
		_curPannel = 1;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position+_upOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);
		
		_curPannel = 2;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position+_rightOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);
		
		// Panel 3 fades in in place, with no slide.
		_curPannel = 3;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);
		
		// Thief question mark 
		_curPannel = 4;
		// Panel 4 is shown through StopFade(true) rather than a timed fade, then shaken with
		// amount 16 for _fadeDuration.
		PannelsArr[_curPannel].StopFade(true);
		PannelsArr[_curPannel].StartShake(16, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);
		
		_curPannel = 0;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		// Each panel fades out while shrinking from full size to 0.9, and the exits are spaced
		// _shortDelay apart.
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// left
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 1;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// up
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 2;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// right
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 3;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 4;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// A longer pause separates the first group of panels from the second.
		yield return new WaitForSeconds(_longDelay);

		_curPannel = 5;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position+_leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);

		_curPannel = 6;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position+_upOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);
		
		_curPannel = 7;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position+_rightOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);

		_curPannel = 8;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position+_leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);

		_curPannel = 9;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position+_downOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);
		
		_curPannel = 10;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);
		
		_curPannel = 11;
		PannelsArr[_curPannel].StartFade(true, _fadeDuration);
		PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position+_rightOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);
		yield return new WaitForSeconds(_longDelay);

		// The second group exits in the same order it entered, again spaced by _shortDelay.
		_curPannel = 5;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// left
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 6;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// up
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 7;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// right
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 8;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// left
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 9;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// down
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 10;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// blank
		yield return new WaitForSeconds(_shortDelay);
		
		_curPannel = 11;
		PannelsArr[_curPannel].StartFade(false, _fadeDuration);
		PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
		
		// right
		yield return new WaitForSeconds(_longDelay);

		// This is reported only when the story runs to the end. A skip reports ava_skipstory
		// instead, through SkipStory.
		SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_movie1, 100);

		OnEnd();
	}	

	protected override void OnEnd()
	{
		// After a skip, SkipStory has already loaded the next scene, so this call does nothing.
		if(_skipped) return;

		// A negative value marks a first viewing. It is set to 0 and the game goes straight to
		// level scene "1", and any later viewing returns to MainMenu.
		if(MainManager.Instance.LastSeenStoryLevel < 0)
		{
			MainManager.Instance.LastSeenStoryLevel = 0;
			MainManager.Instance.LoadScene("1");
		}
		else
		{
			MainManager.Instance.LoadScene("MainMenu");
		}
	}	
}
