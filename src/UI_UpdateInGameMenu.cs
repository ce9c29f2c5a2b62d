/*
 * Drives the in-game HUD: each frame it copies the current player's HP, MP and experience into
 * sliders, shows bottle counts, level and gold, and advances skill cooldown masks. Skill and
 * bottle methods share one pattern: refuse while the matching start time is nonzero, check mana or
 * stock, record the start time from TimeSystem, show the mask, then act through PlayerManager.
 * UpdateMask reads those start times to fade each mask and clears them once the cooldown has
 * passed. GE_CHANGE_PLAYER swaps the head icons and GE_CHANGE_GOLD plays the gold animation.
 */
using UnityEngine;

public class UI_UpdateInGameMenu : MonoBehaviour
{
    #region field
    public UISlider sliderExp;

    public UISlider sliderHp;

    public UISlider sliderMp;

    public UILabel playerLv;

    public UISprite firstIcon;

    public UISprite secondIcon;

    public UILabel redNum;

    public UILabel blueNum;

    public UILabel goldNum;

    public Animation goldAnim;

    // mask
    public Renderer maskWCrash;

    public Renderer maskWRotation;

    public Renderer maskWParry;

    public Renderer maskWiLaser;

    public Renderer maskWiFireRain;

    public Renderer maskWiIcicle;

    public Renderer maskSCallPuppet;

    public Renderer maskSBetray;

    public Renderer maskSTrap;

    public Renderer maskBlood;

    public Renderer maskMana;

    /// <summary>
    /// Time each cooldown began, as read from TimeSystem. 0 means the skill or bottle is ready, and
    /// UpdateMask sets it back to 0 when the cooldown ends.
    /// </summary>
    private float cdWCrashStart = 0;
    private float cdWRotationStart = 0;
    private float cdWParryStart = 0;
    private float cdWiLaserStart = 0;
    private float cdWiFireRainStart = 0;
    private float cdWiIcicleStart = 0;
    private float cdSCallPuppetStart;
    private float cdSBetrayStart = 0;
    private float cdSTrapStart = 0;
    private float cdBlood = 0;
    private float cdMana = 0;

    /// <summary>
    /// Cooldown lengths in TimeSystem units. When the component is enabled, ReadAllSkillCooldown
    /// replaces the 1.0 defaults it reads from PlayerManager skill data.
    /// </summary>
    private float cdWCrashTime = 1.0f;
    private float cdWRotationTime = 1.0f;
    private float cdWParryTime = 1.0f;
    private float cdWiLaserTime = 1.0f;
    private float cdWiFireRainTime = 1.0f;
    private float cdWiIcicleTime = 1.0f;
    private float cdSCallPuppetTime = 1.0f;
    private float cdSBetrayTime = 1.0f;
    private float cdSTrapTime = 1.0f;

    #endregion

    #region main

