/*
 * Runs a witch boss fight as a chain of numbered actions. The chain is driven by StartAction,
 * delayed WaitManager callbacks, the per-frame portal and witch fades in Update, and the wand
 * animation's end callback. Each attack fades the portal particles in, moves the witch onto the
 * portal and fades her in, then acts, then fades her and the portal out. The fade-completion
 * branches in Update then choose the next action from _lastActionId, _isHurt and the remaining
 * life. Upward hits either knock the hat off or, once it is off, cost one life point and start a
 * blink. _lastActionId is shared state read by the fade branches, the hit handlers and the
 * animation callback, so a new action id must be handled in each of them that should react.
 */
using UnityEngine;
using System.Collections;

public class WitchBoss : PauseableObject 
{
	/// <summary>
	/// Also sets the revenge threshold through integer division, e.g. MaxLife 5 gives 5 / 2 = 2, so
	/// the second attack is chosen only at 2 life or less.
	/// </summary>
	public int MaxLife;
	/// <summary>
	/// Compared with the sprite's CurAnimIndex when an animation ends; only that animation fires
	/// magic.
	/// </summary>
	public int WandAnimIndex;			// 魔杖动画索引.
	public float MoveSpeed;				// 地面移动速度.
	public float HatRotateSpeed;		// 帽子旋转速度.
	public float HatJumpSpeed;			// 帽子跳动向上速度.
	public float FloatingSpeed;			// 浮动速度, 最大变化速度.
	public float FloatingAcc;			// 浮动变化加速度.
	public float DelayBetweenAttacks;	// 攻击之间的延迟时间.
	public float PortalWitchOffsetY;	// 传送门Y方向偏移量.
	public float FadeSpeed;				// 女巫帽子传送门出现消失的速度.
	public float MaxFirstAttackY;		// 第一种攻击人角色Y坐标大于此值也按照此值进行计算.
	public float BlinkDuration;			// 闪烁的持续时间.
	public float HurtBlinkValue;		// 闪烁时阶段的颜色a值.
	public float RevengeMagicDuration;	// 报复攻击攻击魔法持续时间.
	public float SecondAttackMagicDuration;// 第二种攻击攻击魔法持续时间.
	public float RevengeAttackDuration; // 报复攻击所执行的延迟时间.
	public float SecondAttackDuration;	// 第二种攻击执行的延迟时间(并不是完全进入State的时间, 而且离开女巫地面之后).
	public float SecondAttackPortalOffsetY;// 第二种传送门出现位置.
	/// <summary>
	/// x is the horizontal distance of each portal from CenterTr; y is added to the character's
	/// height before clamping to MaxFirstAttackY.
	/// </summary>
	public Vector2 FirstAttackPortalOffset;	// 第一种传送门偏移量.
	/// <summary>
	/// x is measured from CenterTr, but y is used as an absolute world height.
	/// </summary>
	public Vector2 RevengePortalOffset;		// 报复攻击传送门偏移量.
	/// <summary>
	/// x is mirrored for the left side; z is replaced in Start.
	/// </summary>
	public Vector2 MagicOffset; 		// 报复攻击的魔法初始偏移量.
	public PackedSprite WitchSpr; 		// witch自己.
	public PackedSprite BroomSpr; 		// witch的扫把.
	public PackedSprite HatSpr;   		// witch的hat.
	public WitchMagic MyWitchMagic;		// witch的魔法.
	public Transform CenterTr; 			// 地面中心点.
	public ParticleSystem WitchPortalParticleP1;// witch的传送门particle.
	public ParticleSystem WitchPortalParticleP2;
	public Collider LeftStopTrigger;	// 左侧停止.
	public Collider RightStopTrigger;   // 右侧停止.
	
