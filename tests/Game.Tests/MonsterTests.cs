// Monsters and level props in a running level (issue 7, second half): death and rewards, the AI of
// every aiIndex, buffs, and props placed in the level scene as a level designer would. The test
// plays the engine's part: frames, and the trigger calls where a collider would touch.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests
{
    static Player Hero { get { return PlayerManager.Instance.CurrentPlayer; } }

    static DBC_SKILL_CFG Skill(int id)
    {
        return DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(id);
    }

    static GameBaseInfo Save { get { return GameInfoManager.Instance.Infos; } }

    [Fact]
    public void DeathGivesExpEnergyCoinAndBox()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            Play.StartLevel("A_0_0_1");
            Monster m = MonsterGenerator.Instance.getAllNpc()[0];
            m.MonsterConfig.goldProbability = m.MonsterConfig.weaponProbability = 1;
            Hero.Attribute.CurrentExp = Hero.Attribute.MaxExp - m.MonsterConfig.exp;
            BulletTimeSystem.Instance.TimeEnergy = 4;
            m.CurrentHP = 1;
            m.OnSkillEnter(Skill(11), Hero);
            GameHost.Command("wait 0.1");
            Assert.Equal(2, Hero.Attribute.Level);
            Assert.Equal(0, Hero.Attribute.CurrentExp);
            // 2 for the kill, 2% of the maximum for the hit of the combo
            Assert.Equal(6.2f, BulletTimeSystem.Instance.TimeEnergy, 3);

            // The hero walks over the coin.
            int gold = Save.Gold;
            GameObject coin = GameObject.Find("Model/Jinbi001");
            int coinGold = coin.GetComponent<Gold>().goldNum;
            coin.SendMessage("OnTriggerEnter", Hero.collider);
            GameHost.Command("wait 0.1");
            Assert.Equal(gold + coinGold, Save.Gold);
            Assert.Null(GameObject.Find("Model/Jinbi001"));

            // Four hits of the hero's weapon open the box; it flies to the hero and gives gold, a weapon or stones.
            GameObject box = GameObject.Find("Baoxiang001(Clone)");
            for (int i = 0; i < 4; i++) box.SendMessage("OnTriggerEnter", Hero.mWeaponList[0].collider);
            Assert.False(box.collider.enabled);
            int before = Save.Gold + GameInfoManager.Instance.Bags.allWeapons.Count + Save.OpenSlotStone + Save.StoneLv1 + Save.StoneLv2;
            GameHost.Command("wait 6");
            Assert.Null(GameObject.Find("Baoxiang001(Clone)"));
            Assert.NotEqual(before, Save.Gold + GameInfoManager.Instance.Bags.allWeapons.Count + Save.OpenSlotStone + Save.StoneLv1 + Save.StoneLv2);
            Assert.DoesNotContain(m, MonsterGenerator.Instance.getAllNpc());
        });
    }

    // The command the AI asks for when nothing runs: a skill by its id.
    static string Next(Monster m)
    {
        m.aiManager.StopCommand();
        m.aiManager.Tick();
        CommandBase c = m.aiManager.GetCurrentCmd();
        return c == null ? "null" : c.GetType() == typeof(CommandSkill) ? "Skill" + ((CommandSkill)c).Skill().id : c.GetType().Name;
    }

    static Monster Spawn(int id, float distance, float hpPart)
    {
        Monster m = MonsterGenerator.Instance.newNPC(id, Hero.transform.position + new Vector3(distance, 0, 0), AttackTargetType.PLAYER);
        m.CurrentHP = m.MonsterConfig.hp * hpPart;
        return m;
    }

    [Fact]
    public void EachAiChoosesItsCommand()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            Play.StartLevel("A_0_0_1");
            // By aiIndex 0-8: monster id, then the first command far off, next to the hero, and next to him at 5% HP.
            string[] table =
            {
                "0 CommandMove Skill50[01] Skill501",       // attack: the special skill when HP has dropped
                "1 CommandMove Skill120 Skill208",          // suicide: blows itself up under 10%
                "5 CommandMove Skill201 CallPuppet",        // SiZu: summons under 60%
                "2 CommandMoveTo CommandMoveTo CommandMoveTo", // far: backs off to its range
                "3 CommandMove Skill503 Skill503",          // near
                "6 CommandMove Skill618 Skill6(18|21|24|27)", // KuLouLong: more skills as HP falls
                "7 CommandMove Skill6(28|31|34) CallPuppet", // ZhiZhu
                "8 CommandMove Skill644 CallPuppet",        // DuYan
                "9 CommandMove null null",                  // BossSuicide: starts its cast
            };
            List<Monster> low = new List<Monster>();
            float hp;
            for (int ai = 0; ai < table.Length; ai++)
            {
                string[] row = table[ai].Split(' ');
                int id = int.Parse(row[0]);
                Monster far = Spawn(id, 20, 1), near = Spawn(id, 1.5f, 1);
                low.Add(Spawn(id, 1.5f, 0.05f));
                Assert.Equal(ai, far.MonsterConfig.aiIndex);
                Assert.Matches("^" + string.Join(" ", row.Skip(1)) + "$", Next(far) + " " + Next(near) + " " + Next(low[ai]));
            }
            Assert.Equal(1, low[1].CurrentHP);
            // A boss turned to fight for the hero, with no monster near, waits.
            foreach (int id in new[] { 5, 6, 7, 8, 9 })
                Assert.Equal("null", Next(MonsterGenerator.Instance.newNPC(id, new Vector3(100, 0, 100), AttackTargetType.MONSTER)));

            // The summons come; the reaper casts a second after reaching the hero and is gone a second later.
            GameHost.Command("wait 2.5");
            Assert.Equal(new[] { 2, 3, 2 }, new[] { 2, 6, 7 }.Select(ai => MonsterGenerator.Instance.getPuppets(low[ai]).Count));
            Assert.DoesNotContain(low[8], MonsterGenerator.Instance.getAllNpc());

            // Under 30% the spider queen summons again and heals 60 HP a second while her brood lives.
            GameHost.Command("wait 2");
            hp = low[6].CurrentHP;
            GameHost.Command("wait 1");
            Assert.Equal(hp + 60, low[6].CurrentHP);

            // The near fighter, just hit, sometimes defends; a hit while it defends does no harm.
            Monster guard = Spawn(3, 1, 1);
            guard.OnSkillEnter(Skill(11), Hero);
            for (int tries = 0; Next(guard) != "CommandDefence"; tries++) Assert.True(tries < 30);
            hp = guard.CurrentHP;
            guard.OnSkillEnter(Skill(11), Hero);
            Assert.Equal(hp, guard.CurrentHP);
        });
    }

    [Fact]
    public void BuffsTakeEffectAndExpire()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            Play.StartLevel("A_0_0_1");
            Monster m = MonsterGenerator.Instance.getAllNpc()[0];

            // A skill's buff: the poison breath takes 10 HP a second for 5 seconds.
            Hero.Attribute.HPRecoverRate = 0;
            Hero.OnSkillEnter(Skill(627), m);
            float hp = Hero.CurrentHP;
            GameHost.Command("wait 2.5");
            Assert.Equal(hp - 20, Hero.CurrentHP);
            GameHost.Command("wait 3");
            Assert.Equal(hp - 40, Hero.CurrentHP);
            Assert.Empty(Hero.buffManager.allBuff);

            // The scene's drop buff: a hero fallen off the ground comes back at the nearest born position, shielded for 2 seconds.
            Hero.transform.position = new Vector3(0, -5, 0);
            GameHost.Command("wait 0.5");
            Assert.True(Hero.Invincible);
            Assert.Equal(LoadScene.Instance.currentSceneCfg.GetPosByIndex(-1), Hero.transform.position);
            GameHost.Command("wait 2");
            Assert.False(Hero.Invincible);
        });
    }

    // A prop placed in the level scene as a level designer would: an object under Scene with a trigger collider.
    static GameObject Prop(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent ?? GameObject.Find(Scene.SceneRootName).transform;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    static string Message()
    {
        return UIGoManager.Instance.gameObject.GetComponentsInChildren<UI_ShowMessageBox>(true)[0].msgTxt.text;
    }

    [Fact]
    public void TowerHoldsUntilItsHpIsGone()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            Engine.RegisterScene("Level01", () =>
            {
                Prop("Tower", new GameObject(Scene.SceneRootName).transform).AddComponent<Tower>();
                GameObject cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();
            });
            Play.StartLevel("A_0_0_1");
            Tower tower = Tower.Instance;
            Assert.Equal(2000, tower.CurrentHP);
            Monster m = MonsterGenerator.Instance.getAllNpc()[0];
            Assert.Same(tower, m.GetTarget());

            tower.CurrentHP = 1000;
            tower.OnSkillEnter(Skill(201), m);
            GameHost.Command("wait 0.1");
            Assert.Equal(1000 - 40, tower.CurrentHP);
            Assert.Equal(Localization.instance.Get("Msg_TowerHpLower01"), Message());
            tower.CurrentHP = 10;
            tower.OnSkillEnter(Skill(201), m);
            GameHost.Command("wait 0.1");
            Assert.True(UIGoManager.Instance.gameFailedMenu.activeSelf);
            Assert.Equal(Localization.instance.Get("Msg_TowerHpLower03"), Message());
        });
    }

    // The engine's calls while the hero (or another) stands in a prop's trigger.
    static void Stay(GameObject prop, int frames, Collider who = null)
    {
        for (int i = 0; i < frames; i++)
        {
            prop.SendMessage("OnTriggerStay", who ?? Hero.collider);
            Engine.Frame();
        }
    }

    [Fact]
    public void PropsInTheLevelScene()
    {
        Fresh.Run(() =>
        {
            // A challenge scene: waves come from triggers, not by themselves.
            Play.NewGame();
            DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SCENE_CONFIG).Search_Index_EQU<DBC_SCENE_CONFIG>(0).autoNewMonster = 0;
            Play.StartLevel("A_0_0_1");
            Assert.Empty(MonsterGenerator.Instance.getAllNpc());
            Hero.Attribute.HPRecoverRate = 0;

            GameObject thornProp = Prop("Thorns");
            ThornManager thorns = thornProp.AddComponent<ThornManager>();
            thorns.thorns = new[] { Prop("Thorn", thornProp.transform) };
            thorns.thorns[0].AddComponent<Thorn>();
            thorns.particles = new[] { Prop("ThornDust", thornProp.transform).AddComponent<ParticleSystem>() };
            thorns.thornEffects = new[] { Prop("ThornWarning", thornProp.transform) };
            thorns.ThornSound = Prop("ThornSound", thornProp.transform);
            thorns.ThornSound.AddComponent<AudioSource>();
            thorns.boxFencing = Prop("Fence", thornProp.transform);
            thorns.box = Prop("RewardBox", thornProp.transform);
            thorns.box.transform.position = new Vector3(5, 0, 5);
            GameObject cloud = Prop("Cloud");
            cloud.AddComponent<ParticleSystem>();
            cloud.AddComponent<Map007Effect>();
            Prop("Clouds").AddComponent<Map007EffectManager>().allEffects = new[] { cloud };
            GameObject marsh = Prop("Marsh");
            marsh.AddComponent<Marsh>();
            GameObject pool = Prop("Pool");
            BuffPool buffPool = pool.AddComponent<BuffPool>();
            buffPool.effect = Prop("PoolLight", pool.transform);
            GameObject barrel = Prop("Barrel");
            Damager damager = barrel.AddComponent<Damager>();
            damager.allRigidbodys = new[] { Prop("Stave", barrel.transform).AddComponent<Rigidbody>() };
            Prop("Triggers").AddComponent<MonsterTrigerManager>().MaxWaveNum = 1;
            GameObject trigger = Prop("Gate");
            trigger.AddComponent<MonsterTrigger>().MyWave = 1;
            trigger.GetComponent<MonsterTrigger>().box = Prop("GateBox");
            GameHost.Command("wait 0.1");

            // Thorns: a warning, then the spikes rise and hurt the hero.
            Assert.True(thorns.thornEffects[0].activeSelf);
            GameHost.Command("wait 1.1");
            Assert.False(thorns.thornEffects[0].activeSelf);
            Assert.True(thorns.thorns[0].transform.position.y > 0);
            float hp = Hero.CurrentHP;
            thorns.thorns[0].SendMessage("OnTriggerEnter", Hero.collider);
            Assert.True(Hero.CurrentHP < hp);

            // The poison cloud shows every 7 seconds for 6, and poisons who stands in it: 15 HP a second.
            Assert.True(cloud.activeSelf);
            Stay(cloud, 6);
            hp = Hero.CurrentHP;
            GameHost.Command("wait 1.1");
            Assert.Equal(hp - 15, Hero.CurrentHP);
            GameHost.Command("wait 4");
            Assert.False(cloud.activeSelf);

            // The marsh slows the hero while he wades, and a second after.
            Stay(marsh, 6);
            Assert.Equal(Hero.GetSpeed() * 0.6f, Hero.GetCalcSpeed(), 3);
            GameHost.Command("wait 1.1");
            Assert.Equal(Hero.GetSpeed(), Hero.GetCalcSpeed(), 3);

            // The buff pool lights up and gives one buff when the hero steps in.
            Assert.True(buffPool.effect.activeSelf);
            pool.SendMessage("OnTriggerEnter", Hero.collider);
            Assert.False(buffPool.effect.activeSelf);
            Buff buff = Assert.Single(Hero.buffManager.allBuff);
            Assert.Contains(buff.BuffCfg.id, new[] { 200, 201, 202 });

            // The hero's weapon breaks the barrel: the staves fly, a coin and an orb come out.
            barrel.SendMessage("OnTriggerEnter", Hero.mWeaponList[0].collider);
            Assert.False(damager.allRigidbodys[0].isKinematic);
            Assert.False(barrel.collider.enabled);
            Assert.InRange(GameObject.Find("Model/Jinbi001").GetComponent<Gold>().goldNum, 5, 9);
            Assert.NotNull((GameObject.Find("Particles/xueqiu") ?? GameObject.Find("Particles/lanqiu")).GetComponent<Ghost>());

            // The gate lets the next wave out; once it is beaten its box comes, the level ends, the fence goes
            // and the thorns' reward box comes.
            trigger.SendMessage("OnTriggerEnter", Hero.collider);
            GameHost.Command("wait 0.1");
            List<Monster> wave = MonsterGenerator.Instance.getAllNpc();
            Assert.Equal(2, wave.Count);
            Assert.Equal(Localization.instance.Get("LeftBox") + ": 0", LevelMessage.Instance.msgLabel.text);
            // A trap, which has no owner, hurts who stands in it; a prop in it is no one.
            GameObject trap = Prop("Trap");
            trap.AddComponent<Trap>().skill = Skill(1000);
            Assert.Equal("", Play.Errors(() => trap.SendMessage("OnTriggerStay", barrel.collider)));
            hp = wave[0].CurrentHP;
            Stay(trap, 40, wave[0].collider);
            Assert.True(wave[0].CurrentHP < hp);
            foreach (Monster m in wave.ToArray())
            {
                m.CurrentHP = 1;
                m.OnSkillEnter(Skill(11), Hero);
            }
            GameHost.Command("wait 6");
            Assert.Null(GameObject.Find("GateBox"));
            Assert.True(thorns.boxFencing == null && thorns.box == null);
            WeaponCollider[] boxes = GameObject.Find(Scene.SceneRootName).GetComponentsInChildren<WeaponCollider>();
            Assert.Contains(boxes, b => (b.transform.position - new Vector3(5, 0.1f, 5)).magnitude < 0.01f);
            Assert.True(boxes.Length >= 2);
        });
    }
}
