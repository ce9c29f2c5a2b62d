/*
 * Plain data row describing a buff: its names, icon, animation and particle assets, duration, and
 * the speed, health, attack, defence and steal values it applies.
 */
using UnityEngine;
public class DBC_BUFF_CFG
{
    public int id;
    public string buffName;
    public string buffIconName;
    public float nextLvGold;
    public string aniName;
    public float keepTime;
    public string particleName;
    public string particleAudioName;
    public float speedPer;
    public float animationSpeed;
    public float changeHpPerMin;
    public float phyAttack;
    public float phyDefence;
    public float magicAttack;
    public float magicDefence;
    public float suckBlood;
    public float suckMana;
    public int Invincible;
}
