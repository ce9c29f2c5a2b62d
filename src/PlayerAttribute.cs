/*
 * Builds a character's stats from two config tables, keyed by level and by player type, and keeps
 * the current HP and MP during play. Every stat change goes through newPlayerAttribute, so
 * creating, levelling up or levelling down also refills HP and MP and sets experience to zero.
 * Each write to CurrentHP pushes a blood-warning event carrying the ratio of current HP to maximum
 * HP.
 */
using System;

[Serializable]
public class PlayerAttribute
{
    private float _CurrentHp;

    public int Level { get; set; }
    public int CurrentExp { get; set; }
    public int MaxExp { get; set; }
    public float HP { get; set; }
    public float MP { get; set; }
    public float PhysicsAttack { get; set; }
    public float PhysicsDefence { get; set; }
    public float MagicAttack { get; set; }
    public float MagicDefence { get; set; }
    public float MoveSpeed { get; set; }
    public float CurrentHP
    {
        get
        {
            return _CurrentHp;
        }
        set
        {
            _CurrentHp = value;
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_BLOODWARNING, CurrentHP / HP);
        }
    }
    public float CurrentMP { get; set; }
    public float HPRecoverRate { get; set; }
    public float MPRecoverRate { get; set; }

    private void newPlayerAttribute(PlayerType playerType, int level)
    {
        var type = (int)playerType;
        // Level rows are zero-based, so level 1 reads row 0, while each per-type array is indexed
        // by the enum's integer value.
        var levelConfig = PlayerManager.Instance.PlayerLevelConfigs.Search_Index_EQU<DBC_PlayerLevelConfig>(level - 1);
        var playerConfig = PlayerManager.Instance.PlayerAttrbuteConfigs.Search_Index_EQU<DBC_PLAYER_ATTRIBUTE_CONFIG>(type);
        Level = level;
        CurrentExp = 0;
        MaxExp = levelConfig.LevelUpExp;
        HP = levelConfig.HP[type];
        MP = levelConfig.MP[type];
        CurrentHP = HP; CurrentMP = MP;
        PhysicsAttack = levelConfig.phyAttack[type];
        PhysicsDefence = levelConfig.phyDefence[type];
        MagicAttack = levelConfig.magicAttack[type];
        MagicDefence = levelConfig.magicDefence[type];
        MoveSpeed = playerConfig.moveSpeed;
        HPRecoverRate = playerConfig.recoverRate;
        MPRecoverRate = playerConfig.recoverRate;
    }
    public void AsNewWarrior()
    {
        this.newPlayerAttribute(PlayerType.WARRIOR, 1);
    }
    public void AsNewWizard()
    {
        this.newPlayerAttribute(PlayerType.WIZARD, 1);
    }
    public void AsNewSummoner()
    {
        this.newPlayerAttribute(PlayerType.SUMMONER, 1);
    }
    public void LevelUp(PlayerType type)
    {
        this.newPlayerAttribute(type, Level + 1);
    }
    public void LevelDown(PlayerType type)
    {
        this.newPlayerAttribute(type, Level - 1);
    }
    public void Recover()
    {
        if (CurrentHP <= 0) return;
        // The gain is a fraction of the maximum per unit of time: HP 100, rate 0.05 and delta 0.2
        // give a gain of 1. Characters at or below zero HP skip this step.
        CurrentHP += TimeSystem.Instance.GetDeltaTime(true) * HPRecoverRate * HP;
        CurrentMP += TimeSystem.Instance.GetDeltaTime(true) * MPRecoverRate * MP;
        // Clamping after the add assigns CurrentHP a second time, so a capped tick pushes two
        // events.
        if (CurrentHP > HP) CurrentHP = HP;
        if (CurrentMP > MP) CurrentMP = MP;
    }
    public void Reset()
    {
        CurrentHP = HP; CurrentMP = MP;
    }
}
