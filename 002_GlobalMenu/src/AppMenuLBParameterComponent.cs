/*
 * Fills the limit-break panel, which shows a unit's level, maximum level and ability slots now and
 * after one more limit break. It also shows the gold needed, the player's gold and a message line.
 * The "after" values come from a temporary copy whose limit-break count is raised by one and
 * recomputed from master data, then disposed. Cost is read from the master cap list, indexed by
 * the current limit-break count.
 */
using UnityEngine;

public class AppMenuLBParameterComponent : AppMenuUnitParameterBase
{
	[SerializeField]
	private aeNGUILabelExtend BEFORE_LEVEL;

	[SerializeField]
	private aeNGUILabelExtend BEFORE_MAX_LEVEL;

	[SerializeField]
	private GameObject BEFORE_ABILITY;

	[SerializeField]
	private aeNGUILabelExtend AFTER_LEVEL;

	[SerializeField]
	private aeNGUILabelExtend AFTER_MAX_LEVEL;

	[SerializeField]
	private GameObject AFTER_ABILITY;

	[SerializeField]
	private aeNGUILabelExtend NEED_GOLD_TEXT;

	[SerializeField]
	private aeNGUILabelExtend USER_GOLD_TEXT;

	[SerializeField]
	private aeNGUILabelExtend NEED_EXP_TEXT;

	[SerializeField]
	private aeNGUILabelExtend USER_EXP_TEXT;

	[SerializeField]
	private aeNGUILabelExtend ERROR_TEXT;

	public override void InitParameter(sSettingInfo info, int is_enough = 0)
	{
		AppUnitUserData appUnitUserData = new AppUnitUserData();
		appUnitUserData.CopyFrom(info.unitInfo.unitData);
		// When one more break would exceed the maximum, nothing is written and the labels keep
		// their previous text. For example, with a count of 4 and a maximum of 4, the check is 5 >
		// 4.
		if (info.unitInfo.unitData.GetLimitBreakNum() + 1 > info.unitInfo.unitData.GetLimitBreakNumMax())
		{
			return;
		}
		appUnitUserData.SetLevel(info.unitInfo.unitData.GetLevel());
		appUnitUserData.SetLimitBreakNum(info.unitInfo.unitData.GetLimitBreakNum() + 1);
		// Recomputes the copy's derived values, such as its level cap and ability count, from
		// master data for the new count; the level itself is kept as it was.
		appUnitUserData.ReflectFromMasterData();
		InitBeforeLevel(info.unitInfo.unitData);
		InitBeforeMaxLevel(info.unitInfo.unitData);
		InitBeforeAbility(info.unitInfo.unitData);
		InitAfterLevel(appUnitUserData);
		InitAfterMaxLevel(appUnitUserData);
		InitAfterAbility(appUnitUserData);
		InitNeedGoldText(info.unitInfo.unitData);
		InitUserGoldText(info.unitInfo.unitData);
		InitErrorText(info.unitInfo.unitData, is_enough > 0);
		AppDataUtil.DisposeData(appUnitUserData);
	}

	private void InitBeforeLevel(AppUnitUserData data)
	{
		BEFORE_LEVEL.text = data.GetLevel().ToString();
		BEFORE_LEVEL.SetDimensions();
	}

	private void InitBeforeMaxLevel(AppUnitUserData data)
	{
		BEFORE_MAX_LEVEL.text = AppLocalize.GetInstance().GetMsg(213) + data.GetLevelMaxWithCap();
		BEFORE_MAX_LEVEL.SetDimensions();
	}

