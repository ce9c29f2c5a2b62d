/*
 * Runs a role window with three panels, shown one at a time: character attributes, skill upgrades
 * and buff purchases. Each public Show method hides the other two panels and refreshes its own
 * labels from GameInfoManager.Instance.Infos. The attribute panel can hold one class preview model
 * in currentPlayer, which turns one degree per FixedUpdate until the panel is hidden or another
 * model replaces it. Buff and skill upgrade handlers first pass a cost to CheckAndReduceGold and
 * stop if it returns false; otherwise they raise the stored level and redraw their panel, so the
 * new level and the next cost appear at once. Every visible string and every gold cost is read
 * through Localization keys.
 */
using System;
using DBSystem;
using UnityEngine;
using DBC;

public class UI_UpdateRoleInfos : MonoBehaviour
{
	/// <summary>
	/// Root objects of the three panels; the Show and Hide methods keep at most one of them active.
	/// </summary>
	public GameObject goAttr;

	public GameObject goSkill;

	public GameObject goBuff;

	public UILabel gold;

	public UILabel title;

	/// <summary>
	/// Shown by the gold checks when a purchase is refused and hidden again by UpdateCommon, so any
	/// panel refresh clears an earlier refusal message.
	/// </summary>
	public UILabel error;

	/// <summary>
	/// One description label shared by the skill and buff panels, filled by the Select methods;
	/// each Hide method for those panels also hides it.
	/// </summary>
	public UILabel buffDesc;

	/// <summary>
	/// The w_, wi_ and s_ label groups are filled from W_Attribute, Wi_Attribute and S_Attribute in
	/// UpdateRoleAttr.
	/// </summary>
	public UILabel w_lv;

	public UISlider w_Exp;

	public UILabel w_hp;

	public UILabel w_mp;

	public UILabel w_attrs;

	public UILabel wi_lv;

	public UISlider wi_Exp;

	public UILabel wi_hp;

	public UILabel wi_mp;

	public UILabel wi_attrs;

	public UILabel s_lv;

	public UISlider s_Exp;

	public UILabel s_hp;

	public UILabel s_mp;

	public UILabel s_attrs;

	/// <summary>
	/// Parent transform for the preview model created in ShowRoleModel.
	/// </summary>
	public GameObject playersNode;

	/// <summary>
	/// Each of the six buff rows has a description label, a button caption and a button object;
	/// UpdateBuffInfo sets all three from the stored buff level.
	/// </summary>
	public UILabel atnLv;

	public UILabel atnBtnText;

	public GameObject goAtnBtn;

	public UILabel defLv;

	public UILabel defBtnText;

	public GameObject defBtn;

	public UILabel intLv;

	public UILabel intBtnText;

	public GameObject intBtn;

	public UILabel resLv;

	public UILabel resBtnText;

	public GameObject resBtn;

	public UILabel bloodLv;

	public UILabel bloodBtnText;

	public GameObject bloodBtn;

	public UILabel manaLv;

	public UILabel manaBtnText;

	public GameObject manaBtn;

	/// <summary>
	/// Each of the nine skill rows has a description label and an upgrade button; UpdateSkill hides
	/// the button once the skill reaches level 3.
	/// </summary>
	public UILabel wCrashLv;

	public GameObject wCrashBtn;

	public UILabel wRotationLv;

	public GameObject wRotationBtn;

	public UILabel wParryLv;

	public GameObject wParryBtn;

	public UILabel wiIcicleLv;

	public GameObject wiIcicleBtn;

	public UILabel wiLaserLv;

	public GameObject wiLaserBtn;

	public UILabel wiFireRainLv;

	public GameObject wiFireRainBtn;

	public UILabel sCallPuppetLv;

	public GameObject sCallPuppetBtn;

	public UILabel sBetrayLv;

	public GameObject sBetrayBtn;

	public UILabel sTrapLv;

	public GameObject sTrapBtn;

	/// <summary>
	/// Current yaw of the preview model in degrees, kept in the range 0 to below 360 by
	/// FixedUpdate.
	/// </summary>
	private float rotationY;

