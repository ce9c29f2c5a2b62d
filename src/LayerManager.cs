/*
 * Central list of Unity layer numbers and matching bit masks for physics queries. Each mask is 1
 * shifted left by its layer, so PlayerLayerMask is 1 << 9 = 512 and MonsterLayerMask is 1 << 10 =
 * 1024.
 */
using UnityEngine;

public class LayerManager {

    //UnityDefinie
    public const int DefaultLayer = 0;
    public const int UILayer = 8;//movemask 

    //SelfDefinie  
    public const int PlayerLayer = 9;
    public const int MonsterLayer = 10;
    public const int AttackPlayer = 12;
    public const int AttackMonster = 13;
    public const int AttackAll = 14;
    public const int DeadBody = 15;

    public const int RagDoll = 17;

    //Mask
    public const int DefaultLayerMask = 1 << DefaultLayer;
    public const int PlayerLayerMask  = 1 << PlayerLayer;
    public const int MonsterLayerMask = 1 << MonsterLayer;
    public const int AttackPlayerMask = 1 << AttackPlayer;
    public const int AttackMonsterMask = 1 << AttackMonster;

    public const int RagDollMask = 1 << RagDoll;

    public LayerManager()
    {
    }
}
