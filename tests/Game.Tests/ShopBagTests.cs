// Shop, bag, strengthening and role window (JOBS 7-11), through the host's typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs inside Fresh.Run and starts with Play.NewGame. It then drives the UI with
/// GameHost.Command strings made of a target object, a method and optional arguments, and checks
/// the saved game data and the widgets that show it.
/// </summary>
public class ShopBagTests
{
    /// <summary>
    /// These getters read the singletons on every use, so they follow whatever instance is current
    /// after a reload or a second new game.
    /// </summary>
    static UIGoManager UI { get { return UIGoManager.Instance; } }
    static GameBaseInfo Infos { get { return GameInfoManager.Instance.Infos; } }
    static GameBagInfo Bags { get { return GameInfoManager.Instance.Bags; } }

    static string Message()
    {
        // The true argument also finds message boxes on inactive objects. The text of the first
        // one is returned, and indexing throws if UIRoot holds none.
        return GameObject.Find("UIRoot").GetComponentsInChildren<UI_ShowMessageBox>(true)[0].msgTxt.text;
    }

    static string Tile(DBC_WEAPON weapon)
    {
        // This is the name a bag tile is found by: the cloned template name plus the weapon's
        // guid. SelectWeapon takes it as an argument and GameObject.Find looks it up.
        return "BagWeaponTemplete(Clone)@" + weapon.guid;
    }

    [Fact]
    public void ShopSellsForGoldSavesAndRefusesWhenShort()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            GameHost.Command("UIRoot ShowShopMenu");
            GameHost.Command("goShopMenu BuyBloodBottle");
            GameHost.Command("goShopMenu BuyStrengthStone4");
            // The new game's 3000 gold, less 100 for the bottle and 2400 for the stone, leaves
            // 500. The shop's gold label must show the same.
            Assert.Equal(3000 - 100 - 2400, Infos.Gold);
            Assert.Equal("500", UI_UpdateShop.Instance.goldNum.text);
            Assert.Equal("4", UI_UpdateShop.Instance.bloodBottleNum.text);
            Assert.Equal("1", UI_UpdateShop.Instance.attackStone4Num.text);

            // With 500 gold the level-up stone is refused: the message box names the reason, gold
            // is unchanged and the stone count stays at 1.
            GameHost.Command("goShopMenu BuyLevelUpStone");
            Assert.Equal("Not enough gold.", Message());
            Assert.Equal(500, Infos.Gold);
            Assert.Equal(1, Infos.LevelUpStone);

