// Fighting in a level: move and roll, the heroes' skill buttons, hits and damage, potions, combo and
// bullet time, the camera's touch input. The test plays the engine: frames and trigger calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    static Player Hero { get { return PlayerManager.Instance.CurrentPlayer; } }

    static List<Monster> Monsters()
    {
        return MonsterGenerator.Instance.getAllNpc();
    }

    static void InLevel()
    {
        Play.NewGame();
        UnityEngine.Random.seed = 1;    // the game seeds it from the clock
        Play.StartLevel("A_0_0_1");
    }

    static UILabel Msg()
    {
        return UIGoManager.Instance.gameObject.GetComponentsInChildren<UI_ShowMessageBox>(true)[0].msgTxt;
    }

    // Taps a button of the in-game menu (or another object's) and returns the message it shows.
    static string Tap(string button, string on = "ShowInGameRuning")
    {
        Msg().text = "";
        GameHost.Command(on + " " + button);
        return Msg().text;
    }

    static string Text(string key)
    {
        return Localization.instance.Get(key);
    }

    static BaseCharacterState State(Character c)
    {
        CommandState cmd = c.aiManager.GetCurrentCmd() as CommandState;
        return cmd != null ? cmd.state : null;
    }

    static List<SkillSpell> Spells(DBC_SKILL_CFG skill)
    {
        return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<SkillSpell>()).Where(s => s.SkillCfg == skill).ToList();
    }

    // A weapon of the owner's with the skill on it entering the target's collider.
    static void WeaponHit(Character target, Character owner, DBC_SKILL_CFG skill)
    {
        GameObject go = new GameObject("weapon");
        go.tag = "Weapon";
        go.AddComponent<BoxCollider>().isTrigger = true;
        Weapon w = go.AddComponent<Weapon>();
        w.Owner = owner;
        w.Skill = skill;
        target.gameObject.SendMessage("OnTriggerEnter", go.collider);
    }

    [Fact]
    public void MoveAndRoll()
    {
        Fresh.Run(() =>
        {
            InLevel();
            Vector3 from = Hero.transform.position;
            GameHost.Command("key RightArrow");    // the move reaches the hero in the frame after the key
            Assert.True(Hero.Animator.GetBool("Run"));
            Assert.Equal(Hero.Attribute.MoveSpeed * Time.deltaTime, (Hero.transform.position - from).x, 4);
            Assert.Equal(1f, Hero.transform.forward.x, 4);
            Engine.Frame();     // the key is up: the move stops
            Assert.False(Hero.Animator.GetBool("Run"));

            // A haste buff speeds the steps up.
            Hero.buffManager.AddBuff(200);
            from = Hero.transform.position;
            GameHost.Command("key D");
            Assert.Equal(Hero.Attribute.MoveSpeed * 1.5f * Time.deltaTime, (Hero.transform.position - from).x, 4);

            // Shift rolls the warrior forward by the roll skill's distance.
            from = Hero.transform.position;
            GameHost.Command("key LeftShift");
            GameHost.Command("wait 1");
            Assert.Equal(PlayerManager.Instance.wSkillRoll.moveForwardDistance, (Hero.transform.position - from).x, 2);

            // The wizard blinks on a tap low on the left half; the summoner rolls with his own skill.
            Tap("ChangeRole");
            from = Hero.transform.position;
            FingerGestures.OnFingerTap(1, new Vector2(100, 100), 1);
            Engine.Frame();
            Assert.IsType<WizardRollSkill>(Hero.aiManager.GetCurrentCmd());
            GameHost.Command("wait 1");
            Assert.Equal(PlayerManager.Instance.wiRoll1.moveForwardDistance, (Hero.transform.position - from).magnitude, 2);
            Tap("ChangeRole");
            GameHost.Command("key LeftShift");
            GameHost.Command("wait 0.1");
            Assert.Equal(PlayerManager.Instance.summonerRoll, (Hero.aiManager.GetCurrentCmd() as CommandSkill).Skill());
        });
    }

    [Fact]
    public void WarriorSkills()
    {
        Fresh.Run(() =>
        {
            InLevel();
            PlayerManager pm = PlayerManager.Instance;

            // Three presses chain three of the four combo attacks.
            HashSet<string> seen = new HashSet<string>();
            for (int i = 0; i < 3; i++) Tap("Warrior_Attack");
            for (int i = 0; i < 60; i++)
            {
                Engine.Frame();
                seen.UnionWith(new[] { "W_Attack01", "W_Attack02", "W_Attack03", "W_Attack04" }.Where(Hero.Animator.GetBool));
            }
            Assert.Equal(new[] { "W_Attack01", "W_Attack02", "W_Attack03" }, seen.OrderBy(a => a));

            // Charge: mana paid, a dash forward; a second press is cooling down.
            float mp = Hero.CurrentMP;
            Vector3 from = Hero.transform.position;
            Assert.Equal("", Tap("Warrior_ChongZhuang"));
            Assert.Equal(mp - pm.wSkillChongZhuang.consumeMpOnce, Hero.CurrentMP);
            Assert.Equal(Text("Msg_InCoolDown"), Tap("Warrior_ChongZhuang"));
            GameHost.Command("wait 1");
            Assert.Equal(pm.wSkillChongZhuang.moveForwardDistance, (Hero.transform.position - from).magnitude, 2);

            // Parry: a monster's blow during it stuns the monster and takes no HP.
            Monster m = Monsters()[0];
            float hp = Hero.CurrentHP;
            Assert.Equal("", Tap("Warrior_Parry"));
            WeaponHit(Hero, m, m.Skill1);
            Assert.Equal(hp, Hero.CurrentHP);
            Assert.IsType<StopState>(State(m));
            GameHost.Command("wait 1");

            // Spin, short of mana: refused; with mana it swings the weapon with the spin skill.
            Hero.CurrentMP = pm.wSkillRotationAttack.consumeMpOnce - 1;
            Assert.Equal(Text("Msg_ManaNotEnough"), Tap("Warrior_RotationAttack"));
            Hero.CurrentMP = pm.wSkillRotationAttack.consumeMpOnce;
            Assert.Equal("", Tap("Warrior_RotationAttack"));
            Assert.Equal(0, Hero.CurrentMP);
            Assert.True(Hero.mWeaponList[0].collider.enabled);
            Assert.Same(pm.wSkillRotationAttack, Hero.mWeaponList[0].Skill);
        });
    }

    [Fact]
    public void WizardSkills()
    {
        Fresh.Run(() =>
        {
            InLevel();
            PlayerManager pm = PlayerManager.Instance;
            Tap("ChangeRole");
            Assert.Equal(PlayerType.WIZARD, pm.CurrentPlayerType);

            // Fireball: a bolt sent toward the monster ahead; reaching it, magic 20 + 55 - 5 and physical 20 - 5.
            Hero.FaceTo(Monsters()[0].transform.position);
            Tap("Wizard_AttackFireBall");
            GameHost.Command("wait 0.3");
            Character m = Hero.GetTarget();
            SkillSpell ball = Spells(pm.wizardSkillCommon).Single();
            Vector3 way = m.transform.position - ball.transform.position;
            Assert.True(Vector3.Dot(ball.transform.forward, way) > 0.99f * way.magnitude);
            ball.gameObject.SendMessage("OnTriggerEnter", m.collider);
            Assert.Equal(300 - 85, m.CurrentHP);

            // Icicle: struck where the monster ahead stands; cooling down after.
            Assert.Equal("", Tap("Wizard_AttackIcicle"));
            GameHost.Command("wait 0.3");
            Vector3 icicle = Spells(pm.wizardSkillIcicle).Single().transform.position;
            Assert.True((icicle - Hero.GetTarget().transform.position).magnitude < 0.5f);
            Assert.Equal(Text("Msg_InCoolDown"), Tap("Wizard_AttackIcicle"));
            GameHost.Command("wait 1");

            // Laser: the beam stays on the wizard, who may turn but not walk; a second press stops it.
            float mp = Hero.CurrentMP;
            Tap("Wizard_AttackLaser");
            GameHost.Command("wait 1.1");
            Assert.Equal(mp - 2 * pm.wizardSkillLaser.consumeMpOnce, Hero.CurrentMP);
            SkillSpell beam = Spells(pm.wizardSkillLaser).Single();
            Assert.Same(Hero.transform, beam.transform.parent);
            Vector3 pos = Hero.transform.position;
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_START_MOVE, "-1", "0");
            Engine.Frame();
            Assert.Equal(-1f, Hero.transform.forward.x, 4);
            Assert.Equal(pos, Hero.transform.position);
            Tap("Wizard_AttackLaser");
            Assert.True(beam == null);

            // Fire rain, short of mana: refused; with mana a strike falls on a monster in range.
            Hero.CurrentMP = pm.wizardSkillFireRain.consumeMpOnce - 1;
            Assert.Equal(Text("Msg_ManaNotEnough"), Tap("Wizard_AttackThunder"));
            Hero.CurrentMP = pm.wizardSkillFireRain.consumeMpOnce;
            Assert.Equal("", Tap("Wizard_AttackThunder"));
            GameHost.Command("wait 0.6");
            Assert.Equal(pm.wizardSkillFireRain.level, Spells(pm.wizardSkillFireRain).Count);
        });
    }

    [Fact]
    public void SummonerSkills()
    {
        Fresh.Run(() =>
        {
            InLevel();
            PlayerManager pm = PlayerManager.Instance;
            Tap("ChangeRole");
            Tap("ChangeRole");
            Assert.Equal(PlayerType.SUMMONER, pm.CurrentPlayerType);

            // Two presses: two bolts of the combo.
            Tap("Summoner_Attack");
            Tap("Summoner_Attack");
            GameHost.Command("wait 1");
            Assert.Single(Spells(pm.summonerSkillAttack01));
            Assert.Single(Spells(pm.summonerSkillAttack02));
            Assert.Empty(Spells(pm.summonerSkillAttack03));

            // Puppet: a puppet fights for the summoner.
            Assert.Equal("", Tap("Summoner_puppet"));
            GameHost.Command("wait 0.2");
            Monster puppet = Monsters().Single(x => x.PuppetOwner == Hero);
            Assert.False(puppet.IsEnemy());
            Assert.Equal(Text("Msg_InCoolDown"), Tap("Summoner_puppet"));
            GameHost.Command("wait 1");

            // Betray: the monster nearest the summoner turns; only one at this skill level.
            Hero.transform.position = Monsters()[0].transform.position + new Vector3(0, 0, -2);
            Monster m = Monsters().OrderBy(x => (x.transform.position - Hero.transform.position).sqrMagnitude).First(x => x.IsEnemy());
            Assert.Equal("", Tap("Summoner_betray"));
            Assert.True(m.Betrayed);
            Assert.False(m.IsEnemy());
            Assert.Single(Monsters(), x => x.Betrayed);
            GameHost.Command("wait 1");

            // Trap, short of mana: refused; with mana it is laid where the summoner stands.
            Hero.CurrentMP = pm.summonerTrap.consumeMpOnce - 1;
            Assert.Equal(Text("Msg_ManaNotEnough"), Tap("Summoner_trap"));
            Hero.CurrentMP = pm.summonerTrap.consumeMpOnce;
            Assert.Equal("", Tap("Summoner_trap"));
            GameHost.Command("wait 0.4");
            SkillSpell trap = Spells(pm.summonerTrap).Single();
            Assert.Null(trap.transform.parent);
        });
    }

    [Fact]
    public void HitsAndDamage()
    {
        Fresh.Run(() =>
        {
            InLevel();
            PlayerManager pm = PlayerManager.Instance;
            Monster m = Monsters()[0];

            // The swinging sword enters a monster: skill 20 + attack 50 - defence 5, and magic 15 - 5.
            Tap("Warrior_Attack");
            Collider sword = Hero.mWeaponList[0].collider;
            m.gameObject.SendMessage("OnTriggerEnter", sword);
            Assert.Equal(300 - 75, m.CurrentHP);
            Assert.IsType<BeHitState>(State(m));
            Assert.Contains("75", GameHost.OnScreen().Values);
            Assert.Equal("1 Hits", UIGoManager.Instance.DoubleHitNum.text);
            Engine.Frame();
            Assert.True(m.UI_Hp.gameObject.activeSelf);
            Assert.Equal(225f / 300, m.UI_Hp.sliderValue, 4);

            // The fourth combo blow knocks back: 40 + 50 - 5 and 10.
            WeaponHit(m, Hero, pm.wSkillAttack04);
            Assert.Equal(225 - 95, m.CurrentHP);
            Assert.IsType<HitBackState>(State(m));

            // Attack buffs raise both channels by 30%; life and mana steal give back 5% of it.
            Hero.buffManager.AddBuff(201);
            Hero.buffManager.AddBuff(30);
            Hero.buffManager.AddBuff(35);
            Hero.CurrentHP = 100;
            Hero.CurrentMP = 0;
            WeaponHit(m, Hero, pm.wSkillAttack01);
            float damage = (70 * 1.3f - 5) + (15 * 1.3f - 5);
            Assert.Equal(130 - damage, m.CurrentHP, 3);
            Assert.Equal(100 + damage * 0.05f, Hero.CurrentHP, 3);
            Assert.Equal(damage * 0.05f, Hero.CurrentMP, 3);
            Assert.Equal("3 Hits", UIGoManager.Instance.DoubleHitNum.text);

            // A monster's needles on the hero: 45 - defence 10 raised 20% by a buff; they stun, and
            // the hero's combo breaks.
            DBC_SKILL_CFG needles = DBSystem.CDataBaseSystem.Instance.GetDataBase(3).Search_Index_EQU<DBC_SKILL_CFG>(211);
            Hero.buffManager.AddBuff(15);
            float hp = Hero.CurrentHP;
            WeaponHit(Hero, m, needles);
            Assert.Equal(hp - 33, Hero.CurrentHP, 3);
            Assert.IsType<StopState>(State(Hero));
            Assert.Equal("0 Hits", UIGoManager.Instance.DoubleHitNum.text);

            // Against more defence than attack a hit still takes 1.
            Hero.Attribute.PhysicsDefence = 100;
            WeaponHit(Hero, m, needles);
            Assert.Equal(hp - 34, Hero.CurrentHP, 3);

            // The whirlwind throws a monster: its ragdoll root takes the push away from the blow.
            Monster other = Monsters()[1];
            WeaponHit(other, Hero, pm.wSkillRotationAttack);
            Assert.IsType<HitFly>(State(other));
            Assert.False(other.Animator.enabled);
            Assert.True(other.ragdollRoot.rigidbody.velocity.magnitude > 0);
            GameHost.Command("wait 3");
            Assert.True(other.Animator.enabled);

            // The laser holds it aloft, and a hit while it floats takes double.
            hp = other.CurrentHP;
            WeaponHit(other, Hero, pm.wizardSkillLaser);
            float first = hp - other.CurrentHP;
            Assert.IsType<Floating>(State(other));
            Assert.True(other.ragdollRoot.rigidbody.velocity.y > 0);
            WeaponHit(other, Hero, pm.wizardSkillLaser);
            Assert.Equal(hp - 3 * first, other.CurrentHP, 3);
        });
    }

    [Fact]
    public void Potions()
    {
        Fresh.Run(() =>
        {
            InLevel();
            GameBaseInfo info = GameInfoManager.Instance.Infos;
            Hero.CurrentHP = 100;
            Assert.Equal("", Tap("DrinkRedBottle"));
            Assert.Equal(Hero.MaxHp, Hero.CurrentHP);
            Assert.Equal(2, info.BloodBottle);
            Assert.Equal(Text("Msg_InCoolDown"), Tap("DrinkRedBottle"));
            Assert.Equal(2, info.BloodBottle);

            Hero.CurrentMP = 10;
            Assert.Equal("", Tap("DrinkBlueBottle"));
            Assert.Equal(Hero.MaxMp, Hero.CurrentMP);
            Assert.Equal(2, info.ManaBottle);

            // None left: one is bought for gold, not drunk; without the gold, nothing.
            GameHost.Command("wait 1");
            info.BloodBottle = 0;
            int gold = info.Gold;
            Hero.CurrentHP = 100;
            Assert.Equal(Text("Msg_BuyBloodBottle"), Tap("DrinkRedBottle"));
            Assert.Equal(1, info.BloodBottle);
            Assert.Equal(gold - 100, info.Gold);
            Assert.Equal(100, Hero.CurrentHP);
            info.BloodBottle = 0;
            info.Gold = 99;
            Assert.Equal(Text("Msg_BuyBloodBottleFailed"), Tap("DrinkRedBottle"));
            Assert.Equal(0, info.BloodBottle);
            Assert.Equal(99, info.Gold);
        });
    }

    [Fact]
    public void ComboAndBulletTime()
    {
        Fresh.Run(() =>
        {
            InLevel();
            Monster m = Monsters()[0];
            m.CurrentHP = 100000;
            Hero.CurrentHP = 100;
            for (int i = 0; i < 9; i++) WeaponHit(m, Hero, PlayerManager.Instance.wSkillAttack01);
            Assert.Equal(100, Hero.CurrentHP);
            WeaponHit(m, Hero, PlayerManager.Instance.wSkillAttack01);
            Assert.Equal(130, Hero.CurrentHP);      // 5% of 600 at the tenth hit
            Engine.Frame();
            Assert.Equal(Text("Msg_DoubleHit_RecoverBlood") + 30, Msg().text);
            Assert.Equal("10 Hits", UIGoManager.Instance.DoubleHitNum.text);
            GameHost.Command("wait 5");
            Assert.Equal("0 Hits", UIGoManager.Instance.DoubleHitNum.text);
            Assert.False(UIGoManager.Instance.DoubleHitRoot.activeSelf);

            // Bullet time slows the clock; toggled off it comes back, and with its energy spent it stops.
            Tap("TogglePlayBulletTime", "UIRoot");
            Assert.Equal(BulletTimeSystem.BulletTimeScale, Time.timeScale);
            Tap("TogglePlayBulletTime", "UIRoot");
            Assert.Equal(1f, Time.timeScale);
            GameHost.Command("wait 1");
            Tap("TogglePlayBulletTime", "UIRoot");
            float energy = BulletTimeSystem.Instance.TimeEnergy;
            GameHost.Command("wait " + (energy - 0.5f));
            Assert.Equal(BulletTimeSystem.BulletTimeScale, Time.timeScale);
            GameHost.Command("wait 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(BulletTimeSystem.Instance.IsPlaying);
        });
    }

    [Fact]
    public void CameraTouchInput()
    {
        Fresh.Run(() =>
        {
            InLevel();
            Transform cam = Camera.main.transform;
            Vector3 start = cam.position - Hero.transform.position;
            Func<float> yaw = () => (float)(Math.Atan2(cam.forward.x, cam.forward.z) * 180 / Math.PI);

            // A drag to the right on the right half turns the camera while the finger is down.
            FingerGestures.OnFingerDown(1, new Vector2(700, 300));
            FingerGestures.OnFingerMove(1, new Vector2(900, 300));
            for (int i = 0; i < 10; i++) Engine.Frame();
            FingerGestures.OnFingerUp(1, new Vector2(900, 300), 0.3f);
            Engine.Frame();
            float turned = yaw();
            Assert.True(turned > 15);
            for (int i = 0; i < 10; i++) Engine.Frame();
            Assert.Equal(turned, yaw(), 3);

            // An upward drag lowers the tilt and comes closer; a pinch comes closer still.
            float down = cam.forward.y, dist = start.magnitude;
            FingerGestures.OnFingerDown(2, new Vector2(700, 200));
            FingerGestures.OnFingerMove(2, new Vector2(700, 400));
            Engine.Frame();
            FingerGestures.OnFingerUp(2, new Vector2(700, 400), 0.3f);
            Engine.Frame();
            float dragged = (cam.position - Hero.transform.position).magnitude;
            Assert.True(cam.forward.y > down + 0.05f);
            Assert.True(dragged < dist);
            FingerGestures.OnPinchMove(new Vector2(600, 300), new Vector2(800, 300), 0.1f);
            Engine.Frame();
            Assert.True((cam.position - Hero.transform.position).magnitude < dragged - 0.1f);

            // A double tap on the right half resets the camera.
            FingerGestures.OnFingerTap(3, new Vector2(700, 400), 2);
            Engine.Frame();
            Assert.Equal(0f, (cam.position - Hero.transform.position - start).magnitude, 3);
        });
    }
}
