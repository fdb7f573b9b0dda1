/*
 * Resizes a PackedSprite linearly from its current width and height to a per-group EndSize over
 * the fade's Duration. StartFadeSimpleEvent records the start size and a rate for each axis.
 * Update adds the rate times the frame time while FadeBase keeps it enabled, and OnFadeFinished
 * sets EndSize exactly.
 */
using UnityEngine;

[System.Serializable]
public class SpriteScaleToFadeData : FadeData {
    public Vector2 EndSize;
}

//mainly called to scale up the MainCharacter buff bubble in the beginning of the level
public class SpriteScaleToFade : FadeBase {
    public SpriteScaleToFadeData[] SpriteScaleToFadeDataArr;
    public PackedSprite Sprite;

    private Vector2 _fadeSpeed;
    private Vector2 _currentSize;
    private SpriteScaleToFadeData _spriteScaleToFadeData;
	

    public override void Start() {
		base.Start();
    }

    protected override void StartFadeSimpleEvent(FadeData fadeData){
        _spriteScaleToFadeData = (SpriteScaleToFadeData)fadeData;
        // Units per second for each axis: a width of 10 growing to an EndSize.x of 30 over 2
        // seconds gives 10.
        _fadeSpeed.x = (_spriteScaleToFadeData.EndSize.x - Sprite.width) / _spriteScaleToFadeData.Duration;
        _fadeSpeed.y = (_spriteScaleToFadeData.EndSize.y - Sprite.height) / _spriteScaleToFadeData.Duration;
		_currentSize.x = Sprite.width;
		_currentSize.y = Sprite.height;
    }

    private void Update() {
		_currentSize += _fadeSpeed * Time.deltaTime;
		// The size is kept in _currentSize rather than read back from the sprite each frame.
		Sprite.SetSize( _currentSize.x, _currentSize.y);
    }

    public override void OnFadeFinished() {
        base.OnFadeFinished();
		Sprite.SetSize(_spriteScaleToFadeData.EndSize.x, _spriteScaleToFadeData.EndSize.y);
    }

    protected override FadeData SearchDataGroups(FadeGroups fadeGroup) {
        foreach (SpriteScaleToFadeData Data in SpriteScaleToFadeDataArr) {
            if (fadeGroup == Data.MyFadeGroup) {
                return Data;
            }
        }
        return null;
    }
}