	private Transform _transform; 		// Witch的Transform.
	private Transform _characterTr;		// 角色Transform.
	private Transform _portalTr;		// 传送门Transform.
	private Transform _hatSprTr;		// 帽子Transform.
	private Transform _myWitchMagicTr;	// Witch魔法Transform.
	private GameObject _hatGo;			// 女巫帽子Gameobject.
	private Vector3 _speed;      		// witch的速度向量.
	private Vector3 _firstAttackLeftPos;// 第一种传送门左边出现位置.
	private Vector3 _firstAttackRightPos;// 第一种传送门右边出现位置.
	private Vector3 _secondAttackPos;	// 第二种攻击传送门出现位置.
	private Vector3 _revengePortalPosLeft;	// 报复攻击传送门左边出现位置.
	private Vector3 _revengePortalPosRight;	// 报复攻击传送门右边出现位置.
	private Vector3 _hatResetPos;		// hat的位置.
	private Vector3 _magicOffsetLeft;	// 魔法偏移量.
	private Vector3 _magicOffsetRight;  // 魔法偏移量.
	private Vector3 _wandDirLeft;   	// 魔法方向.
	private Vector3 _wandDirRight;
	/// <summary>
	/// Starts true, and setDir flips sprite widths only when this flag changes.
	/// </summary>
	private bool _isLeft = true;		// 是否是向左移动.
	private bool _floationUp = true;	// 向上飘动还是向下飘动.
	private bool _isPortalFading;		// 传送门是否正在渐出或者渐入.
	private bool _isPortalFadeIn;		// 当前传送门是渐入还是渐出.
	private bool _isWitchFading;		// witch是否正在渐出或者渐入.
	private bool _faceMainCharacterInUpdate;// 是否需要持续面对角色.
	/// <summary>
	/// True only from a hit until the next frame, when iOnUpHit clears it.
	/// </summary>
	private bool _collideWithHatInThisFrame;// 是否在当前帧碰撞了帽子.
	private bool _isWitchFadeIn;		// 当前witch是渐入还是渐出.
	private bool _isHurt;               // 是否被击中过.
	private bool _blinking;				// 是否正在闪烁.
	private bool _hatDetached;			// 是否帽子已经分离.
	private bool _hatMoving;			// 帽子是否在移动.
	/// <summary>
	/// False during the first pass of a revenge attack and true during the second, so the revenge
	/// attack runs twice before the next action is chosen.
	/// </summary>
	private bool _isPlayedRevengeBothSide;// 报复攻击时是否是从两侧都进行过了.
	/// <summary>
	/// When false, the next first attack keeps the hat detached, leaving the witch open to damage.
	/// </summary>
	private bool _enableHatInNextAttack = true;// 在下次攻击中帽子是否会被敲飞.
	private int _curLife;              	// 当前Life.
	/// <summary>
	/// -1 before any action; otherwise the id last given to StartAction, from 0 to 5.
	/// </summary>
	private int _lastActionId = -1;     // 上次动作的ID.
	/// <summary>
	/// Also serves as a token, so that stale blink callbacks stop.
	/// </summary>
	private int _blinkCount;			// 当前闪烁的次数.
	/// <summary>
	/// Vertical displacement accumulated by the bobbing; its sign change flips the float direction.
	/// </summary>
	private float _nextFloatPos;    	// 距离上次位置的偏移值.
	private float _hatSpeed;			// 帽子向上移动的速度.
	private Color _witchColor = Color.white; //出现消失的颜色.
	private Color _mainColor = Color.white; // 正常颜色.
	private Color _portalColorP1;		// Portal的particle颜色P1.
	private Color _portalColorP2;		// Portal的particle颜色P2.
	private Color _blinkColor;			// 闪烁颜色.
	private Collider _magicCollider;    // 魔法碰撞cap.
	
	#region Accessor
	public Vector3 Speed
	{
		get
		{
			return _speed;
		}
	}
	
	/// <summary>
	/// The exact comparison with 1 holds because the fade-in clamps alpha to exactly 1f.
	/// </summary>
	public bool IsActive
	{
		get
		{
			// 如果受到击打
			return !_isHurt && _curLife > 0 && _witchColor.a == 1f;
		}
	}
	
	public bool IsCollideWithHatInThisFrame
	{
		get
		{
			return _collideWithHatInThisFrame;	
		}
	}
	
	#endregion // Accessor
	
