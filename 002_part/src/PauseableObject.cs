using UnityEngine;

/// This class for control pausing of classes
public abstract class PauseableObject : MonoBehaviour {
    /// <summary>
    /// Remembers whether the component was enabled when the game paused, so resume re-enables only
    /// what was running.
    /// </summary>
    private bool _lastState;
    
    protected virtual void Start () {
        // Needs CoreManager.Instance to exist before any subclass Start runs.
        CoreManager.Instance.OnGameStateEvent += new CoreManager.HandlerOnGameState (onGameState);
    }
    
    protected virtual void OnDestroy () {
        // A new delegate built from the same method still unsubscribes, because delegate equality
        // compares target and method.
        CoreManager.Instance.OnGameStateEvent -= new CoreManager.HandlerOnGameState (onGameState);
    }
    
    public virtual void onGameState (GameState state) {
        switch (state) {
        case GameState.StartGame:
        case GameState.ResumeGame:
            // A component that was disabled before the pause stays disabled on resume.
            if (_lastState) {
                OnPauseResume (_lastState);
                _lastState = false;
            }
            break;
        case GameState.PauseGame:
        case GameState.CloseGame:
            // Saved before turning off; a second pause before a resume keeps the first state.
            _lastState = _lastState || this.enabled;
            if (this.enabled) {
                OnPauseResume (false);
            }
            break;
        }
    }
    
    /// <summary>
    /// This method called when app door pause and must be run physics function and etc for this object
    /// </summary>
    /// <param name="e">
    /// A <see cref="System.Boolean"/>
    /// </param>
    public virtual void OnPauseResume (bool e) {
        
        // if true run physics function
        // else stop physics function
    
        this.enabled = e;
    }
}
