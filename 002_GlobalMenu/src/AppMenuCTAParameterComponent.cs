/*
 * Fills a unit parameter panel with a level label, required gold and owned gold, and shows an
 * error object when the player cannot pay. InitParameter prices the step with add_num - 1 while
 * the level label shows add_num itself, so add_num 3 shows 3 and asks the helper with 2. That
 * single cost value then feeds the three gold steps, and each step reads the player's gold again
 * when it runs.
 */
using UnityEngine;
using GlobalMenu;

/////////////////////////////////////////////////////////////////////////
// CTAパラメータコンポーネント.
/////////////////////////////////////////////////////////////////////////
public class AppMenuCTAParameterComponent : AppMenuUnitParameterBase
{
	//---------------------------------------------------------------
	// 参照データ
	[SerializeField]
	private aeNGUILabelExtend LV_TEXT;					// LVテキスト.
	[SerializeField]
	private aeNGUILabelExtend NEED_GOLD_TEXT;			// 必要ゴールドテキスト.
	[SerializeField]
	private aeNGUILabelExtend USER_GOLD_TEXT;			// プレイヤーゴールドテキスト.
	[SerializeField]
	private GameObject ERROR_TEXT;						// エラーテキスト.

	//---------------------------------------------------------------

	/*!
	 * 初期化.
	 * @param	info		設定情報.
	 * @param	add_num		加算数.
	 * @return	なし.
	 */
	public override void	InitParameter(sSettingInfo info, int add_num = 0)
	{
		// 必要ゴールド.
		int gold = AppModuleCalcExpAndGoldHelper.GetToAbilityConsumeGold(info.unitInfo.unitData,add_num - 1);

		// レベルテキスト初期化
		InitLevelText(add_num);
		// 必要ゴールドテキスト
		InitNeedGoldText(gold);
		// 所持ゴールドテキスト
		InitUserGoldText(gold);
		// エラーテキスト.
		InitErrorText(gold);
	}

	// レベルテキスト初期化.
	private	void	InitLevelText(int num)
	{
		LV_TEXT.text    = AppLocalize.GetInstance().GetMsg(207) + num;
		LV_TEXT.SetDimensions();
	}

	// 必要ゴールドテキスト初期化.
	private	void	InitNeedGoldText(int need_gold)
	{
		// The {0:#,0} format gives digit grouping and no decimals, so 12345 becomes 12,345 under a
		// culture that groups with commas.
		NEED_GOLD_TEXT.text	    = string.Format("{0:#,0}", need_gold );
		NEED_GOLD_TEXT.SetDimensions();
	}
	
	// 所持ゴールドテキスト初期化.
	private	void	InitUserGoldText(int need_gold)
	{
		USER_GOLD_TEXT.text	= string.Format("{0:#,0}", AppApplicationManager.GetUserDataInstance().GetGold() );
		USER_GOLD_TEXT.SetDimensions();

		// 色変更.
		AppMenuParameterColorComponent color_comp = USER_GOLD_TEXT.GetComponent<AppMenuParameterColorComponent>();
		// If the label has no AppMenuParameterColorComponent, its colors stay as they were and
		// only the text changes.
		if(color_comp != null){
			// Equal gold counts as enough: owning 500 against a cost of 500 keeps the default
			// colors.
			if(AppApplicationManager.GetUserDataInstance().GetGold() >= need_gold){
				USER_GOLD_TEXT.color		= color_comp.GetDefaultInfo().base_color;
				USER_GOLD_TEXT.effectColor	= color_comp.GetDefaultInfo().effect_color;
			}else{
				USER_GOLD_TEXT.color		= color_comp.GetOverInfo().base_color;
				USER_GOLD_TEXT.effectColor	= color_comp.GetOverInfo().effect_color;
			}
		}
		return;
	}

	// エラーテキスト変更.
	private	void	InitErrorText(int gold)
	{
		bool is_ok	= AppApplicationManager.GetUserDataInstance().GetGold() >= gold;
		// This uses the same >= test as the color choice. The error object is therefore shown
		// exactly when the owned gold is below the cost.
		aeGameObject.SetActive(ERROR_TEXT, !is_ok);
		return;
	}
};
