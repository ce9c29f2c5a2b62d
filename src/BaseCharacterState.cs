/*
 * Defines timed states that act on a character: hit reaction, knock-back, parry recoil, death,
 * being launched, floating and freezing. In each state, init starts its effect, tick sets Finish
 * when the state ends, and release undoes the effect. Most states sum TimeSystem deltas to measure
 * time, while StopState compares absolute times from GetTimeNow. EnableBreak reports whether a
 * state may be interrupted, and only the two hit reactions allow it.
 */
using UnityEngine;

public class BaseCharacterState
{
    public Character mCharacter;

    /// <summary>
    /// Stores the character that every hook acts on.
    /// </summary>
    public BaseCharacterState(Character chara)
    {
        mCharacter = chara;
    }

    public bool Finish
    {
        get;
        set;
    }

    public virtual void init()
    {
    }

    public virtual void tick()
    {
    }

    public virtual void release()
    {
    }

    /// <summary>
    /// Base states cannot be interrupted; subclasses opt in.
    /// </summary>
    public virtual bool EnableBreak()
    {
        return false;
    }
}

/// <summary>
/// Plays the hit animation for a set time, spawning blood first if the character bleeds; the
/// constructor argument always replaces the 0.6 default.
/// </summary>
public class BeHitState : BaseCharacterState
{
    private float accuTime = 0;

    private float mBeHitTime = 0.6f;

    public BeHitState(Character chara, float beHitTime)
        : base(chara)
    {
        mBeHitTime = beHitTime;
    }

    public override bool EnableBreak()
    {
        return true;
    }

    public override void init()
    {
        mCharacter.PlayAnimBehit();

        if (mCharacter.Blood())
            GameGoManager.Instance.GenerateBeHitEffect(mCharacter.getEffectParentTransform());
    }

    /// <summary>
    /// Finishes once the summed deltas exceed mBeHitTime, e.g. at 0.25 per frame with 0.6 it ends
    /// on the third tick, at 0.75.
    /// </summary>
    public override void tick()
    {
        accuTime += TimeSystem.Instance.GetDeltaTime();
        if (accuTime > mBeHitTime)
        {
            accuTime = 0;
            this.Finish = true;
        }
    }

    public override void release()
    {
        mCharacter.StopAnimBehit();
    }
}

/// <summary>
/// Pushes the character horizontally away from the hit source for beHitTime seconds while the hit
/// animation plays.
/// </summary>
public class HitBackState : BaseCharacterState
{
    private float accuTime = 0;

    private Vector3 srcPos = Vector3.zero;

    private Vector3 moveDir = Vector3.zero;

    private float strength = 1f;

    private float mBeHitTime = 0.4f;

    public HitBackState(Character chara, float beHitTime, Vector3 pos, float strength)
        : base(chara)
    {
        this.srcPos = pos;
        // The direction is fixed here, from the source to the character, flattened and normalised;
        // later movement does not change it.
        this.moveDir = mCharacter.transform.position - this.srcPos;
        this.moveDir.y = 0;
        this.moveDir.Normalize();
        this.strength = strength;
        this.mBeHitTime = beHitTime;
    }

    public override bool EnableBreak()
    {
        return true;
    }

    public override void init()
    {
        mCharacter.PlayAnimBehit();
        // The monster's Agent stays off for the whole push and is turned back on in release,
        // together with IsHitBack.
        if (mCharacter is Monster)
        {
            ((Monster)mCharacter).Agent.enabled = false;
        }
        mCharacter.IsHitBack = true;

        if (mCharacter.Blood())
            GameGoManager.Instance.GenerateBeHitEffect(mCharacter.getEffectParentTransform());
    }

    public override void tick()
    {
        accuTime += TimeSystem.Instance.GetDeltaTime();
        if (accuTime > mBeHitTime)
        {
            accuTime = 0;
            this.Finish = true;
            return;
        }
        else
        {
            // The step is direction × delta × strength, so strength acts as a speed: strength 4
            // for 0.4 s moves about 1.6 units.
            mCharacter.HitBack(moveDir * TimeSystem.Instance.GetDeltaTime() * strength);
        }
    }

