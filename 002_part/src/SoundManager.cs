using UnityEngine;

[System.Serializable]
public class AudioData {
    public AudioClip clip;
    public bool loop;
    public float volume = 1;
    public int count = 1;
}

public class SoundManager : PauseableObject {
    private static SoundManager _reference = null;
    public static SoundManager Instance {
        get {
            return _reference;
        }
    }
    
    /// <summary>
    /// Each SFX entry owns count audio sources, so up to count copies of that clip can overlap.
    /// </summary>
    public AudioData[] SFXDataArr;
    public AudioData[] SENDataArr;
    public AudioData[] MusicDataArr;
    /// <summary>
    /// World-x distance that maps to full left or right pan; it must not be zero.
    /// </summary>
    public float SideDistance;
    /// <summary>
    /// SFX ids of the pickup and platform sounds, set in the scene.
    /// </summary>
    public int DiamondPickedIndex;
    public int BonusPickedIndex;
    public int HearthPickedIndex;
    public int PlatformCrackIndex;
    
    public float SFX_SENVolume {
        get {
            return PlayerPrefs.GetFloat ("SFX_SENVolume", 1);
        }
        set {
            PlayerPrefs.SetFloat ("SFX_SENVolume", value);
            updateSFX_SENVolumes ();
        }
    }
    
    public float MusicVolume {
        get {
            return PlayerPrefs.GetFloat ("MusicVolume", 1);
        }
        set {
            PlayerPrefs.SetFloat ("MusicVolume", value);
            updateMusicVolumes ();
        }
    }
    
    private GameObject _gameObject;
    
    private AudioSource[] _sfxsArr;
    private AudioSource[] _sensArr;
    private AudioSource[] _musicsArr;
    
    private float[] _fxUserVolumesArr;
    
    private float[] _shortVolumesArr;
    private float[] _movingObjVolumsArr;
    private int[] _fishStartIndexArr;
    private int[] _pausedLoopIndexesArr;
    private int[] _movingObjAudSrcIndexArr;
    private Transform[] _movingObjTrsArr;
    
    private int _maxMovingObjLength;
    private int _pausedLoopSFXLength;
    private int _lastCurMovingObj;
    
    private int _playingSENId = -1;
    private int _playingMusicId = -1;
    
    [HideInInspector ()]
    public Transform AudioListenerTransform;
    
    /// <summary>
    /// All audio sources are added as components of this one object.
    /// </summary>
    void Awake () {
        _reference = this;
        _gameObject = gameObject;
        if (SFXDataArr.Length == 0) {
            return;
        }
        
        // calculates the fixed portion of the take to build Va make it available
        _fishStartIndexArr = new int[SFXDataArr.Length];
        // Start index of each SFX id's block of sources; counts 2, 3, 1 give starts 0, 2, 5 and
        // six sources in total.
        _fishStartIndexArr [0] = 0;
        for (int i = 1; i < SFXDataArr.Length; i++) {
            _fishStartIndexArr [i] = _fishStartIndexArr [i - 1] + SFXDataArr [i - 1].count;
        }
        
        _sfxsArr = new AudioSource[_fishStartIndexArr [SFXDataArr.Length - 1] + SFXDataArr [SFXDataArr.Length - 1].count];
        _movingObjTrsArr = new Transform[_sfxsArr.Length];
        _fxUserVolumesArr = new float[_sfxsArr.Length];
        _shortVolumesArr = new float[_sfxsArr.Length];
        _movingObjVolumsArr = new float[_sfxsArr.Length];
        _movingObjAudSrcIndexArr = new int[_sfxsArr.Length];
        _pausedLoopIndexesArr = new int[_sfxsArr.Length];
        
        for (int i = 0; i < SFXDataArr.Length; i++) {
            if (SFXDataArr [i].count > 0) {
                for (int j = _fishStartIndexArr [i], jEnd = _fishStartIndexArr [i] + SFXDataArr [i].count; j < jEnd; j++) {
                    _sfxsArr [j] = _gameObject.AddComponent<AudioSource> ();
                    _sfxsArr [j].clip = SFXDataArr [i].clip;
                    _sfxsArr [j].loop = SFXDataArr [i].loop;
                    _sfxsArr [j].volume = SFXDataArr [i].volume;
                }
            } else {
                // Stops building here, so later SFX, SEN and music sources are never created and
                // volumes are not applied.
                Debug.LogError ("Please set SFXDataArr[" + i.ToString () + "].count more that 0");
                return;
            }
        }
        
        _sensArr = new AudioSource[SENDataArr.Length];
        for (int i = 0; i < SENDataArr.Length; i++) {
            _sensArr [i] = _gameObject.AddComponent<AudioSource> ();
            _sensArr [i].clip = SENDataArr [i].clip;
            _sensArr [i].loop = SENDataArr [i].loop;
            _sensArr [i].volume = SENDataArr [i].volume;
        }
        
        _musicsArr = new AudioSource[MusicDataArr.Length];
        for (int i = 0; i < MusicDataArr.Length; i++) {
            _musicsArr [i] = _gameObject.AddComponent<AudioSource> ();
            _musicsArr [i].clip = MusicDataArr [i].clip;
            _musicsArr [i].loop = MusicDataArr [i].loop;
            _musicsArr [i].volume = MusicDataArr [i].volume;
        }
        
        updateSFX_SENVolumes ();
        updateMusicVolumes ();
    }
    
