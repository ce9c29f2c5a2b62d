/*
 * After startTime seconds, counted with TimeSystem.GetDeltaTime(true), grows the attached
 * BoxCollider along local z at speed units per second. It moves the center to half the new length,
 * so the box extends forward from its origin instead of both ways.
 */
using UnityEngine;

public class ParticleMoveFoward : MonoBehaviour 
{
    public float speed = 1f;

    public float maxLength = 0f;

    public float startTime = 0f;
    

    private BoxCollider collider = null;
    private float initTime = 0f;

    private bool firstEnable = false;
	// Use this for initialization
	void Start () 
    {
        collider = gameObject.GetComponent<BoxCollider>();
        collider.enabled = true;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if ( initTime > startTime )
        {
            // The check comes before growing, so size can pass maxLength by one step: size 1.9,
            // max 2, step 0.3 gives 2.2, then growth stops.
            if ( collider.size.z <= maxLength )
            {
                Vector3 old = collider.size;
                Vector3 newValue = new Vector3(old.x , old.y, old.z + speed * TimeSystem.Instance.GetDeltaTime(true) );
                collider.size = newValue;
                Vector3 oldCenter = collider.center;
                Vector3 newCenter = new Vector3( oldCenter.x, oldCenter.y, newValue.z / 2 );
                collider.center = newCenter;
            }
        }
        initTime = initTime + TimeSystem.Instance.GetDeltaTime( true );
    }
}
