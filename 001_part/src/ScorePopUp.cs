using UnityEngine;

/// <summary>
/// Colour of a score pop-up; passed as an int to GameSceneManager.ScorePopUpPool.Ready and used as
/// the index into ScorePopUp.ColorsArr.
/// </summary>
public enum ScorePopUpColor {
	White,
	Green,
	Red,
	Blue,
	Yellow
}

/// <summary>
/// Pooled text that shows a score in its colour where it was earned, rises while fading out and
/// frees itself. Ready takes the position Vector3, the text string and the colour index int.
/// </summary>
public class ScorePopUp : Fish
{
	public Color[] ColorsArr;
	public float RiseSpeed = 80f;
	public float Duration = 1f;

	private TextMesh _textMesh;
	private Transform _transform;
	private Color _color;
	private float _time;

	protected override void Awake () {
		base.Awake ();
		_transform = this.transform;
		_textMesh = this.GetComponent<TextMesh> ();
	}

	public override Collider Ready (params object[] arg) {

		Vector3 pos = (Vector3)arg[0];
		_transform.position = new Vector3 (pos.x, pos.y, GameSceneManager.Instance.ParticleLayerFront);
		_textMesh.text = (string)arg[1];
		_textMesh.color = _color = ColorsArr[(int)arg[2]];
		_time = 0;
		return null;
	}

	public override void onGameState (GameState state) {

		base.onGameState (state);

		// Pop-ups still showing on restart are given back to the pool.
		if (state == GameState.LevelStarted && !this.Free) {
			this.Free = true;
		}
	}

	void Update () {

		_time += Time.deltaTime;
		_transform.Translate (0, RiseSpeed * Time.deltaTime, 0);

		_color.a = 1f - _time / Duration;
		_textMesh.color = _color;

		if (_time >= Duration) {
			this.Free = true;
		}
	}
}
