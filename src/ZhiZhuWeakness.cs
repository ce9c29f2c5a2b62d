/*
 * Tints a monster's first renderer red and, on Start, adds a new AI command built from that
 * monster. While any living monster has it as PuppetOwner, it heals the monster by 60 each time
 * more than one time unit has accumulated. Once none are left, it restores the original colour and
 * removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZhiZhuWeakness : MonoBehaviour {

    float timeAccumulate = 0; 
    float recoverSpeed = 60;
    Color normalColor;
    Monster zhizhu;
    Renderer mainRenderer;
	// Use this for initialization
	void Start () {
        zhizhu = gameObject.GetComponent<Monster>();
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        mainRenderer = renderers[0];
        normalColor = mainRenderer.material.color;
        mainRenderer.material.color = new Color(1, 0, 0, 1);
        Weakness weakness = new Weakness(zhizhu);
        zhizhu.aiManager.AddNewCmd(weakness);
	}
	
	// Update is called once per frame
	void Update () {
        List<Monster> puppetList = MonsterGenerator.Instance.getPuppets(zhizhu);
        timeAccumulate += TimeSystem.Instance.GetDeltaTime();
        if (puppetList.Count > 0) {
            
            if (timeAccumulate > 1) {
                timeAccumulate = 0;
                zhizhu.AddHp(recoverSpeed);
            }
        }
        else {
            mainRenderer.material.color = normalColor;
            Destroy(this);
        }
	}
}