	/// <summary>
	/// The preview model this component created; it is destroyed before a new one is assigned and
	/// when the attribute panel is hidden, so only one exists at a time.
	/// </summary>
	private Player currentPlayer;

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		// With no model on show, the angle is left unchanged.
		if (this.currentPlayer != null)
		{
			this.rotationY += 1f;
			// Wraps the angle back to zero: after 359 the next step gives 360, which resets to 0,
			// so the value never grows without bound.
			if (this.rotationY >= 360f)
			{
				this.rotationY = 0f;
			}
			this.currentPlayer.transform.eulerAngles = new Vector3(0f, this.rotationY, 0f);
		}
	}

	/// <summary>
	/// Hides the other two panels before filling the attribute labels; no model is spawned here,
	/// since that happens only through the ShowWarriorModel, ShowWizardModel and ShowSummoner
	/// handlers.
	/// </summary>
	public void ShowAttr()
	{
		this.HideSkill();
		this.HideBuff();
		this.UpdateRoleAttr();
		this.goAttr.SetActive(true);
	}

	/// <summary>
	/// Destroys the preview model and clears the field, which also stops FixedUpdate from rotating
	/// it.
	/// </summary>
	private void HideAttr()
	{
		this.goAttr.SetActive(false);
		if (this.currentPlayer != null)
		{
			UnityEngine.Object.Destroy(this.currentPlayer.gameObject);
			this.currentPlayer = null;
		}
	}

	/// <summary>
	/// HideBuff turns buffDesc off, so it has to be turned back on after that call; the order of
	/// these lines keeps the shared label visible.
	/// </summary>
	public void ShowSkill()
	{
		this.HideAttr();
		this.HideBuff();
		this.goSkill.SetActive(true);
		this.buffDesc.gameObject.SetActive(true);
		this.UpdateSkill();
	}

	private void HideSkill()
	{
		this.goSkill.SetActive(false);
		this.buffDesc.gameObject.SetActive(false);
	}

	/// <summary>
	/// Mirrors ShowSkill: HideSkill disables buffDesc, which is then re-enabled for the buff panel.
	/// </summary>
	public void ShowBuff()
	{
		this.HideAttr();
		this.HideSkill();
		this.goBuff.SetActive(true);
		this.buffDesc.gameObject.SetActive(true);
		this.UpdateBuffInfo();
	}

	private void HideBuff()
	{
		this.goBuff.SetActive(false);
		this.buffDesc.gameObject.SetActive(false);
	}

	/// <summary>
	/// Refreshes the gold line shared by every panel and hides the error label; each panel update
	/// calls it.
	/// </summary>
	private void UpdateCommon()
	{
		GameBaseInfo infos = GameInfoManager.Instance.Infos;
		this.gold.text = Localization.instance.Get("RoleWin_GoldInfo") + infos.Gold;
		Debug.Log("Gold:" + infos.Gold);
		this.error.gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills the level, experience, HP, MP and four-line stat text for all three classes at once.
	/// The localized prefixes are fetched once and reused for each class.
	/// </summary>
	private void UpdateRoleAttr()
	{
		this.UpdateCommon();
		this.title.text = Localization.instance.Get("RoleWin_TitleRole");
		string lvText = Localization.instance.Get("RoleWin_lv");
		string hpText = Localization.instance.Get("RoleWin_Hp");
		string mpText = Localization.instance.Get("RoleWin_Mp");
		string atnText = Localization.instance.Get("RoleWin_Atn");
		string defText = Localization.instance.Get("RoleWin_Def");
		string intText = Localization.instance.Get("RoleWin_Int");
		string resText = Localization.instance.Get("RoleWin_Res");
		PlayerAttribute w_Attribute = GameInfoManager.Instance.Infos.W_Attribute;
		this.w_lv.text = lvText + w_Attribute.Level;
		// Both operands are cast to float so the division does not truncate: CurrentExp 30 and
		// MaxExp 120 give a slider value of 0.25, where integer division would give 0.
		this.w_Exp.sliderValue = (float)w_Attribute.CurrentExp / (float)w_Attribute.MaxExp;
		this.w_hp.text = hpText + w_Attribute.HP;
		this.w_mp.text = mpText + w_Attribute.MP;
		// Builds four lines (physical attack, physical defence, magic attack, magic defence), each
		// a localized prefix followed by its value; the final empty string adds nothing.
		this.w_attrs.text = string.Concat(new object[]
		{
			atnText,
			w_Attribute.PhysicsAttack,
			"\n",
			defText,
			w_Attribute.PhysicsDefence,
			"\n",
			intText,
			w_Attribute.MagicAttack,
			"\n",
			resText,
			w_Attribute.MagicDefence,
			string.Empty
		});
		PlayerAttribute wi_Attribute = GameInfoManager.Instance.Infos.Wi_Attribute;
		this.wi_lv.text = lvText + wi_Attribute.Level;
		this.wi_Exp.sliderValue = (float)wi_Attribute.CurrentExp / (float)wi_Attribute.MaxExp;
		this.wi_hp.text = hpText + wi_Attribute.HP;
		this.wi_mp.text = mpText + wi_Attribute.MP;
		this.wi_attrs.text = string.Concat(new object[]
		{
			atnText,
			wi_Attribute.PhysicsAttack,
			"\n",
			defText,
			wi_Attribute.PhysicsDefence,
			"\n",
			intText,
			wi_Attribute.MagicAttack,
			"\n",
			resText,
			wi_Attribute.MagicDefence,
			string.Empty
		});
		PlayerAttribute s_Attribute = GameInfoManager.Instance.Infos.S_Attribute;
		this.s_lv.text = lvText + s_Attribute.Level;
		this.s_Exp.sliderValue = (float)s_Attribute.CurrentExp / (float)s_Attribute.MaxExp;
		this.s_hp.text = hpText + s_Attribute.HP;
		this.s_mp.text = mpText + s_Attribute.MP;
		this.s_attrs.text = string.Concat(new object[]
		{
			atnText,
			s_Attribute.PhysicsAttack,
			"\n",
			defText,
			s_Attribute.PhysicsDefence,
			"\n",
			intText,
			s_Attribute.MagicAttack,
			"\n",
			resText,
			s_Attribute.MagicDefence,
			string.Empty
		});
	}

	/// <summary>
	/// Replaces any existing preview with a new model for the given class, parents it under
	/// playersNode and places it scaled 150 times and pushed back by a third of the screen width.
	/// </summary>
	private void ShowRoleModel(PlayerType type)
	{
		if (this.currentPlayer != null)
		{
			UnityEngine.Object.Destroy(this.currentPlayer.gameObject);
			this.currentPlayer = null;
		}
		this.currentPlayer = UIGoManager.Instance.GetShowModel(type);
		this.currentPlayer.transform.parent = this.playersNode.transform;
		this.currentPlayer.transform.localScale = 150f * Vector3.one;
		// The depth depends on screen width: on a 1200-pixel-wide screen the local z is -400.
		this.currentPlayer.transform.localPosition = new Vector3(0f, 0f, -Screen.width / 3f);
		this.currentPlayer.gameObject.SetActive(true);
	}

	/// <summary>
	/// Only a true argument spawns the model; false is ignored, so the previous model stays until
	/// another class is chosen or the panel is hidden.
	/// </summary>
	public void ShowWarriorModel(bool isCheck)
	{
		if (isCheck)
		{
			this.ShowRoleModel(PlayerType.WARRIOR);
		}
	}

	public void ShowWizardModel(bool isCheck)
	{
		if (isCheck)
		{
			this.ShowRoleModel(PlayerType.WIZARD);
		}
	}

	public void ShowSummoner(bool isCheck)
	{
		if (isCheck)
		{
			this.ShowRoleModel(PlayerType.SUMMONER);
		}
	}

	/// <summary>
	/// Appends a white purchase prefix and a gold-coloured cost to the label's current text. Level
	/// 0 uses the Gold_Buff1 text, 1 uses Gold_Buff2 and 2 uses Gold_Buff3; any other level appends
	/// nothing.
	/// </summary>
	private void AppendBuyGoldInfo(UILabel label, int level)
	{
		// All three costs are looked up even though only one is used.
		string gold1 = Localization.instance.Get("Gold_Buff1");
		string gold2 = Localization.instance.Get("Gold_Buff2");
		string gold3 = Localization.instance.Get("Gold_Buff3");
		string buyText = Localization.instance.Get("RoleWin_BuyBuffGold");
		switch (level)
		{
		case 0:
		{
			label.text = label.text + "\n[FFFFFF]" + buyText + "[FFD700]" + gold1;
			break;
		}
		case 1:
		{
			label.text = label.text + "\n[FFFFFF]" + buyText + "[FFD700]" + gold2;
			break;
		}
		case 2:
		{
			label.text = label.text + "\n[FFFFFF]" + buyText + "[FFD700]" + gold3;
			break;
		}
		}
	}

	/// <summary>
	/// Redraws all six buff rows from the stored levels. In each row, levels 1 and 2 show the
	/// upgrade caption and the next cost, level 3 hides the button, and any other value, including
	/// 0, counts as not bought, with the buy caption and the first cost.
	/// </summary>
	private void UpdateBuffInfo()
	{
		this.UpdateCommon();
		this.title.text = Localization.instance.Get("RoleWin_TitleBuff");
		GameBaseInfo infos = GameInfoManager.Instance.Infos;
		string upText = Localization.instance.Get("RoleWin_BtnUp");
		string buyText = Localization.instance.Get("RoleWin_BtnBuy");
		int buffATNLevel = infos.BuffATNLevel;
		// Example: BuffATNLevel 2 shows the level 2 description, appends the Gold_Buff3 cost and
		// keeps the button active.
		if (buffATNLevel == 1)
		{
			this.atnBtnText.text = upText;
			this.atnLv.text = Localization.instance.Get("RoleWin_BuffAtnLv1Desc");
			this.AppendBuyGoldInfo(this.atnLv, 1);
			this.goAtnBtn.SetActive(true);
		}
		else if (buffATNLevel == 2)
		{
			this.atnBtnText.text = upText;
			this.atnLv.text = Localization.instance.Get("RoleWin_BuffAtnLv2Desc");
			this.AppendBuyGoldInfo(this.atnLv, 2);
			this.goAtnBtn.SetActive(true);
		}
		else if (buffATNLevel == 3)
		{
			this.atnBtnText.text = upText;
			this.atnLv.text = Localization.instance.Get("RoleWin_BuffAtnLv3Desc");
			this.goAtnBtn.SetActive(false);
		}
		else
		{
			this.atnBtnText.text = buyText;
			this.atnLv.text = Localization.instance.Get("RoleWin_BuffAtnLv0Desc");
			this.AppendBuyGoldInfo(this.atnLv, 0);
			this.goAtnBtn.SetActive(true);
		}
		int buffDefLevel = infos.BuffDefLevel;
		if (buffDefLevel == 1)
		{
			this.defBtnText.text = upText;
			this.defLv.text = Localization.instance.Get("RoleWin_BuffDefLv1Desc");
			this.AppendBuyGoldInfo(this.defLv, 1);
			this.defBtn.SetActive(true);
		}
		else if (buffDefLevel == 2)
		{
			this.defBtnText.text = upText;
			this.defLv.text = Localization.instance.Get("RoleWin_BuffDefLv2Desc");
			this.AppendBuyGoldInfo(this.defLv, 2);
			this.defBtn.SetActive(true);
		}
		else if (buffDefLevel == 3)
		{
			this.defBtnText.text = upText;
			this.defLv.text = Localization.instance.Get("RoleWin_BuffDefLv3Desc");
			this.defBtn.SetActive(false);
		}
		else
		{
			this.defBtnText.text = buyText;
			this.defLv.text = Localization.instance.Get("RoleWin_BuffDefLv0Desc");
			this.AppendBuyGoldInfo(this.defLv, 0);
			this.defBtn.SetActive(true);
		}
		int buffINTLevel = infos.BuffINTLevel;
		if (buffINTLevel == 1)
		{
			this.intBtnText.text = upText;
			this.intLv.text = Localization.instance.Get("RoleWin_BuffIntLv1Desc");
			this.AppendBuyGoldInfo(this.intLv, 1);
			this.intBtn.SetActive(true);
		}
		else if (buffINTLevel == 2)
		{
			this.intBtnText.text = upText;
			this.intLv.text = Localization.instance.Get("RoleWin_BuffIntLv2Desc");
			this.AppendBuyGoldInfo(this.intLv, 2);
			this.intBtn.SetActive(true);
		}
		else if (buffINTLevel == 3)
		{
			this.intBtnText.text = upText;
			this.intLv.text = Localization.instance.Get("RoleWin_BuffIntLv3Desc");
			this.intBtn.SetActive(false);
		}
		else
		{
			this.intBtnText.text = buyText;
			this.intLv.text = Localization.instance.Get("RoleWin_BuffIntLv0Desc");
			this.AppendBuyGoldInfo(this.intLv, 0);
			this.intBtn.SetActive(true);
		}
		int buffRESLevel = infos.BuffRESLevel;
		if (buffRESLevel == 1)
		{
			this.resBtnText.text = upText;
			this.resLv.text = Localization.instance.Get("RoleWin_BuffResLv1Desc");
			this.AppendBuyGoldInfo(this.resLv, 1);
			this.resBtn.SetActive(true);
		}
		else if (buffRESLevel == 2)
		{
			this.resBtnText.text = upText;
			this.resLv.text = Localization.instance.Get("RoleWin_BuffResLv2Desc");
			this.AppendBuyGoldInfo(this.resLv, 2);
			this.resBtn.SetActive(true);
		}
		else if (buffRESLevel == 3)
		{
			this.resBtnText.text = upText;
			this.resLv.text = Localization.instance.Get("RoleWin_BuffResLv3Desc");
			this.resBtn.SetActive(false);
		}
		else
		{
			this.resBtnText.text = buyText;
			this.resLv.text = Localization.instance.Get("RoleWin_BuffResLv0Desc");
			this.AppendBuyGoldInfo(this.resLv, 0);
			this.resBtn.SetActive(true);
		}
		int buffBLOODLevel = infos.BuffBLOODLevel;
		if (buffBLOODLevel == 1)
		{
			this.bloodBtnText.text = upText;
			this.bloodLv.text = Localization.instance.Get("RoleWin_BuffBloodLv1Desc");
			this.AppendBuyGoldInfo(this.bloodLv, 1);
			this.bloodBtn.SetActive(true);
		}
		else if (buffBLOODLevel == 2)
		{
			this.bloodBtnText.text = upText;
			this.bloodLv.text = Localization.instance.Get("RoleWin_BuffBloodLv2Desc");
			this.AppendBuyGoldInfo(this.bloodLv, 2);
			this.bloodBtn.SetActive(true);
		}
		else if (buffBLOODLevel == 3)
		{
			this.bloodBtnText.text = upText;
			this.bloodLv.text = Localization.instance.Get("RoleWin_BuffBloodLv3Desc");
			this.bloodBtn.SetActive(false);
		}
		else
		{
			this.bloodBtnText.text = buyText;
			this.bloodLv.text = Localization.instance.Get("RoleWin_BuffBloodLv0Desc");
			this.AppendBuyGoldInfo(this.bloodLv, 0);
			this.bloodBtn.SetActive(true);
		}
		int buffMANALevel = infos.BuffMANALevel;
		if (buffMANALevel == 1)
		{
			this.manaBtnText.text = upText;
			this.manaLv.text = Localization.instance.Get("RoleWin_BuffManaLv1Desc");
			this.AppendBuyGoldInfo(this.manaLv, 1);
			this.manaBtn.SetActive(true);
		}
		else if (buffMANALevel == 2)
		{
			this.manaBtnText.text = upText;
			this.manaLv.text = Localization.instance.Get("RoleWin_BuffManaLv2Desc");
			this.AppendBuyGoldInfo(this.manaLv, 2);
			this.manaBtn.SetActive(true);
		}
		else if (buffMANALevel == 3)
		{
			this.manaBtnText.text = upText;
			this.manaLv.text = Localization.instance.Get("RoleWin_BuffManaLv3Desc");
			this.manaBtn.SetActive(false);
		}
		else
		{
			this.manaBtnText.text = buyText;
			this.manaLv.text = Localization.instance.Get("RoleWin_BuffManaLv0Desc");
			this.AppendBuyGoldInfo(this.manaLv, 0);
			this.manaBtn.SetActive(true);
		}
	}

	/// <summary>
	/// Maps the current buff level to the cost of the next step, matching AppendBuyGoldInfo: level
	/// 1 costs Gold_Buff2, level 2 costs Gold_Buff3, and any value other than 1 to 3 costs
	/// Gold_Buff1. Convert.ToInt32 throws FormatException if the localized text is not a whole
	/// number.
	/// </summary>
	private bool CheckBuffGoldEnable(int level)
	{
		int cost = 0;
		switch (level)
		{
		case 1:
			cost = Convert.ToInt32(Localization.instance.Get("Gold_Buff2"));
			break;
		case 2:
			cost = Convert.ToInt32(Localization.instance.Get("Gold_Buff3"));
			break;
		// A buff at level 3 is refused without calling CheckAndReduceGold and without showing the
		// error label.
		case 3:
			return false;
		default:
			cost = Convert.ToInt32(Localization.instance.Get("Gold_Buff1"));
			break;
		}
		bool paid = GameInfoManager.Instance.CheckAndReduceGold(cost);
		// The error label shows only when CheckAndReduceGold returns false.
		this.error.gameObject.SetActive(!paid);
		return paid;
	}

	/// <summary>
	/// Only levels 1 and 2 carry a cost (Gold_Skill2 and Gold_Skill3). Level 3 and every other
	/// value, 0 included, return false without calling CheckAndReduceGold or showing the error
	/// label.
	/// </summary>
	private bool CheckSkillGoldEnable(int level)
	{
		int cost = 0;
		switch (level)
		{
		case 1:
			cost = Convert.ToInt32(Localization.instance.Get("Gold_Skill2"));
			break;
		case 2:
			cost = Convert.ToInt32(Localization.instance.Get("Gold_Skill3"));
			break;
		case 3:
			return false;
		default:
			return false;
		}
		bool paid = GameInfoManager.Instance.CheckAndReduceGold(cost);
		this.error.gameObject.SetActive(!paid);
		return paid;
	}

	/// <summary>
	/// Each Select handler changes the shared description only when passed true; a false argument
	/// leaves the current text in place.
	/// </summary>
	private void SelectBuffAtn(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("BuffAtnDesc");
		}
	}

	private void SelectBuffDef(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("BuffDefDesc");
		}
	}

	private void SelectBuffInt(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("BuffIntDesc");
		}
	}

	private void SelectBuffRes(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("BuffResDesc");
		}
	}

	private void SelectBuffSuckBlood(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("BuffSuckBloodDesc");
		}
	}

	private void SelectBuffSuckMana(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("BuffSuckManaDesc");
		}
	}

	/// <summary>
	/// The gold check comes first and ends the method on refusal, leaving the error label visible.
	/// Otherwise BuyBuff records the purchase, and UpdateBuffInfo then redraws the row and hides
	/// the error label again through UpdateCommon.
	/// </summary>
	private void BuffAtnUp()
	{
		GameBaseInfo infos = GameInfoManager.Instance.Infos;
		if (!this.CheckBuffGoldEnable(infos.BuffATNLevel))
		{
			return;
		}
		GameInfoManager.Instance.BuyBuff(BuffType.ATN);
		this.UpdateBuffInfo();
	}

	/// <summary>
	/// Same sequence as BuffAtnUp for the defence buff.
	/// </summary>
	private void BuffDefUp()
	{
		GameBaseInfo infos = GameInfoManager.Instance.Infos;
		if (!this.CheckBuffGoldEnable(infos.BuffDefLevel))
		{
			return;
		}
		GameInfoManager.Instance.BuyBuff(BuffType.DEF);
		this.UpdateBuffInfo();
	}

	/// <summary>
	/// Same sequence as BuffAtnUp for the magic attack buff.
	/// </summary>
	private void BuffIntUp()
	{
		GameBaseInfo infos = GameInfoManager.Instance.Infos;
		if (!this.CheckBuffGoldEnable(infos.BuffINTLevel))
		{
			return;
		}
		GameInfoManager.Instance.BuyBuff(BuffType.INT);
		this.UpdateBuffInfo();
	}

	/// <summary>
	/// Same sequence as BuffAtnUp for the magic resistance buff.
	/// </summary>
	private void BuffResUp()
	{
		GameBaseInfo infos = GameInfoManager.Instance.Infos;
		if (!this.CheckBuffGoldEnable(infos.BuffRESLevel))
		{
			return;
		}
		GameInfoManager.Instance.BuyBuff(BuffType.RES);
		this.UpdateBuffInfo();
	}

	/// <summary>
	/// Same sequence as BuffAtnUp for the blood-drain buff.
	/// </summary>
	private void BuffSuckBloodUp()
	{
		GameBaseInfo infos = GameInfoManager.Instance.Infos;
		if (!this.CheckBuffGoldEnable(infos.BuffBLOODLevel))
		{
			return;
		}
		GameInfoManager.Instance.BuyBuff(BuffType.SuckBlood);
		this.UpdateBuffInfo();
	}

	/// <summary>
	/// Same sequence as BuffAtnUp for the mana-drain buff.
	/// </summary>
	private void BuffSuckManaUp()
	{
		GameBaseInfo infos = GameInfoManager.Instance.Infos;
		if (!this.CheckBuffGoldEnable(infos.BuffMANALevel))
		{
			return;
		}
		GameInfoManager.Instance.BuyBuff(BuffType.SuckMana);
		this.UpdateBuffInfo();
	}

	/// <summary>
	/// Fills all nine skill rows from the skill config table, using the row index stored in Infos
	/// for each skill.
	/// </summary>
	private void UpdateSkill()
	{
		this.title.text = Localization.instance.Get("RoleWin_TitleSkill");
		this.UpdateCommon();
		COMMON_DBC dataBase = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG);
		// Starting value only; every GetSkillDesc call overwrites it through its out parameter.
		int skillLv = 1;
		string skillDesc = this.GetSkillDesc(ref dataBase, GameInfoManager.Instance.Infos.W_Skill_Crash, out skillLv);
		this.wCrashLv.text = skillDesc;
		// A skill below level 3 keeps its upgrade button; level 3 hides it.
		this.wCrashBtn.SetActive(skillLv < 3);
		skillDesc = this.GetSkillDesc(ref dataBase, GameInfoManager.Instance.Infos.W_Skill_Rotation, out skillLv);
		this.wRotationLv.text = skillDesc;
		this.wRotationBtn.SetActive(skillLv < 3);
		skillDesc = this.GetSkillDesc(ref dataBase, GameInfoManager.Instance.Infos.W_Skill_Parry, out skillLv);
		this.wParryLv.text = skillDesc;
		this.wParryBtn.SetActive(skillLv < 3);
		skillDesc = this.GetSkillDesc(ref dataBase, GameInfoManager.Instance.Infos.Wi_Skill_Icicle, out skillLv);
		this.wiIcicleLv.text = skillDesc;
		this.wiIcicleBtn.SetActive(skillLv < 3);
		skillDesc = this.GetSkillDesc(ref dataBase, GameInfoManager.Instance.Infos.Wi_Skill_Laser, out skillLv);
		this.wiLaserLv.text = skillDesc;
		this.wiLaserBtn.SetActive(skillLv < 3);
		skillDesc = this.GetSkillDesc(ref dataBase, GameInfoManager.Instance.Infos.Wi_Skill_FireRain, out skillLv);
		this.wiFireRainLv.text = skillDesc;
		this.wiFireRainBtn.SetActive(skillLv < 3);
		skillDesc = this.GetSkillDesc(ref dataBase, GameInfoManager.Instance.Infos.S_Skill_CallPuppet, out skillLv);
		this.sCallPuppetLv.text = skillDesc;
		this.sCallPuppetBtn.SetActive(skillLv < 3);
		skillDesc = this.GetSkillDesc(ref dataBase, GameInfoManager.Instance.Infos.S_Skill_Betray, out skillLv);
		this.sBetrayLv.text = skillDesc;
		this.sBetrayBtn.SetActive(skillLv < 3);
		skillDesc = this.GetSkillDesc(ref dataBase, GameInfoManager.Instance.Infos.S_Skill_Trap, out skillLv);
		this.sTrapLv.text = skillDesc;
		this.sTrapBtn.SetActive(skillLv < 3);
	}

	/// <summary>
	/// Reads the skill's current row and the row at skillId + 1, which the LvUp methods treat as
	/// the next level. It returns coloured text with level, physical damage, magic damage and mana
	/// cost, and sets skillLv from the current row.
	/// </summary>
	private string GetSkillDesc(ref COMMON_DBC tempSkills, int skillId, out int skillLv)
	{
		DBC_SKILL_CFG skill = tempSkills.Search_Index_EQU<DBC_SKILL_CFG>(skillId);
		DBC_SKILL_CFG nextSkill = tempSkills.Search_Index_EQU<DBC_SKILL_CFG>(skillId + 1);
		skillLv = skill.level;
		string lvText = Localization.instance.Get("RoleWin_lv");
		string atnText = Localization.instance.Get("RoleWin_Atn");
		string intText = Localization.instance.Get("RoleWin_Int");
		string costManaText = Localization.instance.Get("RoleWin_CostMana");
		string nextLvText = Localization.instance.Get("RoleWin_NextLv");
		string needGoldText = Localization.instance.Get("RoleWin_NeedGold");
		string desc = string.Concat(new object[]
		{
			"[FFFFFF]",
			lvText,
			"[00FF00]",
			skill.level,
			"\n[FFFFFF]",
			atnText,
			"[00FF00]",
			skill.dmgPhysics,
			"\n[FFFFFF]",
			intText,
			"[00FF00]",
			skill.dmgMagic,
			"\n[FFFFFF]",
			costManaText,
			"[00FF00]",
			skill.consumeMpOnce
		});
		// With no row at skillId + 1, only the current stats are shown, with no next-level block
		// and no cost line.
		if (nextSkill != null)
		{
			desc = string.Concat(new object[]
			{
				desc,
				"\n[FFFFFF]",
				nextLvText,
				"[00FF00]",
				nextSkill.level,
				"\n[FFFFFF]",
				atnText,
				"[00FF00]",
				nextSkill.dmgPhysics,
				"\n[FFFFFF]",
				intText,
				"[00FF00]",
				nextSkill.dmgMagic,
				"\n [FFFFFF]",
				costManaText,
				"[00FF00]",
				nextSkill.consumeMpOnce
			});
			// The gold line appears only for levels 1 and 2. A level 2 skill with a next row gets
			// the Gold_Skill3 cost, matching what CheckSkillGoldEnable charges for level 2.
			switch (skillLv)
			{
			case 1:
				desc = desc + "\n[FFD700]" + needGoldText + Localization.instance.Get("Gold_Skill2");
				break;
			case 2:
				desc = desc + "\n[FFD700]" + needGoldText + Localization.instance.Get("Gold_Skill3");
				break;
			}
		}
		return desc;
	}

	private void SelectSkillWCrash(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("RoleWin_SkillCrashDesc");
		}
	}

	private void SelectSkillWRotation(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("RoleWin_SkillRotationDesc");
		}
	}

	private void SelectSkillWParry(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("RoleWin_SkillParryDesc");
		}
	}

	private void SelectSkillWiIcicle(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("RoleWin_SkillIcicleDesc");
		}
	}

	private void SelectSkillWiFireRain(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("RoleWin_SkillFireRainDesc");
		}
	}

	private void SelectSkillWiLaser(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("RoleWin_SkillLaserDesc");
		}
	}

	private void SelectSkillSCallPuppet(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("RoleWin_SkillCallPuppetDesc");
		}
	}

	private void SelectSkillSTrap(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("RoleWin_SkillTrapDesc");
		}
	}

	private void SelectSkillSBetray(bool isCheck)
	{
		if (isCheck)
		{
			this.buffDesc.text = Localization.instance.Get("RoleWin_SkillBetrayDesc");
		}
	}

	/// <summary>
	/// Uses the level of PlayerManager's cached skill row for the gold check. On success it moves
	/// the stored index to the next row, reloads that row into PlayerManager so both stay in step,
	/// saves the game info and redraws the panel. The inner level check repeats the level 3 refusal
	/// already made by CheckSkillGoldEnable.
	/// </summary>
	private void CrashLvUp()
	{
		if (!this.CheckSkillGoldEnable(PlayerManager.Instance.wSkillChongZhuang.level))
		{
			return;
		}
		if (PlayerManager.Instance.wSkillChongZhuang.level < 3)
		{
			GameInfoManager.Instance.Infos.W_Skill_Crash++;
			PlayerManager.Instance.wSkillChongZhuang = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(GameInfoManager.Instance.Infos.W_Skill_Crash);
			GameInfoManager.Instance.SaveGameInfo();
			this.UpdateSkill();
		}
	}

	/// <summary>
	/// Same sequence as CrashLvUp for the rotation skill.
	/// </summary>
	private void RotationLvUp()
	{
		if (!this.CheckSkillGoldEnable(PlayerManager.Instance.wSkillRotationAttack.level))
		{
			return;
		}
		if (PlayerManager.Instance.wSkillRotationAttack.level < 3)
		{
			GameInfoManager.Instance.Infos.W_Skill_Rotation++;
			PlayerManager.Instance.wSkillRotationAttack = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(GameInfoManager.Instance.Infos.W_Skill_Rotation);
			GameInfoManager.Instance.SaveGameInfo();
			this.UpdateSkill();
		}
	}

	/// <summary>
	/// Same sequence as CrashLvUp for the parry skill.
	/// </summary>
	private void ParryLvUp()
	{
		if (!this.CheckSkillGoldEnable(PlayerManager.Instance.wSkillParry.level))
		{
			return;
		}
		if (PlayerManager.Instance.wSkillParry.level < 3)
		{
			GameInfoManager.Instance.Infos.W_Skill_Parry++;
			PlayerManager.Instance.wSkillParry = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(GameInfoManager.Instance.Infos.W_Skill_Parry);
			GameInfoManager.Instance.SaveGameInfo();
			this.UpdateSkill();
		}
	}

	/// <summary>
	/// Same sequence as CrashLvUp for the laser skill.
	/// </summary>
	private void LaserLvUp()
	{
		if (!this.CheckSkillGoldEnable(PlayerManager.Instance.wizardSkillLaser.level))
		{
			return;
		}
		if (PlayerManager.Instance.wizardSkillLaser.level < 3)
		{
			GameInfoManager.Instance.Infos.Wi_Skill_Laser++;
			PlayerManager.Instance.wizardSkillLaser = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(GameInfoManager.Instance.Infos.Wi_Skill_Laser);
			GameInfoManager.Instance.SaveGameInfo();
			this.UpdateSkill();
		}
	}

	/// <summary>
	/// Same sequence as CrashLvUp for the icicle skill.
	/// </summary>
	private void IcicleLvUp()
	{
		if (!this.CheckSkillGoldEnable(PlayerManager.Instance.wizardSkillIcicle.level))
		{
			return;
		}
		if (PlayerManager.Instance.wizardSkillIcicle.level < 3)
		{
			GameInfoManager.Instance.Infos.Wi_Skill_Icicle++;
			PlayerManager.Instance.wizardSkillIcicle = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(GameInfoManager.Instance.Infos.Wi_Skill_Icicle);
			GameInfoManager.Instance.SaveGameInfo();
			this.UpdateSkill();
		}
	}

	/// <summary>
	/// Same sequence as CrashLvUp for the fire rain skill.
	/// </summary>
	private void FireRainLvUp()
	{
		if (!this.CheckSkillGoldEnable(PlayerManager.Instance.wizardSkillFireRain.level))
		{
			return;
		}
		if (PlayerManager.Instance.wizardSkillFireRain.level < 3)
		{
			GameInfoManager.Instance.Infos.Wi_Skill_FireRain++;
			PlayerManager.Instance.wizardSkillFireRain = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(GameInfoManager.Instance.Infos.Wi_Skill_FireRain);
			GameInfoManager.Instance.SaveGameInfo();
			this.UpdateSkill();
		}
	}

	/// <summary>
	/// Same sequence as CrashLvUp for the betray skill.
	/// </summary>
	private void BetrayLvUp()
	{
		if (!this.CheckSkillGoldEnable(PlayerManager.Instance.summonerBetray.level))
		{
			return;
		}
		if (PlayerManager.Instance.summonerBetray.level < 3)
		{
			GameInfoManager.Instance.Infos.S_Skill_Betray++;
			PlayerManager.Instance.summonerBetray = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(GameInfoManager.Instance.Infos.S_Skill_Betray);
			GameInfoManager.Instance.SaveGameInfo();
			this.UpdateSkill();
		}
	}

	/// <summary>
	/// Same sequence as CrashLvUp for the call-puppet skill.
	/// </summary>
	private void CallPupetLvUp()
	{
		if (!this.CheckSkillGoldEnable(PlayerManager.Instance.summonerCallPuppet.level))
		{
			return;
		}
		if (PlayerManager.Instance.summonerCallPuppet.level < 3)
		{
			GameInfoManager.Instance.Infos.S_Skill_CallPuppet++;
			PlayerManager.Instance.summonerCallPuppet = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(GameInfoManager.Instance.Infos.S_Skill_CallPuppet);
			GameInfoManager.Instance.SaveGameInfo();
			this.UpdateSkill();
		}
	}

	/// <summary>
	/// Same sequence as CrashLvUp for the trap skill.
	/// </summary>
	private void TrapLvUp()
	{
		if (!this.CheckSkillGoldEnable(PlayerManager.Instance.summonerTrap.level))
		{
			return;
		}
		if (PlayerManager.Instance.summonerTrap.level < 3)
		{
			GameInfoManager.Instance.Infos.S_Skill_Trap++;
			PlayerManager.Instance.summonerTrap = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(GameInfoManager.Instance.Infos.S_Skill_Trap);
			GameInfoManager.Instance.SaveGameInfo();
			this.UpdateSkill();
		}
	}
}
