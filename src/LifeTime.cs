using UnityEngine;

public class LifeTime : MonoBehaviour {

    float startTime;
    public float MaxLifeTime = 5f; 
	// Use this for initialization
	void Start () {
        startTime = TimeSystem.Instance.GetTimeNow();  
	}
	
	// Update is called once per frame
	void Update () {
        if (TimeSystem.Instance.GetTimeNow() - startTime >= MaxLifeTime)
        {
            GameObjectManager.Instance.DestroyObject(gameObject); 
        }   
	}
}
