/*
 * Drives the player character: joystick and roll events from CEventSystem become facing,
 * CharacterController movement and queued aiManager commands, and class-specific attack buttons
 * build skill or combo commands for the hero type in PlayerManager. Incoming skills go through
 * OnSkillEnter, which either reflects a stun during a parry or breaks the current command with a
 * hit-reaction state, then applies buffs, damage and death. Derived stats add the CurrentWeapon
 * bonuses to the PlayerAttribute values, so Attribute and CurrentWeapon must both be set before
 * stats or HP are read. ChangeWeapon instantiates weapon models under the hand roots, registers
 * their Weapon and trail components, and leaves weapons disabled until Attack turns them on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Player : Character
{
	public static Player instance;

	public CharacterController mController;
	PlayerAttribute _Attribute;
	
	public PlayerAttribute Attribute{
		get{
			return _Attribute;
		}
		set{
			_Attribute = value;	
		}
	}
	
	public float MaxHp{
		get
		{
			// Base HP plus the equipped weapon's bonus, e.g. 400 + 100 gives 500. AddHp clamps to
			// this value, so a weapon change also moves the cap.
			return Attribute.HP + CurrentWeapon.CalcHp();
		}
	}
	
	public float MaxMp{
		get{
			return Attribute.MP + CurrentWeapon.CalcMp();
		}
	}
	
	public float MaxPhyAttack{
		get{
			return Attribute.PhysicsAttack + CurrentWeapon.CalcPhyAttack();
		}
	}
	
	public float MaxMagicAttack{
		get{
			return Attribute.MagicAttack + CurrentWeapon.CalcMagicAttack();
		}
	}
	
	public GameObject root_LeftHand = null, root_RightHand = null;
	
	public UISlider UI_HP {
		set;
		get;
	}
		
	public UISlider UI_MP {
		set;
		get;
	}
	
	//current weapon.
	public DBC_WEAPON CurrentWeapon {
		set;
		get;
	}
	
	/// <summary>
	/// Filled only by LockForwardEnemy and returned by GetTarget; ClearTarget empties it.
	/// </summary>
	Monster currentEnemy;
	
	void Start ()
	{
		mController = gameObject.GetComponent<CharacterController> ();
		if (mController == null) {
			Debug.LogError ("can not find CharacterController");
		}
		
		mAnimator = gameObject.GetComponent<Animator>();
		if (mAnimator == null) {
			Debug.LogError ("can not find Animator");
		}
		
		// The player begins with weapons off, the same state StopAttack and ChangeWeapon return
		// to.
		enableWeapon(false, null);
	}
	
	/// <summary>
	/// Init calls this and Release undoes it; the three events share HandleEvents, which branches
	/// on the event id.
	/// </summary>
	public void RegistEvent()
	{
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_MOVE, HandleEvents);
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_STOP_MOVE, HandleEvents);
		CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_ROLL, HandleEvents);
	}
	
	public void UnRegistEvent()
	{
		CEventSystem.Instance.UnRegistEventHandle(GAME_EVENT_ID.GE_START_MOVE, HandleEvents);
		CEventSystem.Instance.UnRegistEventHandle(GAME_EVENT_ID.GE_STOP_MOVE, HandleEvents);
		CEventSystem.Instance.UnRegistEventHandle(GAME_EVENT_ID.GE_START_ROLL, HandleEvents);
	}
	
	public override void Release()
	{
		base.Release();
		UnRegistEvent();
	}
	
	public override void Init()
	{
		base.Init ();
		RegistEvent();
	}
	
	#region implemation
	
	/// <summary>
	/// HP lives in the PlayerAttribute, not in this object, so it follows whatever Attribute is
	/// assigned.
	/// </summary>
	public override float CurrentHP{
		get{
			return Attribute.CurrentHP;
		}
		set{
			Attribute.CurrentHP = value;	
		}
	}
	
	public override float CurrentMP{
		get
		{
			return Attribute.CurrentMP;
		}
		set
		{
			Attribute.CurrentMP = value;	
		}
	}
	
	/// <summary>
	/// Resources paths for the quality effect: the wizard path is used for weapon type 1 and the
	/// warrior path for every type other than 1 and 2.
	/// </summary>
	private string qualityParticleWarrior = "Particles/zs_wuqi_tx";
	private string qualityParticleWizard = "Particles/fs_wuqi_tx";
	#endregion
	
	void Update ()
	{
		// When BaseUpdate reports false, the frame does nothing more, not even the camera follow.
		if (!BaseUpdate()) {
			return;	
		}
		
		// Drop checks and floor snapping run only while the player is in control, so knockback and
		// other states can move the body freely.
		if (!OutOfControl) {
			checkDropping();	
		}
		
		if (!OutOfControl) {
			ForceOnFloor ();	
		}
		
		Vector3 realPos = getRealPosition();
		// The camera follows the player's real position except while a bullet-time camera
		// animation owns it.
		if (!SceneCamera.Instance.IsPlayingBulletTimeAnim()) {
			SceneCamera.Instance.lookAt(ref realPos);	
		}
	}
	
	bool IsMoving()
	{
		// The Run animator flag doubles as the moving state, set by HandleEvents and cleared by
		// StopMove.
		return mAnimator.GetBool ("Run");
	}
	
	public void HandleEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
	{
		// All input is ignored while the game is not running.
		if (!GameInfoManager.Instance.IsGameRuning()) {
			return;	
		}
		
		if (gameEventId == GAME_EVENT_ID.GE_START_MOVE) {
			if (OutOfControl) {
				return;	
			}
			
			// vParam carries joystick x and y as strings; any other count is ignored. Example: (0,
			// 1) becomes (0, 0, 1), which the camera rotation turns toward the camera's forward
			// direction.
			if (vParam.Count == 2) {
				Vector3 moveDir = new Vector3 (Convert.ToSingle (vParam [0]), 0, Convert.ToSingle (vParam [1]));
				Vector3 up = new Vector3 (moveDir.x, 0, moveDir.z);
				if (Camera.main != null) {
					moveDir = Camera.main.transform.rotation * up;
				}
				// Dropping the height part after the rotation keeps movement flat even with a
				// tilted camera; normalizing then gives a unit direction.
				moveDir.y = 0;
				moveDir.Normalize ();
				
				// Facing can change even when moving is refused, so the player can turn during a
				// command that blocks movement.
				if (CanChangeDirection()) {
					FaceDir (moveDir);
				}
				
				// Movement is allowed only while aiManager has no busy command; this check comes
				// after facing on purpose.
				if (!EnableMove()) {
					return;
				}
				mAnimator.SetBool ("Run", true); 
				MoveByDir (moveDir);
				
				//通知鼠标移动
				Vector3 ballDir = new Vector3 (Convert.ToSingle (vParam [0]), Convert.ToSingle (vParam [1]), 0);
				ballDir.Normalize ();
				// The on-screen ball moves 20 units along the unit joystick direction, e.g. (3, 4)
				// gives (12, 16, 0).
				UIGoManager.Instance.directionBall.transform.localPosition = ballDir.magnitude * ballDir * 20f;
			}
		} else if (gameEventId == GAME_EVENT_ID.GE_STOP_MOVE) {
			StopMove ();
			UIGoManager.Instance.directionBall.transform.localPosition = Vector3.zero;
		} else if (gameEventId == GAME_EVENT_ID.GE_START_ROLL) {
			//set fackdir
			if(vParam.Count == 2)
			{
				Vector3 moveDir = new Vector3 (Convert.ToSingle (vParam [0]), 0, Convert.ToSingle (vParam [1]));
				Vector3 up = new Vector3 (moveDir.x, 0, moveDir.z);
				// Same camera-relative mapping as for movement, but the roll direction is not
				// normalized before FaceDir.
				moveDir = Camera.main.transform.rotation * up;
				moveDir.y = 0;
				FaceDir (moveDir);
			}
			StartRoll();
		}
	}
		
	void StartRoll()
	{
		// A roll is refused while the current command cannot be broken; with no command it always
		// proceeds.
		if (aiManager.GetCurrentCmd () != null && !aiManager.GetCurrentCmd ().EnableBreak()) {
			return;	
		}
		StopMove ();
		// Each hero class has its own roll skill; WIZARD uses WizardRollSkill, the others a plain
		// CommandSkill.
		switch (PlayerManager.Instance.CurrentPlayerType) {
		case PlayerType.WARRIOR:
				CommandSkill c = new CommandSkill (PlayerManager.Instance.wSkillRoll, this);
				aiManager.AddNewCmd (c);
				break;
			case PlayerType.WIZARD:
				WizardRollSkill command = new WizardRollSkill (PlayerManager.Instance.wiRoll1, this);
				aiManager.AddNewCmd (command);
				break;
		case PlayerType.SUMMONER:
				CommandSkill cSummoner = new CommandSkill (PlayerManager.Instance.summonerRoll, this);
				aiManager.AddNewCmd (cSummoner);				
			break;
			default:
				break;
		}
	}
	
	//停止行走
	public override void StopMove ()
	{
		if (mAnimator) {
			mAnimator.SetBool ("Run", false); 
		}
	}
	
	//向前位移。
	public override void MoveForward (float distance)
	{
		mController.Move(transform.forward * distance);
	}
	
	public override void MoveByDir (Vector3 moveDir)
	{
		if(BulletTimeSystem.Instance.IsPlaying)
			mController.Move (GetCalcSpeed() * moveDir * Time.deltaTime * 1f / 0.15f);
		else
			mController.Move (GetCalcSpeed() * moveDir * Time.deltaTime);
	}
	
	public bool EnableMove()
	{
		return aiManager.IsFree();
	}
	
	//攻击
	public override void Attack (Character target, DBC_SKILL_CFG skillInfo)
	{
		// Restarting the animator state at time zero lets a repeated attack play from the start.
		mAnimator.ForceStateNormalizedTime (0.0f);
		mAnimator.SetBool (skillInfo.aniName, true);
		enableWeapon(true, skillInfo);
	}
	
	//停止攻击
	public override void StopAttack (DBC_SKILL_CFG skillInfo)
	{
		mAnimator.SetBool (skillInfo.aniName, false);
		enableWeapon(false, null);
	}
	
	//技能进入
	public override void OnSkillEnter (DBC_SKILL_CFG skillCfg, Character skillSource, Vector3 enterPos)
	{
		// Invincible or dead players ignore the skill entirely: no damage, buff, sound or
		// reaction.
		if (Invincible) {
			return;	
		}
					
		if (IsDead()) {
			return;	
		}
		
		float damage = CalcDamage(skillCfg, skillSource);
		CommandBase current = aiManager.GetCurrentCmd();
		// A hit taken during a parry stuns the attacker for 2 seconds, shakes the camera and
		// cancels the damage; the buff and hit sound below still apply.
		if (current is CommandParry && skillSource != null) {
			StopState state = new StopState (skillSource, 2.0f, "Particles/xuanyun", skillSource.collider.bounds.size.y); 
			skillSource.aiManager.BreakWithState (state);
			SceneCamera.Instance.shake ();
			damage = 0;
		} else if (current == null || current.EnableBreak()) {
			StopMove ();		
			if (skillCfg.IsHitFly ()) {
				HitFly hitFly = new HitFly (this, 2.0f, enterPos, skillCfg.hitBehaviorParam, true);		  
				aiManager.BreakWithState (hitFly);	
			} else if (skillCfg.IsHitBack ()) {
				// Knockback distance is hitBehaviorParam scaled by 0.03, e.g. a param of 100
				// pushes 3 units over 0.4 seconds.
				HitBackState hitBackState = new HitBackState (this, 0.4f, enterPos, skillCfg.hitBehaviorParam*0.03f);
				aiManager.BreakWithState (hitBackState);
			} else if (skillCfg.isStop ()) {
				StopState state = new StopState (this, 2.0f, "Particles/xuanyun", (collider as CharacterController).height);
				aiManager.BreakWithState (state);
			} else if (skillCfg.IsFloating ()) {
				Floating floating = new Floating (this);
				aiManager.BreakWithState (floating);
			} else {
				BeHitState beHitState	= new BeHitState (this, 0.2f);
				aiManager.BreakWithState (beHitState);
			}
		}
		
		//add skill buff if it has.
		if (skillCfg.buffIndex >= 0) {
			buffManager.AddBuff (skillCfg.buffIndex);	
		}
		
		PlayAudioBeHit ();
		
		// Only positive damage is shown, subtracted and breaks the combo count, so a parried hit
		// keeps the combo.
		if (damage > 0) {
			OnDamage (damage);
			DoubleHitSystem.Instance.BreakHit ();
		}
		
		// Death is checked after damage so the killing blow triggers it, using the hit position
		// and strength for the knockback.
		if (IsDead ()) {
			OnDeath (false, enterPos, skillCfg.hitBehaviorParam);
		}
	}
	
	//受伤
	public override void OnDamage (float damage)
	{
		// The shown number and the rating total are truncated toward zero, e.g. 12.7 shows as 12;
		// HP itself is not clamped at zero here.
		UIDamageManager.Instance.NewDamage (gameObject, (int)damage, Color.red);
		RatingSystem.Instance.AddBeHitDamage ((uint)damage);
		Attribute.CurrentHP -= damage;
	}
	
	public override void Destroy ()
	{

    }
	
	//死亡
	protected override void OnDeath (bool cutBody, Vector3 forcePos, float hitStrength)
	{	
		BeFly (forcePos, hitStrength);
		SceneCamera.Instance.PlayerDead (this);
	}
	
	//返回武士可以攻击的对象
	public override Character GetTarget()
	{
		return currentEnemy; 	
	}

	
	public void ClearTarget()
	{
		currentEnemy = null; 	
	}
	
	public Character LockForwardEnemy()
	{
		// Stores the found monster so later GetTarget calls return it; the result may be null when
		// none qualifies.
		currentEnemy = MonsterGenerator.Instance.findMonsterForAttack (this.transform.position, this.transform.forward, Mathf.PI / 4); 
		return currentEnemy;
	}	
	
	void GenerateAttackCmd()
	{
		// A running combo is advanced instead of starting a new one, so repeated attack presses
		// chain the four combo skills.
		CommandComboSkill comboSkill = aiManager.GetCurrentCmd() as CommandComboSkill;
		if (PlayerManager.Instance.CurrentPlayerType == PlayerType.SUMMONER) {
			faceBestMonster();
		}
		if (comboSkill != null) {
			comboSkill.ActiveNextSkill();
		} else {
			CommandComboSkill cmdAttack = new CommandComboSkill (this);
			if (PlayerManager.Instance.CurrentPlayerType == PlayerType.WARRIOR) {
				cmdAttack.comboAttack01 = PlayerManager.Instance.wSkillAttack01;
				cmdAttack.comboAttack02 = PlayerManager.Instance.wSkillAttack02;
				cmdAttack.comboAttack03 = PlayerManager.Instance.wSkillAttack03;
				cmdAttack.comboAttack04 = PlayerManager.Instance.wSkillAttack04;
				// Idle animations and their durations follow attacks one to three; warrior and
				// summoner use different clips and timings.
				cmdAttack.attackIdleAnim[0] = "W_Attack01_Idle";
				cmdAttack.attackIdleAnim[1] = "W_Attack02_Idle";
				cmdAttack.attackIdleAnim[2] = "W_Attack03_Idle";
				cmdAttack.attackIdleTime[0] = 0.7f;
				cmdAttack.attackIdleTime[1] = 0.433f;
				cmdAttack.attackIdleTime[2] = 0.467f;
			} else if (PlayerManager.Instance.CurrentPlayerType == PlayerType.SUMMONER) {
				cmdAttack.comboAttack01 = PlayerManager.Instance.summonerSkillAttack01;
				cmdAttack.comboAttack02 = PlayerManager.Instance.summonerSkillAttack02;
				cmdAttack.comboAttack03 = PlayerManager.Instance.summonerSkillAttack03;
				cmdAttack.comboAttack04 = PlayerManager.Instance.summonerSkillAttack04;
				cmdAttack.attackIdleAnim[0] = "S_Attack01_Idle";
				cmdAttack.attackIdleAnim[1] = "S_Attack02_Idle";
				cmdAttack.attackIdleAnim[2] = "S_Attack03_Idle";
				cmdAttack.attackIdleTime[0] = 0.13f;
				cmdAttack.attackIdleTime[1] = 0.1f;
				cmdAttack.attackIdleTime[2] = 0.367f;
			}
			
			aiManager.AddNewCmd (cmdAttack);
		}
	}
	
	public override void HitBack(Vector3 hitLength)
	{
		// Knockback moves the body only while the controller is enabled.
		if (mController.enabled) {
			mController.Move (hitLength);	
		}
	}
	
	public void WarriorAttack()
	{
		StopMove ();
		GenerateAttackCmd();
	}
	
	public void WarriorChongZhuang()
	{
		StopMove ();
		CommandSkill command = new CommandSkill (PlayerManager.Instance.wSkillChongZhuang, this);
		aiManager.AddNewCmd (command);
	}
	
	public void WarriorParry()
	{
		StopMove ();
		CommandParry command = new CommandParry (PlayerManager.Instance.wSkillParry, this);
		aiManager.AddNewCmd (command);
	}
	
	public void WarriorRotationAttack()
	{
		StopMove ();
		CommandSkill command = new CommandSkill (PlayerManager.Instance.wSkillRotationAttack, this);
		aiManager.AddNewCmd (command);
	}
	
	public void faceBestMonster()
	{
		Monster enemy = LockForwardEnemy ()as Monster;
		if (enemy != null) {
			FaceTo(enemy.getRealPosition());	
		}
	}
	
	public void WizardAttackFireBall()
	{
		if (aiManager.IsFree()) {
			StopMove ();
			faceBestMonster();
			CommandSkill command = new CommandSkill (PlayerManager.Instance.wizardSkillCommon, this);
			aiManager.AddNewCmd (command);
		}
	}
	
	public void WizardAttackIcicle()
	{
		StopMove ();
		faceBestMonster();
		CommandSkill command = new CommandSkill (PlayerManager.Instance.wizardSkillIcicle, this);
		aiManager.AddNewCmd (command);
	}
	
	public void WizardAttackLaser()
	{
		// When a command is running, the same button stops it instead of queueing a new laser.
		if (aiManager.IsFree()) {
			StopMove ();
			faceBestMonster();
			CommandSkill command = new CommandSkill (PlayerManager.Instance.wizardSkillLaser, this);
			aiManager.AddNewCmd (command);
		} else {
			aiManager.StopCommand();
		}
	}
	
	public void WizardAttackThunder()
	{
		StopMove ();
		CommandSkill command = new CommandSkill (PlayerManager.Instance.wizardSkillFireRain, this);
		aiManager.AddNewCmd (command);
	}
	
	public void SummonerAttack()
	{
		StopMove ();
		GenerateAttackCmd();
	}
	
	public void SummonerPuppet()
	{
		StopMove ();
		// The puppet command is built with 4 and 0 and targets monsters.
		CallPuppet callPuppet = new CallPuppet(PlayerManager.Instance.summonerCallPuppet, this, 4, 0, AttackTargetType.MONSTER);
		aiManager.AddNewCmd (callPuppet);
	}
	
	public void SummonerBetray()
	{
		StopMove ();
		BetrayCommand command = new BetrayCommand (PlayerManager.Instance.summonerBetray, this, 4.0f);
		aiManager.AddNewCmd (command);
	}
	
	public void SummonerTrap()
	{
		StopMove ();
		TrapCommand command = new TrapCommand (PlayerManager.Instance.summonerTrap, this);
		aiManager.AddNewCmd (command);
	}
	/****************属性相关******************/
	public override float GetSpeed()
	{
		return Attribute.MoveSpeed;	
	}
	
	public override float GetPhysicsAttack ()
	{
		return MaxPhyAttack;
	}
	
	public override float GetMagicAttack ()
	{
		return MaxMagicAttack;
	}
	
	public override float GetPhysicsDefence()
	{
		return Attribute.PhysicsDefence;	
	}
	
	public override float GetMagicDefence ()
	{
		return Attribute.MagicDefence;	
	}
	
	public override void AddHp(float hp)
	{
		base.AddHp (hp);
		// The base class adds first and this clamps afterwards, e.g. MaxHp 500, current 480,
		// adding 50 gives 500.
		if (CurrentHP > MaxHp) {
			CurrentHP = MaxHp;
		}
	}
	
	public override void AddMp(float mp)
	{
		base.AddMp (mp);
		// Same clamp as AddHp, against base MP plus the weapon bonus.
		if (CurrentMP > MaxMp) {
			CurrentMP = MaxMp;	
		}
	}
		
	public void ChangeRightWeapon(DBC_WEAPON rightWeapon)
	{
		ChangeWeapon(rightWeapon, 1);
	}
	
	public void ChangeLeftWeapon(DBC_WEAPON leftWeapon)
	{
		ChangeWeapon(leftWeapon, 0);
	}
		
	public GameObject LeftWeapon {
		set;
		get;
	}
	
	public GameObject RightWeapon {
		set;
		get;
	}
	
	public void ChangeWeapon(DBC_WEAPON weapon)
	{
		// attachType picks the hand: 0 left, 1 right, 2 both (the model is created once per hand);
		// any other value is ignored.
		switch(weapon.attachType)
		{
			case 0:
				ChangeWeapon(weapon, 0);
				break;
			case 1:
				ChangeWeapon(weapon, 1);
				break;
			case 2:
				ChangeWeapon(weapon, 0);
				ChangeWeapon(weapon, 1);
				break;
			default:
				break;
		}
	}
	
	public void ChangeWeapon(DBC_WEAPON weapon, int leftOrRightHand)
	{
		// A null weapon or one without a model name leaves the current weapon and models
		// untouched.
		if (weapon == null || string.IsNullOrEmpty(weapon.modelName)) {
			return;	
		}
		// CurrentWeapon is replaced before the model loads, so MaxHp and the other stats change at
		// once.
		CurrentWeapon = weapon;
		GameObject go = Instantiate (Resources.Load(weapon.modelName)) as GameObject;
		switch(leftOrRightHand)
		{
				case 0:
					// The new model is parented first and the old model for that hand destroyed,
					// so each hand holds one model; a hand index other than 0 or 1 leaves the
					// model unparented.
					go.transform.parent = root_LeftHand.transform;
					if (LeftWeapon != null) {
						Destroy(LeftWeapon);
					}
					LeftWeapon = go;
					break;
				case 1:
					go.transform.parent = root_RightHand.transform;
					if (RightWeapon != null) {
						Destroy(RightWeapon);
					}
					RightWeapon = go;
					break;
				default:
					break;
		}
		
		go.transform.localPosition = Vector3.zero;
		Weapon w = go.GetComponent<Weapon> ();
		if (w != null) {
			w.Owner = this;
			// The Weapon component gets this player as owner and joins mWeaponList, as trails join
			// AllTrails.
			mWeaponList.Add (w);
		}
		
		MeleeWeaponTrail trail = go.GetComponentInChildren<MeleeWeaponTrail> ();
		if (trail != null) {						
			AllTrails.Add (trail);
		}
		
		// Only weapons with quality above zero get an effect, and type 2 never does.
		if (weapon.quality > 0) {
			if (weapon.type != 2) {
				GameObject particle = null;
				if (weapon.type == 1) {
					particle = Instantiate (Resources.Load (qualityParticleWizard)) as GameObject;
				} else {
					particle = Instantiate (Resources.Load (qualityParticleWarrior)) as GameObject;
				}
				switch(leftOrRightHand)
				{
					case 0:
					case 1:
						particle.transform.parent = go.transform;
						break;
					default:
						break;
				}
				particle.transform.localPosition = Vector3.zero;
			}
		}
		// Weapons from the new model start disabled until the next Attack enables them.
		enableWeapon(false, null);
	}
	
}
