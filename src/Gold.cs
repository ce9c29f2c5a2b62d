/*
 * Dropped gold: when the current player's object enters the trigger, it adds goldNum to the
 * player's gold, shows a localized message with the amount and removes itself through
 * GameObjectManager.
 */
using UnityEngine;

public class Gold : MonoBehaviour {
    public int goldNum = 5;
         
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (PlayerManager.Instance.CurrentPlayer != null && other.gameObject == PlayerManager.Instance.CurrentPlayer.gameObject)
        {
            GameInfoManager.Instance.AddGold(goldNum); 
            string getMsg = Localization.instance.Get("Msg_GetDropGold");
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_TEXT, getMsg + goldNum);
            GameObjectManager.Instance.DestroyObject(gameObject);
        }
    }
}
