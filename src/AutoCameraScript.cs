/*
 * When the current player enters this trigger, the scene camera turns to destTransform's rotation
 * over CameraAnimationTime seconds; leaving does nothing.
 */
using UnityEngine;

public class AutoCameraScript : MonoBehaviour {
    public Transform destTransform; 

    public float CameraAnimationTime = 0.2f;
    void OnTriggerEnter(Collider other) {
        if (other.gameObject == PlayerManager.Instance.CurrentPlayer.gameObject) {
            SceneCamera.Instance.SetCameraAnimation(destTransform.rotation, -1,CameraAnimationTime);
        }
    }
    void OnTriggerExit(Collider other) {
    }
}