	protected override void Start()
	{
		base.Start();
		
		// 取得组件.
		_transform = transform;
		_hatSprTr = HatSpr.transform;
		_hatResetPos = _hatSprTr.localPosition;
		_characterTr = MainCharacter.Instance.transform;
		_portalTr = WitchPortalParticleP1.transform;
		
		// 添加animationListener.
		WitchSpr.SetAnimCompleteDelegate(onAnimationEnd);
		
		// 初始当前生命值.
		_curLife = MaxLife;
		
		// 初始化速度.
		_speed.y = FloatingSpeed;
		
		// 取得最初的传送门particle的颜色.
		_portalColorP1 = WitchPortalParticleP1.startColor;
		_portalColorP2 = WitchPortalParticleP2.startColor;
		// Alpha 0 keeps the portal invisible until StartPortalFading raises it.
		_portalColorP1.a = _portalColorP2.a = 0f;
		WitchPortalParticleP1.startColor = _portalColorP1;
		WitchPortalParticleP2.startColor = _portalColorP2;
		
		// 计算两个传送门的位置.
		_firstAttackLeftPos = new Vector3(CenterTr.position.x - FirstAttackPortalOffset.x, 0 , _portalTr.position.z);
		_firstAttackRightPos = new Vector3(CenterTr.position.x + FirstAttackPortalOffset.x, 0 , _portalTr.position.z);
		// 计算第二种攻击的传送门的位置.
		_secondAttackPos = new Vector3(CenterTr.position.x, SecondAttackPortalOffsetY , _portalTr.position.z);
		
		// 将初始witch的颜色a值变为0.
		_witchColor.a = 0f;
		WitchSpr.SetColor(_witchColor);
		BroomSpr.SetColor(_witchColor);
		HatSpr.SetColor(_witchColor);
		
		// 闪烁颜色.
		_blinkColor = _mainColor;
		_blinkColor.a = HurtBlinkValue;
		
		// 报复攻击传送门位置复制.
		_revengePortalPosLeft = new Vector3(CenterTr.position.x - RevengePortalOffset.x, RevengePortalOffset.y , _portalTr.position.z);
		_revengePortalPosRight = new Vector3(CenterTr.position.x + RevengePortalOffset.x, RevengePortalOffset.y , _portalTr.position.z);
		
		// 设定魔法偏移量.
		_magicOffsetLeft = _magicOffsetRight = MagicOffset;
		_magicOffsetLeft.x = -_magicOffsetLeft.x;
		// The z offset is added to the witch's position when firing, so the magic lands at the
		// front particle layer, e.g. witch z 5 and layer 2 give an offset of -3 and a result of 2.
		_magicOffsetLeft.z = _magicOffsetRight.z = GameSceneManager.Instance.ParticleLayerFront - _transform.position.z;
		
		_hatGo = HatSpr.gameObject;
		// Wand directions point down and sideways, mirrored by facing.
		_wandDirLeft = new Vector3(-2, -1, 0);
		_wandDirRight = new Vector3(2, -1, 0);
		_magicCollider = MyWitchMagic.collider;
		_myWitchMagicTr = MyWitchMagic.transform;
		
		// 短暂计时后开始攻击.
		WaitManager.Instance.Wait(DelayBetweenAttacks, StartAction, 0);
	}
	
	public override void onGameState (GameState state)
	{
		base.onGameState (state);
		if(state == GameState.LevelStarted)
		{
			// A level (re)start puts every flag, colour and life back to its initial value and
			// requeues action 0.
			resetMe();
		}
	}
	
	/// <summary>
	/// Mirrors Start's state setup but reuses the portal positions already computed there.
	/// </summary>
	private void resetMe()
	{
		_hatSprTr.rotation = CoreManager.QuaternionIdentity;
		_hatSprTr.localPosition = _hatResetPos;
		_hatGo.SetActiveRecursively(true);
		_speed.x = 0f;
		_speed.y = FloatingSpeed;
		_floationUp = _enableHatInNextAttack = true;
		_isPortalFading = _isWitchFading = _faceMainCharacterInUpdate = _isHurt = _blinking = _hatDetached
			= _hatMoving = _isPlayedRevengeBothSide = false;
		setDir(true);
		_lastActionId = -1;
		_curLife = MaxLife;
		_blinkCount = 0;
		_nextFloatPos = _hatSpeed = 0f;
		_portalColorP1.a = _portalColorP2.a = 0f;
		WitchPortalParticleP1.startColor = _portalColorP1;
		WitchPortalParticleP2.startColor = _portalColorP2;
		_witchColor.a = 0f;
		WitchSpr.SetColor(_witchColor);
		BroomSpr.SetColor(_witchColor);
		HatSpr.SetColor(_witchColor);
		WitchSpr.StopAnim();
		HatSpr.StopAnim();
		LevelGUI.Instance.UpdateBossLifeBar(1f);
		// 短暂计时后开始攻击.
		WaitManager.Instance.Wait(DelayBetweenAttacks, StartAction, 0);
	}
	
