using UnityEngine;

public class LightScript : MonoBehaviour
{
    public float MinIntensity = 1f;
    public float MaxIntensity = 2f;

    public float CycleTime = 0.3f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (light == null)
        { return; }

        light.intensity = (Mathf.Cos(Time.time * Mathf.PI * 2 / (CycleTime)) + 1) * 0.5f
            * (MaxIntensity - MinIntensity) + MinIntensity;

    }
}
