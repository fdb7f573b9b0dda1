using UnityEngine;

/// <summary>
/// One pending wait; a finishTime of -1 marks the slot free.
/// </summary>
public struct TimeLimit {
    public float finishTime;
    public WaitManager.waitDelegate finished;
    public int count;
    public object[] arg;
}

/// <summary>
/// Runs delayed callbacks on its own clock, which only advances while the component is enabled, so
/// waits freeze during a pause.
/// </summary>
public class WaitManager : PauseableObject {
    public delegate void waitDelegate (int count);
    
    private static WaitManager _reference = null;
    public static WaitManager Instance {
        get {
            return _reference;
        }
    }
    
    public int MaxWaitItem;
    
    private int _minIndex;
    private int _firstIndex;
    private float _minTime;
    private float _time;
    private bool _foundFreePlace;
    private TimeLimit[] _timeLimits;
    
    void Awake () {
        _reference = this;
        _timeLimits = new TimeLimit[MaxWaitItem];
        // timeLimits are inactive
        for (int i = 0; i < _timeLimits.Length; i++) {
            // A finishTime of -1 marks a free slot.
            _timeLimits [i].finishTime = -1;
        }
        _firstIndex = -1;
    }
    
    protected override void Start () {
        base.Start ();
        // Stays disabled until the first Wait (one made before this Start keeps it on), so Update
        // never reads _firstIndex while it is -1.
        this.enabled = _firstIndex >= 0;
    }
    
    public override void onGameState (GameState state) {
        base.onGameState (state);
        
        switch (state) {
        case GameState.ResetGame:
            ResetWaitManager ();
            break;
        }
    }
    
    public override void OnPauseResume (bool e) {
        // Comes back on at resume only while a wait is pending (ResetGame may have dropped them all).
        base.OnPauseResume (e && _firstIndex >= 0);
    }
    
    /// <summary>
    /// This method for use this class 
    /// </summary>
    /// <param name="duration">
    /// A <see cref="System.Single"/>
    /// </param>
    /// <param name="finishedMethod">
    /// A <see cref="waitDelegate"/>
    /// </param>
    public void Wait (float duration, waitDelegate finishedMethod) {
        Wait (duration, finishedMethod, 0);
    }
    
    /// <summary>
    /// This method for use this class 
    /// </summary>
    /// <param name="duration">
    /// A <see cref="System.Single"/>
    /// </param>
    /// <param name="finishedMethod">
    /// A <see cref="waitDelegate"/>
    /// </param>
    /// <param name="count">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="arg">
    /// A <see cref="System.Object"/>
    /// </param>
    public void Wait (float duration, waitDelegate finishedMethod, int count, params object[] arg) {
        // find empty limit in timeLimits array
        _foundFreePlace = false;
        for (int i = 0; i < _timeLimits.Length; i++) {
            // if place be free do the job
            if (_timeLimits [i].finishTime == -1) {
                // Times are measured on _time, not real time, so paused time is not counted.
                _timeLimits [i].finishTime = _time + duration;
                _timeLimits [i].finished = finishedMethod;
                _timeLimits [i].count = count;
                _timeLimits [i].arg = arg;
                // With no current first item the new one becomes first without reading index -1,
                // and the idle clock starts; paused with items pending, it stays off until resume.
                if (_firstIndex < 0)
                    this.enabled = true;
                if (_firstIndex < 0 || _timeLimits [i].finishTime < _timeLimits [_firstIndex].finishTime)
                    _firstIndex = i;
                _foundFreePlace = true;
                // Ends the loop after the first free slot is used.
                i = _timeLimits.Length;
            }
        }
        
        // if place be free not found
        if (!_foundFreePlace) {
            Debug.LogError ("MaxWaitItem is small!");
        }
    }
    
    /// <summary>
    /// This method control all wait
    /// </summary>
    void Update () {
        _time += Time.deltaTime;
        // Fires at most one callback per frame, even when several are due.
        if (_time >= _timeLimits [_firstIndex].finishTime) {
            // Stop this action
            _timeLimits [_firstIndex].finishTime = -1;
            // raise finished method
            if (_timeLimits [_firstIndex].finished != null) {
                // The slot is freed before the callback runs, so the callback may call Wait again
                // and reuse it.
                _timeLimits [_firstIndex].finished (_timeLimits [_firstIndex].count);
            }
            // After the callback, find the earliest remaining item, including any the callback
            // added.
            _firstIndex = FindFirst ();
        }
        
        if (_firstIndex < 0) {
            this.enabled = false;
        }
    }
    
    /// <summary>
    /// This method find limit that near to finish time
    /// </summary>
    private int FindFirst () {
        // Returns -1 when no slot is active.
        _minTime = float.MaxValue;
        _minIndex = -1;
        for (int i = 0; i < _timeLimits.Length; i++) {
            if (_timeLimits [i].finishTime >= 0 && _timeLimits [i].finishTime < _minTime) {
                _minTime = _timeLimits [i].finishTime;
                _minIndex = i;
            }
        }
        
        return _minIndex;
    }
    
    /// <summary>
    /// Drops every pending callback without calling it.
    /// </summary>
    public void ResetWaitManager () {
        _firstIndex = -1;
        // stop all things
        for (int i = 0; i < _timeLimits.Length; i++) {
            _timeLimits [i].finishTime = -1;
        }
        this.enabled = false;
    }
}
