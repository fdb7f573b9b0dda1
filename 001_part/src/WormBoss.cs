using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One worm move: the animation clip every part plays and the position its parent starts from.
/// A struct, so the slots of WormBoss's move array exist without being created.
/// </summary>
[System.Serializable]
public struct WormBossMoveData {
	public string MoveAnimName;
	public Vector3 StartPos;
}

/// <summary>
/// Boss driven by a chain of WaitManager callbacks: each startAction schedules the next one with
/// the id it picks, so exactly one chain should be alive at a time.
/// </summary>
public class WormBoss : PauseableObject {

	public int MaxLife;
	public float WormZ;  //All parts are sharing the same z value
	public float PartsTimeOffset;
	public float StartWaitDuration;  //the first attack will be start after StartWaitDuration
	public float HorinoztalCenter;  //all whole horinzotal movement will be center by this value
	public float DelayBetweenAttacks;  //the interval between two attacks
	public float ShakeAmount;  //the amount of shaking when worm is being attacked
	public float HurtBlinkValue;  //the target alpha value of the blink
	public float BlinkDuration;  //the duration between each blink
	public WormPartHitObject[] PartsArr;  //every part of worm including head
	public PackedSprite[] AllSprArr; //I am lazy and this is what I get: order: same as PartsArr
	public Vector3[] WormStartPosArr;  //the start local pos of the worm' movement

	private int _lastFreeMoveDataIndex;  //the last not being used _moveDatasArr index, starts from 0
	private int _curLife;
	private int _blinkCount;  //blink counter, use to avoid multiple blink loop
	private float _wormGoOutDuration;  //the total duration from worm item being move to worm finish its move
	private bool _isHurt;  //worms state, will be true when hurt by MainCharacter, will be false when finish its hurt state, or when start running the next attack
	private bool _isPlayedBothAngryAnim;  //two slam attack has both angry face anim, we need this bool to switch in between, will be reset to false on _isHurt = true
	private bool _blinking;
	private Transform _characterTransform;
	private Color _blinkColor;
	private Color _mainColor = Color.white;
	private PackedSprite _headSpr;
	private WormBossMoveData[] _moveDatasArr;


	#region public properties
	public bool IsHurt {get{return _isHurt;}}

	//we need public this for worm parts to get animation data
	public WormBossMoveData[] MoveDatasArr {get{return _moveDatasArr;}}

	#endregion

	protected override void Start () {
		base.Start();

		_headSpr = PartsArr[0].GetComponent<PackedSprite>();

		_curLife = MaxLife;
		// Delay between head and tail starting; e.g. 6 parts with PartsTimeOffset 0.2 gives 1.0
		// extra seconds before the tail finishes.
		_wormGoOutDuration = (PartsArr.Length - 1) * PartsTimeOffset;
		_characterTransform = MainCharacter.Instance.transform;
		// Four slots used as a ring so parts still reading an older move's data are not
		// overwritten by the next attack right away.
		_moveDatasArr = new WormBossMoveData[4];
		_blinkColor = _mainColor;
		// Blink colour is white with only alpha changed, so blinking alternates opacity, not tint.
		_blinkColor.a = HurtBlinkValue;

		// WormStartPosArr is indexed directly by action id, so it must be long enough for the
		// highest id used (23).
		for(int i = 0; i < WormStartPosArr.Length; ++i){
			WormStartPosArr[i].z = WormZ; //set z value for all worms position
		}

		// Id 0 is the stand-by case that shakes the camera before the first attack.
		WaitManager.Instance.Wait(StartWaitDuration, startAction, 0);  //game start, first attack waits for StartWaitDuration
	}

	public override void onGameState (GameState state)
	{
		base.onGameState (state);  //pause worm attack

		if(state == GameState.LevelStarted){
			resetMe();
		}
	}

	//if main character die, reset everything to initial state
	private void resetMe(){
		// Clearing _blinking ends any pending blink callback, since blinkColorChange only
		// continues while it is true.
		_isHurt = _isPlayedBothAngryAnim = _blinking = false;
		_blinkCount = 0;
		for(int i = 0; i < AllSprArr.Length; ++i){
			AllSprArr[i].SetColor(_mainColor);  //set all worm parts color to original color
		}

		_curLife = MaxLife;
		LevelGUI.Instance.UpdateBossLifeBar(1.0f);  //recover worm health point

		for(int i = 0; i < PartsArr.Length; ++i){
			PartsArr[i].MyAnimation.Rewind();  //reset animation
			PartsArr[i].MyAnimation.Sample();
			PartsArr[i].MyAnimation.Stop();
		}

		resetPos();  //put all worm parts somewhere far away

		// This starts a new chain with id 0; callbacks from the previous chain are not cancelled
		// here and rely on the base pause handling.
		WaitManager.Instance.Wait(StartWaitDuration, startAction, 0);  //wait for StartWaitDuration, and then begin attack
	}

