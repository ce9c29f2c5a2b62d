using UnityEngine;

public class UpdateBulletTime : MonoBehaviour {

    public UISlider slider;
    public Animation anim;
    public UILabel btnText;

    float minEngery;
    float maxEngery;

    // Use this for initialization
    void Start()
    {
        slider.sliderValue = 0;
        BulletTimeSystem.Instance.InitScript();
    }

    public void Reset(float minEngery,float maxEngery)
    {
        this.minEngery = minEngery;
        this.maxEngery = maxEngery;

        UpdateEnergy(minEngery);
    }

    public void UpdateEnergy(float energy)
    {
        slider.sliderValue = energy / maxEngery;
    }

    public void AddEngery(float energy)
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
