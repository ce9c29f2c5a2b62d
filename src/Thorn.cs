/*
 * A Character acting as a thorn hazard: at start it loads skill 1000 from the skill config table,
 * and it hands that skill to any Character entering its trigger through OnSkillEnter, with itself
 * as source. All its attack and defence stats are zero.
 */
using UnityEngine;
using DBSystem;
using DBC;

public class Thorn : Character
{
    DBC_SKILL_CFG thornSkill;

	// Use this for initialization
	void Start () 
    {
        COMMON_DBC dbc = DBSystem.CDataBaseSystem.Instance.GetDataBase( (int)DataBaseStruct._DBC_SKILL_CFG );
        if ( dbc != null )
        {
            // If the table is not found, thornSkill stays null and is still passed to
            // OnSkillEnter.
            thornSkill = dbc.Search_Index_EQU< DBC_SKILL_CFG >( 1000 );
        }
	}

	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter( Collider other )
    {
        Character ch = other.gameObject.GetComponent< Character >();
        if ( ch != null )
        {
            ch.OnSkillEnter( thornSkill, this );
        }
    }

    public override float GetPhysicsAttack()
    {
        return 0;
    }

    public override float GetMagicAttack()
    {
        return 0;
    }

    public override float GetPhysicsDefence()
    {
        return 0;
    }

    public override float GetMagicDefence()
    {
        return 0;
    }
}
