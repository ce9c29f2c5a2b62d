/*
 * Turns this object into a timed pickup spot that gives the current player one random buff. Update
 * counts game time until the spot is ready, then shows the effect. OnTriggerEnter uses up that
 * readiness when the player walks in: it hides the effect and calls ReleaseBuff, which grants the
 * buff and posts the buff's name as a message. While the spot is ready the timer stays frozen, so
 * the next 30 seconds only start after a pickup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffPool : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Stays hidden until Update marks the spot ready.
        effect.SetActive(false);
        allBuff.Add(200);
        allBuff.Add(201);
        allBuff.Add(202);
    }
    
    // Update is called once per frame
    void Update()
    {
        if (buffReady)
        {
            return;
        }
        
        // accumulateTime starts at buffTime, so the first frame already passes 30 and the spot is
        // ready at once; after that the count restarts from 0.
        accumulateTime += TimeSystem.Instance.GetDeltaTime();
        if (accumulateTime > buffTime)
        {
            effect.SetActive(true);
            buffReady = true;
            accumulateTime = 0;
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        Player player = PlayerManager.Instance.CurrentPlayer;
        if (player != null && other.gameObject == player.gameObject)
        {
            if (buffReady)
            {
                effect.SetActive(false);
                buffReady = false;
                ReleaseBuff();
            }
        }
    }
    
    private void ReleaseBuff()
    {
        Player player = PlayerManager.Instance.CurrentPlayer;
        if (player != null && allBuff.Count > 0)
        {
            // Existing buffs are cleared first, so the player's buff manager holds only the buff
            // granted here.
            player.buffManager.Clear();
            // The integer Range excludes its upper bound, so with three ids the index is 0, 1 or
            // 2.
            int index = UnityEngine.Random.Range(0, allBuff.Count);
            int buffId = allBuff[index];
            player.buffManager.AddBuff(buffId);
            showBuffMessage(buffId);
        }
    }
    
    private void showBuffMessage(int buffId)
    {
        DBC.COMMON_DBC dbc = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_BUFF_CFG);
        DBC_BUFF_CFG buff_data = dbc.Search_Index_EQU<DBC_BUFF_CFG>(buffId);
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, buff_data.buffName);
    }
    
    const float buffTime = 30;
    
    public GameObject effect;
    
    bool buffReady = false;
    float accumulateTime = buffTime;
    
    List<int> allBuff = new List<int>();
}
