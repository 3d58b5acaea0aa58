/*
 *	@file	eLocalizeID.cs
 *	@brief	AppLocalize.GetMsg に渡すメッセージID（名前付きのもの）
 */
public enum eLocalizeID
{
	/// <summary>
	/// Each value is the message number itself. Changing one changes which text GetMsg shows.
	/// </summary>
	MSG_ID_0605				= 605,
	MSG_ID_0612				= 612,
	MSG_ID_0613				= 613,
	MSG_ID_0614				= 614,
	MSG_ID_0616				= 616,
	MSG_ID_1625				= 1625,
	MSG_ID_1901				= 1901,

	/// <summary>
	/// Members are not in numeric order, so sort by value before picking a new number.
	/// </summary>
	ID_TO_SHOP				= 1204,		//!< 所持ジェム不足：ショップへ
	ID_EN_C					= 1205,		//!< スタミナ回復完了（{0}=スタミナ最大）
	ID_EN_ACCEL				= 1210,		//!< スタミナ回復確認（{0}=スタミナ最大）
	ID_EN_OVER				= 1229,		//!< スタミナ回復：E0921
	ID_HTTP_INER_ERR_CODE	= 1900,		//!< 共通エラー（{0}=エラーコード）
	ID_BUY_CANCEL_WARNING	= 1246,		//!< 購入キャンセルの警告文（番号はコードに無いため推定）

	NO_SETTING				= 23,		//!< 未設定（メインスキル無しの表示と同じ番号）

	// クエスト画面のメッセージ. 番号はコードに無いため推定（メッセージマスタの未使用番号）.
	ID_MENU_QUEST_CLOSE_IN_DAY			= 8,	//!< 終了まで {0}日（残り時間表示 8/9/10 と同じ並び）
	/// <summary>
	/// No member here uses 9, so 10 follows 8 directly.
	/// </summary>
	ID_MENU_QUEST_CLOSE_IN_MINUTE		= 10,	//!< 終了まで {0}分
	ID_MENU_QUEST_CLOSE_IN_MINUTE_HOUR	= 11,	//!< 終了まで {0}時間{1}分
	ID_MENU_HELP_QUEST					= 101,	//!< ヘルプ：クエスト選択
	ID_MENU_HELP_SUPPORT				= 102,	//!< ヘルプ：サポート選択
	ID_MENU_QUEST_NEXT_CH_OPEN			= 103,	//!< 次の章 {0} が開放
	ID_MENU_QUEST_ADVANCE_NOTICE		= 104,	//!< ストーリー予告
	ID_MENU_QUEST_LIMIT_PLAY			= 109,	//!< プレイ回数制限
	ID_RECOVERY_MAX						= 111,	//!< 消費スタミナが最大値を超える
	ID_MENU_QUEST_NAVI_CHAPTER			= 112,	//!< ナビ：章選択
	ID_MENU_QUEST_NAVI_SECTION			= 113,	//!< ナビ：節選択
	QUEST_STARTER_NAVI_2				= 114,	//!< ナビ：サポート選択
}