    /// <summary>
    /// Follows sources tied to moving transforms and updates their pan and volume every frame.
    /// </summary>
    void Update () {
        if (_maxMovingObjLength > 0) {
            _lastCurMovingObj = -1;
            for (int i = 0; i < _maxMovingObjLength; i++) {
                // Only the first _maxMovingObjLength slots are scanned; slots whose sound stopped
                // are cleared for reuse.
                if (_movingObjTrsArr [i]) {
                    if (_sfxsArr [_movingObjAudSrcIndexArr [i]].isPlaying) {
                        _lastCurMovingObj = i;
                        // Pan is full at one SideDistance away; volume stays full up to one
                        // SideDistance, fades out linearly and is silent at two: xdif 1.5 gives
                        // half volume.
                        float xdif = (_movingObjTrsArr [i].position.x - AudioListenerTransform.position.x) / SideDistance;
                        _sfxsArr [_movingObjAudSrcIndexArr [i]].pan = xdif;
                        _sfxsArr [_movingObjAudSrcIndexArr [i]].volume = _movingObjVolumsArr [i] * Mathf.Clamp01 (2 - Mathf.Abs (xdif));
                    } else {
                        _movingObjTrsArr [i] = null;
                    }
                }
            }
            if (_lastCurMovingObj <= _maxMovingObjLength) {
                // Shrinks the scan range to just past the last slot still playing, or to zero when
                // none are.
                _maxMovingObjLength = _lastCurMovingObj + 1;
            }
        }
    }
    
    public override void onGameState (GameState state) {
        base.onGameState (state);
        
        switch (state) {
        case GameState.ResetGame:
            resetMe ();
            break;
        case GameState.StartGame:
            this.enabled = true;
            break;
        }
    }
    
    private void resetMe () {
        stopLoopSFXs ();
    }
    
    /// <summary>
    /// This method play sfx
    /// </summary>
    /// <param name="volume"></param>
    /// <returns></returns>
    public int PlaySFX (int id, float volume) {
        // With effects muted, one-shot clips are skipped but loops still start, so they can be
        // heard once the volume is raised.
        if (SFX_SENVolume == 0 && !SFXDataArr [id].loop) {
            return -1;
        }
        
        // Returns -1 when every source of this id is busy; callers pass the result to StopSFX and
        // SetSFXPitch, which ignore negatives.
        int index = getFreeAudioSourceIndex (id);
        if (index >= 0) {
            _fxUserVolumesArr [index] = volume;
            _sfxsArr [index].pan = 0;
            // Final volume is saved setting times clip volume, from _shortVolumesArr, times this
            // call's volume.
            _sfxsArr [index].volume = _shortVolumesArr [index] * _fxUserVolumesArr [index];
            _sfxsArr [index].Play ();
        }
        return index;
    }
    
    /// <summary>
    /// Plays a one-shot sfx at full volume.
    /// </summary>
    public int PlaySFX (int id) {
        return PlaySFX (id, 1);
    }
    
