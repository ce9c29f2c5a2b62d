/*
 * Models the defended tower as a Character that takes skill damage but has no attack or defence
 * and is never knocked back. reset picks its maximum HP by difficulty, and OnDamage subtracts from
 * current HP and pushes GE_GAME_OVER at zero or below. Every frame, Update moves a health slider
 * above the tower and pushes a one-time warning as health falls under 50%, 30% and 10%.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tower : Character
{
    /// <summary>
    /// Set in Start, so it stays null until the tower object has started; if several towers start,
    /// the last one wins.
    /// </summary>
    public static Tower Instance;
    private float mCurrentHP;
	public float towerHP;
    UISlider towerUI;
    private bool[] alreadyShowWarning = new bool[3];

    public override float CurrentHP
    {
        get { return mCurrentHP; }
        set
        {
            mCurrentHP = value;
        }
    }

    // Use this for initialization
    void Start () {
        Instance = this;
        // Registration happens in Start, so the slider is created on the first GE_START_LEVEL
        // delivered after that.
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_LEVEL, this.HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_START_LEVEL)
        {
            initTowerUI();
        }
    }

    private void initTowerUI()
    {
        if (towerUI == null)
            towerUI = UIGoManager.Instance.NewUIHp(this.GetInstanceID());
    }

    private void updateUI()
    {
        if (towerUI != null)
        {
            // Anchors the bar at the top of the collider: the world point goes to screen space
            // through the main camera, then into the UI camera's world space, with z fixed at 10.
            Vector3 originalPos = this.transform.position + new Vector3(0, gameObject.collider.bounds.size.y, 0);
            Vector3 targetPos = UIGoManager.Instance.UI2DCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(originalPos));
            towerUI.gameObject.transform.position = new Vector3(targetPos.x, targetPos.y, 10);
            // For example, 900 of 2000 HP gives 0.45, which is under 0.5, so the first warning is
            // pushed once.
            float bloodPercent = mCurrentHP / towerHP;
            if (towerHP != 0)
            {
                towerUI.sliderValue = bloodPercent;
            }
            // Each threshold is checked on its own, so a single hit from full HP to 5% pushes all
            // three warnings in the same frame.
            if (bloodPercent < 0.5f && !alreadyShowWarning[0])
            {
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_TowerHpLower01");
                alreadyShowWarning[0] = true;
            }
            if (bloodPercent < 0.3f && !alreadyShowWarning[1])
            {
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_TowerHpLower02");
                alreadyShowWarning[1] = true;
            }
            if (bloodPercent < 0.1f && !alreadyShowWarning[2])
            {
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_TowerHpLower03");
                alreadyShowWarning[2] = true;
            }
        }
    }

	void Update () {
        
        updateUI();
	}

    void OnDestroy()
    {
        CEventSystem.Instance.UnRegistEventHandle(GAME_EVENT_ID.GE_START_LEVEL, this.HandlerEvents);
    }

    public void reset(int levelhard)
    {
        // Difficulty 1 gives 2000 HP, difficulty 2 gives 9000, and any other value gives 17000.
        switch (levelhard)
        {
            case 1:
                towerHP = 2000;
                break;
            case 2:
                towerHP = 9000;
                break;
            default:
                towerHP = 17000;
                break;
        }

		mCurrentHP = towerHP;
        alreadyShowWarning = new bool[3];
    }


    public override void OnDamage(float damage)
    {
        CurrentHP -= damage;

        // The game-over event is pushed on each hit that leaves HP at or below zero, not only the
        // first one.
        if (CurrentHP <= 0)
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_GAME_OVER);
        }
    }

    public override void BeFly(Vector3 pos, float impulse)
    {
        //don't fly
        return ;
    }

    public override void OnSkillEnter(DBC_SKILL_CFG skillCfg, Character skillOwner, Vector3 enterPos)
    {
        float damage = CalcDamage(skillCfg, skillOwner);
        OnDamage(damage);
        PlayAudioByName("Common/Behit");
    }

    /// <summary>
    /// All four stat getters return 0.
    /// </summary>
    public override float GetPhysicsAttack()
    {
        return 0;
    }

    public override float GetMagicAttack()
    {
        return 0f;
    }

    public override float GetPhysicsDefence()
    {
        return 0f;
    }

    public override float GetMagicDefence()
    {
        return 0f;
    }

}
