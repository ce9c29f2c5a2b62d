using UnityEngine;
using DBSystem;
using DBC;


public class UpdateWeaponQualityParticle : MonoBehaviour
{
	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
