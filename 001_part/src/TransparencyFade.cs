/*
 * Fades a PackedSprite's alpha to a per-group EndAlpha over the fade's Duration and keeps its RGB.
 * The rate is fixed when the fade starts. Update steps the alpha each frame while FadeBase keeps
 * it enabled, and OnFadeFinished sets the exact end color.
 */
using UnityEngine;

[System.Serializable]
public class TransparencyToData : FadeData {
    public float EndAlpha;
}

public class TransparencyFade : FadeBase {
    public TransparencyToData[] TransparencyToDataArr;
    public PackedSprite Sprite;

    private float _fadeSpeed;
    private Color _endColor;  //after transparency fade, set alpha by this color
    private Color _fadingColor;
    private TransparencyToData _transparencyToData;

    public override void Start() {
		base.Start();
    }

    protected override void StartFadeSimpleEvent(FadeData fadeData){
        _transparencyToData = (TransparencyToData)fadeData;
        // Linear rate from the current alpha: 0.2 rising to an EndAlpha of 1 over 4 seconds gives
        // 0.2 per second.
        _fadeSpeed = (_transparencyToData.EndAlpha - Sprite.color.a) / _transparencyToData.Duration; //end alpha value is the target alpha
        _fadingColor =  _endColor = Sprite.color;
        _endColor.a = _transparencyToData.EndAlpha;
    }

    private void Update() {
        _fadingColor.a += _fadeSpeed * Time.deltaTime;
        Sprite.SetColor(_fadingColor);
    }

    //set to the endColor
    public override void OnFadeFinished() {
        base.OnFadeFinished();
        Sprite.SetColor(_endColor);
    }

    protected override FadeData SearchDataGroups(FadeGroups fadeGroup) {
        foreach (TransparencyToData Data in TransparencyToDataArr) {
            if (fadeGroup == Data.MyFadeGroup) {
                return Data;
            }
        }
        return null;
    }
}
