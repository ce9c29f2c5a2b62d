/*
 * When a monster's collider enters this trigger, every material on the monster's child renderers
 * gets the Mobile/Diffuse shader, except on renderers whose object name matches the string below.
 */
using UnityEngine;

public class ChangeShader : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }
    
    void OnTriggerEnter(Collider other)
    {
        Monster monster = other.gameObject.GetComponent<Monster>();
        if (monster != null)
        {
            Renderer[] allrenderers = monster.gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in allrenderers)
            {
                // Renderers on an object whose name equals this string keep their shaders.
                if (r.gameObject.name == "Model/shadowPlane")
                {
                    continue;
                }
                foreach (Material m in r.materials)
                {
                    m.shader = Shader.Find("Mobile/Diffuse");
                }
            }
        }
    }
}
