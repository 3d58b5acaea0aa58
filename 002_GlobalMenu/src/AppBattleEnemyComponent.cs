/*
 * Updates the enemy side's battle portrait. SetImage reads the enemy main unit through
 * AppBattleObject's enemy controller and copies its atlas and its cut-in, rarity and attribute
 * sprite names onto the serialized sprite objects. The visibility methods switch groups of these
 * objects on or off, and some of the objects are reached through AppBattleObject. SetCutInImage
 * hides the portrait parts while a cut-in is enabled and does not touch score or food icons.
 * ChangeCondition turns a condition change into a tension status sprite.
 */
using UnityEngine;
public class AppBattleEnemyComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private GameObject UNIT;
	[SerializeField]
	private GameObject RARITY;
	[SerializeField]
	private GameObject ATTRIBUTE;
	[SerializeField]
	private GameObject ATTRIBUTE_FRAME;
	[SerializeField]
	private GameObject TENSION;
	[SerializeField]
	private aeNGUISpriteExtend[] FOODS;
	[SerializeField]
	private aeNGUISpriteExtend TENSION_STATUS;
	[SerializeField]
	private GameObject FRAME;
	public void SetImage()
	{
		// The atlas is set before the sprite name, so the name on the next line is resolved
		// against the main unit's atlas. GetMainUnit returns null when no unit is flagged main, so
		// this needs the enemy controller to have picked its main unit first.
		aeGameObject.GetComponent<aeNGUISpriteExtend>(this.UNIT).atlas = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
		aeGameObject.GetComponent<aeNGUISpriteExtend>(this.UNIT).spriteName = AppModuleUnitHelper.GetCutInSpriteName(AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData());
		aeGameObject.GetComponent<aeNGUISpriteExtend>(this.RARITY).spriteName = AppModuleUnitHelper.GetRaritySpriteNameInBattle(AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData());
		aeGameObject.GetComponent<aeNGUISpriteExtend>(this.ATTRIBUTE).spriteName = AppModuleUnitHelper.GetAttrSpriteName(AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData());
		// The food icon parent is switched on here, so the icons appear as soon as the portrait is
		// filled in.
		aeGameObject.SetActive(AppBattleObject.GetEnemyFoodIconParent(), true);
	}
	public void SetFrameActive(bool active)
	{
		aeGameObject.SetActive(this.FRAME, active);
	}
	public void SetImageActive(bool active)
	{
		AppBattleObject.GetEnemyUnitComponent().SetActiveUnit(active);
		aeGameObject.SetActive(this.RARITY, active);
		aeGameObject.SetActive(this.ATTRIBUTE, active);
		aeGameObject.SetActive(this.ATTRIBUTE_FRAME, active);
		aeGameObject.SetActive(this.TENSION, active);
		aeGameObject.SetActive(AppBattleObject.GetEnemyScoreObject(), active);
		aeGameObject.SetActive(AppBattleObject.GetEnemyFoodIconParent(), active);
	}
	public void SetCutInImage(bool bEnable)
	{
		// The flag is inverted. Enabling the cut-in hides the unit, rarity, attribute, attribute
		// frame and tension objects, and disabling it shows them again. Score and food icons keep
		// whatever state SetImageActive last gave them.
		bool flag = !bEnable;
		AppBattleObject.GetEnemyUnitComponent().SetActiveUnit(flag);
		aeGameObject.SetActive(this.RARITY, flag);
		aeGameObject.SetActive(this.ATTRIBUTE, flag);
		aeGameObject.SetActive(this.ATTRIBUTE_FRAME, flag);
		aeGameObject.SetActive(this.TENSION, flag);
	}
	public void SetActiveUnit(bool active)
	{
		aeGameObject.SetActive(this.UNIT, active);
	}
	public void ChangeCondition(AppBattleUnitCondition.eCondition condition, AppBattleUnitCondition.eConditionChange change, string resourceId)
	{
		bool flag = false;
		// Apart from UpConfidence, no case changes what gets displayed. The sprite is looked up
		// from the condition as passed in.
		switch (change)
		{
		case AppBattleUnitCondition.eConditionChange.DownConfuse:
			flag = true;
			break;
		case AppBattleUnitCondition.eConditionChange.DownDefensive:
			flag = true;
			break;
		case AppBattleUnitCondition.eConditionChange.UpDefensive:
			break;
		case AppBattleUnitCondition.eConditionChange.DownNormal:
			flag = true;
			break;
		case AppBattleUnitCondition.eConditionChange.UpNormal:
			break;
		case AppBattleUnitCondition.eConditionChange.DownAggressive:
			flag = true;
			break;
		case AppBattleUnitCondition.eConditionChange.UpAggressive:
			break;
		case AppBattleUnitCondition.eConditionChange.DownConfidence:
			flag = true;
			break;
		case AppBattleUnitCondition.eConditionChange.UpConfidence:
			// UpConfidence replaces the passed condition with Confidence, whatever it was, before
			// the sprite lookup below.
			condition = AppBattleUnitCondition.eCondition.Confidence;
			break;
		case AppBattleUnitCondition.eConditionChange.UpFeverReady:
			break;
		}
		if (flag)
		{
		}
		// TENSION_STATUS is optional. When it is unset, or the lookup returns null or empty, the
		// sprite shown before stays in place.
		if (this.TENSION_STATUS != null)
		{
			string conditionSpriteName = AppBattleTensionGaugeComponent.GetConditionSpriteName(condition, resourceId);
			if (!string.IsNullOrEmpty(conditionSpriteName))
			{
				this.TENSION_STATUS.spriteName = conditionSpriteName;
			}
		}
	}
}
