using UnityEngine;

public class Weapon : MonoBehaviour
{
    public Character Owner;

    DBC_SKILL_CFG skill;
    public DBC_SKILL_CFG Skill
    {
        get { return skill; }
        set { skill = value; }
    }
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