            // The count is zeroed only in memory, then reloaded. Getting 4 back shows the purchase
            // was saved when it was bought.
            Infos.BloodBottle = 0;
            GameInfoManager.Instance.LoadGameInfo();
            Assert.Equal(4, Infos.BloodBottle);
            Assert.Equal(500, Infos.Gold);
        });
    }

    [Fact]
    public void MoneyPurchasesDeliverNothingUntilTheBillingCallback()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            GameHost.Command("UIRoot ShowShopMenu");
            // Play.Errors captures Console.Error, so none of these five paid buttons may log an
            // error when clicked.
            Assert.Equal(string.Empty, Play.Errors(() =>
            {
                foreach (string buy in new[] { "BuyGold20000", "BuyGold5000", "BuyWarriorWeapon", "BuyWizardWeapon", "BuySummonerWeapon" })
                {
                    GameHost.Command("goShopMenu " + buy);
                }
            }));
            // A click alone delivers nothing: gold stays at 3000 and the bag keeps its 3 starting
            // weapons.
            Assert.Equal(3000, Infos.Gold);
            Assert.Equal(3, Bags.allWeapons.Count);
            // The host refuses to run the billing callback as a typed command, so the test cannot
            // deliver the weapon that way.
            Assert.StartsWith("refused", GameHost.Command("UIRoot OnBillingResult 002"));
            Assert.Equal(3, Bags.allWeapons.Count);

            // The billing SDK's callback, played by the test: the paid weapon is delivered.
            GameObject.Find("UIRoot").SendMessage("OnBillingResult", "002");
            Engine.Frame();
            // Result code 002 delivers weapon id 101, read as the last entry of the bag. The
            // shop's thank-you text is then shown.
            Assert.Equal(101, Bags.allWeapons.Values.Last().id);
            Assert.Equal(Localization.instance.Get("Msg_ShopBuyShenQiWi01"), Message());
        });
    }

    [Fact]
    public void BagShowsSelectsEquipsAndSellsOnlyUnequippedWeapons()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            DBC_WEAPON sword = Bags.warriorWeapon;
            DBC_WEAPON found = new DBC_WEAPON(sword);
            // AddWeapon takes the copy by ref, and its guid is read only afterwards to build its
            // tile name. The bag now holds 4 weapons.
            Bags.AddWeapon(ref found);

            GameHost.Command("UIRoot ShowBagManager");
            Assert.True(UI.BagManagerRoot.activeSelf);
            Assert.Same(sword, UI.BagManagerRoot.GetComponentInChildren<Player>().CurrentWeapon);
            GameHost.Command("UIRoot ShowBagOthers");
            // The Others tab shows the starting stones: 3 red and 2 socket stones. It hides the
            // weapon panel until ShowBagWeapons switches back.
            Assert.Equal("x3", UI.numRed.text);
            Assert.Equal("x2", UI.numOpenSlot.text);
            Assert.False(UI.panelWeapons.activeSelf);
            GameHost.Command("UIRoot ShowBagWeapons");

            // With the equipped sword still selected, selling does nothing: gold and the weapon
            // count are unchanged.
            GameHost.Command("UIRoot SellWeapon");
            Assert.Equal(3000, Infos.Gold);
            Assert.Equal(4, Bags.allWeapons.Count);

            GameHost.Command("UIRoot SelectWeapon " + Tile(found));
            Assert.Same(found, UI.BagManagerRoot.GetComponentInChildren<Player>().CurrentWeapon);
            GameHost.Command("UIRoot EquipWeapon");
            Assert.Same(found, Bags.warriorWeapon);

            GameHost.Command("UIRoot SelectWeapon " + Tile(sword));
            GameHost.Command("UIRoot SellWeapon");
            // The four terms sum to 150. Times 1.2 that is 180 after the int cast, so gold reaches
            // 3180.
            Assert.Equal(3000 + (int)((20 + 10 + 100 + 20) * 1.2f), Infos.Gold);
            Assert.False(Bags.allWeapons.ContainsKey(sword.guid));
            Assert.Null(GameObject.Find(Tile(sword)));

            GameHost.Command("UIRoot CloseBagManager");
            Assert.False(UI.BagManagerRoot.activeSelf);
            Assert.True(UI.ShowInGameMenu.activeSelf);

            // A new game from the title screen: the bag picks one of the new weapons.
            GameHost.Command("UIRoot Return2Start");
            GameHost.Command("UIRoot ClickStartGame");
            GameHost.Command("UIRoot ShowBagManager");
            GameHost.Command("UIRoot ShowWeaponStrengthWin");
            // The strength window's weapon must come from the new game's bag, not from the weapon
            // selected before.
            Assert.Contains(UI.WeaponLevelUpRoot.GetComponent<UpdateEquipStrength>().weapon, Bags.allWeapons.Values);
        });
    }

    [Fact]
    public void StrengtheningNeedsStonesForQualityAndSockets()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            DBC_WEAPON sword = Bags.warriorWeapon;
            GameHost.Command("UIRoot ShowBagManager");
            GameHost.Command("UIRoot ShowWeaponStrengthWin");

            // The first level-up succeeds and raises quality to 1 with these stats. The second has
            // no upgrade stone left and is refused.
            GameHost.Command("WeaponLevelUpRoot LevelUp");
            Assert.Equal(new[] { 1, 24, 12, 120, 24 }, new[] { sword.quality, sword.phyAttack, sword.magicAttack, sword.hp, sword.mp });
            GameHost.Command("WeaponLevelUpRoot LevelUp");
            Assert.Equal("You need an upgrade stone.", Message());
            Assert.Equal(1, sword.quality);

            // The first call opens the second socket and the second call opens the stone picker.
            // In stoneIds, -1 is a closed socket, 0 an open empty one and 1 the placed level-1
            // stone.
            GameHost.Command("WeaponLevelUpRoot AddOrOpen2");
            GameHost.Command("WeaponLevelUpRoot AddOrOpen2");
            Assert.True(UI.WeaponSelStoneWin.activeSelf);
            GameHost.Command("WeaponSelStoneWin SelectStone1 true");
            GameHost.Command("WeaponSelStoneWin AddStone");
            Assert.False(UI.WeaponSelStoneWin.activeSelf);
            Assert.Equal(new[] { 0, 1, -1, -1 }, sword.stoneIds);
            Assert.Equal(0, Infos.StoneLv1);
            // The second socket's 10% goes on magic, as the description shows.
            Assert.Contains("Magic:12[00FF00]+1.2", UI.WeaponLevelUpRoot.GetComponent<UpdateEquipStrength>().propDesc.text);

            // Opening the third socket uses the last of the two socket stones, so the fourth is
            // refused.
            GameHost.Command("WeaponLevelUpRoot AddOrOpen3");
            GameHost.Command("WeaponLevelUpRoot AddOrOpen4");
            Assert.Equal("You need a socket stone.", Message());
            Assert.Equal(new[] { 0, 1, 0, -1 }, sword.stoneIds);
            Assert.Equal(0, Infos.OpenSlotStone);

            // In a level the hero's magic has the stone's 10%, his MP none.
            GameHost.Command("UIRoot StrengthReturn2Bag");
            GameHost.Command("UIRoot CloseBagManager");
            Play.StartLevel("A_0_0_1");
            Player hero = PlayerManager.Instance.CurrentPlayer;
            // 12 times 1.1 is 13.2 on top of the base magic. MP gets the weapon's flat 24 with no
            // bonus.
            Assert.Equal(hero.Attribute.MagicAttack + 12 * 1.1f, hero.MaxMagicAttack, 3);
            Assert.Equal(hero.Attribute.MP + 24, hero.MaxMp, 3);
        });
    }

    [Fact]
    public void RoleWindowShowsHeroesAndSellsBuffAndSkillLevels()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            UI_UpdateRoleInfos role = UI.goRoleMenu.GetComponent<UI_UpdateRoleInfos>();
            GameHost.Command("UIRoot ShowRoleInfo");
            Assert.Equal("HP:" + Infos.W_Attribute.HP, role.w_hp.text);
            Assert.Equal("HP:" + Infos.Wi_Attribute.HP, role.wi_hp.text);
            Assert.Equal("HP:" + Infos.S_Attribute.HP, role.s_hp.text);
            GameHost.Command("goRoleMenu ShowWizardModel true");
            // ShowWizardModel puts the wizard's model under playersNode.
            Assert.Equal("Wizard(Clone)", role.playersNode.GetComponentInChildren<Player>().gameObject.name);

            int crash = Infos.W_Skill_Crash;
            GameHost.Command("UIRoot ShowSkillInfo");
            GameHost.Command("goRoleMenu CrashLvUp");
            Assert.Equal(crash + 1, Infos.W_Skill_Crash);
            // Both the saved level and the live skill object move, and the skill object reads 2.
            Assert.Equal(2, PlayerManager.Instance.wSkillChongZhuang.level);

            GameHost.Command("UIRoot ShowBuffInfo");
            GameHost.Command("goRoleMenu BuffAtnUp");
            GameHost.Command("goRoleMenu BuffAtnUp");
            // The subtractions account for the skill level and the two buff levels, leaving 500.
            // That is too little for the third buff level, so the error is shown.
            Assert.Equal(3000 - 1000 - 500 - 1000, Infos.Gold);
            GameHost.Command("goRoleMenu BuffAtnUp");
            Assert.True(role.error.gameObject.activeSelf);
            Assert.Equal(2, Infos.BuffATNLevel);

            // With 5500 gold one more level costs 2000. The fifth press changes nothing, so the
            // level stays at 3 and gold at 3500.
            GameInfoManager.Instance.AddGold(5000);
            GameHost.Command("goRoleMenu BuffAtnUp");
            GameHost.Command("goRoleMenu BuffAtnUp");
            Assert.Equal(3, Infos.BuffATNLevel);
            Assert.Equal(5500 - 2000, Infos.Gold);
        });
    }
}
