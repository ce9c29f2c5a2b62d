using UnityEngine;

public class AttachCamera : MonoBehaviour {
	
	//Hold a reference to this object's transform.  This is better than using transform directly, because unity will use a cached version of the transform instead of calling out to the engine to get the transform reference 
	private Transform myTransform;  
	
	//The target.  What will the camera look at and follow?
	public Transform target;
	
	//The camera offset.  Remember that because we're creating a chase cam, we'll need to give the camera some kind of distance from the target.
	public Vector3 offset = new Vector3(0, 5,-5);
	
	// Use this for initialization
	void Start () {     
		// Get the transform of this object
		myTransform = transform;	
	}	
	
	//Now we use the fixed update function, which is called at a fixed time step.  This is where the camera tracks the target's position
	void FixedUpdate () {	
		// if our target isn't null (i.e. we've defined a target in the editor for this script), then we'll set the camera's position to be the target's position plus the offset (distance).
		if(target != null){
			myTransform.position = target.position + offset;
			//We also want to make sure we're always looking at our target, so let's use the camera transforms lookAt function to look at the target
			myTransform.LookAt(target.position, Vector3.up);
		}
	}
}
