/*
 * Fills one level entry from its LevelConfig record and refreshes it whenever a GE_FINISH_LEVEL
 * event arrives, unregistering the handler when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_UpdateLevel : MonoBehaviour
{
    #region field

    public UILabel name;
    public UILabel record;
    public UISprite pic;

    public GameObject disable;

    public UILabel newLevel;
    
    /// <summary>
    /// Must be set before UpdateAll runs, because every value it shows is looked up from this
    /// record's id and keys.
    /// </summary>
    public DBC_LEVEL_LIST LevelConfig
    {
        get; set;
    }
    #endregion

    #region main
    // Use this for initialization
    void Start ()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_FINISH_LEVEL, this.HandlerEvents);
	}

    void OnDestroy()
    {
        CEventSystem.Instance.UnRegistEventHandle(GAME_EVENT_ID.GE_FINISH_LEVEL, this.HandlerEvents);
    }
	
	public void HandlerEvents(GAME_EVENT_ID gameEventId, System.Collections.Generic.List<string> vParam)
	{
        if(gameEventId == GAME_EVENT_ID.GE_FINISH_LEVEL)
        {
            UpdateAll();
        }
	}

    /// <summary>
    /// The disabled overlay shows for locked levels, and the new-level marker shows only for
    /// unlocked levels with no record yet. The picture's sprite name also goes through
    /// Localization, so it can differ per language.
    /// </summary>
    public void UpdateAll()
    {
        name.text = Localization.instance.Get(LevelConfig.dicSceneName);
        pic.spriteName = Localization.instance.Get(LevelConfig.scenePic);
        bool enable = GameInfoManager.Instance.GetLevelEnable(LevelConfig.id);

        disable.SetActive(!enable);


        record.text = GameInfoManager.Instance.GetLevelRecordDesc(LevelConfig.id);
        bool haveRecord = GameInfoManager.Instance.IsLevelHaveRecord(LevelConfig.id);
        newLevel.gameObject.SetActive(!haveRecord && enable);
    } 
    #endregion
}
