/*
 * Passes settings and ability data on to the AppWindowAbilityListSelected window through the
 * request queue and shows that window with its filter. UpdateRequest, called from Update, takes
 * requests for this component. InitFirst builds the listed window's settings from its own stored
 * callbacks with a fixed button group priority and queues them. Initialize queues the ability and
 * atlas. The target window acts on these requests only when it reads its own queue.
 */
using UnityEngine;

// ステータスリスト

// ================================================================================================================================
/*!
 *	@brief	装備管理選択画面
*/
public class AppWindowAbilitySelectComponent : AppMonoBehaviourBaseMenuExtend
{
	// ------------------------------------------------------------
	// static constant

	public	const	string	REQUEST_NAME					= "AppWindowAbilitySelectComponent";

	// ------------------------------------------------------------
	// serialize variables

	[SerializeField]	GameObject	ROOT_PANEL_OBJ		= null;	// ウィンドウのルートパネルオブジェクト

	// ------------------------------------------------------------
	[SerializeField] GameObject WINDOW_OBJ	= null;		// 装備アイテム一覧ウィンドウ
	/// <summary>
	/// Both objects are activated by InitFirst and again by every Initialize.
	/// </summary>
	[SerializeField] GameObject FILTER_OBJ	= null;		// 装備アイテム画面のフィルター

	// ------------------------------------------------------------
	sSettingInfo	m_setting_info;
	/// <summary>
	/// Replaced on every Initialize with the boxed sAbilityInfo.
	/// </summary>
	sAbilityInfo	m_ability_info;

	/// <summary>
	/// Looked up on WINDOW_OBJ in InitFirst; here it is only used to reset the window's transform.
	/// </summary>
	AppWindowAbilityListSelected	m_window_com;		// ステータス情報ウィンドウ

	// ============================================================
	/*!
	 *	@enum	eRequestID
	 *	@brief	依頼ID
	*/
	public enum eRequestID {
		InitFirst,		//!< ステータスリスト初期化
		Initialize,		//!< ステータスリスト再初期化
		BackMenu,		//!< ステータスリストに戻る
	};

	// ============================================================
	/// <summary>
	/// 設定情報。
	/// </summary>
	public struct sSettingInfo {
		public	OnStandby			standbyPrg;						//!< スルー時コールバック
		public	OnInitialized		initializedPrg;					//!< 初期化終了時コールバック
		public	OnSelectBackEnd		backEndPrg;						//!< バック選択終了時コールバック
		public	OnSelectEnd			endPrg;							//!< 選択終了時コールバック

		/*!
		 *	@brief	装備状況変更
		*/
		public	OnSelectEnd			favoritePrg;					//!< お気に入り状況変更

		/*!
		 *	@brief	シーケンス設定
		*/
		public	AppWindowAbilityListSelected.OnNextSequence		nextSeq;		//!< 次シーケンス取得コールバック

		/// <summary>
		/// Copies all six fields from info.
		/// </summary>
		public void	Set(	sSettingInfo	info	)
		{
			standbyPrg			= info.standbyPrg;
			initializedPrg		= info.initializedPrg;
			backEndPrg			= info.backEndPrg;
			endPrg				= info.endPrg;

			favoritePrg			= info.favoritePrg;

			nextSeq				= info.nextSeq;
		}
	}

	/// <summary>
	/// 装備情報。
	/// </summary>
	public struct sAbilityInfo {
		public AppAbilityUserData		ability;
		/// <summary>
		/// Passed unchanged to the listed window in Initialize.
		/// </summary>
		public GameObject				atlas;				// 装備に対応した		// AbilityWindowへの伝達に使用する

		public void Set(	sAbilityInfo	info	)
		{
			ability		= info.ability;
			atlas		= info.atlas;
		}
	}

	// ------------------------------------------------------------
	/*!
		* 初期化
	*/
	void Start()
	{
	}

	// ------------------------------------------------------------
	/*!
		* 更新
	*/
	void Update()
	{
		// Update does nothing besides taking requests.
		UpdateRequest();
	}


	// ------------------------------------------------------------
	/*!
		* 解放
		*/
	public void Release()
	{

	}

	// ------------------------------------------------------------
	// override

