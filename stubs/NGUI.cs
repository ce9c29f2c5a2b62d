// Stand-in for the NGUI user-interface library: only the members the game calls.
// Widgets keep their values (text, sprite, colour, slider value) and draw nothing.
// Localization reads the table Resources/Localization.txt, one "key = value" line each.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UISlider : MonoBehaviour
{
    public float sliderValue = 1f;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange = Vector4.zero;
}

public class UISliderColors : MonoBehaviour
{
    public Color[] colors = new Color[] { new Color(1f, 0f, 0f), new Color(1f, 1f, 0f), new Color(0f, 1f, 0f) };
}

public class UIGrid : MonoBehaviour
{
    float cellWidth = 200f;

    // Lines the active children up in one row, in their order.
    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
        {
            if (child.parent != transform) continue;
            child.localPosition = new Vector3(cellWidth * index++, 0f, child.localPosition.z);
        }
    }
}

public static class NGUITools
{
    // The first camera on an object of that layer, else the main camera.
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (GameObject root in Engine.Roots)
        {
            foreach (Camera cam in root.GetComponentsInChildren<Camera>())
            {
                if (cam.gameObject.layer == layer) return cam;
            }
        }
        return Camera.main;
    }
}

public class Localization
{
    static Localization mInstance;
    Dictionary<string, string> mDictionary = new Dictionary<string, string>();

    public string currentLanguage { get; set; }

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Localization();
                mInstance.currentLanguage = "English";
                TextAsset asset = Resources.Load("Localization") as TextAsset;
                if (asset != null)
                {
                    foreach (string raw in asset.text.Split('\n'))
                    {
                        string line = raw.Trim();
                        int eq = line.IndexOf('=');
                        if (eq <= 0 || line.StartsWith("#") || line.StartsWith("//")) continue;
                        mInstance.mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            return mInstance;
        }
    }

    // As in NGUI, a missing key comes back as the key itself.
    public string Get(string key)
    {
        string val;
        return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
    }
}
