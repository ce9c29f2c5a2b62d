using System;
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    public UILabel fpsText;

    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval

    void Start()
    {
        if (fpsText == null)
        {
            Debug.Log("UtilityFramesPerSecond needs a UILabel component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);

            string strColor = string.Empty; 
            if (fps < 10)
            { 
                strColor = "[FF0000]";
            }
            else if(fps < 30)
            {
                strColor = "[FFD700]";
            }else
            {
                strColor = "[00FF00]";
            }

            fpsText.text = strColor + format;

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