	/// <summary>
	/// 初期化する。(初回のみ)
	/// </summary>
	public override void InitFirst( object data = null)
	{
		// データを格納
		if( data != null ){
			// With null data the stored settings are kept, so a first call without data forwards
			// null callbacks.
			m_setting_info.Set( (sSettingInfo)data );
		}

		// ステータス情報ウィンドウ初期化
		m_window_com		= WINDOW_OBJ.GetComponent< AppWindowAbilityListSelected >();
		// If the window lacks the component, nothing is queued and neither object is activated.
		if( m_window_com == null ) return;


		// Resets the window to its parent's origin at unit scale before it is set up.
		m_window_com.transform.localPosition	= Vector3.zero;
		m_window_com.transform.localScale	= Vector3.one;

		// ステータス情報ウィンドウ設定
		AppWindowAbilityListSelected.sSettingInfo	setting;
		setting = new AppWindowAbilityListSelected.sSettingInfo();

		// The priority is fixed here, while the callbacks are copied from this component's
		// settings.
		setting.gpPri				= (int)AppBtnEventGpPri.ePri.AbilitySelect;
		setting.standbyPrg			= m_setting_info.standbyPrg;				// スルー時コールバック
		setting.initializedPrg		= m_setting_info.initializedPrg;			// 初期化終了時コールバック
		setting.backEndPrg			= m_setting_info.backEndPrg;				// バック選択終了時コールバック
		setting.endPrg				= m_setting_info.endPrg;					// 選択終了時コールバック
		setting.favoritePrg			= m_setting_info.favoritePrg;

		// The callback field names differ: nextSeq is forwarded as nextSeqPrg.
		setting.nextSeqPrg			= m_setting_info.nextSeq;


		// 装備情報ウィンドウ初期化要求
		AppRequestInfo.Instance().Add(
			REQUEST_NAME,	// 要求元
			"AppWindowAbilityListSelected", 					// 要求先
			(int)AppWindowAbilityListSelected.eRequestID.InitFirst,		// リクエストID
			setting );														// 送信データ


		if( WINDOW_OBJ != null ){
			WINDOW_OBJ.SetActive( true );
		}
		if( FILTER_OBJ != null ){
			FILTER_OBJ.SetActive( true );
		}
	}
	
	/// <summary>
	/// 初期化する。
	/// </summary>
	public override void Initialize( object data = null, cCallbackInfo callback = null )
	{
		// アビリティ情報取得
		m_ability_info	= (sAbilityInfo)data;


		// ステータス情報ウィンドウ初期化して表示するリクエスト
		AppWindowAbilityListSelected.sAbilityInfo		abilityInfo;
		abilityInfo = new AppWindowAbilityListSelected.sAbilityInfo();

		// 情報のセット
		abilityInfo.ability		= m_ability_info.ability;
		abilityInfo.atlas		= m_ability_info.atlas;

		// The listed window receives the ability and atlas when it next reads its request queue.
		AppRequestInfo.Instance().Add(
			REQUEST_NAME,	// 要求元
			"AppWindowAbilityListSelected",			// 要求先
			(int)AppWindowAbilityListSelected.eRequestID.Initialize,	// リクエストID
			abilityInfo );											// 送信データ


		// ウィンドウをアクティブに
		if( WINDOW_OBJ != null ){
			WINDOW_OBJ.SetActive( true );
		}
		if( FILTER_OBJ != null ){
			FILTER_OBJ.SetActive( true );
		}

	}


	// ------------------------------------------------------------
	/*!
		* ウインドウ表示処理
		*/
	public void OpenWindow()
	{
		// OpenWindow and CloseWindow only toggle the root panel and do nothing if it is not set.
		if( ROOT_PANEL_OBJ == null )
		{
			return;
		}

		ROOT_PANEL_OBJ.SetActive( true );
	}

	// ------------------------------------------------------------
	/*!
		* ウインドウ非表示処理
		*/
	public void CloseWindow()
	{
		if( ROOT_PANEL_OBJ == null )
		{
			return;
		}

		ROOT_PANEL_OBJ.SetActive( false );
	}


	// ------------------------------------------------------------
	/*!
		* リクエスト情報を更新
		*/
	void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo	req_info = new AppRequestInfoFactory.stRequestInfo();
		// Every queued request is handled in the same frame; InitFirst has no already-initialized
		// check here, so each InitFirst request re-runs it.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref req_info ) )
		{
			switch( (eRequestID)req_info.detail.req_id )
			{
			case eRequestID.InitFirst :				//!< ステータスリスト初期化
				InitFirst( req_info.detail.data );
				break;
			case eRequestID.Initialize :			//!< ステータスリスト再初期化
				Initialize( req_info.detail.data );
				break;
			// BackMenu is accepted but does nothing.
			case eRequestID.BackMenu :
				break;
			}
		}
	}
}
