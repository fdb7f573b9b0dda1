/*
 * Runs the startup logo sequence as a coroutine started from Start, driving FadeManager fade
 * groups one after another while the MainMenu scene loads additively underneath. On the iWin
 * portal a publisher splash is faded first. The logo then stays up for at least
 * MinimumLogoDuration seconds, counted from the end of its fade-in. A final fade swaps the splash
 * for the main menu.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour
{
	public float MinimumLogoDuration;
	public GameObject PublisherLogo;
	
	private float _logoEndTime;

	// Use this for initialization
	void Start ()
	{		
		StartCoroutine(loadMainMenu());
	}

    void Destroy()
    {
		
    }
	IEnumerator loadMainMenu()
	{
		if(PortalManager.MyPortal == PortalNames.iWin)
		{
			yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{FadeGroups.logoSplashOut}));
			yield return new WaitForSeconds(MinimumLogoDuration);
			yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{FadeGroups.logoSplashIn}));
			yield return new WaitForSeconds(1);
		}

		PublisherLogo.SetActiveRecursively(false);
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{FadeGroups.logoIn}));
		// The deadline is set after the fade-in, so load time counts toward it. For example, with
		// a minimum of 3 and a 1.2 s load, the wait below is 1.8 s.
		_logoEndTime = Time.time+MinimumLogoDuration;

		yield return Application.LoadLevelAdditiveAsync("MainMenu");
		
		// If the load took longer than the minimum, the remainder is zero or negative and there is
		// no extra wait.
		if(_logoEndTime-Time.time>0)
		{
			yield return new WaitForSeconds(_logoEndTime-Time.time);
		}
		
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{FadeGroups.logoOut}));
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{FadeGroups.logoSplashOut, FadeGroups.mainMenuIn}));
	}
	/// <summary>
	/// Ignores the button label and only asks SocialManager to authenticate the local user.
	/// </summary>
	void alertButtonClickedEvent(string positiveButton)
	{
		SocialManager.Instance.AuthenticateLocalUser();
	}
}
