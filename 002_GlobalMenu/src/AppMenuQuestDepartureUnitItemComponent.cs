/*
 * Fills one unit slot on the quest departure screen from a deck entry. SetData resets the skill
 * detail label to the size it had the first time, decides whether the unit belongs to the current
 * user, and writes the title, rank, skill, icon, food icons, level and ATK. The ownership flag it
 * stores decides how ChangeViewType switches between the skill panel and the status panel, so
 * SetData has to run first. RegistButton and DeleteButton add and remove the character icon in the
 * QuestDeparture group, and each checks registration first, so repeated calls change nothing.
 */
using UnityEngine;
using GlobalMenu;

/// <summary>
/// クエスト出発用のユニット情報
/// </summary>
public class AppMenuQuestDepartureUnitItemComponent : aeMonoBehaviourBase
{
	[SerializeField] public GameObject						MAIN_SKILL;						// メインスキル
	[SerializeField] public GameObject						STATUS;							// ステータス
	[SerializeField] public aeNGUILabelExtend				LEVEL;							// レベル
	[SerializeField] public aeNGUISpriteExtend				BG_SPRITE;						// 背景スプライト
	[SerializeField] public AppMenuUnitFaceIcon				CHARACTER_ICON;					// キャラクターアイコン
	[SerializeField] public GameObject						CHARACTER_ICON_OBJ;
	[SerializeField] public aeNGUILabelExtend				ATK_NUMBER;						// ATK数値
	[SerializeField] public aeNGUILabelExtend				MAIN_SKILL_NAME_LABEL;			// メインスキル名
	[SerializeField] public aeNGUILabelExtend				MAIN_SKILL_DETAIL_LABEL;		// メインスキル詳細
	[SerializeField] public aeNGUISpriteExtend[]			FAVORITE;						// 好き嫌い
	[SerializeField] public GameObject						RANK_PARENT;					// ランクの親オブジェクト
	[SerializeField] public aeNGUILabelExtend				RANK_LABEL;						// ランクラベル
	[SerializeField] public GameObject						FRIEND_TYPE;					// フレンドのタイプ
	[SerializeField] public aeNGUILabelExtend				TITLE;							// タイトル

	private bool m_is_mine;
	/// <summary>
	/// float.MinValue marks the size as not yet captured; the first SetData call replaces it with
	/// the label's real size.
	/// </summary>
	private Vector2 m_skill_label_size = new Vector2( float.MinValue, float.MinValue );

	//==========================================================================
	// パブリック関数
	//==========================================================================

