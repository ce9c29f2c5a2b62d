/*
 * Tracks the number of waves left in MaxWaveNum, which triggers decrement as they fire. Once it
 * reaches zero, each frame checks whether any enemy monster is alive, and when none is, calls
 * FinishLevel and sets levelClear so the check stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterTrigerManager : MonoBehaviour
{
    public static MonsterTrigerManager instance;

    private bool levelClear = false;

    /// <summary>
    /// The constructor publishes this object through the static field for other scripts.
    /// </summary>
    private MonsterTrigerManager()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    checkGameOver();
	}

    void checkGameOver()
    {
        if (!levelClear && this.MaxWaveNum == 0)
        {
            List<Monster> monsterList = MonsterGenerator.Instance.getAllNpc();
            bool isFinish = true;
            foreach(Monster m in monsterList)
            {
                if (m.IsEnemy() )
                {
                    isFinish = false;
                    // Returning here leaves levelClear false, so the check repeats every frame
                    // until the last enemy is gone.
                    return;
                }
            }
            if (isFinish)
            {
                MonsterGenerator.Instance.FinishLevel();
            }
            levelClear = true;
        }
    }

    public int MaxWaveNum = 4;
}
