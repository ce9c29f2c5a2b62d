/// <summary>
/// Per-level row with the experience needed to level up and, for each stat, a fixed array of three
/// float values.
/// </summary>
public class DBC_PlayerLevelConfig
{
    public int level;
    public int LevelUpExp;
    public float[] HP = new float[3];
    public float[] MP = new float[3];
    public float[] power = new float[3];
    public float[] phyDefence = new float[3];
    public float[] magicDefence = new float[3];
    public float[] phyAttack = new float[3];
    public float[] magicAttack = new float[3];
}