	// デストラクタ
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	// アイテム情報の設定
	public void SetData( AppMenuQuestDepartureComponent.stDeckInfo info, bool main )
	{
		if( null != MAIN_SKILL_DETAIL_LABEL )
		{
			if( float.MinValue == m_skill_label_size.x )
			{
				// The size is captured once, before any text is written, so each later call starts
				// from the size the label had on the first call.
				m_skill_label_size = new Vector2( MAIN_SKILL_DETAIL_LABEL.width, MAIN_SKILL_DETAIL_LABEL.height );
			}

			MAIN_SKILL_DETAIL_LABEL.width = ( int )m_skill_label_size.x;
			MAIN_SKILL_DETAIL_LABEL.height = ( int )m_skill_label_size.y;
		}

		// The unit counts as the user's own when the owner's id equals the id in the application's
		// user data; a null user_data never counts as own.
		m_is_mine = ( null != info.user_data && info.user_data.GetUserId() == AppApplicationManager.GetUserDataInstance().GetUserId() ) ? true : false;
		AppSkillUserData skill_data = info.unit_data.GetMainSkillUserData();

		aeGameObject.SetActive(MAIN_SKILL_NAME_LABEL.gameObject, true );
		// The rank shows only for other players' units, and the friend marker shows only when
		// user_data reports a friend.
		RANK_PARENT.SetActive( !m_is_mine );
		FRIEND_TYPE.SetActive( null != info.user_data && info.user_data.IsFriend() );

		// Own units get a fixed localized title, and other players get their name and level; a
		// null user_data leaves the title and rank as an earlier call set them.
		if( m_is_mine )
		{
			TITLE.text = AppLocalize.GetInstance().GetMsg(1324);
			TITLE.SetDimensions();
		}
		else if( null != info.user_data )
		{
			TITLE.text = info.user_data.GetPlayerName();
			TITLE.SetDimensions();
			RANK_LABEL.text = info.user_data.GetLevel().ToString();
			RANK_LABEL.SetDimensions();
		}

		// A unit without a main skill shows localized message 23 as its name and clears the detail
		// text, but the detail label's active state is left as it was.
		if( null != skill_data )
		{
			aeGameObject.SetActive(MAIN_SKILL_DETAIL_LABEL.gameObject, true );
			// The description passes through the label's AppModuleTextAdjustHelper, which has to
			// be attached to that label.
			MAIN_SKILL_DETAIL_LABEL.text = MAIN_SKILL_DETAIL_LABEL.GetComponent<AppModuleTextAdjustHelper>().TextAdjust(MAIN_SKILL_DETAIL_LABEL, AppModuleSkillHelper.GetDescription(info.unit_data.GetMainSkillUserData()));
			MAIN_SKILL_NAME_LABEL.text = info.unit_data.GetMainSkillUserData().GetName();
			MAIN_SKILL_NAME_LABEL.SetDimensions();
		}
		else
		{
			MAIN_SKILL_NAME_LABEL.text = AppLocalize.GetInstance().GetMsg(23);
			MAIN_SKILL_NAME_LABEL.SetDimensions();
			MAIN_SKILL_DETAIL_LABEL.text = string.Empty;
		}

		AppMenuUnitFaceIcon.sSettingInfo icon_info = new AppMenuUnitFaceIcon.sSettingInfo();
		icon_info.unitInfo.playerData = info.user_data;
		icon_info.unitInfo.unitData = info.unit_data;
		icon_info.iconObj = info.atlas;
		CHARACTER_ICON.InitItem( icon_info );
		AppModuleUnitHelper.SetFoodIcon(FAVORITE, info.unit_data.GetMasterData(), null, null);
		LEVEL.text = info.unit_data.GetLevel().ToString();
		LEVEL.SetDimensions();
		ATK_NUMBER.text = info.unit_data.GetAtk().ToString();
		ATK_NUMBER.SetDimensions();
	}

	// ボタンの登録
	public void RegistButton( int btnPrio )
	{
		if( false == AppButtonEventManager.Instance().IsRegistButton( (int)AppBtnEventGpPri.ePri.QuestDeparture, CHARACTER_ICON_OBJ ) )
		{
			AppButtonEventManager.Instance().RegistButton(
				(int)AppBtnEventGpPri.ePri.QuestDeparture,
				btnPrio,
				CHARACTER_ICON_OBJ
				);
		}
	}

	// ボタンの削除
	public void DeleteButton()
	{
		if( true == AppButtonEventManager.Instance().IsRegistButton( (int)AppBtnEventGpPri.ePri.QuestDeparture, CHARACTER_ICON_OBJ ) )
		{
			AppButtonEventManager.Instance().DeleteButton(
				(int)AppBtnEventGpPri.ePri.QuestDeparture,
				CHARACTER_ICON_OBJ
				);
		}
	}

	// フリック時の表示状態の変更
	public void ChangeViewType( AppMenuQuestDepartureComponent.eViewState state )
	{
		// Other players' units always show the main skill; only the user's own units follow the
		// state, and a state other than MainSkill or Status leaves both panels unchanged.
		if( true == m_is_mine )
		{
			if( AppMenuQuestDepartureComponent.eViewState.MainSkill == state )
			{
				MAIN_SKILL.SetActive( true );
				STATUS.SetActive( false );
			}
			else if( AppMenuQuestDepartureComponent.eViewState.Status == state )
			{
				STATUS.SetActive( true );
				MAIN_SKILL.SetActive( false );
			}
		}
		else
		{
			MAIN_SKILL.SetActive( true );
			STATUS.SetActive( false );
		}
	}

	// ユニット情報の取得
	public AppStateInfo.stUnitInfo GetUnitInfo()
	{
		return CHARACTER_ICON.GetUnitInfo();
	}
}
