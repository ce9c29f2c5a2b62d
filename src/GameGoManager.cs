/*
 * Holds a camera-facing billboard component and a singleton of helpers that load resources by path
 * and spawn objects from them. GenerateEffect and GenerateBeHitEffect create a particle prefab,
 * give it a lifetime and can attach it to a transform. GenerateDeadBody creates a monster's corpse
 * prefab and throws each of its rigidbodies with an impulse.
 */
using UnityEngine;

public class BillboardScript : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	
	/// <summary>
	/// Runs for each camera about to render this object, but always turns it to face opposite the
	/// main camera's forward direction, so its front stays toward that view.
	/// </summary>
	void OnWillRenderObject()
	{
		if(Camera.mainCamera != null)
		{
			gameObject.transform.rotation = Quaternion.LookRotation(-Camera.mainCamera.gameObject.transform.forward);
		}
	}
}



public class GameGoManager
{
	public static readonly GameGoManager Instance = new GameGoManager();

	public AudioClip GetAudioByName(string name)
	{
		return GetGoByPath("Audios/" + name) as AudioClip;
	}

	public GameObject GetParticleByName(string name)
	{
		return GameObjectManager.Instance.CreateGameObject("Particles/" + name);
	}

	public Object GetGoByPath(string path)
	{
		return Resources.Load(path);
	}

    internal void GenerateBeHitEffect(Transform srcTransform)
    {
        // Places the effect half a unit above the source's origin, with a MaxLifeTime of 0.8.
        GenerateEffect("BeHitEffect2", srcTransform, new Vector3(0, 0.5f, 0), 0.8f);
    }

    internal void GenerateEffect(string effectName, Transform srcTransform, Vector3 addPos, float maxLife)
    {
        GameObject effect = Resources.Load("Particles/" + effectName) as GameObject;
        if (effect == null)
        {
            return;
        }
        // With no source, addPos is used as the world position; with a source, addPos becomes a
        // local offset once the effect is parented below.
        Vector3 pos = srcTransform != null ? srcTransform.position : addPos;
        GameObject new_effect = Object.Instantiate(effect, pos, Quaternion.identity) as GameObject;
        new_effect.transform.position = pos;
        new_effect.SetActive(true);
        
        SkillSpell ss = Utility.addComponent<SkillSpell>(new_effect);
        ss.MaxLifeTime = maxLife;
        
        if (srcTransform != null)
        {
            new_effect.transform.parent = srcTransform;
            new_effect.transform.localRotation = Quaternion.identity;
            new_effect.transform.localPosition = addPos;
        }
    }

    internal void GenerateDeadBody(DBC_MONSTER_CFG cfg, Vector3 orgPos, Quaternion rot, Vector3 force)
    {
        GameObject deadBodyPrefab = GetGoByPath(cfg.deadModel) as GameObject;
        if (deadBodyPrefab == null)
        {
            return;
        }
        
        GameObject dead = Object.Instantiate(deadBodyPrefab, orgPos, rot) as GameObject;
        dead.SetActive(true);
        dead.AddComponent<LifeTime>();
        Rigidbody[] bodys = dead.GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody b in bodys)
        {
            b.gameObject.layer = LayerManager.DeadBody;
            // Blood is added to a body only when the monster config's blood value is positive.
            if (cfg.blood > 0)
            {
                b.gameObject.AddComponent<GenerateBlood>();
            }
            // Every body gets the same full impulse; the force is not divided between them.
            b.AddForce(force, ForceMode.Impulse);
        }
    }
}
