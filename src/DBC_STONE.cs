/// <summary>
/// Stone row holding physical and magic attack add values and a buff id.
/// </summary>
public class DBC_STONE
{
    public int id;
    public float addPhyAttackPer;
    public float addMagicAttackPer;
    public int buffId;
}
