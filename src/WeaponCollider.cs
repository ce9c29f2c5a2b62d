/*
 * A breakable weapon box. Initial must be called first to cache the Animator, store the weapon
 * record, announce the box and listen for level finish. Hits from the AttackMonster layer play a
 * hit reaction, camera shake and sound for the first three hits; the fourth hit, or level finish,
 * opens the box. Once the box is open, Update shrinks and lifts it during the second second. After
 * two seconds it flies toward the player's ragdoll root, and within 0.5 units it rolls a random
 * reward and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponCollider : MonoBehaviour 
{
    public DBC_WEAPON weapon;

    /// <summary>
    /// Set once a reward is granted, so neither a second reward nor a level-finish opening happens
    /// afterwards.
    /// </summary>
    bool alreadyAdd = false ;

    public float speed = 5 ;

    Animator animator;

    uint attackCount = 0;

    /// <summary>
    /// Zero means idle: a zero startBeHitTime means no hit reaction is pending, and a zero
    /// finishTime means the box is not open.
    /// </summary>
    float startBeHitTime = 0;
    
    float finishTime = 0;

    float timeElapsed = 0;

    public void Initial(ref DBC_WEAPON weapon)
    {
        animator = gameObject.GetComponent<Animator>();
        this.weapon = weapon;
        attackCount = 0;
        CEventSystem.Instance.PushEvent( GAME_EVENT_ID.GE_NEW_BOX);
        CEventSystem.Instance.RegisterEventHandle( GAME_EVENT_ID.GE_FINISH_LEVEL,  HandlerEvents );
    }
    

    public void HandlerEvents( GAME_EVENT_ID gameEventId, List<string> vParam  )
    {
        if ( gameEventId == GAME_EVENT_ID.GE_FINISH_LEVEL )
        {
            if ( alreadyAdd )
            {
                return ;
            }

            OpenBox();
        }
    }

    void OnCollisionEnter( Collision collision )
    {
        CheckAttack( collision.gameObject );
    }

    void OnTriggerEnter( Collider other )
    {
        CheckAttack( other.gameObject );
    }

    void CheckAttack( GameObject obj )
    {
        if( obj.layer == LayerManager.AttackMonster )
        {
            attackCount ++ ;
            // Hits 1 to 3 play a reaction; the fourth calls OpenBox.
            if ( attackCount < 4 )
            {
                animator.SetBool("BeHit" , true );
                startBeHitTime = Time.realtimeSinceStartup;
                SceneCamera.Instance.shake ();
                PlayAudioBehit ();
            }
            else
            {
                OpenBox();
            }
        }
    }

    private void OpenBox()
    {
        if ( animator != null )
        {
            animator.SetBool("Dead" , true );
        }
        // Disabling the collider stops further hits from counting once the box is open.
        this.gameObject.collider.enabled = false;
        finishTime = Time.realtimeSinceStartup;
    }

    private void PlayAudioBehit()
    {
        string name = "Common/Behit";
        if( audio == null )
        {
            // The audio property returns the AudioSource added here on later calls.
            this.gameObject.AddComponent< AudioSource >( );
        }
        AudioClip clip = GameGoManager.Instance.GetAudioByName( name ) ;
        if ( clip == null )
        {
            LogManager.LogWarning("Can't found audio , name <" + name + ">");
            return ;
        }

        if (clip != null)
        {
            audio.clip = clip;
        }
        audio.Play();
    }

    public void PlayAudioByName(string name)
    {

    }

	void Update () 
    {
        if( startBeHitTime != 0 )
        {
            // The BeHit flag is cleared 0.5 s of real time after the latest hit.
            if ( ( Time.realtimeSinceStartup - startBeHitTime ) > 0.5f )
            {
                animator.SetBool("BeHit" , false );
                startBeHitTime = 0;
            }
        }

        if ( finishTime != 0 )
        {
            // Between 1 and 2 s after opening, each frame scales the box by 0.95 and lifts it
            // 0.05; after 2 s it homes in on the player.
            if ( ( Time.realtimeSinceStartup - finishTime ) > 2 )
            {

                Player mainPlayer = PlayerManager.Instance.CurrentPlayer ;
                if ( mainPlayer == null )
                {
                    // Without a player, the box waits in place.
                    return ;
                }
                timeElapsed += TimeSystem.Instance.GetDeltaTime();

                Vector3 dir = PlayerManager.Instance.CurrentPlayer.ragdollRoot.transform.position - this.transform.position;

                float dis = dir.magnitude;

                if ( dis < 0.5f )
                {
                    if ( alreadyAdd )
                    {
                        return ;
                    }
                    AddBonus();
                }
                else
                {
                    dir.Normalize();
                    // The direction is recomputed every frame, so the box follows a moving player
                    // at speed units per second.
                    this.transform.position += dir * TimeSystem.Instance.GetDeltaTime() * speed ;
                }
            }
            else if ( ( Time.realtimeSinceStartup - finishTime ) > 1 )
            {
                this.transform.localScale *= 0.95f;
                this.transform.position += new Vector3( 0, 0.05f, 0 );
            }
        }


    }

    private void AddBonus()
    {
        if ( alreadyAdd )
        {
            return ;
        }

        // Roll 0–999: below 600 gold (60%), below 750 weapon (15%), below 850 slot stone (10%),
        // below 950 Lv1 stone (10%), otherwise Lv2 stone (5%).
        int random = UnityEngine.Random.Range( 0 , 1000 ); 
        if ( random < 600 )
        {
            // Upper bound excluded: level index 4 gives Range(20, 40), so 20 to 39 gold.
            int gold = UnityEngine.Random.Range( 20, LevelManager.Instance.CurrentLevelIndex * 5 + 20);
            GameInfoManager.Instance.Infos.Gold += gold;
            string msg = Localization.instance.Get("Msg_GetDropGold");
            CEventSystem.Instance.PushEvent( GAME_EVENT_ID.GE_SHOW_MSG_TEXT, msg + gold );
        }
        else if ( random < 750 )
        {
            GameInfoManager.Instance.Bags.AddWeapon( ref weapon );
            alreadyAdd = true ;
            string msg = Localization.instance.Get("Msg_GetNewWeapon");
            string weaponName = Localization.instance.Get(weapon.name);
            CEventSystem.Instance.PushEvent( GAME_EVENT_ID.GE_SHOW_MSG_TEXT, msg + weaponName);
        }
        else if ( random < 850 )
        {
            GameInfoManager.Instance.Infos.OpenSlotStone ++;
            CEventSystem.Instance.PushEvent( GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_GetOneOpenSlotStone");
        }
        else if ( random < 950 )
        {
            GameInfoManager.Instance.Infos.StoneLv1 ++;
            CEventSystem.Instance.PushEvent( GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_GetStoneLv1");
        }
        else if ( random < 1000 )
        {
            GameInfoManager.Instance.Infos.StoneLv2 ++;
            CEventSystem.Instance.PushEvent( GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_GetStoneLv2");
        }

        // Marks the reward as given, announces the box's removal and destroys the whole object, so
        // the reward is granted once.
        alreadyAdd = true;
        CEventSystem.Instance.PushEvent( GAME_EVENT_ID.GE_DESTROY_BOX );
        Object.Destroy( this.gameObject );
    }
}
