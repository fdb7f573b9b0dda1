/*
 * Keeps the instance whose Awake ran last as the static Instance and measures the main camera's
 * view in world units at startup. SetState stores each state and passes it on to OnGameStateEvent
 * subscribers. The static fields hold copies of common Unity vector, color and quaternion
 * constants.
 */
using UnityEngine;
 
public enum GameState
{
	StartGame = 0,
	PauseGame = 1,
	ResumeGame = 2,
	CloseGame = 3,
	ResetGame = 4,
	LevelStarted = 5
};
 
public class CoreManager : MonoBehaviour
{
	public delegate void HandlerOnGameState(GameState state);
	
	private static CoreManager _reference = null;
	
	public float MinFPS = 0;	
	public bool ISDEBUG = false;
	
	private Vector2 _worldResolution;	
	private float _horizontalPositionMultiply;
	
	public event HandlerOnGameState OnGameStateEvent;
	
	private GameState _currentState;
	
	public Vector2 WorldResolution
	{
		get {return _worldResolution;}
	}
	
	public float HorizontalPositionMultiply
	{
		get {return _horizontalPositionMultiply;}
	}
	
	public GameState CurrentState
	{
		get {return this._currentState;}
	}
	
	public static CoreManager Instance
	{
		// Null until a CoreManager's Awake has run.
		get {return _reference;}
	}
	
	public static Vector3 Vector3Down = Vector3.down;
	public static Vector3 Vector3Up = Vector3.up;
	public static Vector3 Vector3Back = Vector3.back;
	public static Vector3 Vector3Left = Vector3.left;
	public static Vector3 Vector3Right = Vector3.right;
	public static Vector3 Vector3Zero = Vector3.zero;
	public static Vector3 Vector3Forward = Vector3.forward;
	
	public static Vector2 Vector2Zero = Vector2.zero;
	
	public static Color ColorWhite = Color.white;
	
	public static Color ColorYellow = Color.yellow;
	public static Color ColorMagenta = Color.magenta;
	public static Color ColorCyan = Color.cyan;
	
	public static Quaternion QuaternionIdentity = Quaternion.identity;
	
	private void Awake()
	{
		_reference = this;
		// Caps the delta time of one frame at 1/MinFPS; for example, a MinFPS of 30 gives about
		// 0.033 s.
		Time.maximumDeltaTime = 1.0f/MinFPS;
		// Subtracts the bottom-left viewport corner from the top-right one at depth 0. For an
		// orthographic camera of size 5 with a 16:9 aspect this gives about (17.78, 10), and the
		// conversion to Vector2 drops z.
		_worldResolution = (Camera.main.ViewportToWorldPoint(new Vector3(1,1,0)) -  Camera.main.ViewportToWorldPoint(new Vector3(0,0,0)));
		// With a view width of 17.78 this gives about 0.0208.
		_horizontalPositionMultiply = _worldResolution.x/853.3333f;
		Application.targetFrameRate = 60;
		
	}
	
	/// <summary>
	/// Stores the state before raising the event, so handlers that read CurrentState see the new
	/// value. Every listed case raises the event with that same state, a value outside the enum is
	/// stored without an event, and nothing is raised when there are no subscribers.
	/// </summary>
	public void SetState(GameState state)
	{
		this._currentState = state;
		switch(state)
		{
			case GameState.StartGame:
			 	if(this.OnGameStateEvent != null)
				{
					this.OnGameStateEvent(GameState.StartGame);		
				}
			break;
			case GameState.PauseGame:
				if(this.OnGameStateEvent != null)
				{
					this.OnGameStateEvent(GameState.PauseGame);		
				}
			break;
			case GameState.ResumeGame:
				if(this.OnGameStateEvent != null)
				{
					this.OnGameStateEvent(GameState.ResumeGame);		
				}
			break;
			case GameState.CloseGame:
				if(this.OnGameStateEvent != null)
				{
					this.OnGameStateEvent(GameState.CloseGame);	
				}
			break;
			
			case GameState.ResetGame:
				if(this.OnGameStateEvent != null)
				{
					this.OnGameStateEvent(GameState.ResetGame);	
				}
			break;
			
			case GameState.LevelStarted:
				if(this.OnGameStateEvent != null)
				{
					this.OnGameStateEvent(GameState.LevelStarted);
				}
			break;
			
			
		
		}
	}
}
