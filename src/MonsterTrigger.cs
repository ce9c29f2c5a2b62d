/*
 * Starts a wave when the current player enters this trigger: it disables its own collider, asks
 * LevelManager for wave MyWave, decrements the manager's wave count and refreshes the level
 * message. After that, if a box is assigned, Update waits until no enemy is alive, then spawns a
 * bonus box at the box's pose and destroys the original.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterTrigger : MonoBehaviour
{
    public int MyWave = 0;
    public GameObject box;

    // Use this for initialization
	void Start () 
    {
        showBoxMessage ();
	}

    void showBoxMessage()
    {
        if(box!=null)
        {
            // Shows the localized "LeftBox" text followed by the remaining wave count, and only
            // when a box is assigned.
            LevelMessage.Instance.SetLevelMessage(string.Concat(Localization.instance.Get("LeftBox"), ": ", MonsterTrigerManager.instance.MaxWaveNum));
        }
    }

    // Update is called once per frame
    void Update () 
    {
        // The disabled collider serves as the "this wave has started" flag set in OnTriggerEnter.
        if (this.collider.enabled == false)
        {
            if(box!=null)
            {
                List<Monster> monsterList = MonsterGenerator.Instance.getAllNpc();
                bool isFinish = true;
                foreach(Monster m in monsterList)
                {
                    if (m.IsEnemy() )
                    {
                        isFinish = false;
                        return;
                    }
                }
                if (isFinish)
                {
                    BonusSystem.Instance.GenerateBonusBox(box.transform.position, box.transform.rotation);
                    // A destroyed Unity object compares equal to null, so later frames skip this
                    // branch and the bonus box is generated once.
                    Destroy(box);
                }
            }
        }
	}

    void OnTriggerEnter(Collider other) 
    {
        if (PlayerManager.Instance.CurrentPlayer != null )
        {
            if(other.gameObject == PlayerManager.Instance.CurrentPlayer.gameObject)
            {
                this.collider.enabled = false;
                LevelManager.Instance.NextWave(MyWave);
                MonsterTrigerManager.instance.MaxWaveNum--;
                showBoxMessage();
            }
        }
    }

    void OnDestroy()
    {
        // Any destroyed trigger clears the shared level message.
        LevelMessage.Instance.SetLevelMessage( string.Empty ) ;
    }
}
