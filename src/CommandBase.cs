/*
 * Defines the command lifecycle that characters run: Init once, Tick repeatedly until Finish is
 * set, then Release. EnableBreak and CanChangeDirection tell the caller whether the command can be
 * interrupted or turned. CommandSkill uses this to cast a configured skill. It spends HP and MP in
 * Init and charges a cost again each elapsed second. It spawns the skill particle after readyTime,
 * slides the caster forward during a timed window, and restores hand attachments and attached
 * particles in Release.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base command. Subclasses track elapsed time in startTime or costTime as each needs.
/// </summary>
public class CommandBase {
	public float startTime = 0;
	public float costTime = 0;

	public CommandBase(Character me) {
		Me = me;
	}

	public Character Me {
		get;
		set; 		
	}

	public bool Finish {
		get;
		set;
	}


	public virtual void Init() {
	}

	public virtual void Tick() {
		
	}

	public virtual void Release() {
		
	}

	/// <summary>
	/// By default a command can't be interrupted and doesn't allow the caster to turn.
	/// </summary>
	public virtual bool EnableBreak() {
		return false;
	}

	public virtual bool CanChangeDirection() {
		return false;
	}
}


public class CommandSkill : CommandBase {
	protected DBC_SKILL_CFG skillInfo;

	private float moveForwardLength = 0f;
	private float moveStartTime;
	private float moveEndTime;
	/// <summary>
	/// Total run time, taken from the skill's lifeTime. A lifeTime of zero or less finishes the
	/// command before it ticks.
	/// </summary>
	private float allTime = 0.1f;

	private bool alreadySpell = false;
	/// <summary>
	/// Whole seconds of costTime already charged, used to fire the per-second cost.
	/// </summary>
	private int lastMin;

	GameObject attachedParticle;

	public CommandSkill(DBC_SKILL_CFG skill, Character me) : base(me) {	
		skillInfo = skill;
		SkillParticle = skillInfo.GetParticle();

		allTime = skillInfo.lifeTime;
		if (allTime <= 0) {
			Finish = true;
		}
		// moveForwardTime holds a start and an end time separated by '-'. Empty or "0" leaves both
		// at 0, so no forward slide happens.
		if (!string.IsNullOrEmpty(skill.moveForwardTime) && skill.moveForwardTime != "0") {
			string timeStr = skill.moveForwardTime.Trim ();
			moveStartTime = System.Convert.ToSingle(timeStr.Split('-') [0]);
			moveEndTime = System.Convert.ToSingle(timeStr.Split('-') [1]);
		}
	}

	public DBC_SKILL_CFG Skill() {
		return skillInfo;
	}

	public DBC_PARTICLE SkillParticle {
		get;
		set;
	}

	public override bool EnableBreak() { 
		return skillInfo.EnableBreak ();
	}

	public override void Init() { 
		// If the caster can't pay, the command ends at once and nothing is played.
		if(!CheckSpellCondition()) {
            Finish = true;
            return;
        }
		startTime = TimeSystem.Instance.GetTimeNow();
		Me.Attack(Me.GetTarget(), skillInfo);
		Me.PlayAudioByName(skillInfo.audioName);

		// Skills with no ready delay spawn their particle immediately; the others wait for Tick.
		if(skillInfo.readyTime <= 0) {
			SpellSkill ();
			alreadySpell = true;
		}

		if (skillInfo.selfBufferIndex >= 0) {
			DBC.COMMON_DBC buffData = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_BUFF_CFG);
			DBC_BUFF_CFG buff = buffData.Search_Index_EQU<DBC_BUFF_CFG>(skillInfo.selfBufferIndex);
			Me.buffManager.AddBuff(buff);
		}
    }

	public bool CheckSpellCondition() {
		// HP must stay strictly above the cost, so a skill can never bring its caster to zero HP.
		// MP may drop to exactly zero.
		if(Me.CurrentHP > skillInfo.consumeHpOnce && Me.CurrentMP >= skillInfo.consumeMpOnce) {
			Me.CurrentHP -= skillInfo.consumeHpOnce;
			Me.CurrentMP -= skillInfo.consumeMpOnce;
			return true;
		}

		return false;
	} 

	public override void Tick () {
		float deltaTime = TimeSystem.Instance.GetDeltaTime(Me is Player);

        costTime += deltaTime;

		// Finish is set but the tick keeps going, so a late spell or forward step can still run on
		// the last frame.
		if (costTime >= allTime) {
			Finish = true;
		}

		// With lastMin 0, costTime reaching 1.02 charges once and sets lastMin to 1. The next
		// charge comes at 2.0.
		if(costTime - lastMin >= 1f) {
			lastMin = (int)costTime;
			CallFuncPerMin();
		}

		if(costTime >= skillInfo.readyTime && !alreadySpell) {
			SpellSkill ();
			alreadySpell = true;
		}

		if(skillInfo.moveForwardDistance > 0 && 
			   costTime >= moveStartTime &&
				costTime <= moveEndTime &&
				skillInfo.moveForwardDistance > moveForwardLength) {

			// The distance is spread evenly over the window. A 3-unit slide over 0.2 to 0.8 with
			// deltaTime 0.02 moves 0.1 per tick.
			float moveNow = (deltaTime / (moveEndTime - moveStartTime)) * skillInfo.moveForwardDistance;
			moveForwardLength += moveNow;

			Me.MoveForward(moveNow);
		}
	}

	/// <summary>
	/// Despite its name, this runs once per elapsed second of the skill. If the caster can't pay,
	/// the skill ends.
	/// </summary>
	void CallFuncPerMin() {
		if(Me.CurrentHP > skillInfo.consumeHpPerMin && Me.CurrentMP >= skillInfo.consumeMpPerMin) {
			Me.CurrentHP -= skillInfo.consumeHpPerMin;
			Me.CurrentMP -= skillInfo.consumeMpPerMin;

		} else  {
			Finish = true;
		}
	}

	public override void Release() { 
		FinishSpell ();
	}

	void SpellSkill() {
		if (SkillParticle != null) {
			
			GameObject go = Me.getLoactor(SkillParticle.locatorName);

			Vector3 dir = Vector3.zero, targetPos = Vector3.zero;

			// Spawn point preference: the particle's locator, then the ragdoll root, then the
			// character's own position.
			Vector3 myPos =	(go != null ? go.transform.position : (Me.ragdollRoot != null) ? Me.ragdollRoot.transform.position : Me.transform.position);
			
			Character target = Me.GetTarget();
			if(target == null) {
				dir = Me.transform.forward;
				targetPos = Vector3.zero;
			} else {
				targetPos = target.transform.position;
			}
			
			// Straight-flying particles, run types 0 and 4, aim at the target's ragdoll root when
			// there is one. A player casting a summoner attack spawns from a hand, and that hand's
			// ornament is hidden until FinishSpell shows it again.
			if(SkillParticle.runType == 0 || SkillParticle.runType == 4) {
				if (target != null && target.ragdollRoot != null)
					targetPos = target.ragdollRoot.transform.position;

				Player player = (Me as Player);
				if(player != null) {
                    if(skillInfo.id == PlayerManager.Instance.summonerSkillAttack01.id)
                    {
                        //左手施法 隐藏左手饰品
                        myPos = player.root_LeftHand.transform.position;
                        player.root_LeftHand.SetActive(false);
                    }
                    else if(skillInfo.id == PlayerManager.Instance.summonerSkillAttack02.id)
                    {
                        //右手施法 隐藏右手饰品
                        myPos = player.root_RightHand.transform.position;
                        player.root_RightHand.SetActive(false);
                    }
                    else if(skillInfo.id == PlayerManager.Instance.summonerSkillAttack03.id)
                    {
                        //双手施法 隐藏双手饰品
                        myPos = player.root_LeftHand.transform.position;
                        player.root_LeftHand.SetActive(false);
                        player.root_RightHand.SetActive(false);
                    }
				}
			}

			// Without a target, dir stays as the caster's forward direction.
			if(target != null) {
				dir = targetPos - myPos;
				dir.Normalize();
			}
			Spell(skillInfo, dir, myPos);
		}
	}

	void FinishSpell() {
        // Destroys only a particle parented by StayWithPeople. Detached projectiles live on by
        // themselves.
        Me.StopAttack(skillInfo);
		if(attachedParticle != null) {
			GameObject.Destroy(attachedParticle);
		}

        //施法完了 恢复饰品
        Player player = (Me as Player);
        if(player != null)
        {
            if(skillInfo.id == PlayerManager.Instance.summonerSkillAttack01.id)
            {
                player.root_LeftHand.SetActive(true);
            }
            else if(skillInfo.id == PlayerManager.Instance.summonerSkillAttack02.id)
            {
                player.root_RightHand.SetActive(true);
            }
            else if(skillInfo.id == PlayerManager.Instance.summonerSkillAttack03.id)
            {
                player.root_LeftHand.SetActive(true);
                player.root_RightHand.SetActive(true);
            }
        }
    }

	

	/// <summary>
	/// Places the pooled particle and flattens its direction to the ground plane. It sets the hit
	/// layer from the caster's side, attaches SkillSpell with the skill and owner, then applies
	/// run-type behaviour.
	/// </summary>
	internal void Spell(DBC_SKILL_CFG skillInfo, Vector3 flyDir, Vector3 myPos)
	{
		GameObject go = GameGoManager.Instance.GetParticleByName (SkillParticle.particle1Name);
		
		if(go != null) {
			go.transform.position = myPos + new Vector3(0, 0.1f, 0);
			go.SetActive(true);

			flyDir.y = 0;
			go.transform.rotation = Quaternion.LookRotation(flyDir);
			// Particles on the AttackAll layer keep it. Otherwise a player's particle hits
			// monsters and a monster's particle hits the player.
			if(go.layer != LayerManager.AttackAll) {
				if(Me.gameObject.layer == LayerManager.PlayerLayer) {
					go.layer = LayerManager.AttackMonster;
				} else if(Me.gameObject.layer == LayerManager.MonsterLayer) {
					go.layer = LayerManager.AttackPlayer;
				}
			}

            if (BulletTimeSystem.Instance.IsPlaying)
            {
                go.AddComponent<PlayParticleNormalSpeed>();
            }

            SkillSpell info = go.addComponent<SkillSpell>();
			info.SkillCfg = skillInfo;
			info.Owner = Me;
			switch(SkillParticle.runType) {
			case 0: 
				FlyOnLine(go, flyDir, myPos);
				break;
			case 1:
				StayWithPeople(go, true);
				break;
			case 2:
				StayWithPeople(go, false);
				break;
			case 3:{
				//扇型范围转播放粒子方式攻击
				AttackAroundPeople(SkillParticle.particle1Name, myPos, skillInfo.range);
				GameObject.Destroy(go);
			}
				break;
			case 4: {
				Player player = (this.Me as Player);
				if(player != null) {
					player.faceBestMonster();
				}
				// After turning the player toward the best monster, the particle flies along the
				// new forward direction, not the aim computed earlier.
				FlyOnLine(go, Me.transform.forward, myPos);
			}

                break;
            case 5:
            {
                Player player = (Me as Player);
                if(player != null)
                {
                    player.LockForwardEnemy();
                }
                
                ShowWithEnemy(go, Me.GetTarget());
            }
                break;
            case 6:
            {
                Player player = (Me as Player);
                if(player != null)
                {
                    player.LockForwardEnemy();
                }

                ShowWithEnemy(go, Me.GetTarget());

                if (go.transform.childCount > 0)
                {
                    // The first child also gets its own SkillSpell, so it can hit with the same
                    // skill and owner.
                    SkillSpell childInfo = go.transform.GetChild(0).gameObject.addComponent<SkillSpell>();
                    childInfo.SkillCfg = skillInfo;
                    childInfo.Owner = Me;
                }

            }
                break;
            case 7:
            {
                    Player player = (Me as Player);
                    if (player != null)
                    {                        
                        go.transform.position = player.getRealPosition() + Me.transform.forward * 1.8f + new Vector3(0, 1, 0);
                        go.transform.rotation = Quaternion.LookRotation(Me.transform.forward);
                    }
                    
            }
                break;
                default:
				go.transform.rotation = Quaternion.LookRotation(Me.transform.forward);

				break;
			}
		}
	}

    void ShowWithEnemy(GameObject go, Character enemy) {
        if (enemy == null) {
            // Without an enemy, the particle is pushed forward by the skill range from its spawn
            // point.
            Vector3 range = Me.transform.forward * skillInfo.range;
            go.transform.position = go.transform.position + range;
        } else {
            go.transform.position = enemy.transform.position;
        }
    }

	/// <summary>
	/// Spawns up to skillInfo.level copies of the particle. Monsters in range get one each first,
	/// and any count left goes to random points in a square of half-width range around myPos. With
	/// level 3 and one monster in range, one copy lands on the monster and two land at random.
	/// </summary>
	void AttackAroundPeople(string particleName, Vector3 myPos, float range) {
		int count = skillInfo.level;
		List<Monster> findList = MonsterGenerator.Instance.getRangeMonster (myPos, range);
		foreach (var item in findList) {
			GameObject go = GameGoManager.Instance.GetParticleByName(particleName);
			go.transform.position = item.transform.position;
			go.transform.rotation = Quaternion.identity;
			
			SkillSpell info = go.addComponent<SkillSpell>();
			info.SkillCfg = skillInfo;
			info.Owner = Me;
			
			// When level is 0 or less, the first monster still gets a copy before this returns.
			if(--count <= 0)
				return;
		}

		for (int i=0; i<count; i++) {
			float dixX = Random.Range(-range, range);
			float dixZ = Random.Range(-range, range);
			Vector3 pos = new Vector3(myPos.x + dixX, myPos.y, myPos.z + dixZ);
			GameObject go = GameGoManager.Instance.GetParticleByName(particleName);
			go.transform.position = pos;
			go.transform.rotation = Quaternion.identity;
			
			SkillSpell info = go.addComponent<SkillSpell>();
			info.SkillCfg = skillInfo;
			info.Owner = Me;			
		}		
	}

	/// <summary>
	/// Only attached particles are remembered for destruction in Release. Gravity is turned off
	/// either way so the particle doesn't fall.
	/// </summary>
	void StayWithPeople(GameObject go, bool joinAble) {
		if (joinAble) {
			attachedParticle = go;
			GameObject locator = Me.getLoactor(SkillParticle.locatorName);
			go.transform.parent = locator != null ? locator.transform : Me.transform;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localPosition = Vector3.zero;
		}
		
		Rigidbody rigid = go.GetComponent<Rigidbody>();
		if (rigid) {
			rigid.useGravity = false;
		}
	}
	
	void FlyOnLine(GameObject go, Vector3 flyDir, Vector3 myPos) {
		Rigidbody rigid = go.GetComponent<Rigidbody>();
		if (rigid) {
			rigid.useGravity = false;
			Vector3 moveDir = flyDir * SkillParticle.particle1Speed;
			rigid.velocity = moveDir;
            if (BulletTimeSystem.Instance.IsPlaying)
            {
                // Bullet time multiplies projectile speed by five.
                rigid.velocity *= 5;
            }
		}
	}

	public override bool CanChangeDirection() { 
		return skillInfo.canChangeDir > 0;
	}
}