    /// <summary>
    /// This method play sfx panned by the x position
    /// </summary>
    /// <param name="id">
    /// A <see cref="System.Int32"/>
    /// </param>
    public int PlaySFX (int id, float volume, float xPos) {
        if (SFX_SENVolume == 0 && !SFXDataArr [id].loop) {
            return -1;
        }
        int index = getFreeAudioSourceIndex (id);
        if (index >= 0) {
            _fxUserVolumesArr [index] = volume;
            float xdif = (xPos - AudioListenerTransform.position.x) / SideDistance;
            _sfxsArr [index].pan = xdif;
            // Same distance falloff as in Update, but fixed at the moment of play.
            _sfxsArr [index].volume = _shortVolumesArr [index] * _fxUserVolumesArr [index] * Mathf.Clamp01 (2 - Mathf.Abs (xdif));
            if (_sfxsArr [index].volume > 0) {
                _sfxsArr [index].Play ();
            } else {
                // A sound two or more SideDistance away is not played, and -1 is returned.
                return -1;
            }
        }
        return index;
    }
    
    /// <summary>
    /// This method is calculated the volume according to the distance to the middle of the screen
    /// </summary>
    /// <param name="id">
    /// A <see cref="System.Int32"/>
    /// </param>
    public int PlaySFX (int id, float volume, Transform tr) {
        if (SFX_SENVolume == 0 && !SFXDataArr [id].loop) {
            return -1;
        }
        int index = getFreeAudioSourceIndex (id);
        if (index >= 0) {
            // Takes the first empty tracking slot; when none is empty the source is still reserved
            // in the index returned but nothing is played.
            for (int i = 0; i < _movingObjTrsArr.Length; i++) {
                if (_movingObjTrsArr [i] == null) {				
                    _fxUserVolumesArr [index] = volume;
                    _movingObjTrsArr [i] = tr;
                    _movingObjAudSrcIndexArr [i] = index;
                    float xdif = (tr.position.x - AudioListenerTransform.position.x) / SideDistance;
                    _movingObjVolumsArr [i] = _shortVolumesArr [index] * _fxUserVolumesArr [index];
                    _sfxsArr [index].volume = _movingObjVolumsArr [i] * Mathf.Clamp01 (2 - Mathf.Abs (xdif));
                    _sfxsArr [index].pan = xdif;
                    _sfxsArr [index].Play ();
                    // Widens the range Update scans when the slot lies past it.
                    if (i >= _maxMovingObjLength) {
                        _maxMovingObjLength++;
                    }
                    // Ends the loop after the first empty slot is filled.
                    i = _movingObjTrsArr.Length;
                }
            }
        }
        return index;
    }
    
    /// <summary>
    /// This method stop sfx
    /// </summary>
    /// <param name="index">
    /// A <see cref="System.Int32"/>
    /// </param>
    public void StopSFX (int index) {
        if (index >= 0) {
            _sfxsArr [index].Stop ();
        }
    }
    
    private void stopLoopSFXs () {
        for (int i = 0; i < _sfxsArr.Length; i++) {
            if (_sfxsArr [i].loop && _sfxsArr [i].isPlaying) {
                _sfxsArr [i].Stop ();
            }
        }
    }
    
    /// <summary>
    /// This method play sen
    /// </summary>
    /// <param name="id">
    /// A <see cref="System.Int32"/>
    /// </param>
    public void PlaySEN (int id) {
        if (SFX_SENVolume == 0) {
            return;
        }
        // Asking for the ambience already playing does nothing, so it does not restart; another
        // one stops it first.
        if (id != _playingSENId) {
            StopSEN ();
            _playingSENId = id;
            _sensArr [id].Play ();
        }
    }
    
    /// <summary>
    /// This method Stop sen
    /// </summary>
    public void StopSEN () {
        if (_playingSENId >= 0) {
            _sensArr [_playingSENId].Stop ();
            _playingSENId = -1;
        }
    }
    
    /// <summary>
    /// This method play music
    /// </summary>
    /// <param name="id">
    /// A <see cref="System.Int32"/>
    /// </param>
    public void PlayMusic (int id) {
        if (MusicVolume == 0) {
            return;
        }
        // Same rule as PlaySEN: a repeat request for the current track does not restart it.
        if (id != _playingMusicId) {
            StopMusic ();
            _playingMusicId = id;
            _musicsArr [id].Play ();
        }
    }
    
    /// <summary>
    /// This method stop music
    /// </summary>
    public void StopMusic () {
        if (_playingMusicId >= 0) {
            _musicsArr [_playingMusicId].Stop ();
            _playingMusicId = -1;
        }
    }
    
