/*
 * Keeps a water-ripple effect following the current player at a fixed height, and while a player
 * stays inside this trigger it adds buff 113 if the buff is missing, checking only after more than
 * 0.1 seconds of game time have built up. Start must create the effect before Update uses it.
 */
using UnityEngine;

public class Marsh : MonoBehaviour {

    private GameObject waterWave;

    // Use this for initialization
    void Start () 
	{
		waterWave=Utility.createGameObject("Particles/shuibo_tx");
        waterWave.SetActive(false);
    }

    float timeElapsed = 0;
    public float waterHeight = 0.01f;

    void OnTriggerStay(Collider other)
    {
        Character ch = other.gameObject.GetComponent<Character>();

        if ( ch is Player )
        {
            // timeElapsed is never reset on exit, so time carried over from an earlier stay can
            // let the first check of a new stay pass at once.
            if ( timeElapsed > 0.1f )
            {
                timeElapsed = 0;
                if ( ch != null && !ch.buffManager.BuffExist( 113 ) )
                {
                    ch.buffManager.AddBuff( 113 );
                }
            }
            timeElapsed +=  TimeSystem.Instance.GetDeltaTime();

        }
    }

    // Update is called once per frame
    void Update () 
	{
        Player player = PlayerManager.Instance.CurrentPlayer;
        if ( player != null )
        {
            
            waterWave.SetActive(true);
            // Only x and z follow the player; y stays at waterHeight so the ripple sits on the
            // water surface.
            waterWave.transform.position = new Vector3(player.getRealPosition().x, waterHeight, player.getRealPosition().z);
        }
    }
}
