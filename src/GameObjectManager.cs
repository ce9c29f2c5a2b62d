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

    public GameObject CreateGameObject(string resPath)
    {
        GameObject gameObject = Resources.Load(resPath) as GameObject;
        GameObject obj = UnityEngine.Object.Instantiate(gameObject) as GameObject;
        obj.name = resPath;
        return obj;
    }

    public void DestroyObject(GameObject obj)
    {
        UnityEngine.Object.Destroy(obj);
    }

    public void Clear()
    {
        List<string> list = new List<string>(this.mObjects.Keys);
        foreach (string current in list)
        {
            List<GameObject> list2 = this.mObjects[current];
            foreach (GameObject current2 in list2)
            {
                UnityEngine.Object.Destroy(current2);
            }
        }
        this.mObjects.Clear();
    }

    private void resetGameObject(GameObject prefab, GameObject go)
    {
        Rigidbody[] componentsInChildren = go.GetComponentsInChildren<Rigidbody>();
        Rigidbody[] componentsInChildren2 = prefab.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].velocity = componentsInChildren2[i].velocity;
            componentsInChildren[i].angularVelocity = componentsInChildren2[i].angularVelocity;
            componentsInChildren[i].transform.localPosition = componentsInChildren2[i].transform.localPosition;
            componentsInChildren[i].transform.localRotation = componentsInChildren2[i].transform.localRotation;
        }
    }
}
