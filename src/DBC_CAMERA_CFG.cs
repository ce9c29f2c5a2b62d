/// <summary>
/// Camera settings row with zoom distance limits and default, shake parameters, and far plane
/// distance.
/// </summary>
public class DBC_CAMERA_CFG
{
    public int id;
    public float minDis;
    public float maxDis;
    public float defaultZoom;
    public float shakeFreq;
    public float shakeDis;
    public float shakeTime;
    public float farPlaneDis;
}
