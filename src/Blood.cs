/*
 * Keeps a blood splat opaque for FadeTime seconds, fades it linearly to clear by MaxLifeTime, then
 * destroys it.
 */
using UnityEngine;

public class Blood : MonoBehaviour {
    float startTime;
    public float MaxLifeTime = 10;
    public float FadeTime = 9;

    void Start() {
        this.startTime = TimeSystem.Instance.GetTimeNow();
    }

    void Update() {
        float costTime = TimeSystem.Instance.GetTimeNow() - this.startTime;

        // With the defaults, 9.5 seconds gives 0.5 and so alpha 0.5. Before 9 seconds the value is
        // negative and clamps to full alpha.
        float alpha= (costTime - FadeTime) / (MaxLifeTime - FadeTime);
        
        alpha = 1 - Mathf.Clamp01(alpha);

        Color c = this.renderer.material.color;
        c.a = alpha;
        this.renderer.material.color = c;

        if (costTime >= MaxLifeTime) {
            GameObjectManager.Instance.DestroyObject(this.gameObject);
        }
    }
}
