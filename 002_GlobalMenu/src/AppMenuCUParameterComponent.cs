/*
 * Builds the parameter panel of the character upgrade screen, comparing a unit's current stats
 * with a projection after spending a given amount of pooled experience. InitParameter copies the
 * unit and applies the experience to the copy through InitNewUnitData. It also asks the calc
 * helper for the gold that upgrade would consume. Each label is then filled either from the
 * original unit (the "before" values) or from the projected copy (the "after" values). The
 * player's gold and pooled experience are compared with those costs to pick label colours and to
 * show or hide the error text.
 */
using UnityEngine;

/*===================================================================================*/
/*!
 *  @brief  キャラクターアップグレード成長画面内パラメータ部コンポーネント
 */
/*===================================================================================*/
public class AppMenuCUParameterComponent : AppMenuUnitParameterBase
{
	#region CLASS_VARIABLE
	[SerializeField]	private	aeNGUILabelExtend						GROWTH_TEXT;			// 成長タイプテキスト
	[SerializeField]	private	aeNGUILabelExtend						BEFORE_LV_TEXT;			// 変化前レベルテキスト
	[SerializeField]	private	aeNGUILabelExtend						AFTER_LV_TEXT;			// 変化後レベルテキスト
	[SerializeField]	private	aeNGUILabelExtend						AFTER_MAX_LV_TEXT;		// 変化後レベルMAXテキスト
	[SerializeField]	private	aeNGUILabelExtend						BEFORE_ATK_TEXT;		// 変化前攻撃テキスト
	[SerializeField]	private	aeNGUILabelExtend						AFTER_ATK_TEXT;			// 変化後攻撃テキスト
	[SerializeField]	private	int										EXP_BAR_SPRITE_MAX_WIDTH;	// 経験値ゲージのスプライト最大サイズ
	[SerializeField]	private	aeNGUISpriteExtend						EXP_BAR_SPRITE;			// 経験値ゲージ上部スプライト
	[SerializeField]	private	aeNGUILabelExtend						NEXT_LV_NEED_EXP_TEXT;	// 次のレベルに上がるのに必要な値パラメータ
	[SerializeField]	private	aeNGUILabelExtend						NEED_GOLD_TEXT;			// 必要ゴールド
	[SerializeField]	private	aeNGUILabelExtend						NEED_EXP_TEXT;			// 必要経験値
	[SerializeField]	private	aeNGUILabelExtend						USER_GOLD_TEXT;			// 所持ゴールド
	[SerializeField]	private	aeNGUILabelExtend						USER_EXP_TEXT;			// 所持経験値
	[SerializeField]	private	aeNGUILabelExtend						BOTTOM_BEFORE_LV_TEXT;	// 最下部テキスト
	[SerializeField]	private	aeNGUILabelExtend						BOTTOM_AFTER_LV_TEXT;	// 最下部テキスト
	[SerializeField]	private	aeNGUILabelExtend						BOTTOM_MAX_LV_TEXT;		// 最下部テキスト
	[SerializeField]	private	GameObject					ERROR_TEXT;			// エラーテキスト

	#endregion // CLASS_VARIABLE
	
	#region 初期化処理
	/*! 初期化処理
	 *	@param  info         設定情報
	 */
	public override void InitParameter( sSettingInfo info, int add_num = 0 )
	{
		// add_num is the experience to spend. The same value is later shown as the needed
		// experience and compared with the player's pooled experience, so it must not be negative
		// for those checks to make sense.
		AppUnitUserData		data						= InitNewUnitData( info.unitInfo.unitData, add_num );

		AppModuleCalcExpAndGoldHelper.stUpgradeInfo			upgrade_info				= new AppModuleCalcExpAndGoldHelper.stUpgradeInfo();
		upgrade_info																	= AppModuleCalcExpAndGoldHelper.GetUpgradeInfoByExp( add_num, info.unitInfo.unitData );
		
		// 成長タイプ
		InitGrowthText( info.unitInfo.unitData );
		
		// 変化前レベル
		InitBeforeLevelText( info.unitInfo.unitData );
		
		// 変化後レベル
		InitAfterLevelText( data );
		
		// 変化後最大レベル
		InitAfterMaxLevelText( data );
		
		// 変化前攻撃力
		InitBeforeAtkText( info.unitInfo.unitData );
		
		// 変化後攻撃力
		InitAfterAtkText( data );
		
		// 経験値ゲージ
		InitExpBarSprite( data );
		
		// 次のレベルに上がるまで必要値
		InitNextLevelNeedExpText( data );

		// 必要ゴールド
		InitNeedGoldText( upgrade_info.max_consume_gold );
		
		// 必要経験値
		InitNeedExpText( add_num );
		
		// ユーザーゴールド
		InitUserGoldText( upgrade_info.max_consume_gold );
		
		// ユーザー経験値
		InitUserExpText( add_num );

		// 最下部テキスト（変化前レベル）
		InitBottomBeforeLevelText( info.unitInfo.unitData );
		
		// 最下部テキスト（変化後レベル）
		InitBottomAfterLevelText( data );

		// 最下部テキスト（最大レベル）
		InitBottomMaxLevelText( info.unitInfo.unitData );
		
		// 最下部テキスト（エラーメッセージ）
		InitErrorText( upgrade_info.max_consume_gold, add_num );
	}
	
