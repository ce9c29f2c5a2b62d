/*
 * Pickup that homes in on the current player's ragdoll root each frame. Once within 0.1 units it
 * grants 40 HP if RedGhost or 20 MP otherwise, then destroys itself.
 */
using UnityEngine;

public class Ghost : MonoBehaviour {

    private float timeElapsed;

    public bool RedGhost;
    public float speed = 5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        Player player = PlayerManager.Instance.CurrentPlayer;
        if (player == null)
        { return; }

        timeElapsed += TimeSystem.Instance.GetDeltaTime();

        //run to target,detect player
        Vector3 moveDirection = PlayerManager.Instance.CurrentPlayer.ragdollRoot.transform.position - transform.position;
        float distance = moveDirection.magnitude;
        moveDirection.Normalize();
        if (distance < 0.1f)
        {
            if (RedGhost)
            {
                player.AddHp(40);
            }
            else
            {
                player.AddMp(20);
            }
            GameObject.Destroy(this.gameObject); 
        }
        else
        {
            // Each step is delta times speed, so with speed 5 and a 0.02 s frame it moves 0.1
            // units.
            transform.position += moveDirection * TimeSystem.Instance.GetDeltaTime() * speed;
        }  
	}
}
