/*
 * Makes a breakable prop whose pieces stay frozen until an object on layer 13 enters the trigger.
 * The hit throws the pieces outward and gives each a lifetime. It also spawns a coin pickup on the
 * ground and a red or blue orb above the prop, then plays a hit sound on this object. The collider
 * is switched off during the hit, so the break happens only once.
 */
using UnityEngine;


public class Damager : MonoBehaviour {

	public Rigidbody[] allRigidbodys;

	public string audioName = "Common/Behit";

	// Use this for initialization
	void Start () {
		// Kinematic pieces ignore physics, so the prop holds its shape until it is hit.
		enableRigidbody(false);
	}

	void enableRigidbody(bool enable)
	{
		foreach(Rigidbody r in allRigidbodys)
		{
    		r.isKinematic = !enable;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}


	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == LayerManager.AttackMonster)
		{
			enableRigidbody(true);
			
			foreach(Rigidbody r in allRigidbodys)
			{
                // Points from the hitter to the prop, so pieces fly away from it; if the two
                // positions are the same, the vector normalizes to zero and nothing is pushed.
                Vector3 dir = transform.position - other.transform.position;
				dir.Normalize();

				// Each piece gets an impulse of magnitude 30.
				dir *= 30;

    		    r.AddForce(dir, ForceMode.Impulse);

				GameObject go = r.gameObject;
				LifeTime life = go.AddComponent<LifeTime>();
				life.MaxLifeTime = 15;
			}

			collider.enabled = false;

			if(Utility.Probability(1.0f))
			{
				GameObject go = Utility.createGameObject("Model/Jinbi001");

				float height = Utility.getSceneHeight(transform.position.x, transform.position.z);
				go.transform.position = new Vector3(transform.position.x, height, transform.position.z);
				Gold gold = Utility.addComponent<Gold>(go);
				// The integer Range excludes 10, so a coin holds 5 to 9 gold.
				gold.goldNum = UnityEngine.Random.Range(5, 10);

				LifeTime life = Utility.addComponent<LifeTime>(go);
				life.MaxLifeTime = 30;
			}

			// True spawns the red orb and false the blue one; the same flag marks the Ghost as
			// red.
			bool redOrBlue = Utility.Probability(0.5f);
			GameObject ghost = Utility.createGameObject(redOrBlue ? "Particles/xueqiu" : "Particles/lanqiu");
			ghost.transform.position = transform.position + new Vector3(0, 2, 0);
			Ghost ghost_comp = Utility.addComponent<Ghost>(ghost);
			ghost_comp.RedGhost = redOrBlue;

			LifeTime life_comp = Utility.addComponent<LifeTime>(ghost);
			life_comp.MaxLifeTime = 20;


			if(audio == null)
			{
				gameObject.AddComponent<AudioSource>();
			}

			AudioClip clip = GameGoManager.Instance.GetAudioByName(audioName);

			if(clip == null)
			{
				LogManager.LogWarning("Can't found audio , name <" + audioName + ">");
				return;
			}

			if (clip != null)
			{
				audio.clip = clip;
			}
			audio.Play();
		}
	}
}
