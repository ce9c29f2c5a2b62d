/*
 * Trigger area that adds buff 300 to a Character inside when it is not already active. One shared
 * timer is used, so checks happen at most once per 0.1 s of accumulated stay time.
 */
using UnityEngine;

public class Map007Effect : MonoBehaviour {

    float timeElapsed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerStay(Collider other)
    {
        Character target = other.gameObject.GetComponent<Character>();
        if (timeElapsed > 0.1f)
        {
            timeElapsed = 0;
            if (target != null && !target.buffManager.BuffExist(300))
            {
                target.buffManager.AddBuff(300);
            }
        }
        timeElapsed += TimeSystem.Instance.GetDeltaTime();
    }
}
