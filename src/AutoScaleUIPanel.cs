/*
 * Two components that rescale an NGUI panel's clip range to the screen once, in Awake. Each uses
 * the UI camera for its layer unless one is assigned, reads the camera's pixel size and multiplies
 * it by relativeSize to get a factor for each axis. AutoScaleBuffSelect scales only the clip width
 * and height; AutoScaleUIPanel also scales the clip center.
 */
using UnityEngine;

public class AutoScaleBuffSelect : MonoBehaviour
{
    public Camera uiCamera;

    UIPanel scalePanel;

    public Vector2 relativeSize = Vector2.one;
    Vector4 oldClip = Vector4.zero;

    void Awake()
    {
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        if (scalePanel == null)
        {
            scalePanel = gameObject.GetComponent<UIPanel>();
        }
        
        // Without a UIPanel nothing changes; with one, uiCamera must have been found, or reading
        // its pixelRect throws.
        if (scalePanel != null)
        {
            Rect pixelRect = uiCamera.pixelRect;
            float sceneWidth = pixelRect.width;
            float sceneHeight = pixelRect.height;

            Vector3 scale = transform.localScale;
            scale.x = relativeSize.x * sceneWidth;
            scale.y = relativeSize.y * sceneHeight;
            
            Vector4 clip = scalePanel.clipRange;
            // Only width and height grow: a clip of (0, 0, 0.5, 1) at 1280 by 720 pixels with
            // relativeSize one becomes (0, 0, 640, 720).
            clip.z *= scale.x;
            clip.w *= scale.y;
            
            scalePanel.clipRange = clip;
        }
    }
}

public class AutoScaleUIPanel : MonoBehaviour
{
    public Camera uiCamera;
    
    UIPanel scalePanel;

    public Vector2 relativeSize = Vector2.one;
    Vector4 oldClip = Vector4.zero;

    void Awake()
    {
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        if (scalePanel == null)
        {
            scalePanel = gameObject.GetComponent<UIPanel>();
        }
        
        if (scalePanel != null)
        {
            Rect pixelRect = uiCamera.pixelRect;
            float sceneWidth = pixelRect.width;
            float sceneHeight = pixelRect.height;

            Vector3 scale = transform.localScale;
            scale.x = relativeSize.x * sceneWidth;
            scale.y = relativeSize.y * sceneHeight;
            
            Vector4 clip = scalePanel.clipRange;
            // Center and size are both scaled: (0.1, 0, 0.5, 1) at 1280 by 720 pixels with
            // relativeSize one becomes (128, 0, 640, 720).
            clip.x *= scale.x;
            clip.z *= scale.x;
            clip.y *= scale.y;
            clip.w *= scale.y;
            
            scalePanel.clipRange = clip;
        }
    }


}
