/*
 * Each frame advances every animation state in this object's children by the real time elapsed, so
 * the animations keep moving even when the game's time scale is changed or set to zero.
 */
using UnityEngine;

public class ForcePlayAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start () {
        allAnim = gameObject.GetComponentsInChildren<Animation>();
        // Sets the starting point for the first frame's real-time difference.
        lastTime = Time.realtimeSinceStartup;
    }
    
    // Update is called once per frame
    void Update () {
        foreach (Animation a in allAnim)
        {
            foreach (AnimationState state in a)
            {
                state.time += (Time.realtimeSinceStartup - lastTime);
            }
        }

        lastTime = Time.realtimeSinceStartup;
    }

    Animation[] allAnim;
    float lastTime;
}
