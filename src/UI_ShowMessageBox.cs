/*
 * Shows a temporary message label for two events: GE_SHOW_MSG_KEY treats the first parameter as a
 * localization key, and GE_SHOW_MSG_TEXT shows it as it is. Each show resets the start time, makes
 * the label opaque and plays the animation. Update then fades the alpha linearly over MaxShowTime
 * seconds of real time and hides the object afterwards. Handlers are registered before the object
 * hides itself, and the handler reactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ShowMessageBox : MonoBehaviour 
{
    const int MaxShowTime = 5 ;
    const int StayColorTime = 1 ;

    public Animation anim;

    public UILabel msgTxt;

    float startTime = 0 ;
    bool startShowing = false ;


    // Use this for initialization
	void Start () 
    {
        CEventSystem.Instance.RegisterEventHandle( GAME_EVENT_ID.GE_SHOW_MSG_KEY, HandlerEvents ) ;
        CEventSystem.Instance.RegisterEventHandle( GAME_EVENT_ID.GE_SHOW_MSG_TEXT, HandlerEvents ) ;
        this.gameObject.SetActive( false ) ;
	}

    public void HandlerEvents( GAME_EVENT_ID gameEventId, List<string> vParam  )
    {
        if ( gameEventId == GAME_EVENT_ID.GE_SHOW_MSG_KEY )
        {
            // Events without parameters are ignored.
            if ( vParam.Count == 0 )
            {
                return ;
            }
            
            msgTxt.text = Localization.instance.Get( vParam[0] );
            ShowMsg();
        }
        else if ( gameEventId == GAME_EVENT_ID.GE_SHOW_MSG_TEXT )
        {
            if ( vParam.Count == 0 )
            {
                return ;
            }
            msgTxt.text = vParam[0];
            ShowMsg();
        }
    }

    private void ShowMsg()
    {
        this.gameObject.SetActive( true ) ;
        // Real time keeps the fade independent of game time scaling; a new message restarts the
        // fade.
        startTime = Time.realtimeSinceStartup;
        startShowing = true ;
        Color color = msgTxt.color ;
        color.a = 1 ;
        msgTxt.color = color ;
        anim.Play();
    }
    
    // Update is called once per frame
    void Update () 
    {

        if ( !startShowing )
        {
            return ;
        }

       float delta = Time.realtimeSinceStartup - startTime;
        
		if ( delta > MaxShowTime )
		{
			this.gameObject.SetActive( false ) ;
			startShowing = false ;
            startTime = 0 ;
		}
        else if ( delta <= MaxShowTime )
        {
            Color color = msgTxt.color ;
            // Two seconds after showing, alpha = 1 - 2/5 = 0.6; delta is a float, so the division
            // is not truncated.
            color.a = 1 - delta/MaxShowTime ;
            msgTxt.color = color ;
        }
        
	}
}