    /// <summary>
    /// This method return free all audio source
    /// </summary>
    /// <param name="id">
    /// A <see cref="System.Int32"/>
    /// </param>
    private int getFreeAudioSourceIndex (int id) {
        for (int i = _fishStartIndexArr [id], iEnd = _fishStartIndexArr [id] + SFXDataArr [id].count; i < iEnd; i++) {
            if (!_sfxsArr [i].isPlaying) {
                return i;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// This method set a sfx pitch
    /// </summary>
    /// <param name="index">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="pitchValue">
    /// A <see cref="System.Single"/>
    /// </param>
    public void SetSFXPitch (int index, float pitchValue) {
        if (index >= 0) {
            _sfxsArr [index].pitch = pitchValue;
        }
    }
    
    /// <summary>
    /// This method set a sfx volume
    /// </summary>
    /// <param name="index">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="volumeValue">
    /// A <see cref="System.Single"/>
    /// </param>
    public void SetSFXUserVolume (int index, float volumeValue) {
        if (index >= 0) {
            _fxUserVolumesArr [index] = volumeValue;
            _sfxsArr [index].volume = volumeValue * _shortVolumesArr [index];
            // A source that follows a transform takes the new volume from its tracking slot.
            for (int i = 0; i < _maxMovingObjLength; i++) {
                if (_movingObjTrsArr [i] && _movingObjAudSrcIndexArr [i] == index) {
                    _movingObjVolumsArr [i] = _shortVolumesArr [index] * volumeValue;
                }
            }
        }
    }
    
    // if we want the playsound and then jump call this method
    public bool IsPlayingSFX (int index) {
        return index >= 0 && _sfxsArr [index].isPlaying;
    }
    
    // if we want the playsen and then jump call this method
    public bool IsPlayingSEN (int id) {
        return id == _playingSENId;
    }
    
    // if we want the playMusic and then jump call this method
    public bool IsPlayingMusic (int id) {
        return id == _playingMusicId;
    }
    
    private void updateSFX_SENVolumes () {
        for (int i = 0; i < SFXDataArr.Length; i++) {
            for (int j = _fishStartIndexArr [i], jEnd = _fishStartIndexArr [i] + SFXDataArr [i].count; j < jEnd; j++) {
                // Stores the volume before user scaling so later calls can multiply in the
                // per-call volume, kept here for a playing source.
                _shortVolumesArr [j] = SFX_SENVolume * SFXDataArr [i].volume;
                _sfxsArr [j].volume = _shortVolumesArr [j] * _fxUserVolumesArr [j];
            }
        }
        // Moving sounds take their new base volume on the next Update, where distance falloff is
        // applied again.
        for (int i = 0; i < _maxMovingObjLength; i++) {
            if (_movingObjTrsArr [i]) {
                _movingObjVolumsArr [i] = _shortVolumesArr [_movingObjAudSrcIndexArr [i]] * _fxUserVolumesArr [_movingObjAudSrcIndexArr [i]];
            }
        }
        for (int i = 0; i < _sensArr.Length; i++) {
            _sensArr [i].volume = SFX_SENVolume * SENDataArr [i].volume;
        }
    }
    
    private void updateMusicVolumes () {
        for (int i = 0; i < _musicsArr.Length; i++) {
            _musicsArr [i].volume = MusicVolume * MusicDataArr [i].volume;
        }
    }
    
    /// <summary>
    /// This method turn on sound
    /// </summary>
    /// <param name="e">
    /// A <see cref="System.Boolean"/>
    /// </param>
    public override void OnPauseResume (bool e) {
        // Enables or disables this component first, which also starts or stops the moving-sound
        // Update.
        base.OnPauseResume (e);
        
        if (e) {
            // sfxs
            for (int i = 0; i < _pausedLoopSFXLength; i++) {
                _sfxsArr [_pausedLoopIndexesArr [i]].volume = _shortVolumesArr [_pausedLoopIndexesArr [i]] * _fxUserVolumesArr [_pausedLoopIndexesArr [i]];
                _sfxsArr [_pausedLoopIndexesArr [i]].Play ();
            }
        } else {
            // sfxs
            _pausedLoopSFXLength = 0;
            for (int i = 0; i < _sfxsArr.Length; i++) {
                if (_sfxsArr [i].loop && _sfxsArr [i].isPlaying) {
                    _pausedLoopIndexesArr [_pausedLoopSFXLength] = i;
                    _sfxsArr [i].Stop ();
                    _pausedLoopSFXLength++;
                }
            }
        }
    }
}
