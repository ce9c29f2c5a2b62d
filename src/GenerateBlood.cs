/*
 * Spawns one random blood splat where this object first collides with something on layer 0; later
 * collisions add nothing.
 */
using UnityEngine;

public class GenerateBlood : MonoBehaviour {
    bool hasBlood;
    void Start() {
    }

    void Update() {
        
    }

    void OnCollisionEnter(Collision collision) {
        // Only the first contact point is used.
        ContactPoint contact = collision.contacts[0];
        GameObject hitObj = contact.otherCollider.gameObject;
        int layer = hitObj.layer;
        
        if (layer != LayerManager.DefaultLayer) {
            return;
        }

        if (hasBlood) {
            return;
        }
        hasBlood = true;
        Utility.generateRandomBlood(contact.point);
    }

    
}
