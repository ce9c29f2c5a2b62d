/// <summary>
/// Holds an animation ID, its description and twelve animation names.
/// </summary>
public class DBC_Animation_config
{
    public int animID;
    public string describe;
    public string[] animtions = new string[12];
}
