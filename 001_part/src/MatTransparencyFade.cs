/*
 * Fades the alpha of the renderer's shared material toward a per-group target when FadeBase raises
 * a fade. StartFadeSimpleEvent fixes a linear rate from the current alpha, Update applies it each
 * frame while enabled, and OnFadeFinished sets the exact end color.
 */
using UnityEngine;

[System.Serializable]
public class MatTransparencyToData : FadeData {
    public float EndAlpha;
}

public class MatTransparencyFade : FadeBase {
    public TransparencyToData[] TransparencyToDataArr;

	private float _fadeSpeed;
	private Color _endColor;  //after transparency fade, set alpha by this color
    private Color _fadingColor;
	private TransparencyToData _transparencyToData;

	public override void Start(){
			base.Start();
	}

	protected override void StartFadeSimpleEvent(FadeData fadeData){
		_transparencyToData = (TransparencyToData)fadeData;
        // Alpha per second: alpha 1 to EndAlpha 0 over a Duration of 2 gives -0.5.
        _fadeSpeed = (_transparencyToData.EndAlpha - renderer.sharedMaterial.color.a) / _transparencyToData.Duration; //end alpha value is the target alpha
        _fadingColor =  _endColor = renderer.sharedMaterial.color;
        _endColor.a = _transparencyToData.EndAlpha;
	}

	private void Update(){
        _fadingColor.a += _fadeSpeed * Time.deltaTime;
		renderer.sharedMaterial.color = _fadingColor;
	}

	//set to the endColor
	public override void OnFadeFinished ()
	{
		base.OnFadeFinished ();
		// Per-frame steps depend on frame timing, so the target alpha is set exactly here; writing
		// sharedMaterial changes every renderer that uses that material.
		renderer.sharedMaterial.color = _endColor;
	}

	protected override FadeData SearchDataGroups (FadeGroups fadeGroup){
		
		foreach(TransparencyToData Data in TransparencyToDataArr ){
			if(fadeGroup == Data.MyFadeGroup){
				return Data;
			}
		}
		return null;
	}
}