	private void Update()
	{
		// Only during the second attack does the witch turn each frame to face the character.
		if(_faceMainCharacterInUpdate)
			setDir(_characterTr.position.x < _transform.position.x);
		// 传送门渐入
		if(_isPortalFading)
		{
			if(_isPortalFadeIn)
			{
				_portalColorP1.a += FadeSpeed * Time.deltaTime;
				// Clamping to 1 ends the fade; the branch for the current action then places the
				// witch and starts her fade-in.
				if(_portalColorP1.a > 1f)
				{
					_portalColorP1.a = 1f;
					_isPortalFading = false;
					// 将其坐标移动到传送门稍偏上的位置.
					if(_lastActionId == 1)
					{
						// 将其坐标移动到传送门稍偏上的位置.
						Vector3 pos = _portalTr.position;
						pos.y += PortalWitchOffsetY;
						pos.z = _transform.position.z;
						_transform.position = pos;
						
						StartWitchFading(true);
					}
					else if(_lastActionId == 3)
					{
						Vector3 pos = _portalTr.position;
						pos.y += PortalWitchOffsetY;
						pos.z = _transform.position.z;
						_transform.position = pos;
						
						StartWitchFading(true);
					}
					// 第二种攻击.
					else if(_lastActionId == 4)
					{
						// 持续面对角色.
						_faceMainCharacterInUpdate = true;
						// 将其坐标移动到传送门稍偏上的位置.
						Vector3 pos = _portalTr.position;
						pos.y += PortalWitchOffsetY;
						pos.z = _transform.position.z;
						_transform.position = pos;
						// 开启动画.
						WitchSpr.PlayAnim("Idle");
						HatSpr.PlayAnim("IdleOpen");
						StartWitchFading(true);
					}
				}
			}
			// 传送门渐出
			else
			{
				_portalColorP1.a -= FadeSpeed * Time.deltaTime;
				if(_portalColorP1.a < 0f)
				{
					_portalColorP1.a = 0f;
					_isPortalFading = false;
					// 报复攻击,结束后根据血量来选择.
					if(_lastActionId == 3)
					{
						// The first pass queues action 2 again, which picks its side from the
						// character's position anew; the second pass chooses by life.
						if(_isPlayedRevengeBothSide)
						{
							HatSpr.SetColor(_witchColor);
							_isPlayedRevengeBothSide = false;
							// Example with MaxLife 6: life 4 is more than 3, so action 0 follows;
							// life 3 leads to action 4.
							WaitManager.Instance.Wait(RevengeAttackDuration, StartAction, _curLife > MaxLife / 2 ? 0 : 4);
						}
						else
						{
							_isPlayedRevengeBothSide = true;
							WaitManager.Instance.Wait(RevengeAttackDuration, StartAction, 2);
						}
					}
					else if(_lastActionId == 5)
					{
						// 不再持续面对角色.
						_faceMainCharacterInUpdate = false;
						// 执行短暂延时之后开始攻击.
						WaitManager.Instance.Wait(DelayBetweenAttacks, StartAction, _isHurt ? 2 : 4);
						// 清楚击中状态.
						_isHurt = false;
					}
				}
			}
			// Both particle systems share the alpha of the first, so they fade together.
			_portalColorP2.a = _portalColorP1.a;
			WitchPortalParticleP1.startColor = _portalColorP1;
			WitchPortalParticleP2.startColor = _portalColorP2;
		}
		// Witch渐出渐入
		if(_isWitchFading)
		{
			if(_isWitchFadeIn)
			{
				_witchColor.a += FadeSpeed * Time.deltaTime;
				if(_witchColor.a > 1f)
				{
					_witchColor.a = 1f;
					_isWitchFading = false;
					// 第一种攻击开始移动.
					if(_lastActionId == 1)
					{
						// The witch slides toward the other side until a stop trigger halts her,
						// while the portal fades out behind her.
						_speed.x = _isLeft ? -MoveSpeed : MoveSpeed;
						StartPortalFading(false);
					}
					// 报复攻击.
					else if(_lastActionId == 3)
					{
						SoundManager.Instance.PlaySFX(53);
						WitchSpr.PlayAnim("Wand");
					}
					// 第二种攻击.
					else if(_lastActionId == 4)
					{
						SoundManager.Instance.PlaySFX(53);
						WitchSpr.PlayAnim("Wand");
						HatSpr.PlayAnim("WandOpen");
					}
				}
			}
			else
			{
				_witchColor.a -= FadeSpeed * Time.deltaTime;
				if(_witchColor.a < 0)
				{
					_witchColor.a = 0f;
					_isWitchFading = false;
					// 第一种攻击一次后.
					if(_lastActionId == 1)
					{
						// Reached when the hat was knocked off during the first attack, which
						// fades the witch out before she reaches a stop trigger.
						WaitManager.Instance.Wait(DelayBetweenAttacks, StartAction, 0);
					}
					// 报复攻击.
					else if(_lastActionId == 3 || _lastActionId == 5)
					{
						// The portal fade-out starts only after the witch has fully vanished.
						StartPortalFading(false);
					}
				}
			}
			
			WitchSpr.SetColor(_witchColor);
			BroomSpr.SetColor(_witchColor);
			// A detached hat is skipped, so it keeps the colour it was last given.
			if(!_hatDetached)
				HatSpr.SetColor(_witchColor);
		}
		
		// 浮动整理(使得其产生浮动而不是匀速上升).
		if(_floationUp)
		{
			_speed.y += FloatingAcc * Time.deltaTime;
			_nextFloatPos += _speed.y * Time.deltaTime;
			// 如果偏离值小于0, 则开始相反方向浮动效果.
			if(_nextFloatPos < 0)
			{
				_speed.y = -FloatingSpeed;
				_floationUp = false;
			}
		}
		else
		{
			_speed.y -= FloatingAcc * Time.deltaTime;
			_nextFloatPos += _speed.y * Time.deltaTime;
			// 如果偏离值大于0则开始向上浮动效果.
			if(_nextFloatPos > 0)
			{
				_speed.y = FloatingSpeed;
				_floationUp = true;
			}
		}
		// 设定位置(设定其基本Y方向上的方向速度).
		_transform.Translate(_speed * Time.deltaTime);
		
		// 帽子跳起以及旋转.
		if(_hatMoving)
		{
			// 旋转效果.
			_hatSprTr.Rotate(0f, 0f, HatRotateSpeed * Time.deltaTime);
			// 速度重力衰减.
			_hatSpeed -= GameSceneManager.Instance.G * Time.deltaTime;
			// 帽子弹起移动.
			_hatSprTr.Translate(0f, _hatSpeed * Time.deltaTime, 0f, Space.World);
		}
	}

