/*
 * Fills a unit parameter view from m_setting_info.unitInfo.unitData: name, nickname, an extra
 * number, growth, level over capped max level, a max-level icon, the experience gauge, cooking
 * count and rarity. InitParameter stores the info first and then calls each setter in turn,
 * ignoring their results. Each private setter returns false and changes nothing when its inspector
 * reference is missing.
 */
using UnityEngine;

public class AppMenuCharacterDetailParameterComponent : AppMenuUnitParameterBase
{

	//================================================================================
	//Inspectorで設定.
	//================================================================================
	//名前テキスト.
	[SerializeField]
	private aeNGUILabelExtend			NAME_TEXT				= null;

	//ニックネームテキスト.
	[SerializeField]
	private aeNGUILabelExtend			NICK_NAME_TEXT			= null;

	//謎値テキスト.
	[SerializeField]
	private AppLabelLineConnectComponent		ADD_NUM_COM		= null;

	//謎値ルートパネル.
	[SerializeField]
	private GameObject					ADD_ROOT_PANEL			= null;

	//種別テキスト.
	[SerializeField]
	private aeNGUILabelExtend			GROWTH_TEXT				= null;

	//Lvテキスト.
	[SerializeField]
	private AppLabelLineConnectComponent		LV_NUM_DENOMINATOR_COM	= null;	//分母

	[SerializeField]
	private AppLabelLineConnectComponent		LV_NUM_NUMERATOR_COM	= null;	//分数

	//LVMAXアイコン.
	[SerializeField]
	private GameObject					LV_MAX_ICON				= null;

	//経験値バー.
	[SerializeField]
	private aeNGUISpriteExtend			EXP_BAR_FRONT			= null;

	//料理数テキスト.
	[SerializeField]
	private aeNGUILabelExtend			COOKING_NUM_TEXT		= null;

	//希少度マーク.
	[SerializeField]
	private aeNGUISpriteExtend			RARITY_TYPE				= null;

	//================================================================================
	//変数.
	//================================================================================
	//パラメーター設定情報.
	private sSettingInfo m_setting_info;
	//経験値ゲージの最大サイズ.
	private Vector2		m_exp_bar_front_def_size	= new Vector2( float.MinValue, float.MinValue );
	//================================================================================
	//パラメーターの初期化関数.
	//================================================================================
	public override void InitParameter( sSettingInfo info, int add_num = 0 )
	{
		// Must run first, because every setter below reads m_setting_info.
		m_setting_info.Set( info );

		//ユニット名.
		SetUnitName( m_setting_info.unitInfo.unitData, NAME_TEXT, true );
		//ユニットニックネーム.
		SetUnitNickName( m_setting_info.unitInfo.unitData, NICK_NAME_TEXT, true );
		//追加数値.
		SetAddNumber();
		//成長性
		SetGrowthText( m_setting_info.unitInfo.unitData, GROWTH_TEXT, true );
		//Lv.
		SetLevelNumber();
		//LvMax.
		SetLevelMaxNumber();
		//Lvのマックス
		SetLevelMaxIcon();

		//経験値バー.
		SetExpBar();
		//料理数.
		SetCookingNumberText( m_setting_info.unitInfo.unitData, COOKING_NUM_TEXT, true );
		//希少アイコン.
		SetRarityType( m_setting_info.unitInfo.unitData, RARITY_TYPE, true );
	}

	//追加数値.
	private bool SetAddNumber()
	{
		// Both references are needed; if either is missing, the panel is neither shown nor hidden.
		if( ADD_NUM_COM == null ||
			ADD_ROOT_PANEL == null )
		{
			return false;
		}

		int add_num = m_setting_info.unitInfo.unitData.GetAddNum();

		// A value of 3 shows the panel with the text "3"; 0 or a negative value hides it.
		if( add_num > 0 )
		{
			ADD_ROOT_PANEL.SetActive( true );
			return ADD_NUM_COM.SetText( add_num.ToString() );
		}

		if( ADD_ROOT_PANEL != null )
		{
			ADD_ROOT_PANEL.SetActive( false );
		}

		return true;
	}

	//Level.
	private bool SetLevelNumber()
	{
		if( LV_NUM_NUMERATOR_COM == null )
		{
			return false;
		}

		// The label object is activated before its text is written.
		LV_NUM_NUMERATOR_COM.gameObject.SetActive( true );

		return LV_NUM_NUMERATOR_COM.SetText( m_setting_info.unitInfo.unitData.GetLevel().ToString() );
	}
	//LevelMax.
	private bool SetLevelMaxNumber()
	{
		if( LV_NUM_DENOMINATOR_COM == null )
		{
			return false;
		}

		LV_NUM_DENOMINATOR_COM.gameObject.SetActive( true );

		// The denominator uses the capped maximum, the same value SetLevelMaxIcon compares
		// against.
		return LV_NUM_DENOMINATOR_COM.SetText( m_setting_info.unitInfo.unitData.GetLevelMaxWithCap().ToString() );
	}

	//LvのもMax時のMaxアイコン.
	private bool SetLevelMaxIcon()
	{
		if( LV_MAX_ICON == null )
		{
			return false;
		}


		// The icon appears only when the limit break count equals its maximum and the level equals
		// the capped maximum. For example, limit break 2 of 4 hides it whatever the level.
		if( m_setting_info.unitInfo.unitData.GetLimitBreakNum() != m_setting_info.unitInfo.unitData.GetLimitBreakNumMax() )
		{
			LV_MAX_ICON.SetActive( false );
		}
		else
		{
			if( m_setting_info.unitInfo.unitData.GetLevel() == m_setting_info.unitInfo.unitData.GetLevelMaxWithCap() )
			{
				LV_MAX_ICON.SetActive( true );
			}
			else
			{
				LV_MAX_ICON.SetActive( false );
			}
		}
		return true;
	}

	//経験値バー.
	private bool SetExpBar()
	{
		if( EXP_BAR_FRONT == null )
		{
			return false;
		}

		// The float.MinValue pair means "not captured yet", so the sprite's width and height are
		// recorded on the first call only, and later calls reuse that size instead of reading the
		// sprite's current width.
		if( m_exp_bar_front_def_size == new Vector2( float.MinValue, float.MinValue ) )
		{
			m_exp_bar_front_def_size = new Vector2( EXP_BAR_FRONT.width, EXP_BAR_FRONT.height );
		}

		// Fills the gauge from current experience against the next-level amount, scaled to the
		// stored full width.
		AppModuleSpriteHelper.SetGauge( EXP_BAR_FRONT, m_setting_info.unitInfo.unitData.GetExp(), m_setting_info.unitInfo.unitData.GetExpNext(), m_exp_bar_front_def_size.x );
		return true;
	}
}
