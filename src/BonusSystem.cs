/*
 * Builds random loot weapons and spawns them as pickup boxes in the scene, and also adds fixed
 * weapon rows straight into the player's bag. GenerateBonusBox picks a random weapon row, rerolls
 * its stats and growth, then passes the weapon to GenerateDropBox. GenerateDropBox places the box
 * prefab on the terrain and attaches a WeaponCollider holding that weapon. The three AddShenQi
 * methods skip the box: each builds a weapon from one fixed row, adds it to GameInfoManager's bag
 * and pushes a message key through the event system.
 */
using System;

using UnityEngine;

public class BonusSystem
{
    public BonusSystem() { }

    /// <summary>
    /// Shared instance; the public constructor still allows other instances, and the class keeps no
    /// instance state.
    /// </summary>
    public static readonly BonusSystem Instance = new BonusSystem();

    #region Bonus Box

    /// <summary>
    /// Resources path of the box prefab, loaded again on every drop.
    /// </summary>
    private const string boxPrefabName = "Character/Baoxiang001";

    public void GenerateBonusBox(Vector3 pos, Quaternion rot)
    {
        DBC.COMMON_DBC weaponDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_WEAPON);
        // The upper bound for the row id is read from the localization table as text; Unity's
        // integer Random.Range excludes the max, so a value of 5 yields ids 0 to 4.
        int bounsWeaponMaxId = System.Convert.ToInt32(Localization.instance.Get("BonusWeaponMaxCount"));
        int wId = UnityEngine.Random.Range(0, bounsWeaponMaxId);

        DBC_WEAPON weaponCfg = weaponDBC.Search_Index_EQU<DBC_WEAPON>(wId);
        DBC_WEAPON weapon = new DBC_WEAPON(weaponCfg);
        weapon.quality = 0;

        // Each stat is rerolled between 10 and the row's own value, so a row with hp 80 gives a
        // weapon whose hp falls between 10 and 80.
        weapon.hp = UnityEngine.Random.Range(10,weapon.hp);
        weapon.mp = UnityEngine.Random.Range(10, weapon.mp);
        weapon.phyAttack = UnityEngine.Random.Range(10,weapon.phyAttack);
        weapon.magicAttack = UnityEngine.Random.Range(10, weapon.magicAttack);

        // The roll 0..99 picks the growth tier: 0..10 (11%) gives 1.4 to 1.5, 11..30 (20%) gives
        // 1.2 to 1.4, and the remaining 69% give 1.0 to 1.2.
        int growUpRoll = UnityEngine.Random.Range(0, 100);
        if (growUpRoll <= 10)
        {
            weapon.growUpPoint = UnityEngine.Random.Range(1.4f, 1.5f);
        }
        else if (growUpRoll <= 30)
        {
            weapon.growUpPoint =UnityEngine.Random.Range(1.2f,1.4f);
        }
        else
        {
            weapon.growUpPoint = UnityEngine.Random.Range(1f, 1.2f);
        }

        GenerateDropBox(pos, rot, ref weapon);
    }

    public void GenerateDropBox(Vector3 pos, Quaternion rot, ref DBC_WEAPON weapon)
    {
        GameObject go = GameObject.Instantiate(Resources.Load(boxPrefabName)) as GameObject;
        if (go != null)
        {
            go.transform.parent = MonsterGenerator.Instance.SceneRoot.transform;
            // adaption terrain
            pos.y = Utility.getSceneHeight(pos.x, pos.z);
            // Y has been replaced by the terrain height at x,z, and the extra 0.1 sets the box
            // just above the surface.
            go.transform.position = pos + new Vector3(0, 0.1f, 0);
            go.transform.rotation = rot;

            WeaponCollider weaponCollider = go.AddComponent<WeaponCollider>();
            weaponCollider.Initial(ref weapon);
        }
    }

    public void AddShenQiW01()
    {
        DBC.COMMON_DBC weaponDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_WEAPON);
        DBC_WEAPON weaponCfg = weaponDBC.Search_Index_EQU<DBC_WEAPON>(100);
        DBC_WEAPON weapon = new DBC_WEAPON(weaponCfg);
        GameInfoManager.Instance.Bags.AddWeapon(ref weapon);
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_ShopBuyShenQiW01");
    }

    public void AddShenQiWi01()
    {
        DBC.COMMON_DBC weaponDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_WEAPON);
        DBC_WEAPON weaponCfg = weaponDBC.Search_Index_EQU<DBC_WEAPON>(101);
        DBC_WEAPON weapon = new DBC_WEAPON(weaponCfg);
        GameInfoManager.Instance.Bags.AddWeapon(ref weapon);
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_ShopBuyShenQiWi01");
    }

    public void AddShenQiS01()
    {
        DBC.COMMON_DBC weaponDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_WEAPON);
        DBC_WEAPON weaponCfg = weaponDBC.Search_Index_EQU<DBC_WEAPON>(102);
        DBC_WEAPON weapon = new DBC_WEAPON(weaponCfg);
        GameInfoManager.Instance.Bags.AddWeapon(ref weapon);
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_ShopBuyShenQiS01");
    }
    #endregion
}