	public override void OnPauseResume (bool e)
	{
		base.OnPauseResume (e);
		// Sprite components are enabled when e is true and disabled otherwise.
		HatSpr.enabled = WitchSpr.enabled = BroomSpr.enabled = e;
	}
	
	// 开始传送门渐入和渐出.
	private void StartPortalFading(bool fadeIn)
	{
		_isPortalFading = true;
		_isPortalFadeIn = fadeIn;
		// The alpha is reset to the start value, so a fade always runs through the full range.
		_portalColorP1.a = _portalColorP2.a = fadeIn ? 0 : 1;
		WitchPortalParticleP1.startColor = _portalColorP1;
		WitchPortalParticleP2.startColor = _portalColorP2;
		if(fadeIn)
			SoundManager.Instance.PlaySFX(71);
	}
	
	// 开始witch渐入渐出.
	private void StartWitchFading(bool fadeIn)
	{
		_isWitchFading = true;
		_isWitchFadeIn = fadeIn;
		_witchColor.a = fadeIn ? 0 : 1;
		WitchSpr.SetColor(_witchColor);
		BroomSpr.SetColor(_witchColor);
		HatSpr.SetColor(_witchColor);
	}
	
	// 动画结束的时候.
	private void onAnimationEnd(SpriteBase spr)
	{
		// 魔杖动画结束之后,在对应时刻生成魔法.
		if(spr.CurAnimIndex == WandAnimIndex)
		{
			// 报复攻击发射魔法.
			if(_lastActionId == 3)
			{
				MyWitchMagic.Fire(_transform.position + (_isLeft ? _magicOffsetLeft : _magicOffsetRight),
					_isLeft ? _wandDirLeft : _wandDirRight, RevengeMagicDuration);
				// 开始消失.
				StartWitchFading(false);
			}
			// 第二种攻击发射魔法.
			else if(_lastActionId == 4)
			{
				MyWitchMagic.Fire(_transform.position + (_isLeft ? _magicOffsetLeft : _magicOffsetRight),
					_isLeft ? _wandDirLeft : _wandDirRight, SecondAttackMagicDuration);
				// 打开魔法为开启状态.
				HatSpr.PlayAnim("IdleOpen");
				// 计时一定时间后进行下次攻击.
				WaitManager.Instance.Wait(SecondAttackDuration, StartAction, 5);
			}
			// Runs for either action whenever the wand animation ends.
			WitchSpr.PlayAnim("Idle");
		}
	}
	
