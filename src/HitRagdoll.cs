/*
 * Passes weapon and skill trigger hits on a monster's body collider to its Character parent, and
 * ends a floating state once the body has touched default-layer ground for over a second. Each
 * collider that lands a hit is disabled so it cannot hit again while disabled. stayTime keeps
 * growing across contacts until reset is called.
 */
using UnityEngine;

public class HitRagdoll : MonoBehaviour
{
    public Character Parent;
    /// <summary>
    /// Seconds of accumulated contact with default-layer colliders; cleared only by reset.
    /// </summary>
    float stayTime = 0;
    void OnTriggerEnter(Collider other)
    {
        // Hits count only from enabled colliders on the monster-attack layer, and only while the
        // parent is a living Monster.
        if (other.gameObject.layer == LayerManager.AttackMonster && other.enabled && Parent is Monster && !Parent.IsDead())
        {
            if (other.gameObject.tag.Equals("Weapon"))
            {
                Weapon weapon = other.gameObject.GetComponent<Weapon>();
                if (weapon != null && weapon.Skill != null)
                {
                    Parent.OnSkillEnter(weapon.Skill, weapon.Owner);
                }
            }
            else
            {
                SkillSpell skillSpell = other.gameObject.GetComponent<SkillSpell>();
                // A spell counts only when its second particle name is empty; otherwise control
                // falls through to the explosion check.
                if (skillSpell != null && string.IsNullOrEmpty(skillSpell.SkillParticle.particle2Name))
                {
                    Parent.OnSkillEnter(skillSpell.SkillCfg, skillSpell.Owner);
                }
                else
                {
                    SkillExplosion explosion = other.gameObject.GetComponent<SkillExplosion>();
                    if (explosion != null)
                    {
                        Parent.OnSkillEnter(explosion.SkillCfg, explosion.Owner);
                    }
                    else
                    {
                        // Leaves the collider enabled when it carried no recognised skill
                        // component, so it can still hit later.
                        return;
                    }
                }
            }
            // Reached after a weapon-tagged hit even when the weapon had no skill, so that
            // collider is spent too.
            other.enabled = false;
        }
    }
    void OnCollisionStay(Collision collision)
    {       
        bool onGround = false;
        // Time is added at most once per callback, however many contacts touch the ground.
        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.otherCollider.gameObject.layer == LayerManager.DefaultLayer)
            {
                onGround = true;
                stayTime += TimeSystem.Instance.GetDeltaTime();
                break;
            }
        }
        // With a 0.02 s step, about 51 ground-touching callbacks push stayTime past 1 s, after
        // which every further callback can finish a Floating state.
        if (onGround && stayTime > 1f)
        {
            CommandBase cmd = Parent.aiManager.GetCurrentCmd();
            if (cmd is CommandState && !cmd.Finish)
            {
                CommandState stateCmd = (CommandState)cmd;
                if (stateCmd.state is Floating)
                {
                    stateCmd.state.Finish = true;
                }
            }
        }
    }
    public void reset() {
        this.stayTime = 0;
    }
}
