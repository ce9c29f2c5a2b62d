/*
 * Places a timed hazard that removes its game object after LifeTime seconds and, while colliders
 * stay inside its trigger, applies its skill to any Character roughly once per attackRate seconds.
 */
using UnityEngine;

public class Trap : MonoBehaviour
{
    public DBC_SKILL_CFG skill;
    float destroyTime;
    public float LifeTime = 60f;

    /// <summary>
    /// Starts at 2, above attackRate, so the first stay callback hits at once.
    /// </summary>
    float accumlateTime = 2.0f;
    float attackRate = 1f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        destroyTime += TimeSystem.Instance.GetDeltaTime();
        if (destroyTime > LifeTime)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// One accumulator is shared by all colliders inside, so with two colliders it fills about
    /// twice as fast and each hit goes to whichever collider tripped it.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        accumlateTime += TimeSystem.Instance.GetDeltaTime();
        if (accumlateTime >= attackRate)
        {
            accumlateTime = 0f;

            Character monster = other.GetComponent<Character>();
            if (monster != null)
                monster.OnSkillEnter(skill, null, gameObject.transform.position);
        }
    }
}
