/// <summary>
/// Particle effect row with a run type, a locator name and two particles, each with audio and
/// maximum life; only the first has a speed.
/// </summary>
public class DBC_PARTICLE
{
    public int id;
    public string name;
    public int runType;
    public string particle1Name;
    public string particle1AudioName;
    public float particle1Speed;
    public float particle1MaxLife;
    public string locatorName;
    public string particle2Name;
    public string particle2AudioName;
    public float particle2MaxLife;
}
