/*
 * Runs the title-screen banner. It requests banner master data through the no-login title flow and
 * keeps only the banners whose publish window contains the presumed server time. It then loads
 * their asset bundles under one request name and shows them one at a time in a single banner
 * object, moving to the next one every five seconds. The state is kept in m_rno0 as an eStatus
 * value: Update acts only on WaitBannerReq and Active, and the callbacks drive the other states.
 * The expected order is Initialize, then Request, then the success handler, OnEndAssetsLoad and
 * InitBannerItem, with Release to tear down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMenuTitleBannerComponent : aeMonoBehaviourBaseExtend
{
	//=========================================================================
	// 定数定義
	//=========================================================================
	public const string REQUEST_NAME = "AppMenuTitleBannerComponent";

	//! Loop時のバナー遷移にかかる時間
	private const float BANNER_DISP_TIME = 5.0f;
	
	//=========================================================================
	// 変数宣言
	//=========================================================================
	private AppMenuTitleBannerComponent.sSettingInfo m_settingInfo;	//!< 設定情報
	/// <summary>
	/// The entries are structs stored by value, so any change must be written back by index after
	/// editing a copy.
	/// </summary>
	private aeList<AppMenuTitleBannerComponent.sBannerInfo> m_bannerInfoList = null;
	/// <summary>
	/// GetAssetVersion looks up versions here. This list stays null when Initialize finds no banner
	/// item component, and then every version is -1.
	/// </summary>
	private List<AppAssetVersionMasterData> m_titleAssetsVerList = null;

	/// <summary>
	/// This stays null until InitBannerItem succeeds. IsBannerButton rejects all input while it is
	/// null.
	/// </summary>
	private AppMenuBannerItemComponent m_bannerCom = null;
	/// <summary>
	/// The index wraps back to 0 in UpdateActive after the last banner.
	/// </summary>
	private int m_bannerDispIndex = 0;
	private float m_bannerDispTimer = 0.0f;
	/// <summary>
	/// Cleared when a WebView-type banner is selected. OnEndWebView and InitBannerItem set it
	/// again.
	/// </summary>
	private bool m_isActiveMove = true;

	//=========================================================================
	// 定数定義
	//=========================================================================

	/// <summary>
	/// 状態とRNO
	/// </summary>
	private enum eStatus : int
	{
		Invalid =				0,									// 無効
		Stay =					1,									// 何もしていない
		/// <summary>
		/// Entered when the flow was already requesting, so this component polls it each frame
		/// instead of getting callbacks.
		/// </summary>
		WaitBannerReq =			2,									// バナー情報のリクエスト待ち
		/// <summary>
		/// Entered when this component started the flow's request itself, so the reply comes
		/// through the handlers it passed in.
		/// </summary>
		WaitBannerReqCallback =	3,									// バナー情報のリクエスト待ち
		BannerReqComp =			4,									// バナー情報のリクエスト完了
		WaitAssets =			5,									// アセット情報の読み込み
		Active =				6,									// 動作中
		/// <summary>
		/// Update does nothing in this state, and button input is rejected.
		/// </summary>
		InActiveBanner =		7,									// バナーはインアクティブ
	}
	
	//! バナー情報
	private struct sBannerInfo
	{
		public AppBannerMasterData masterData;
		public AppMenuAssets.sAssetsLoadInfo assetInfo;
		/// <summary>
		/// The value -1 means GetAssetVersion found no matching file name.
		/// </summary>
		public int assetVer;
		//! クリア
		public void Clear()
		{
			this.masterData = null;
			this.assetInfo.Clear();
			this.assetVer = -1;
		}
	}

	//=========================================================================
	// デリゲート
	//=========================================================================
	//! 遷移終了通知
	public delegate void OnEndTransmission( bool isSucc );

	//! 設定情報
	public struct sSettingInfo
	{
		public GameObject bannerObj;	//!< バナー
		/// <summary>
		/// This group priority is used to register and delete the banner panel's button.
		/// </summary>
		public int btnGpPri;			//!< バナーボタングループ優先度
		public int btnPri;				//!< バナーボタン優先度
		/// <summary>
		/// Called with true when the banner info request succeeds and with false when it fails.
		/// </summary>
		public AppMenuTitleBannerComponent.OnEndTransmission end_prg;	//!< 終了通知
		//! クリア
		public void Clear()
		{
			this.bannerObj = null;
			// Clear leaves btnGpPri and btnPri unchanged.
			this.end_prg = null;
		}
	}

	//=========================================================================
	// 関数
	//=========================================================================

	//-------------------------------------------------------------------------
	/*!
     * @brief コンストラクタ
	 */
	//-------------------------------------------------------------------------
	public AppMenuTitleBannerComponent()
	{
	}
	public void Release()
	{
		// The previous state is read before it is overwritten with Invalid.
		int rno = this.m_rno0;
		SetRno( ( int )eStatus.Invalid );

		switch( ( eStatus )rno ){
            case eStatus.WaitBannerReq:
                break;
            case eStatus.WaitAssets:
                break;
        }

		// Removes whatever asset request exists under this component's name.
		AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
        m_bannerInfoList.Clear();

		if ( m_bannerCom != null )
		{
			GameObject bannerObj = m_bannerCom.GetPanelObject();
			// The panel is unregistered only if it is still registered in the group.
			if ( bannerObj != null
			 && AppButtonEventManager.Instance().IsRegistButton( m_settingInfo.btnGpPri , bannerObj ) )
			{
				AppButtonEventManager.Instance().DeleteButton( m_settingInfo.btnGpPri , bannerObj );
			}
		}

		AppApplicationManager.ClearTmpMasterData();
	}
	//-------------------------------------------------------------------------
	/*!
	 * @brief 初期化
	 * @param[in] info 設定情報
	 * @result 無事に開始したらtrue
	 */
	//-------------------------------------------------------------------------
	public bool Initialize( sSettingInfo info )
	{
		//------------------------------------------------
		// 値の代入
		//------------------------------------------------
		m_settingInfo = info;
		// When there is no banner object, the method returns false and the state is left
		// unchanged, although m_settingInfo has already been replaced.
		if ( m_settingInfo.bannerObj == null )
		{
			return	false;
		}

        // バナー情報リクエストを行うためにバナーオブジェクトをアクティブ
		m_settingInfo.bannerObj.SetActive( true );

		if ( m_bannerInfoList == null )
		{
			// The list is created once, with a starting capacity of 32, and reused on later
			// Initialize calls after being cleared.
			m_bannerInfoList = new aeList<sBannerInfo>( 32 );
		}
		m_bannerInfoList.Clear();
		AppMenuBannerItemComponent component = m_settingInfo.bannerObj.GetComponent<AppMenuBannerItemComponent>();
		if( component != null ) {
			component.Hide();	//! 一応隠しとく.
			// Clearing the reference makes IsBannerButton reject input until a banner is shown
			// again.
			m_bannerCom = null;
			
			// Asset versions are loaded only when the banner object has an item component.
			m_titleAssetsVerList = AppApplicationManager.GetTmpAssetVersionMasterDataList();
		}
		
		//------------------------------------------------
		// 状態変更
		//------------------------------------------------
		SetRno( ( int )eStatus.Stay );
		return	true;
	}
	//-------------------------------------------------------------------------
	/*!
	 * @brief 開始
	 * @param なし
	 * @result 無事に開始したらtrue
	 * @sa GetStatus
	 */
	//-------------------------------------------------------------------------
	public bool Request()
	{
		// Only works from Stay. A call made while a request is pending returns false. After a
		// failed request the error handler returns the state to Stay, so Request can be called
		// again.
		if ( m_rno0 != ( int )eStatus.Stay )
		{
			return	false;
		}
		
		return	RequestBannerInfo();
	}

	//=========================================================================
	//protected関数
	//=========================================================================

	//-------------------------------------------------------------------------
	/*!
	 * @brief 更新処理
	 * @param なし
	 * @result なし
	 */
	//-------------------------------------------------------------------------
	private void Update()
	{
		switch ( ( eStatus )m_rno0 )
		{
		case eStatus.WaitBannerReq:	UpdateWaitBannerReq();	break;
		case eStatus.Active:		UpdateActive();			break;
		}
	}
	//-------------------------------------------------------------------------
	/*!
	 * @brief Update処理(バナー情報のリクエスト待ち状態)
	 * @param なし
	 * @result なし
	 */
	//-------------------------------------------------------------------------
	private void UpdateWaitBannerReq()
	{
		// Waits while the shared flow still has a request in progress.
		if ( AppMenuTitleNoLoginFlow.Instance().IsNowRequest() == true )
		{
			return;
		}
		
		// Success goes to the same handlers the flow would call directly, and the success handler
		// accepts the WaitBannerReq and WaitBannerReqCallback states.
		if ( AppMenuTitleNoLoginFlow.Instance().IsSuccess() == true )
		{
			//------------------------------------------------
			// 成功
			//------------------------------------------------
			OnEndRequestBannerInfoSuccess( this );
		}
		else
		{
			//------------------------------------------------
			// 失敗
			//------------------------------------------------
			OnEndRequestBannerInfoErr( this );
		}
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief Update処理(Active状態)
	 * @param なし
	 * @result なし
	 */
	//-------------------------------------------------------------------------
	private void UpdateActive()
	{
		if ( !m_isActiveMove ) {
			return;
		}

		// For example, at 60 fps deltaTime is about 0.0167, so the next banner appears after about
		// 300 frames.
		m_bannerDispTimer += Time.deltaTime;
		if ( m_bannerDispTimer < BANNER_DISP_TIME )
		{
			return;
		}

		m_bannerDispTimer = 0.0f;
		
		//------------------------------------------------
		// 次のバナーに遷移
		//------------------------------------------------
		if ( ++m_bannerDispIndex >= m_bannerInfoList.GetCount() )
		{
			m_bannerDispIndex = 0;
		}
		// Reuses the same item component with new data. The button stays registered.
		InitBannerItem( m_bannerDispIndex );
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief バナーの初期化
	 * @param[in] 遷移先のインデックス
	 */
	//-------------------------------------------------------------------------
	private bool InitBannerItem( int index )
	{
		//------------------------------------------------
		// 取得
		//------------------------------------------------
		if ( index >= m_bannerInfoList.GetCount() )
		{
			return	false;
		}
		if ( m_settingInfo.bannerObj == null )
		{
			return	false;
		}
		AppMenuBannerItemComponent component = m_settingInfo.bannerObj.GetComponent<AppMenuBannerItemComponent>();
		if( component == null ) {
			return	false;
		}
		
		//------------------------------------------------
		// InitItemを呼ぶ
		//------------------------------------------------
		AppMenuTitleBannerComponent.sBannerInfo bannerInfo = m_bannerInfoList[ index ];
		
		AppMenuBannerItemComponent.sSettingInfo settingInfo = new AppMenuBannerItemComponent.sSettingInfo();
		settingInfo.masterData = bannerInfo.masterData;
		settingInfo.assetsInfo.Set( bannerInfo.assetInfo );
		// The handler is added to a freshly built struct, so it is the only WebView-close handler
		// on it.
		settingInfo.onWebViewClose += OnEndWebView;
		
		// If InitItem fails, the method returns without changing the state or m_bannerCom.
		if ( component.InitItem( settingInfo ) == false )
		{
			return	false;
		}

		//------------------------------------------------
		// ボタン登録
		//------------------------------------------------
		GameObject bannerObj = component.GetPanelObject();
		if ( bannerObj == null )
		{
			return	false;
		}
		// The panel is registered only once. Later rotations find it already registered.
		if ( AppButtonEventManager.Instance().IsRegistButton( m_settingInfo.btnGpPri , bannerObj ) == false )
		{
			AppButtonEventManager.Instance().RegistButton( m_settingInfo.btnGpPri , m_settingInfo.btnPri , bannerObj );
		}

		//------------------------------------------------
		// 参照保存
		//------------------------------------------------
		m_bannerCom = component;
		
		// Every newly shown banner restarts with rotation turned on.
		m_isActiveMove = true;

		SetRno( ( int )eStatus.Active );
		return true;
	}
	
	/// <summary>
	/// 終了確認
	/// </summary>
	public bool EndConfirm()
	{
		// Returns false only in WaitBannerReq, while the shared flow is being polled. In every
		// other state, including WaitBannerReqCallback, it returns true.
		return !( m_rno0 == ( int )eStatus.WaitBannerReq );
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief バナー情報のリクエスト
	 */
	//-------------------------------------------------------------------------
	private bool RequestBannerInfo()
	{
		// Only when the flow is idle does this component send its own request with its own
		// handlers.
		if ( AppMenuTitleNoLoginFlow.Instance().IsRequest() == false )
		{
			//==========================================================
			// 送信
			//==========================================================
			if ( AppMenuTitleNoLoginFlow.Instance().Request(
					OnEndRequestBannerInfoSuccess,
					OnEndRequestBannerInfoErr,
					false ) == false )
			{
				// If the send fails, the state stays Stay so Request can retry.
				return	false;
			}
			
			// In this state the success handler accepts the reply from the flow's callback.
			SetRno( ( int )eStatus.WaitBannerReqCallback );
		}
		else
		{
			//==========================================================
			// 送信完了待ち
			//==========================================================
			SetRno( ( int )eStatus.WaitBannerReq );
		}
		return	true;
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief バナーアセットのリクエスト
	 */
	//-------------------------------------------------------------------------
	private bool RequestBannerAssets()
	{
		//------------------------------------------------
		// アセットバンドルのリクエストの状態のときだけ
		//------------------------------------------------
		if ( m_rno0 != ( int )eStatus.BannerReqComp )
		{
			return	false;
		}

		if ( m_bannerInfoList.GetCount() <= 0 )
		{
			return	false;
		}

		// The state changes before any bundle is queued.
		SetRno( ( int )eStatus.WaitAssets );

		//------------------------------------------------
		// リクエストリストに追加
		//------------------------------------------------
		AppMenuAssetBundleRequest.Instance().BeginRequest(
                    REQUEST_NAME,
					OnEndAssetsLoad,
					null );
		
		for ( int i = 0 ; i < m_bannerInfoList.GetCount() ; i ++ )
		{
			AppMenuTitleBannerComponent.sBannerInfo bannerInfo = m_bannerInfoList[ i ];

            //------------------------------------------------
            // 読み込みキューを保持しつつ、アセットバンドルの使用方法を指定する
            //------------------------------------------------
			bannerInfo.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestBanner(
					REQUEST_NAME,
					bannerInfo.masterData,
					bannerInfo.assetVer,
                    false);

            m_bannerInfoList[ i ] = bannerInfo; //構造体のコピー対策.
        }
			
		//------------------------------------------------
		// ロード開始
		//------------------------------------------------
		AppMenuAssetBundleRequest.Instance().EndRequest( REQUEST_NAME );
		
		return	true;
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief 開始処理の成功
	 * @param[in] arg0 リクエストマネージャ
	 * @result なし
	 */
	//-------------------------------------------------------------------------
	private void OnEndRequestBannerInfoSuccess( object obj = null )
	{
		// Accepts the polled path and the direct callback; any other state ignores the reply.
		if ( m_rno0 != ( int )eStatus.WaitBannerReq
		 && m_rno0 != ( int )eStatus.WaitBannerReqCallback )
		{
			return;
		}

		//------------------------------------------------
		// バナー情報のリクエストが終わったので、AB開始
		//------------------------------------------------
		SetRno( ( int )eStatus.BannerReqComp );
		//------------------------------------------------
		// end_prgの呼び出し
		//------------------------------------------------
		if ( m_settingInfo.end_prg != null )
		{
			// Success is reported here even if the banner later ends up Invalid or InActiveBanner.
			m_settingInfo.end_prg( true );
		}

		//------------------------------------------------
		// 回線がオフならDomainが通ってないので非表示処理
		//------------------------------------------------
		if ( AppModuleConstHelper.GetActivateTitleBanner() == false )
		{
			// No banner is shown or rotated in this state.
			SetRno( ( int )eStatus.InActiveBanner );
			return;
		}

		// The asset bundle URL is set before any banner bundle is requested.
		AppAssetBundleManager.SetURL(AppModuleConstHelper.GetAssetBundleDomain());
		
		//------------------------------------------------
		// バナーの更新がないかどうか
		//------------------------------------------------
		List<AppBannerMasterData> bannerDataList = AppApplicationManager.GetTmpBannerMasterDataList();
		// If there is no banner data at all, the component becomes Invalid and nothing is shown.
		if( bannerDataList == null || bannerDataList.Count <= 0 )
		{
			SetRno( ( int )eStatus.Invalid );
			return;
		}

		// One timestamp is used for every banner, so all of them are judged against the same
		// moment.
		System.DateTime now = AppNetDataContainer.GetInstance().GetPresumedServerTime();
		for( int i = 0; i < bannerDataList.Count; i++ ) {
			//------------------------------------------------
			// バナー公開あってますか
			//------------------------------------------------
			System.DateTime pDateTime = AppModuleDateTimeHelper.GetDateTime( bannerDataList[i].GetPublishDate() );
			// For example, a banner published at 10:00 is skipped when now is 09:59. A time
			// exactly equal to either boundary is kept, because CompareTo returns 0.
			if( now.CompareTo( pDateTime ) < 0 ) {
				continue;
			}
			pDateTime = AppModuleDateTimeHelper.GetDateTime( bannerDataList[i].GetCloseDate() );
			if( now.CompareTo( pDateTime ) > 0 ) {
				continue;
			}
			//------------------------------------------------
			// 情報足しちゃいましょう
			//------------------------------------------------
			AppMenuTitleBannerComponent.sBannerInfo bannerInfo = new AppMenuTitleBannerComponent.sBannerInfo();
			// Clear sets assetVer to -1 and clears assetInfo before the fields are filled in.
			bannerInfo.Clear();
			bannerInfo.masterData = bannerDataList[i];
			bannerInfo.assetVer = GetAssetVersion( bannerInfo.masterData );
			m_bannerInfoList.Add( bannerInfo );
		}
		
		// If no banner is inside its publish window, the result is the same as having no data at
		// all.
		if( m_bannerInfoList.GetCount() <= 0 ) {
			SetRno( ( int )eStatus.Invalid );
			return;
		}
		
		//==========================================================
		// バナー情報のロード
		//==========================================================
		if ( RequestBannerAssets() == true )
		{
			return;
		}
		
		//==========================================================
		// バナーの読み込みでもう一回「はじめに」を読みに行くためNoLoginの解放タイミングが合わず再試行リクエストを送信してしまうため解放しない
		//==========================================================
		SetRno( ( int )eStatus.Invalid );
	}
	
	//-------------------------------------------------------------------------
	/*!
     * @brief 開始処理の失敗
	 * @param[in] arg0 リクエストマネージャ
	 * @result なし
	 */
	//-------------------------------------------------------------------------
	private void OnEndRequestBannerInfoErr( object obj = null )
	{
		//------------------------------------------------
		// エラーなので失敗
		//------------------------------------------------
		if ( m_settingInfo.end_prg != null )
		{
			// Failure is reported to the owner before the state goes back.
			m_settingInfo.end_prg( false );
		}

		// Returning to Stay is what lets Request be called again.
		SetRno( ( int )eStatus.Stay );
	}
	
	//-------------------------------------------------------------------------
	/*!
     * @brief アセットバンドル取得終了
	 */
	//-------------------------------------------------------------------------
	private void OnEndAssetsLoad()
	{
		//------------------------------------------------
		// 取得
		//------------------------------------------------
		List<AppMenuAssets.sAssetsLoadInfo> list = new List<AppMenuAssets.sAssetsLoadInfo>();
		// On failure only a warning is logged. The state stays WaitAssets, the request is not
		// deleted, and no banner is shown.
		if ( AppMenuAssetBundleRequest.Instance().GetLoadAssetsList( REQUEST_NAME , ref list ) == false )
		{
			aeDebug.Warning( "アセットバンドル取得失敗" );
			return;
		}
		
		//------------------------------------------------
		// 参照
		//------------------------------------------------
		for ( int i = 0 ; i < list.Count ; i ++ )
		{
			// Loaded items are matched to banners by handle. Only the first banner with the same
			// handle receives the data.
			for ( int j = 0 ; j < m_bannerInfoList.GetCount() ; j ++ )
			{
                AppMenuTitleBannerComponent.sBannerInfo loadedBanner;
				AppMenuTitleBannerComponent.sBannerInfo bannerInfo = m_bannerInfoList[ j ];
				if ( bannerInfo.assetInfo.handle != list[ i ].handle )
				{
					continue;
				}
				loadedBanner = m_bannerInfoList[ j ];
				// The cast with as gives null when the loaded object is not a GameObject.
				loadedBanner.assetInfo.data = list[ i ].data as GameObject;
                m_bannerInfoList[ j ] = loadedBanner; //構造体のコピー対策.
				break;
			}
		}
		
		//------------------------------------------------
		// アセットバンドルの開放
		//------------------------------------------------
		AppMenuAssetBundleRequest.Instance().DeleteRequest( REQUEST_NAME );
		
		//------------------------------------------------
		// バナー初期化
		//------------------------------------------------
		m_bannerDispIndex = 0;
		// Rotation restarts from the first banner with a fresh timer. InitBannerItem then sets the
		// state to Active.
		m_bannerDispTimer = 0.0f;

		InitBannerItem( 0 );
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief ボタン送信のコールバック
	 * @param[in] button 選択オブジェクト
	 * @result なし
	 */
	//-------------------------------------------------------------------------
	public void OnSelButton( GameObject button )
	{
		//------------------------------------------------
		// 該当のボタンのみ送る
		//------------------------------------------------
		if ( !IsBannerButton( button ) )
		{
			return;
		}

		// Selecting a WebView banner pauses rotation until OnEndWebView runs.
		if ( m_bannerCom.GetTransType() == AppMenuBannerItemComponent.eTransType.WebView)
		{
			m_isActiveMove = false;
		}

		//------------------------------------------------
		// バナーコンポーネントに伝える
		//------------------------------------------------
		m_bannerCom.OnSelectButton();
	}
	
	//-------------------------------------------------------------------------
	/*!
	 * @brief バナーのボタンか否か
	 * @param[in] button 選択オブジェクト
	 * @result バナーのボタンならtrue
	 */
	//-------------------------------------------------------------------------
	public bool IsBannerButton( GameObject button )
	{
		//------------------------------------------------
		// 可視状態じゃないと送らない
		//------------------------------------------------
		if ( m_rno0 != ( int )eStatus.Active )
		{
			// Input is accepted only while a banner is being shown.
			return	false;
		}
		if ( m_bannerCom == null )
		{
			return	false;
		}
		
		//------------------------------------------------
		// バナーのボタンが一致しているか否か
		//------------------------------------------------
		GameObject bannerObj = m_bannerCom.GetPanelObject();
		if ( bannerObj == null )
		{
			return	false;
		}

		// Only the panel of the banner shown right now counts as a match.
		return	bannerObj.Equals( button );
	}

	//-------------------------------------------------------------------------
	/*!
	 * @brief アセットバージョン
	 * @result 取れていなかったら-1
	 */
	//-------------------------------------------------------------------------
	private int GetAssetVersion( AppBannerMasterData data )
	{
        string name = string.Empty;
		if ( m_titleAssetsVerList == null )
		{
			return	-1;
		}
		if ( data == null )
		{
			return	-1;
		}

		// The name is "B" followed by the id. When the id is numeric, D4 pads it to four digits,
		// so 12 becomes B0012.
		name = string.Format( "{0}{1:D4}" , "B" , data.GetDlrIdstr() );
		for ( int i = 0 ; i < m_titleAssetsVerList.Count ; i ++ )
		{
			string filename = m_titleAssetsVerList[ i ].GetFilename();
			// Entries without a file name are skipped.
			if ( string.IsNullOrEmpty( filename ) == true )
			{
				continue;
			}
			if ( filename.Equals( name ) == false )
			{
				continue;
			}

			// The first entry with a matching name decides the version.
			return	m_titleAssetsVerList[ i ].GetVersion();
		}

		//------------------------------------------------
		// 取れてないよ
		//------------------------------------------------
		return	-1;
	}

	//-------------------------------------------------------------------------
	/*!
	 * @brief WebViewを閉じたときの処理
	 * @result なし
	 */
	//-------------------------------------------------------------------------
	void OnEndWebView()
	{
		// Rotation resumes. The timer was not advanced while paused, so it continues from the
		// value it had when the pause began.
		m_isActiveMove = true;
	}

}
