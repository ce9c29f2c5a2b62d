/*
 * Shared game constants: puppet follow and attack ranges and idle time, hit and death fly timings,
 * a lock-on angle whose value is π/4, level and quality caps, and two sets of purchase product
 * ids, one generic and one equal to the ids the Google Play handlers compare against.
 */
using UnityEngine;

public class Define
{
    public const float PuppetFollowRange = 2f;
    public const float PuppetAttackRange = 10f;
    public const float PuppetIdleTime = 0.5f;
    public const float NotHitFlyMass = 100f;
    public const float HitFlyTime = 2f;
    public const float DeathFlyTime = 5f;
    public const float LockAttackAngle = 0.7853982f;
    public const int MaxLevel = 10;
    public const int MaxQuality = 3;
    public const string Gold20000 = "Gold20000IAP";
    public const string Gold5000 = "Gold5000IAP";
    public const string WarriorWeapon = "WarriorWeaponIAP";
    public const string SummonerWeapon = "SummonerWeaponIAP";
    public const string WizardWeapon = "WizardWeaponIAP";
    public const string GooglePlayGold20000 = "cn.pritavio.thesaints.20000gold";
    public const string GooglePlayGold5000 = "cn.pritavio.thesaints.5000gold";
    public const string GooglePlayWarriorWeapon = "cn.pritavio.thesaints.weapon_zs01";
    public const string GooglePlaySummonerWeapon = "cn.pritavio.thesaints.weapon_zhs01";
    public const string GooglePlayWizardWeapon = "cn.pritavio.thesaints.weapon_fs01";
}
