/*
 * Shows a pulsing low-health overlay and plays a looping sound in response to GE_SHOW_BLOODWARNING
 * events. Start moves the object under parent, hides it and registers HandlerEvents. HandlerEvents
 * shows or hides the overlay from the reported health fraction and sets the target alpha. While
 * the overlay is shown, FixedUpdate swings the sprite's alpha up and down around that target.
 */
using UnityEngine;

public class UI_BloodWarning : MonoBehaviour

{
    #region field

    public Transform parent;

    public UISprite pic;

    float limitShowPercent = 0.3f;

    bool startShowing = false;

    float baseAlpha;

    float currAlpha;

    float deltaAlpha = -0.01f;

    float rangeAlpha = 0.1f;

    bool orderChanged = false;

    bool reOrderChanged = false;

    private AudioSource audio;
    #endregion

    #region main
    private void Start()
    {
        this.gameObject.transform.parent = this.parent;
        this.gameObject.transform.localPosition = Vector3.zero;
        this.gameObject.SetActive(false);
        audio = this.gameObject.GetComponent<AudioSource>();
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_SHOW_BLOODWARNING, this.HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, System.Collections.Generic.List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_SHOW_BLOODWARNING)
        {
            if (vParam.Count == 0)
                return;
            // The first parameter is a health fraction compared with limitShowPercent. Only the
            // first low reading resets currAlpha and starts the sound, so repeated low events just
            // retarget the pulse.
            float p = System.Convert.ToSingle(vParam[0]);
            if (p < limitShowPercent)
            {
                if (!startShowing)
                {
                    startShowing = true;
                    this.gameObject.SetActive(true);
                    currAlpha = 0;
                    audio.Play();
                }
                // Lower health gives a stronger pulse: p = 0.15 gives 1 - 0.15/0.3 = 0.5.
                baseAlpha = 1 - p / limitShowPercent;
            }
            else
            {
                startShowing = false;
                this.gameObject.SetActive(false);
                audio.Stop();
            }
        }
    }
    #endregion

    #region 

    void FixedUpdate()
    {
        if (!startShowing)
            return;

        // The two flags let each direction flip happen once per boundary crossing, so alpha heads
        // back inside baseAlpha ± rangeAlpha instead of reversing every step. With base 0.5 it
        // bounces between about 0.4 and 0.6 in steps of 0.01.
        if (currAlpha >= (baseAlpha + rangeAlpha) && !reOrderChanged)
        {
            deltaAlpha = -deltaAlpha ;
            reOrderChanged = true;
            orderChanged = false;
        }

        else if (currAlpha <= (baseAlpha - rangeAlpha) && !orderChanged)
        {
            deltaAlpha = -deltaAlpha ;
            reOrderChanged = false;
            orderChanged = true;
        }

        currAlpha += deltaAlpha;
        pic.alpha = currAlpha;
    }
    #endregion
}