    public override void release()
    {
        mCharacter.StopAnimBehit();
        if (mCharacter is Monster)
        {
            ((Monster)mCharacter).Agent.enabled = true;
        }
        mCharacter.IsHitBack = false;
    }
}

/// <summary>
/// A short 0.2-second recoil after a parried hit: the character faces the attacker, plays the
/// defence sound and slides back.
/// </summary>
public class ParryBackState : BaseCharacterState
{
    private float accuTime = 0;

    private Vector3 srcPos = Vector3.zero;

    private Vector3 moveDir = Vector3.zero;

    private float mBeHitTime = 0.2f;

    public ParryBackState(Character chara, Vector3 pos)
        : base(chara)
    {
        this.srcPos = pos;

        // Not normalised or flattened, so the slide speed equals the distance to the source per
        // second, height difference included; e.g. 2 units away moves about 0.4 units in 0.2 s.
        this.moveDir = mCharacter.transform.position - this.srcPos;
    }

    public override void init()
    {
        mCharacter.PlayAnimBehit();
        mCharacter.FaceTo(srcPos);

        mCharacter.PlayAudioDefence();
    }

    public override void tick()
    {
        accuTime += TimeSystem.Instance.GetDeltaTime();
        if (accuTime > mBeHitTime)
        {
            accuTime = 0;
            this.Finish = true;
            return;
        }
        else
        {
            mCharacter.HitBack(moveDir * TimeSystem.Instance.GetDeltaTime());
        }
    }

    public override void release()
    {
        mCharacter.StopAnimBehit();
    }
}

//死亡状态
public class DeathState : BaseCharacterState
{
    /// <summary>
    /// mTimeToDeath is how long the launched ragdoll lies before the character is destroyed.
    /// </summary>
    private float accuTime = 0;
    private float mTimeToDeath = 1f;

    private Vector3 mForcePos;
    private float mImpulse = 0;

    private bool mCutBody;

    public DeathState(Character chara, float timeToDeath, bool cutBody, Vector3 forcePos, float impulse)
        : base(chara)
    {
        this.mTimeToDeath = timeToDeath;
        this.mForcePos = forcePos;
        this.mImpulse = impulse;
        this.mCutBody = cutBody;
    }

    /// <summary>
    /// Monsters call for help first. A cut death on a monster that has a dead model spawns that
    /// body and finishes at once; any other death launches the ragdoll and waits out the timer.
    /// </summary>
    public override void init()
    {
        mCharacter.PlayAudioDead();

        Monster mo = mCharacter as Monster;
        if (mo != null)
        {
            mo.AskForHelp();
        }

        if (mCutBody && mo != null && !string.IsNullOrEmpty(mo.MonsterConfig.deadModel))
        {
            ShowDeadBody();
            this.Finish = true;
        }
        else
        {
            // No dead body is shown: the ragdoll flies, and release restores it.
            mCutBody = false;
            mCharacter.BeFly(mForcePos, mImpulse);
        }
    }

    private void ShowDeadBody()
    {
        Monster mo = mCharacter as Monster;

        // The body is pushed away from forcePos with a fixed strength of 100, and the direction
        // keeps its vertical part.
        Vector3 dir = mCharacter.gameObject.transform.position - mForcePos;
        dir.Normalize();

        Vector3 force = dir * 100;
        GameGoManager.Instance.GenerateDeadBody(mo.MonsterConfig, mCharacter.transform.position, mCharacter.transform.rotation, force);
    }

    /// <summary>
    /// When time runs out, calls release itself, which destroys the character.
    /// </summary>
    public override void tick()
    {
        accuTime += TimeSystem.Instance.GetDeltaTime();
        if (accuTime > mTimeToDeath)
        {
            accuTime = 0;
            this.Finish = true;
            release();
            return;
        }
    }

    /// <summary>
    /// RestoreBeFly runs only when the ragdoll was launched, which is every case except a cut
    /// death that showed a dead body.
    /// </summary>
    public override void release()
    {
        mCharacter.Destroy();

        if (!mCutBody)
        {
            mCharacter.RestoreBeFly();
        }
    }
}

//被击飞状态
public class HitFly : BaseCharacterState
{
    private float accuTime = 0;

