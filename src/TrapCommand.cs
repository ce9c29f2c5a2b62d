/*
 * A skill command whose start-up is exactly the base skill's.
 */
using UnityEngine;

public class TrapCommand : CommandSkill {
    public TrapCommand(DBC_SKILL_CFG skill, Character me):base(skill, me) {

    }

    
    public override void Init() {
        base.Init();
    }
}