	//put all worm parts somewhere far away
	private void resetPos(){
		for(int i = 0; i < PartsArr.Length; ++i){
			// Parking parts far off-screen keeps them from touching the hero between attacks.
			PartsArr[i].ParentTr.position = new Vector3(-1000, 0, 0);
		}
	}

	//go to hurt state, random blink, sound, return always false and count the life
	public bool OnUpHit(){
		GameSceneManager.Instance.PlayHitParticle((_characterTransform.position + PartsArr[PartsArr.Length - 1].PublicTransform.position) / 2);  //the hit particle position will always be between character and tail
		_isHurt = true;

		_curLife--;
		// Float division; e.g. 3 of 10 life gives 0.3 on the bar.
		LevelGUI.Instance.UpdateBossLifeBar((float)_curLife / (float)MaxLife);  //update worm health point, should be calculated from max life to current life

		SoundManager.Instance.PlaySFX(68, 1);
		StartBlink();

		return false;
	}

	//move every part of worm from its own transform.position to target
	private void moveWorm(string moveAnimName, Vector3 startPos, out float actionDuration){
		_moveDatasArr[_lastFreeMoveDataIndex].MoveAnimName = moveAnimName;
		_moveDatasArr[_lastFreeMoveDataIndex].StartPos = startPos;
		// Duration is read from the head only, so every part's clip with this name must share its
		// length.
		actionDuration = PartsArr[0].MyAnimation[_moveDatasArr[_lastFreeMoveDataIndex].MoveAnimName].length;  //all worm parts should have same length of animation

		for(int i = 0; i < PartsArr.Length; ++i){
			// Part i starts i * PartsTimeOffset later; each part reads its move data from the slot
			// index passed here.
			WaitManager.Instance.Wait(PartsTimeOffset * i, PartsArr[i].Move, _lastFreeMoveDataIndex);  //worm tail starts first
		}
	}

	//increase to next index
	private void IncreaseFreeMoveDataIndex(){ 
		// Wraps 0..3; e.g. after index 3 the next is 0.
		if(_lastFreeMoveDataIndex < _moveDatasArr.Length - 1) _lastFreeMoveDataIndex++;
		else _lastFreeMoveDataIndex = 0;
	}

	#region blink

	//calling by explorer, start the blink loop
	public void StartBlink(){
		_blinking = true;
		// Passing the current counter makes this the live loop; any older scheduled call carries a
		// stale count and stops.
		blinkColorChange(_blinkCount);
	}
	
	//calling by explorer, stop the blink loop
	public void StopBlink(){
		_blinking = false;
		for(int i = 0; i < AllSprArr.Length; ++i) AllSprArr[i].SetColor(_mainColor);
	}

	//this loop will call by itself again and again after _blinkCount increase
	private void blinkColorChange(int count){
		// Count mismatch drops duplicate loops started by repeated hits; clearing _blinking ends
		// the loop.
		if(_blinking && count == _blinkCount){  //if it is blinking right now and count is equal to the counter, loop
			// Even counts show the faded colour, odd counts the normal one.
			for(int i = 0; i < AllSprArr.Length; ++i) AllSprArr[i].SetColor(count % 2 == 1 ? _mainColor : _blinkColor); //overwrite default main color by count parity
			WaitManager.Instance.Wait(BlinkDuration, blinkColorChange, ++_blinkCount);  //another call after blink duration
		}
	}

	#endregion

	#region audio

	private void playWormShakeAudio(){
		SoundManager.Instance.PlaySFX(65, 0.8f);
		SoundManager.Instance.PlaySFX(65, 0.8f);
	}

	private void playWormSlamAudio(){
		SoundManager.Instance.PlaySFX(66, 0.8f);
		SoundManager.Instance.PlaySFX(66, 0.8f);
	}

	#endregion


