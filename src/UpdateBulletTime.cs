/*
 * Drives the bullet-time energy bar and button caption. Start empties the slider and initialises
 * the bullet-time system; Reset then sets the energy range, and later energy values are shown as a
 * fraction of the maximum.
 */
using UnityEngine;

public class UpdateBulletTime : MonoBehaviour {

    public UISlider slider;
    public Animation anim;
    public UILabel btnText;

    float minEnergy;
    float maxEnergy;

    // Use this for initialization
    void Start()
    {
        slider.sliderValue = 0;
        BulletTimeSystem.Instance.InitScript();
    }

    /// <summary>
    /// Must be called before UpdateEnergy, since maxEnergy is zero until then.
    /// </summary>
    public void Reset(float minEnergy,float maxEnergy)
    {
        this.minEnergy = minEnergy;
        this.maxEnergy = maxEnergy;

        UpdateEnergy(minEnergy);
    }

    public void UpdateEnergy(float energy)
    {
        // Only maxEnergy scales the bar: energy 30 with maximum 120 gives 0.25; the stored minimum
        // is not used.
        slider.sliderValue = energy / maxEnergy;
    }

    /// <summary>
    /// Plays the optional animation, then shows the given value as the new level.
    /// </summary>
    public void AddEnergy(float energy)
    {
        if (anim != null)
        {
           anim.Play();
        }
        
        UpdateEnergy(energy);
    }

    public void ShowPlayState()
    { 
         btnText.text = "BTime";
    }
    
    public void ShowStopState()
    {
        btnText.text = "Stop";
    }


}