	//! 成長タイプテキストの初期化
	private void InitGrowthText( AppUnitUserData data )
	{
		// SetDimensions follows each text assignment in this class, so every label is resized to
		// its new text.
		GROWTH_TEXT.text		= data.GetGrowthMasterData().GetName();
		GROWTH_TEXT.SetDimensions();
	}
	
	//! 変化前レベルテキストの初期化
	private void InitBeforeLevelText( AppUnitUserData data )
	{
		BEFORE_LV_TEXT.text		= data.GetLevel().ToString();
		BEFORE_LV_TEXT.SetDimensions();
	}
	
	//! 変化後レベルテキストの初期化
	private void InitAfterLevelText( AppUnitUserData data )
	{
		AFTER_LV_TEXT.text		= data.GetLevel().ToString();
		AFTER_LV_TEXT.SetDimensions();
	}
	
	//! 変化後レベル最大値テキストの初期化
	private void InitAfterMaxLevelText( AppUnitUserData data )
	{
		// The cap comes from the projected copy, while the bottom max-level label further down
		// reads the original unit.
		AFTER_MAX_LV_TEXT.text	= AppLocalize.GetInstance().GetMsg( 213 ) + data.GetLevelMaxWithCap();
		AFTER_MAX_LV_TEXT.SetDimensions();
	}
	
	//! 変化前攻撃力テキストの初期化
	private void InitBeforeAtkText( AppUnitUserData data )
	{
		BEFORE_ATK_TEXT.text	= data.GetAtk().ToString();
		BEFORE_ATK_TEXT.SetDimensions();
	}
	
	//! 変化後攻撃力テキストの初期化
	private void InitAfterAtkText( AppUnitUserData data )
	{
		AFTER_ATK_TEXT.text		= data.GetAtk().ToString();
		AFTER_ATK_TEXT.SetDimensions();
	}
	
	//! 経験値ゲージ上部スプライトの更新
	private void InitExpBarSprite( AppUnitUserData data )
	{
		// 経験値ゲージの長さをセット
		AppModuleSpriteHelper.SetGauge( EXP_BAR_SPRITE, data.GetExp(), data.GetExpNext(), EXP_BAR_SPRITE_MAX_WIDTH );
	}
	
	//! 次のレベルに上がるまで必要値テキストの初期化
	private void InitNextLevelNeedExpText( AppUnitUserData data )
	{
		// Counts the experience needed to go from the projected level to one level above it,
		// measured on the projected data. The value therefore reflects the state after the
		// upgrade, not the unit's current level.
		NEXT_LV_NEED_EXP_TEXT.text		= AppModuleCalcExpAndGoldHelper.CalcNeedExpToCertainLevel( data.GetLevel(), data.GetLevel()+1, data ).ToString();
		NEXT_LV_NEED_EXP_TEXT.SetDimensions();
	}

	//! 最大アップグレードに必要なゴールドの初期化
	private void InitNeedGoldText( int need_gold )
	{
		NEED_GOLD_TEXT.text		= string.Format("{0:#,0}", need_gold );
		NEED_GOLD_TEXT.SetDimensions();
	}
	
	//! 最大アップグレードが最大になるまで必要な経験値の初期化
	private void InitNeedExpText( int need_exp )
	{
		NEED_EXP_TEXT.text		= string.Format("{0:#,0}", need_exp );
		NEED_EXP_TEXT.SetDimensions();
	}

