/// <summary>
/// Per player type row holding movement speed and recovery rate.
/// </summary>
public class DBC_PLAYER_ATTRIBUTE_CONFIG
{
    public int PlayerType;
    public float moveSpeed;
    public float recoverRate;
}