	#region Action List
	//this is the main actionList, always start to selected from below several method
	private int moveBaseOnLife(){
		// At half life or below, integer division matters: MaxLife 5 switches at 2 left.
		if(_curLife <= MaxLife / 2){
			return Random.value < 0.5f ? 12 : 18;  //horinzotal move in center position
		}
		
		// Side is chosen from the hero's x so the worm comes out ahead of him rather than behind.
		if(_characterTransform.position.x < HorinoztalCenter){
			return Random.value < 0.5f ? 3 : 4;  //use item A
		}else{
			return Random.value < 0.5f ? 5 : 6;  //use item B
		}
		
		//item A and B have different anim
		//main idea - it will only go to the right place, not the place behind the main character, so main character can decide which way to go
	}


	//this method will calling after method finish its given duration
	//pass a int to startAction as attack selector
	private void startAction(int lastActionId){

		// Death is only allowed from ids 7, 9, 90 and 91, so a dying worm still finishes its
		// current attack.
		if(_curLife <= 0){  //if life is below zero, attack restart will end by die
			if(lastActionId == 7 || lastActionId == 9 || lastActionId == 90 || lastActionId == 91){ //can only die when it is not in attack/ going out attack animation
				// No level end if the hero died at the same time.
				if(!MainCharacter.Instance.IsDead) GameSceneManager.Instance.EndLevel();
				return;
			}
		}

		//the start of next attack
		IncreaseFreeMoveDataIndex();

		//this actionListId is add to avoid some problem happened because character hurt state timing - they are not being used, just for better logic reading
		switch(lastActionId){
		case 90:  //selecting new attack by main character hurt state
			resetPos();  //clear the item from hurt state
			if(_isHurt){
				_headSpr.PlayAnim("hurt");
				// Hurt leads to the slam combo 7-8 or 9-10, picked by the hero's side.
				lastActionId = _characterTransform.position.x < HorinoztalCenter ? 7 : 9;
			}else{
				_headSpr.PlayAnim("bite");
				lastActionId = moveBaseOnLife();
			}
			break;
		case 91:  //stop Worm state and select a  new attack
			_headSpr.PlayAnim("bite");
			// Hurt and blink are cleared here because the slam combo is over.
			_isHurt = false;
			StopBlink();
			lastActionId = moveBaseOnLife();
			break;
		case 92:  //horinzotal move, face left
			lastActionId = _characterTransform.position.x < HorinoztalCenter ? 14 : 15;
			break;
		case 93:  //horinzotal move, face right
			lastActionId = _characterTransform.position.x < HorinoztalCenter ? 21 : 20;
			break;
		}
		
		int newActionId;
		float actionDuration;

		switch(lastActionId){
		case 0:  //stand by mode at beginning
			actionDuration = DelayBetweenAttacks;
			CameraController.Instance.Shake(ShakeAmount, 3);  //enough shake
			playWormShakeAudio();
			newActionId = 1;
			break;
		case 1:
			_headSpr.PlayAnim("bite"); //animation before attack
			PartsArr[0].SetDir(false); //left with item
			moveWorm("WormMove_a", WormStartPosArr[lastActionId], out actionDuration);  //worm head going out anim
			// Waits for the tail too, since the head's clip length alone ends before the last part
			// finishes.
			actionDuration += _wormGoOutDuration; //add an extra time to wait for the rest of worm items
			CameraController.Instance.Shake(ShakeAmount, 2);
			playWormShakeAudio();
			newActionId = 90;  //start by character hurt state
			break;
		case 3:  //same pattern for all cases
			PartsArr[0].SetDir(false);
			moveWorm("WormMove_a", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration;
			CameraController.Instance.Shake(ShakeAmount, 2);
			playWormShakeAudio();
			newActionId = 90;
			break;
		case 4:  
			PartsArr[0].SetDir(true); //right with item
			moveWorm("WormMove_b", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration;
			CameraController.Instance.Shake(ShakeAmount, 2);
			playWormShakeAudio();
			newActionId = 90;
			break;
		case 5:  
			PartsArr[0].SetDir(false); 
			moveWorm("WormMove_a", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration; 
			CameraController.Instance.Shake(ShakeAmount, 2); 
			playWormShakeAudio();
			newActionId = 90;
			break;
		case 6:  
			PartsArr[0].SetDir(true);  
			moveWorm("WormMove_b", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration;
			CameraController.Instance.Shake(ShakeAmount, 2);
			playWormShakeAudio();
			newActionId = 90;
			break;
		case 7:
			_isHurt = false;  
			StopBlink();  //stop the hurt loop first
			PartsArr[0].SetDir(true); //look to the right to go left - animation side
			// No go-out time added: the follow-up 8 starts when the head's clip ends, making it a
			// combo.
			moveWorm("WormMove_c", WormStartPosArr[lastActionId], out actionDuration);  //this attack is combo with id 8, going in one side
			newActionId = 8;
			break;
		case 8:
			PartsArr[0].SetDir(true);  //same as previous case, still look to the right
			moveWorm("WormMove_d", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration;
			CameraController.Instance.Shake(ShakeAmount, 2);  
			playWormSlamAudio();
			// Two slams in a row alternate sides; the second pass goes to 91 to end the combo and
			// leave hurt state.
			newActionId = _isPlayedBothAngryAnim ? 91 : 9; //play angry faces for two times for better feeling
			_isPlayedBothAngryAnim = !_isPlayedBothAngryAnim;
			break;
		case 9:
			_isHurt = false;  
			StopBlink(); 
			PartsArr[0].SetDir(false); //look to the left to go right - animation side
			moveWorm("WormMove_e", WormStartPosArr[lastActionId], out actionDuration);  
			newActionId = 10;
			break;
		case 10:
			PartsArr[0].SetDir(false);  
			moveWorm("WormMove_f", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration;
			CameraController.Instance.Shake(ShakeAmount, 2);  
			playWormSlamAudio();
			newActionId = _isPlayedBothAngryAnim ? 91 : 7;
			_isPlayedBothAngryAnim = !_isPlayedBothAngryAnim;
			break;
		case 12:
			PartsArr[0].SetDir(true);  
			moveWorm("WormMove_g", WormStartPosArr[lastActionId], out actionDuration);  
			// Ids 12 and 18 lead to 92 or 93, where the follow-up is picked by the hero's side.
			CameraController.Instance.Shake(ShakeAmount, 2);   //next attack is combo
			playWormShakeAudio();
			newActionId = 92;
			break;
		case 14:
			PartsArr[0].SetDir(true);  
			moveWorm("WormMove_h", WormStartPosArr[lastActionId], out actionDuration);  
			newActionId = 16;
			break;
		case 15:
			PartsArr[0].SetDir(true);  
			moveWorm("WormMove_i", WormStartPosArr[lastActionId], out actionDuration);  
			newActionId = 17;
			break;
		case 16:
			PartsArr[0].SetDir(true);  
			moveWorm("WormMove_j", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration;
			CameraController.Instance.Shake(ShakeAmount, 2);  
			playWormSlamAudio();
			newActionId = 90;
			break;
		case 17:
			PartsArr[0].SetDir(true);  
			moveWorm("WormMove_j", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration;
			CameraController.Instance.Shake(ShakeAmount, 2);  
			playWormSlamAudio();
			newActionId = 90;
			break;
		case 18:
			PartsArr[0].SetDir(false);  
			moveWorm("WormMove_k", WormStartPosArr[lastActionId], out actionDuration);  
			CameraController.Instance.Shake(ShakeAmount, 2);   //next attack is combo
			playWormShakeAudio();
			newActionId = 93;
			break;
		case 20:
			PartsArr[0].SetDir(false);  
			moveWorm("WormMove_l", WormStartPosArr[lastActionId], out actionDuration);  
			newActionId = 22;
			break;
		case 21:
			PartsArr[0].SetDir(false);  
			moveWorm("WormMove_m", WormStartPosArr[lastActionId], out actionDuration);  
			newActionId = 23;
			break;
		case 22:
			PartsArr[0].SetDir(false);  
			moveWorm("WormMove_n", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration;
			CameraController.Instance.Shake(ShakeAmount, 2);  
			playWormSlamAudio();
			newActionId = 90;
			break;
		case 23:
			PartsArr[0].SetDir(false);  
			moveWorm("WormMove_n", WormStartPosArr[lastActionId], out actionDuration);  
			actionDuration += _wormGoOutDuration;
			CameraController.Instance.Shake(ShakeAmount, 2);  
			playWormSlamAudio();
			newActionId = 90;
			break;
		default:
			// Scheduling with id -1 lands here again, so a bad id keeps logging after each wait.
			actionDuration = -1;
			newActionId = -1;
			Debug.LogError("wrong actionId: " + lastActionId);
			break;
		}

		WaitManager.Instance.Wait(actionDuration, startAction, newActionId);
	}
	#endregion
}