	//! ユーザーゴールドの初期化
	private void InitUserGoldText( int need_gold )
	{
		// The amount shown is the player's current gold; need_gold only drives the colour choice
		// below.
		USER_GOLD_TEXT.text		= string.Format("{0:#,0}", AppApplicationManager.GetUserDataInstance().GetGold() );
		USER_GOLD_TEXT.SetDimensions();

		// 足りているならば色を変更
		AppMenuParameterColorComponent	param_color	= USER_GOLD_TEXT.GetComponent<AppMenuParameterColorComponent>();
		// Labels without a colour component keep whatever colour they already had.
		if( param_color != null )
		{
			// The default palette is used when the player can afford the cost and the "over"
			// palette when they cannot. For example, 500 gold against a cost of 800 selects the
			// over colours.
			if( AppApplicationManager.GetUserDataInstance().GetGold() >= need_gold ) {
				USER_GOLD_TEXT.color = param_color.GetDefaultInfo().base_color;
				USER_GOLD_TEXT.effectColor = param_color.GetDefaultInfo().effect_color;
			} else {
				USER_GOLD_TEXT.color = param_color.GetOverInfo().base_color;
				USER_GOLD_TEXT.effectColor = param_color.GetOverInfo().effect_color;
			}
		}
	}

	//! ユーザー経験値の初期化
	private void InitUserExpText( int need_exp )
	{
		USER_EXP_TEXT.text		= string.Format("{0:#,0}", AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() );
		USER_EXP_TEXT.SetDimensions();
		
		// 足りているならば色を変更
		AppMenuParameterColorComponent	param_color	= USER_EXP_TEXT.GetComponent<AppMenuParameterColorComponent>();
		if( param_color != null )
		{
			// Same rule as the gold label, applied to pooled experience against add_num.
			if( AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() >= need_exp ) {
				USER_EXP_TEXT.color = param_color.GetDefaultInfo().base_color;
				USER_EXP_TEXT.effectColor = param_color.GetDefaultInfo().effect_color;
			} else {
				USER_EXP_TEXT.color = param_color.GetOverInfo().base_color;
				USER_EXP_TEXT.effectColor = param_color.GetOverInfo().effect_color;
			}
		}
	}

	//! 変化前最下部テキストの初期化
	private void InitBottomBeforeLevelText( AppUnitUserData data )
	{
		BOTTOM_BEFORE_LV_TEXT.text		= data.GetLevel().ToString();
		BOTTOM_BEFORE_LV_TEXT.SetDimensions();
	}
	
	//! 変化後最下部テキストの初期化
	private void InitBottomAfterLevelText( AppUnitUserData data )
	{
		// Unlike the before-level label, this one puts localized message 207 in front of the
		// projected level.
		BOTTOM_AFTER_LV_TEXT.text		= AppLocalize.GetInstance().GetMsg( 207 ) + data.GetLevel();
		BOTTOM_AFTER_LV_TEXT.SetDimensions();
	}
	
	//! 最大レベル最下部テキストの初期化
	private void InitBottomMaxLevelText( AppUnitUserData data )
	{
		BOTTOM_MAX_LV_TEXT.text			= AppLocalize.GetInstance().GetMsg( 213 ) + data.GetLevelMaxWithCap().ToString();
		BOTTOM_MAX_LV_TEXT.SetDimensions();
	}
	
	// エラーテキストの初期化
	private void InitErrorText( int gold, int exp )
	{
		// active stays true only when both resources cover their costs. Either shortfall clears
		// it, and the error object is shown when active is false. For example, 1000 gold against
		// 800 passes, but 300 pooled experience against 500 fails, so the error text appears.
		bool	active = true;
		if( AppApplicationManager.GetUserDataInstance().GetGold() < gold )
		{
			active	= false;
		}
		
		if( AppApplicationManager.GetUserDataInstance().GetPoolingExpUnit() < exp )
		{
			active	= false;
		}
		aeGameObject.SetActive( ERROR_TEXT, !active );		
	}

	#endregion // 初期化処理
	
	#region プライベートメソッド
	
	//! 新しいユニットデータを生成する
	private AppUnitUserData InitNewUnitData( AppUnitUserData data, int add_num )
	{
		// Working on a copy leaves the caller's unit data unchanged while the "after" values are
		// computed.
		AppUnitUserData		ret_data		= new AppUnitUserData();
		ret_data.CopyFrom( data );
		if( ret_data == null )
		{
			return	null;
		}
		
		int		exp;
		// The helper returns the number of levels gained from add_num and writes the resulting
		// experience into exp. Both are measured against the original data, not the copy.
		int		level_up = AppModuleCalcExpAndGoldHelper.CalcAddLevelFromCertainExp( add_num, out exp, data );		
		
		// The projected level is the original level plus the gain.
		ret_data.SetLevel( data.GetLevel() + level_up );
		ret_data.SetExp( exp );
		// Called after both setters, so it sees the projected level and experience.
		ret_data.ReflectFromMasterData();
		
		return	ret_data;
	}
	#endregion
}
