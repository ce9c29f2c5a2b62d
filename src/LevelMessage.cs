using UnityEngine;

public class LevelMessage : MonoBehaviour {

    public UILabel msgLabel;

	// Use this for initialization
	void Start () {	
        msgLabel.text = string.Empty;

        LevelMessage.Instance = this;
	}
	
	// Update is called once per frame
	void Update () {	
	}

    public void SetLevelMessage(string msg)
    {
        msgLabel.text = msg;
    }

    public static LevelMessage Instance;
}
