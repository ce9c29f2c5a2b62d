/*
 * Keeps the attached SphereCollider disabled until startTime seconds have passed, then enables it
 * and grows its radius at speed per second up to maxRadius. firstEnable means the collider is
 * switched on only that first time, so a later disable by other code is not undone.
 */
using UnityEngine;

public class ParticleTurnBig : MonoBehaviour 
{
    public float speed = 1f;

    public float maxRadius = 0f;

    public float startTime = 0f;
    

    private SphereCollider collider = null;
    private float initTime = 0f;

    private bool firstEnable = false;
	// Use this for initialization
	void Start () 
    {
        collider = gameObject.GetComponent<SphereCollider>();
        collider.enabled = false;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if ( initTime > startTime )
        {
            if ( collider.enabled == false && !firstEnable )
            {
                collider.enabled = true;
                firstEnable = true;
            }
            if ( collider.radius <= maxRadius )
            {
                collider.radius += speed * TimeSystem.Instance.GetDeltaTime( true );
                // Clamp to the limit: radius 1.9, max 2, step 0.3 gives 2.2, clamped to 2.
                collider.radius = collider.radius <= maxRadius ? collider.radius : maxRadius;
            }
        }
        initTime = initTime + TimeSystem.Instance.GetDeltaTime( true );
    }
}