    private Vector3 mForcePos = Vector3.one;

    private float mImpulse = 0;

    private float mTimeToFly = 1f;

    /// <summary>
    /// The constructor already spawns blood, plays the sound when asked and marks the character out
    /// of control; the impulse itself comes in init.
    /// </summary>
    public HitFly(Character chara, float timeToFly, Vector3 forcePos, float impulse, bool playAudio)
        : base(chara)
    {
        this.mTimeToFly = timeToFly;
        this.mForcePos = forcePos;
        this.mImpulse = impulse;

        if (mCharacter.Blood())
            GameGoManager.Instance.GenerateBeHitEffect(mCharacter.getEffectParentTransform());
        if (playAudio)
        {
            mCharacter.PlayAudioHitFly();
        }

        mCharacter.OutOfControl = true;
    }

    public override void init()
    {
        mCharacter.BeFly(mForcePos, mImpulse);
    }

    public override void tick()
    {
        accuTime += TimeSystem.Instance.GetDeltaTime();

        // Ends on timeout or as soon as the ragdoll root's rigidbody goes to sleep, whichever
        // comes first.
        if (accuTime > mTimeToFly || mCharacter.ragdollRoot.rigidbody.IsSleeping())
        {
            accuTime = 0;
            this.Finish = true;
        }
    }

    public override void release()
    {
        mCharacter.RestoreBeFly();
    }
}

//卡壳状态
public class Floating : BaseCharacterState
{
    /// <summary>
    /// Cannot be interrupted. It ends when nothing on the Default layer (mask 1) lies below the
    /// ragdoll root, or when the root's rigidbody is missing or asleep.
    /// </summary>
    public Floating(Character chara)
        : base(chara)
    {
    }

    public override bool EnableBreak()
    {
        return false;
    }

    public override void init()
    {
        mCharacter.StartFloating();
    }

    public override void tick()
    {
        Ray r = new Ray();
        r.origin = mCharacter.ragdollRoot.transform.position;
        r.direction = -Vector3.up;
        RaycastHit info;

        bool isHit = Physics.Raycast(r, out info, Mathf.Infinity, LayerManager.DefaultLayerMask);
        if (!isHit)
        {
            Finish = true;
            return;
        }

        if (mCharacter.ragdollRoot.rigidbody == null || mCharacter.ragdollRoot.rigidbody.IsSleeping())
        {
            Finish = true;
            return;
        }
    }

    public override void release()
    {
        mCharacter.StopFloating();
    }
}

//定格状态
public class StopState : BaseCharacterState
{
    private float stopTime = 0;

    private float stopStartTime = 0;

    private GameObject effect = null;

    /// <summary>
    /// The effect is created and placed here, effectHighOffset above the character, with a lifetime
    /// equal to stopTime, so it exists before init runs; release destroys it if it is still there.
    /// </summary>
    public StopState(Character ch, float stopTime, string stopEffect, float effectHighOffset) : base(ch)
    {
        this.stopTime = stopTime;

        effect = Utility.createGameObject(stopEffect);

        effect.AddComponent<LifeTime>().MaxLifeTime = stopTime;
        Vector3 pos = mCharacter.transform.position; pos.y += effectHighOffset;
        effect.transform.position = pos;
    }

    public override void init()
    {
        stopStartTime = TimeSystem.Instance.GetTimeNow();
        if (mCharacter.Animator != null)
        {
            // The animation is slowed almost to a halt; release sets the speed back to 1, not to
            // its earlier value.
            mCharacter.Animator.speed = 0.0001f;
        }
        mCharacter.OutOfControl = true;
    }

    public override void tick()
    {
        float curTime = TimeSystem.Instance.GetTimeNow();

        // Measures absolute time since init rather than summing deltas.
        if (curTime - stopStartTime > stopTime)
        {
            this.Finish = true;
            return;
        }
    }

    public override void release()
    {
        mCharacter.OutOfControl = false;
        if (mCharacter.Animator != null)
        {
            mCharacter.Animator.speed = 1;
        }
        if (effect != null)
        {
            GameObject.Destroy(effect);
        }
    }
}