	// 开始闪烁.
	public void StartBlink()
	{
		_blinking = true;
		blinkColorChange(_blinkCount);
	}
	
	// 结束闪烁.
	public void StopBlink()
	{
		_blinking = false;
		WitchSpr.SetColor(_mainColor);
		BroomSpr.SetColor(_mainColor);
	}
	
	// 变换闪烁颜色.
	private void blinkColorChange(int count)
	{
		if(_blinking && count == _blinkCount)
		{
			if(count % 2 == 1)
			{
				WitchSpr.SetColor(_mainColor);
				BroomSpr.SetColor(_mainColor);
			}
			else
			{
				WitchSpr.SetColor(_blinkColor);
				BroomSpr.SetColor(_blinkColor);
			}
			WaitManager.Instance.Wait(BlinkDuration, blinkColorChange, ++_blinkCount);	
		}
	}
	
	// 有来自主角的向上的打击.
	public bool OnUpHit()
	{
		// 帽子开启着不算.
		if(_lastActionId == 4 && !_hatDetached)
			return true;
		
		// 播放击中particle.
		GameSceneManager.Instance.PlayHitParticle((_characterTr.position + _transform.position) / 2f);
		// 重叠击中音效.
		SoundManager.Instance.PlaySFX(36);
		
		// 如果帽子已经移动. 说明是被直接打击.
		if(_hatDetached)
		{
			// 减少生命值.
			_curLife --;
			// 更新Boss生命值.
			LevelGUI.Instance.UpdateBossLifeBar((float)_curLife / (float)MaxLife);
			// 开始闪烁.
			StartBlink();
			// 设置下次攻击时帽子是关着的.
			_enableHatInNextAttack = _isHurt = true;
			// 播放被击中音效.
			SoundManager.Instance.PlaySFX(52);
		}
		else
		{
			// 飞起.
			_hatMoving = _hatDetached = true;
			_hatSpeed = HatJumpSpeed;
			// 设置下次攻击时帽子是关着的.
			_enableHatInNextAttack = false;
			// 在另外一处开始攻击.
			StartWitchFading(false);
		}
		_collideWithHatInThisFrame = true;
		StartCoroutine(iOnUpHit());
		return false;
	}
	
	// 碰撞重置.
	IEnumerator iOnUpHit()
	{
		yield return null;
		_collideWithHatInThisFrame = false;
	}
	
	// trigger进入时的处理.
	private void OnTriggerEnter(Collider c)
	{
		if(c == LeftStopTrigger || c == RightStopTrigger)
		{
			// 如果碰撞到mark则停止移动.
			if(_lastActionId == 1 && !_hatMoving)
			{
				_speed.x = 0f;
				// 结束闪烁.
				StopBlink();
				// 过短暂一段时间进入下一步攻击状态.
				WaitManager.Instance.Wait(DelayBetweenAttacks, StartAction, _isHurt ? 2 : 0);
				// 清空被击中状态.
				_isHurt = false;
			}
		}
		else if(c == _magicCollider)
		{
			OnMagicEnter ();
		}
	}
	
	// 当魔法进入时候.
	public void OnMagicEnter()
	{
		// 打掉魔法碰撞
		if(_lastActionId == 4 && !_hatDetached)
		{
			// 播放击中效果.
			GameSceneManager.Instance.PlayHitParticle((_transform.position + _myWitchMagicTr.position) / 2f);
			// 跳出帽子.
			_hatMoving = _hatDetached = true;
			_hatSpeed = HatJumpSpeed;
			// 播放被击中音效.
			SoundManager.Instance.PlaySFX(36);
		}
	}
	