	private void InitBeforeAbility(AppUnitUserData data)
	{
		// Each slot child is shown as filled for set abilities, empty up to the maximum, and
		// hidden beyond it. With 2 set, a maximum of 3 and 4 children, the result is filled,
		// filled, empty, hidden. Each shown child needs an aeNGUISpriteExtend.
		if ((bool)BEFORE_ABILITY)
		{
			int count = data.GetSetAbilityList().Count;
			int abilityNumMax = data.GetAbilityNumMax();
			int childCount = BEFORE_ABILITY.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				if (i < count)
				{
					BEFORE_ABILITY.transform.GetChild(i).gameObject.SetActive(true);
					((UISprite)BEFORE_ABILITY.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>()).spriteName = "uic_abi1";
				}
				else if (i < abilityNumMax)
				{
					BEFORE_ABILITY.transform.GetChild(i).gameObject.SetActive(true);
					((UISprite)BEFORE_ABILITY.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>()).spriteName = "uic_abi0";
				}
				else
				{
					BEFORE_ABILITY.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}

	private void InitAfterLevel(AppUnitUserData data)
	{
		AFTER_LEVEL.text = data.GetLevel().ToString();
		AFTER_LEVEL.SetDimensions();
	}

	private void InitAfterMaxLevel(AppUnitUserData data)
	{
		AFTER_MAX_LEVEL.text = AppLocalize.GetInstance().GetMsg(213) + data.GetLevelMaxWithCap();
		AFTER_MAX_LEVEL.SetDimensions();
	}

	private void InitAfterAbility(AppUnitUserData data)
	{
		if ((bool)AFTER_ABILITY)
		{
			int count = data.GetSetAbilityList().Count;
			int abilityNumMax = data.GetAbilityNumMax();
			int childCount = AFTER_ABILITY.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				if (i < count)
				{
					AFTER_ABILITY.transform.GetChild(i).gameObject.SetActive(true);
					((UISprite)AFTER_ABILITY.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>()).spriteName = "uic_abi1";
				}
				else if (i < abilityNumMax)
				{
					AFTER_ABILITY.transform.GetChild(i).gameObject.SetActive(true);
					((UISprite)AFTER_ABILITY.transform.GetChild(i).gameObject.GetComponent<aeNGUISpriteExtend>()).spriteName = "uic_abi0";
				}
				else
				{
					AFTER_ABILITY.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}

	private void InitNeedGoldText(AppUnitUserData data)
	{
		// Uses the cap-list entry at the current count, so the count must be a valid index into
		// that list. The "#,0" format groups thousands, so 12345 shows as 12,345.
		NEED_GOLD_TEXT.text = $"{data.GetMasterData().GetCapList()[data.GetLimitBreakNum()].GetCapCost():#,0}";
		NEED_GOLD_TEXT.SetDimensions();
	}

	private void InitUserGoldText(AppUnitUserData data)
	{
		int capCost = data.GetMasterData().GetCapList()[data.GetLimitBreakNum()].GetCapCost();
		USER_GOLD_TEXT.text = $"{AppApplicationManager.GetUserDataInstance().GetGold():#,0}";
		USER_GOLD_TEXT.SetDimensions();
		AppMenuParameterColorComponent component = USER_GOLD_TEXT.GetComponent<AppMenuParameterColorComponent>();
		if (component != null)
		{
			// The gold text uses the default colors when the player can pay, and the over colors
			// when the cost is above their gold.
			if (AppApplicationManager.GetUserDataInstance().GetGold() >= capCost)
			{
				USER_GOLD_TEXT.color = component.GetDefaultInfo().base_color;
				USER_GOLD_TEXT.effectColor = component.GetDefaultInfo().effect_color;
			}
			else
			{
				USER_GOLD_TEXT.color = component.GetOverInfo().base_color;
				USER_GOLD_TEXT.effectColor = component.GetOverInfo().effect_color;
			}
		}
	}

	/// <summary>
	/// The line stays visible unless the items are enough, the gold covers the cost and the level
	/// has reached its cap. A level below the cap switches the text to message 6046. Missing items
	/// or gold keep message 5862.
	/// </summary>
	private void InitErrorText(AppUnitUserData data, bool is_enough_item)
	{
		string text = AppLocalize.GetInstance().GetMsg(5862);
		bool flag = is_enough_item;
		if (data.GetMasterData().GetCapList()[data.GetLimitBreakNum()].GetCapCost() > AppApplicationManager.GetUserDataInstance().GetGold())
		{
			flag = false;
		}
		if (flag && data.GetLevel() < data.GetLevelMaxWithCap())
		{
			text = AppLocalize.GetInstance().GetMsg(6046);
			flag = false;
		}
		ERROR_TEXT.text = text;
		ERROR_TEXT.SetDimensions();
		aeGameObject.SetActive(ERROR_TEXT.gameObject, !flag);
	}
}
