/*
 * Each frame moves this object to the current player's position, raised by the height of the
 * player's collider bounds; for example, a 2-unit-tall collider puts it 2 units up.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	    Player player = PlayerManager.Instance.CurrentPlayer;
		if(player != null)
		{
			Collider collider = player.gameObject.collider;
			Vector3 pos = player.transform.position;
			pos.y += collider.bounds.size.y;
			transform.position = pos;
		}
	}
}
