using UnityEngine;
using System.Collections;

/// <summary>
/// Shared settings for one fade step; Duration and Delay are in seconds.
/// </summary>
public class FadeData{
    public FadeGroups MyFadeGroup;
    public float Duration;
    public float Delay;
}


/// <summary>
/// Base for fades started by FadeManager group events; the component stays disabled so Update only
/// runs while fading.
/// </summary>
public abstract class FadeBase : MonoBehaviour {
	protected float _finishTime;

	private bool _isEnable = true;

	//when FadeManager ready, register the event
	public virtual void Start(){
		FadeManager.Instance.OnFadeEvent += OnFadeEvent;
        this.enabled = false;
    }

	//remove listener from FadeManager
	private void OnDestroy(){
		FadeManager.Instance.OnFadeEvent -= OnFadeEvent;
	}

	//only fade if this component fits the group name and will be record the max duration from all components
	private void OnFadeEvent(FadeGroups fadeGroup, ref float fadeGruoupDuration){
		FadeData Data = SearchDataGroups(fadeGroup);
        if (Data != null) {
            if (fadeGruoupDuration < (Data.Duration + Data.Delay)) {
                fadeGruoupDuration = (Data.Duration + Data.Delay);
            }
            StartCoroutine(iStartFade(Data));
        }
	}

	//start fade at Delay
	private  IEnumerator iStartFade(FadeData fadeData){
		// SetEnable(false) makes this component ignore group events without unsubscribing.
		if(_isEnable){
            if(fadeData.Delay  > 0) {
                yield return new WaitForSeconds(fadeData.Delay);
            }
            this.enabled = true;
            // Finish is timed with a separate coroutine rather than _finishTime.
            _finishTime =  Time.time + fadeData.Duration;
            StartFadeSimpleEvent(fadeData);
            StartCoroutine(iOnFadeFinished(fadeData));
        }
	}

	//finish Fade and shut the update, child class should either disable this component or set an event list
	//ex. for this: fade a sprite from full transparent to non transparent. the icon will be disable
	public virtual void OnFadeFinished( ){
		this.enabled = false;
	}


	private IEnumerator iOnFadeFinished(FadeData fadeData){
        // Zero duration finishes in the same frame the fade starts.
        if (fadeData.Duration > 0) {
            yield return new WaitForSeconds(fadeData.Duration);
        }
		OnFadeFinished();
	}

	public void SetEnable(bool e){
		_isEnable = e;
	}

	//set fad data params at the beginning
	protected abstract FadeData SearchDataGroups(FadeGroups fadeGroup);

	protected abstract void StartFadeSimpleEvent(FadeData fadeData);


}
