using UnityEngine;

public class MovementScript : MonoBehaviour {
	
	private CharacterController cc; //a reference to this object's charactercontroller component
	
	public float speed = 10.0f; //how fast to move
	
	//We'll have our references set up when our script first runs.
	void Awake () {
		cc = GetComponent<CharacterController>();
	}
	
	//Look to this tutorial if you're having trouble understanding CharacterController movement: http://forum.unity3d.com/threads/25330-Character-Controller-Tutorial
	//Movement is done with SimpleMove in our normal FixedUpdate()
	void FixedUpdate () {
		
		Vector3 speedVector = Vector3.zero;
		speedVector.x = Input.GetAxis("Horizontal")*speed;
		speedVector.z = Input.GetAxis("Vertical")*speed;	
		

		//Now finally let's make the guy move
		cc.SimpleMove(speedVector);
		       
	}
}
