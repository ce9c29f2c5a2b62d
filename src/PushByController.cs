/*
 * When a CharacterController hits a dead body or ragdoll with a non-kinematic rigidbody, applies
 * an impulse of 10 along this object's forward direction.
 */
using UnityEngine;

public class PushByController : MonoBehaviour 
{
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if( hit.collider.gameObject.layer != LayerManager.DeadBody && hit.collider.gameObject.layer != LayerManager.RagDoll )
		{
			return ;
		}
			
		Rigidbody body = hit.collider.attachedRigidbody;
		if (body == null || body.isKinematic)
		{
			return;
		}
				
		Vector3 forceDir = this.transform.forward * 10;
		body.AddForce(forceDir, ForceMode.Impulse);
	}
}