	// 设定朝向.
	private void setDir(bool left)
	{
		if(_isLeft != left)
		{
			_isLeft = left;
			if(left)
			{
				WitchSpr.SetSize(Mathf.Abs(WitchSpr.width), WitchSpr.height);
				BroomSpr.SetSize(Mathf.Abs(BroomSpr.width), BroomSpr.height);
				HatSpr.SetSize(Mathf.Abs(HatSpr.width), HatSpr.height);
			}
			else
			{
				WitchSpr.SetSize(-Mathf.Abs(WitchSpr.width), WitchSpr.height);
				BroomSpr.SetSize(-Mathf.Abs(BroomSpr.width), BroomSpr.height);
				HatSpr.SetSize(-Mathf.Abs(HatSpr.width), HatSpr.height);
			}
		}
	}
	
	// 开始动作(不带方向).
	public void StartAction(int actionId)
	{
		StartAction(actionId, _isLeft);
	}
	
	// 开始动作(带方向).
	public void StartAction(int actionId, bool left)
	{
		_lastActionId = actionId;
		setDir(left);
		// Zeroing the vertical speed restarts the bobbing from rest.
		_speed.x = _speed.y = 0;
		// 选择不同攻击方式.
		switch(actionId)
		{
		// 动作选择.
		case 0:
			// 取得人物方向再传入.
			StartAction(1, _characterTr.position.x > CenterTr.position.x);
			break;
		// 第一种攻击.
		case 1:
			// 设定为可移动状态.
			_hatMoving = false;
			HatSpr.SetColor(_witchColor);
			// 只有在帽子关上的情况下可以自动开启.
			if(_enableHatInNextAttack)
			{
				// 帽子是关上情况下攻击, 下次机会可以攻击.
				_hatDetached = false;
				_hatSprTr.rotation = CoreManager.QuaternionIdentity;
				_hatSprTr.localPosition = _hatResetPos;
				_hatGo.SetActiveRecursively(true);
				WitchSpr.PlayAnim("Idle");
				HatSpr.PlayAnim("Idle");
			}
			else
				// 如果帽子是开启情况下攻击, 下次机会攻击时关上.
				_enableHatInNextAttack = true;
			// 开始从另外一侧攻击.
			if(left)
			{
				// 调整移动的高度.
				_firstAttackRightPos.y = Mathf.Min(_characterTr.position.y + FirstAttackPortalOffset.y, MaxFirstAttackY);
				// 传送门复位.
				_portalTr.position = _firstAttackRightPos;
			}
			else
			{
				// 调整移动的高度.
				_firstAttackLeftPos.y = Mathf.Min(_characterTr.position.y + FirstAttackPortalOffset.y, MaxFirstAttackY);
				// 传送门复位.
				_portalTr.position = _firstAttackLeftPos;
			}
			// 开始Portal出现.
			StartPortalFading(true);
			break;
		// 报复攻击.
		case 2:
			// 取得人物方向再传入.
			StartAction(3, _characterTr.position.x > CenterTr.position.x);
			break;
		// 第四种攻击.
		case 3:
			// 设定帽子运动状态.
			_hatGo.SetActiveRecursively(false);
			_hatMoving = false;
			_hatDetached = true;
			// 传送门复位.
			_portalTr.position = left ? _revengePortalPosRight : _revengePortalPosLeft;
			// 开始Portal出现.
			StartPortalFading(true);
			break;
		// 第二种攻击.
		case 4:
			// 设定帽子状态以及开关.
			_hatGo.SetActiveRecursively(true);
			HatSpr.SetColor(_witchColor);
			_hatMoving = _hatDetached = false;
			_hatSprTr.rotation = CoreManager.QuaternionIdentity;
			_hatSprTr.localPosition = _hatResetPos;
			// 传送门到相同位置.
			_portalTr.position = _secondAttackPos;
			// 开始Portal出现.
			StartPortalFading(true);
			break;
		// 离开地面.
		case 5:
			// 如果还活着的话, 则消失再出现.
			if(_curLife > 0)
			{
				StopBlink();
				StartWitchFading(false);
			}
			// 否则进入离开状态.
			else if(!MainCharacter.Instance.IsDead)
			{
				GameSceneManager.Instance.EndLevel();
			}
			break;
		}
	}
}
