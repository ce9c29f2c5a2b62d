/// <summary>
/// Row pairing an integer id with a load path string.
/// </summary>
public class DBC_PRELOAD
{
    public int id;
    public string loadPath;
}
