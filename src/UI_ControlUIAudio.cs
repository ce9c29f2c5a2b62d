/*
 * Each frame, enables the UI audio listener only while no game is running, and the background
 * music only in the MENU state.
 */
using UnityEngine;

public class UI_ControlUIAudio : MonoBehaviour
{
    public AudioSource bgmSorce;

    public AudioListener uiListener;

	// Use this for initialization
	void Start ()
    {
        
	
	}
	
    void Update()
    {
        uiListener.enabled = !GameInfoManager.Instance.IsGameRuning();
        bgmSorce.enabled = GameInfoManager.Instance.CurrentGameStats() == GameStats.MENU;
    }
}
