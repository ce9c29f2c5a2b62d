/*
 * Singleton that creates and destroys GameObjects by Resources path. CreateGameObject loads a
 * prefab by path, instantiates it and names the instance after the path, while DestroyObject
 * destroys the given object directly. Clear destroys every object listed in mObjects and then
 * empties that dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectManager
{
    private Dictionary<string, GameObject> mResources = new Dictionary<string, GameObject>();
    private Dictionary<string, List<GameObject>> mObjects = new Dictionary<string, List<GameObject>>();
    private GameObjectManager()
    {
    }

    private static GameObjectManager sInstance = new GameObjectManager();

    public static GameObjectManager Instance
    {
        get
        {
            return GameObjectManager.sInstance;
        }
    }

    /// <summary>
    /// If the path does not resolve to a GameObject prefab the load yields null and Instantiate
    /// throws; every call makes a fresh instance.
    /// </summary>
    public GameObject CreateGameObject(string resPath)
    {
        GameObject prefab = Resources.Load(resPath) as GameObject;
        GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
        obj.name = resPath;
        return obj;
    }

    public void DestroyObject(GameObject obj)
    {
        UnityEngine.Object.Destroy(obj);
    }

    public void Clear()
    {
        // Iterates over a snapshot of the keys; Unity's Destroy defers the actual removal to the
        // end of the current frame, so the objects still exist until then.
        List<string> keys = new List<string>(this.mObjects.Keys);
        foreach (string key in keys)
        {
            List<GameObject> objects = this.mObjects[key];
            foreach (GameObject obj in objects)
            {
                UnityEngine.Object.Destroy(obj);
            }
        }
        this.mObjects.Clear();
    }

    /// <summary>
    /// Copies velocity, angular velocity and local pose from each prefab rigidbody onto the
    /// instance rigidbody at the same position in GetComponentsInChildren order, so the prefab
    /// needs at least as many rigidbodies, in the same order.
    /// </summary>
    private void resetGameObject(GameObject prefab, GameObject go)
    {
        Rigidbody[] bodies = go.GetComponentsInChildren<Rigidbody>();
        Rigidbody[] prefabBodies = prefab.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < bodies.Length; i++)
        {
            bodies[i].velocity = prefabBodies[i].velocity;
            bodies[i].angularVelocity = prefabBodies[i].angularVelocity;
            bodies[i].transform.localPosition = prefabBodies[i].transform.localPosition;
            bodies[i].transform.localRotation = prefabBodies[i].transform.localRotation;
        }
    }
}
