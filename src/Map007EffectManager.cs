/*
 * Plays one random particle effect at a time. Every effect starts disabled; once more than 7 s
 * have passed with none active, a random one is enabled, restarted and played, and after 6 s it is
 * stopped and disabled. The timer starts at the interval so the first effect appears on the first
 * frame, and the gap is measured from the start of the previous effect.
 */
using UnityEngine;

public class Map007EffectManager : MonoBehaviour {

    const float interval = 7f;
    const float effectMaxLife = 6f;

    public GameObject[] allEffects;

    float effectLife;
    GameObject currentEffect;
    float time = interval;

	// Use this for initialization
	void Start () {
        disableAllEffect(); 
	}
	
	// Update is called once per frame
	void Update () {
        time += TimeSystem.Instance.GetDeltaTime();
        if (time > interval)
        {
            if (currentEffect == null)
            {
                int ranNum = UnityEngine.Random.Range(0, allEffects.Length);
                currentEffect = allEffects[ranNum];
                currentEffect.SetActive(true);

                var effect = currentEffect.GetComponent<ParticleSystem>();    
                effect.Simulate(0);
                effect.Play();

                time = 0;
                effectLife = 0; 
            }
        } 
        if (currentEffect != null)
        {
            effectLife += TimeSystem.Instance.GetDeltaTime();
            if (effectLife > effectMaxLife)
            {
                currentEffect.GetComponent<ParticleSystem>().Stop();
                currentEffect.SetActive(false);
                currentEffect = null;
            } 
        } 
	}

    private void disableAllEffect()
    {
        foreach (var item in allEffects)
        {
            item.SetActive(false);
        } 
    }
}