    // Use this for initialization
    void Start()
    {
        // Both events go to the same handler, which tells them apart by id.
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_CHANGE_PLAYER, this.HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_CHANGE_GOLD, this.HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, System.Collections.Generic.List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_CHANGE_PLAYER)
        {
            // The player type comes from PlayerManager, not from the event parameters, which this
            // handler ignores.
            UpdateRoleHead(PlayerManager.Instance.CurrentPlayerType);
        }
        else if(gameEventId == GAME_EVENT_ID.GE_CHANGE_GOLD)
        {
            goldAnim.Play();
        }
    }

    void Update()
    {
        // HP and MP are shown as current over maximum, so a full bar is 1. Experience is cast to
        // float so the division is done in floating point even if the fields are integers.
        Player currPlayer = PlayerManager.Instance.CurrentPlayer;
        PlayerAttribute attr = currPlayer.Attribute;

        sliderHp.sliderValue = attr.CurrentHP/currPlayer.MaxHp;

        sliderMp.sliderValue = attr.CurrentMP /currPlayer.MaxMp;
        sliderExp.sliderValue = (float)attr.CurrentExp / (float)attr.MaxExp;
        redNum.text = GameInfoManager.Instance.Infos.BloodBottle.ToString();
        blueNum.text = GameInfoManager.Instance.Infos.ManaBottle.ToString();

        // The [00FF00] prefix is an NGUI color tag that draws the level in green.
        playerLv.text = "[00FF00]" + attr.Level ;
        goldNum.text = GameInfoManager.Instance.Infos.Gold.ToString();

        // Runs every frame, so masks fade and clear even when no button is pressed.
        UpdateSkillCoolDown();

        
    }

    void OnEnable()
    {
        // Each time the HUD is enabled, cooldown lengths are read again and all running cooldowns
        // and masks are cleared, so a cooldown does not carry over into a new showing.
        ReadAllSkillCooldown();
    }
    #endregion

    #region partner function


    void ChangeRole()
    {
        // Calls PollPlayer, then refreshes the icons from CurrentPlayerType as it stands
        // afterwards, then dismisses the change-hero tip if it is showing.
        PlayerManager.Instance.PollPlayer();
        UpdateRoleHead(PlayerManager.Instance.CurrentPlayerType);
        CheckChangeRoleTip();
    }

    void CheckChangeRoleTip()
    {
        // Closing the tip also resumes the game and marks UITIP_CHANGE_HERO as shown, so switching
        // heroes doubles as dismissing the tip.
        if(UIGoManager.Instance.goHelpChangeHero.activeSelf)
        {
            UIGoManager.Instance.goHelpChangeHero.SetActive(false);
            Vector3 pos = UIGoManager.Instance.goHelpChangeHeroParent.transform.localPosition;
            pos.z = 0;
            UIGoManager.Instance.goHelpChangeHeroParent.transform.localPosition = pos;
            GameInfoManager.Instance.ResumeGame();
            GameInfoManager.Instance.SetAlreadyShowTip((uint)UITipType.UITIP_CHANGE_HERO);
        }
    }

    void UpdateRoleHead(PlayerType currType)
    {
        // Any other type falls to default and leaves the current sprites unchanged.
        switch(currType)
        {
            case PlayerType.WARRIOR:
                firstIcon.spriteName = "Head_W";
                secondIcon.spriteName = "Head_W2";
                break;

            case PlayerType.WIZARD:
                firstIcon.spriteName = "Head_Wi";
                secondIcon.spriteName = "Head_Wi2";
                break;

            case PlayerType.SUMMONER:
                firstIcon.spriteName = "Head_S";
                secondIcon.spriteName = "Head_S2";
                break;

            default: break;
        }
    }

    /** read the figure for cooldown */
    void ReadAllSkillCooldown()
    {
        cdWCrashTime = PlayerManager.Instance.wSkillChongZhuang.coolDownTime;
        cdWRotationTime = PlayerManager.Instance.wSkillRotationAttack.coolDownTime;
        cdWParryTime = PlayerManager.Instance.wSkillParry.coolDownTime;
        cdWiFireRainTime = PlayerManager.Instance.wizardSkillFireRain.coolDownTime;
        cdWiIcicleTime = PlayerManager.Instance.wizardSkillIcicle.coolDownTime;
        cdSCallPuppetTime = PlayerManager.Instance.summonerCallPuppet.coolDownTime;
        cdSBetrayTime = PlayerManager.Instance.summonerBetray.coolDownTime;
        cdSTrapTime = PlayerManager.Instance.summonerTrap.coolDownTime;

        // Zeroing each start time and hiding each mask puts every skill and both bottles back in
        // the ready state.
        cdWCrashStart = 0;
        maskWCrash.gameObject.SetActive(false);
        cdWParryStart = 0f;
        maskWParry.gameObject.SetActive(false);
        cdWRotationStart = 0f;
        maskWRotation.gameObject.SetActive(false);

        cdWiFireRainStart = 0;
        maskWiFireRain.gameObject.SetActive(false);
        cdWiIcicleStart = 0f;
        maskWiIcicle.gameObject.SetActive(false);

        cdSCallPuppetStart = 0;
        maskSCallPuppet.gameObject.SetActive(false);
        cdSBetrayStart = 0;
        maskSBetray.gameObject.SetActive(false);
        cdSTrapStart = 0;
        maskSTrap.gameObject.SetActive(false);

        cdMana = 0;
        maskMana.gameObject.SetActive(false);
        cdBlood = 0;
        maskBlood.gameObject.SetActive(false);
    }

    void UpdateSkillCoolDown()
    {
        UpdateMask(cdWCrashTime, ref cdWCrashStart, ref maskWCrash);
        UpdateMask(cdWParryTime, ref cdWParryStart, ref maskWParry);
        UpdateMask(cdWRotationTime, ref cdWRotationStart, ref maskWRotation);
        UpdateMask(cdWiFireRainTime, ref cdWiFireRainStart, ref maskWiFireRain);
        UpdateMask(cdWiIcicleTime, ref cdWiIcicleStart, ref maskWiIcicle);
        UpdateMask(cdSCallPuppetTime, ref cdSCallPuppetStart, ref maskSCallPuppet);
        UpdateMask(cdSBetrayTime, ref cdSBetrayStart, ref maskSBetray);
        UpdateMask(cdSTrapTime, ref cdSTrapStart, ref maskSTrap);
        // Both bottles use a fixed cooldown of 1 TimeSystem unit.
        UpdateMask(1, ref cdMana, ref maskMana);
        UpdateMask(1, ref cdBlood, ref maskBlood);
    }

    /// <summary>
    /// Idle entries (startTime 0) are skipped. Otherwise _Progress runs from 1 toward 0 as the
    /// cooldown passes: with maxTime 4, start 10 and now 11, span is 1, p is 0.25 and _Progress is
    /// 0.75. At now 14, span equals maxTime, so the start time resets to 0 and the mask hides.
    /// </summary>
    private void UpdateMask(float maxTime, ref float startTime, ref Renderer mask)
    {
        if (startTime != 0)
        {
            float span = TimeSystem.Instance.GetTimeNow() - startTime;
            if (span < maxTime)
            {
                float p = span/maxTime;
                mask.material.SetFloat("_Progress", 1-p);
            }
            else
            {
                startTime = 0;
                mask.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Compares current MP with the skill's cost without spending it. When MP is short it pushes
    /// the Msg_ManaNotEnough key and returns false, so the caller stops before starting a cooldown.
    /// </summary>
    bool CheckManaEnable(float mana)
    {
        if (PlayerManager.Instance.CurrentPlayer.Attribute.CurrentMP < mana)
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_ManaNotEnough");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Basic attack with no cooldown or mana check.
    /// </summary>
    void Warrior_Attack()
    {
        PlayerManager.Instance.CurrentPlayer.WarriorAttack();
    }

    /// <summary>
    /// The cooldown check comes first, so a cooling skill only shows the cooldown message. The
    /// start time is recorded only after the mana check passes, so a failed cast starts no
    /// cooldown. The other cooldown skills below follow the same steps.
    /// </summary>
    void Warrior_ChongZhuang()
    {
        if(cdWCrashStart != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (!CheckManaEnable(PlayerManager.Instance.wSkillChongZhuang.consumeMpOnce))
            return;

        cdWCrashStart = TimeSystem.Instance.GetTimeNow();
        maskWCrash.gameObject.SetActive(true);
        PlayerManager.Instance.CurrentPlayer.WarriorChongZhuang();
    }

    void Warrior_Parry()
    {
        if(cdWParryStart != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (!CheckManaEnable(PlayerManager.Instance.wSkillParry.consumeMpOnce))
            return;

        cdWParryStart = TimeSystem.Instance.GetTimeNow();
        maskWParry.gameObject.SetActive(true);
        PlayerManager.Instance.CurrentPlayer.WarriorParry();
    }

    void Warrior_RotationAttack()
    {
        if(cdWRotationStart != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (!CheckManaEnable(PlayerManager.Instance.wSkillRotationAttack.consumeMpOnce))
            return;

        cdWRotationStart = TimeSystem.Instance.GetTimeNow();
        maskWRotation.gameObject.SetActive(true);
        PlayerManager.Instance.CurrentPlayer.WarriorRotationAttack();
    }


    /// <summary>
    /// No cooldown or mana check here.
    /// </summary>
    void Wizard_AttackFireBall()
    {
        PlayerManager.Instance.CurrentPlayer.WizardAttackFireBall();
    }


    void Wizard_AttackIcicle()
    {
        if(cdWiIcicleStart != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (!CheckManaEnable(PlayerManager.Instance.wizardSkillIcicle.consumeMpOnce))
            return;

        cdWiIcicleStart = TimeSystem.Instance.GetTimeNow();
        maskWiIcicle.gameObject.SetActive(true);
        PlayerManager.Instance.CurrentPlayer.WizardAttackIcicle();
    }


    /// <summary>
    /// No cooldown or mana check here.
    /// </summary>
    void Wizard_AttackLaser()
    {
        PlayerManager.Instance.CurrentPlayer.WizardAttackLaser();
    }


    /// <summary>
    /// Uses the fire-rain cooldown, mana cost and mask, so its cooldown is the one shown on
    /// maskWiFireRain.
    /// </summary>
    void Wizard_AttackThunder()
    {
        if (cdWiFireRainStart != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (!CheckManaEnable(PlayerManager.Instance.wizardSkillFireRain.consumeMpOnce))
            return;

        cdWiFireRainStart = TimeSystem.Instance.GetTimeNow();
        maskWiFireRain.gameObject.SetActive(true);
        PlayerManager.Instance.CurrentPlayer.WizardAttackThunder();
    }

    /// <summary>
    /// Basic attack with no cooldown or mana check.
    /// </summary>
    void Summoner_Attack()
    {
        PlayerManager.Instance.CurrentPlayer.SummonerAttack();
    }

    void Summoner_puppet()
    {
        if (cdSCallPuppetStart != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (!CheckManaEnable(PlayerManager.Instance.summonerCallPuppet.consumeMpOnce))
            return;

        cdSCallPuppetStart = TimeSystem.Instance.GetTimeNow();
        maskSCallPuppet.gameObject.SetActive(true);
        PlayerManager.Instance.CurrentPlayer.SummonerPuppet();
    }

    void Summoner_betray()
    {
        if (cdSBetrayStart != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (!CheckManaEnable(PlayerManager.Instance.summonerBetray.consumeMpOnce))
            return;

        cdSBetrayStart = TimeSystem.Instance.GetTimeNow();
        maskSBetray.gameObject.SetActive(true);
        PlayerManager.Instance.CurrentPlayer.SummonerBetray();
    }

    void Summoner_trap()
    {
        if (cdSTrapStart != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (!CheckManaEnable(PlayerManager.Instance.summonerTrap.consumeMpOnce))
            return;

        cdSTrapStart = TimeSystem.Instance.GetTimeNow();
        maskSTrap.gameObject.SetActive(true);
        PlayerManager.Instance.CurrentPlayer.SummonerTrap();
    }


    /// <summary>
    /// A dead player can't drink, and the cooldown is checked before stock. With bottles in stock,
    /// the cooldown starts only when PlayerManager.DrinkBlueBottle returns true. With none, it
    /// tries to buy one and pushes a success or failure message key. A bought bottle is not drunk
    /// here, so drinking it needs another call.
    /// </summary>
    void DrinkBlueBottle()
    {
        if (PlayerManager.Instance.CurrentPlayer.IsDead())
            return;

        if (cdMana != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (GameInfoManager.Instance.Infos.ManaBottle > 0)
        {
            if (PlayerManager.Instance.DrinkBlueBottle())
            {
                cdMana = TimeSystem.Instance.GetTimeNow();
                maskMana.gameObject.SetActive(true);
            }
        }
        else
        {
            if (!GameInfoManager.Instance.BuyManaBottle())
            {
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_BuyManaBottleFailed");
            }
            else
            {
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_BuyManaBottle");
            }
        }
    }

    /// <summary>
    /// Same steps as DrinkBlueBottle, using the blood bottle count, cooldown, mask and messages.
    /// </summary>
    void DrinkRedBottle()
    {
        if (PlayerManager.Instance.CurrentPlayer.IsDead())
            return;

        if (cdBlood != 0)
        {
            ShowMsgInCoolDown();
            return ;
        }

        if (GameInfoManager.Instance.Infos.BloodBottle > 0)
        {
            if (PlayerManager.Instance.DrinkRedBottle())
            {
                cdBlood = TimeSystem.Instance.GetTimeNow();
                maskBlood.gameObject.SetActive(true);
            }
        }
        else
        {
            if (!GameInfoManager.Instance.BuyBloodBottle())
            {
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_BuyBloodBottleFailed");
            }
            else
            {
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_BuyBloodBottle");
            }
        }
    }

    /// <summary>
    /// Shared by every cooldown refusal above; pushes a single message key.
    /// </summary>
    void ShowMsgInCoolDown()
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_InCoolDown");
    }
    #endregion


}
