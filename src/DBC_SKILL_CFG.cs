/// <summary>
/// Skill configuration row whose integer flags are read through small helpers: hitBehavior values
/// 0, 1, 2 and 3 select the hit-fly, hit-back, stop and floating checks, and breakAble and
/// enableWeapon count as true only when equal to 1, with the EnableWeapon setter discarding any
/// value given. GetParticle returns null when particleId is -1 and otherwise looks the id up in the
/// particle table held by the database system singleton.
/// </summary>
public class DBC_SKILL_CFG
{
    public int id;
    public string name;
    public int level;
    public int expCurrent;
    public int coolDownTime;
    public string aniName;
    public int breakAble;
    public int enableWeapon;
    public float readyTime;
    public float lifeTime;
    public float range;
    public float dmgPhysics;
    public float dmgMagic;
    public float consumeHpOnce;
    public float consumeMpOnce;
    public float consumeHpPerMin;
    public float consumeMpPerMin;
    public int selfBufferIndex;
    public int buffIndex;
    public int hitBehavior;
    public float hitBehaviorParam;
    public string moveForwardTime;
    public float moveForwardDistance;
    public string audioName;
    public int cutBody;
    public int particleId;
    public int number;
    public int canChangeDir;

    public bool IsHitFly()
    {
        return hitBehavior == 0;
    }

    public bool IsHitBack()
    {
        return hitBehavior == 1;
    }

    public bool isStop()
    {
        return hitBehavior == 2;
    }

    public bool EnableWeapon
    {
        get
        {
            return enableWeapon == 1;
        }
        set
        {
        }
    }

    public bool EnableBreak()
    {
        return breakAble == 1;
    }

    public bool IsFloating()
    {
        return hitBehavior == 3;
    }

    public DBC_PARTICLE GetParticle()
    {
        if (particleId == -1)
        {
            return null;
        }
        DBC.COMMON_DBC dataBase = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_PARTICLE);
        return dataBase.Search_Index_EQU<DBC_PARTICLE>(particleId);
    }
}
