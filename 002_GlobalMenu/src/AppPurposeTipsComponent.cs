/*
 *	AppPurposeTipsComponent.cs
 *	ヒント表示コンポーネント
 */

public class AppPurposeTipsComponent : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// Key under which this component's asset bundle requests are begun, checked and deleted.
	/// </summary>
	public const string REQUEST_NAME = "AppPurposeTipsComponent";

	private const string LOCAL_ATLAS_PATH = "NGUI/UI/TipsLocal/";  // ローカルテクスチャパス
	/// <summary>
	/// Capacity of the history of recent tip ids used to avoid repeats.
	/// </summary>
	private const int STACK_COUNT = 5;	// ヒントの見た履歴
	private const float VIEW_TIME = 8.0f;	// ヒント表示時間
	/// <summary>
	/// Ids below the start id plus this count use atlases stored under LOCAL_ATLAS_PATH; higher ids
	/// come from asset bundles.
	/// </summary>
	private const int LOCAL_ITEM_MAX = 10;	// ローカル保存してあるもの

	[UnityEngine.SerializeField]
	private	UnityEngine.GameObject m_panelObj = null;
	[UnityEngine.SerializeField]
	private aeNGUISpriteExtend m_iconCom = null;
    /// <summary>
    /// Static, so every instance of this class shares it, and whichever instance is destroyed
    /// disposes it.
    /// </summary>
    private static  aeRandom.aeXorShiftGenerator    m_random    = null;				//!< 取得ランダム数

	private UnityEngine.GameObject	m_rootObject	= null;
	/// <summary>
	/// Recently shown tip ids, oldest first.
	/// </summary>
	private aeList<int>		m_viewList	= null;
	private float			m_timer		= 0.0f;
	private bool			m_onFilter	= false;

	private AppMenuAssets.sAssetsLoadInfo m_assetInfo;
	/// <summary>
	/// m_dispData is on screen, m_nextData is prepared ahead of time, and m_isActiveData turns true
	/// once m_nextData can be shown without waiting.
	/// </summary>
	private AppTipsMasterData m_dispData = null;
	private AppTipsMasterData m_nextData = null;
	private bool		m_isActiveData = false;

	/// <summary>
	/// Stored through SetRno and read back from m_rno0 in Update; Invalid leaves Update doing
	/// nothing but drawing a random value.
	/// </summary>
	private enum eStatus : int {
		Invalid = 0,
		Show,
		WaitAssets,
	};

	//! 廃棄
	public override void OnDestroy() {
		base.OnDestroy();
		if( m_viewList != null ) {
			m_viewList.Dispose();
			m_viewList = null;
		}
		if( m_random != null ) {
			m_random.Dispose();
			m_random = null;
		}
		if( m_dispData != null ) {
			AppDataUtil.DisposeData( m_dispData );
			m_dispData = null;
		}
		if( m_nextData != null ) {
			AppDataUtil.DisposeData( m_nextData );
			m_nextData = null;
		}
		AppMenuAssetBundleRequest.Instance().DeleteRequest( REQUEST_NAME );
	}

	/**
	 *	動的に作る
	 */
	public	void	CreateInstance( UnityEngine.GameObject obj )
	{
		if( m_rootObject == null ){
			m_rootObject = obj;
			// The first call prepares a tip ahead of time unless one is already pending or ready.
			if( m_isActiveData == false && m_nextData == null ) {
				RequestNextDisp();
			}
			// Status Invalid keeps Update idle until Show is called.
			SetRno( (int)eStatus.Invalid );
		}
		aeGameObject.SetActive( m_rootObject, true );
		SetActive( true );
	}

	/**
	 *	次の表示データ取得
	 */
	public	bool RequestNextDisp()
	{
		if( m_viewList == null ) {
			m_viewList = new aeList<int>( STACK_COUNT );
		}
		if( m_random == null ) {
			m_random = new aeRandom.aeXorShiftGenerator();
		}

        // An unfinished request for an earlier choice is removed before a new tip is picked.
        if( AppMenuAssetBundleRequest.Instance().IsEnd( REQUEST_NAME ) == false ) {
			AppMenuAssetBundleRequest.Instance().DeleteRequest( REQUEST_NAME );
        }

		// When no tip can be picked, pending data is dropped and false is returned, leaving
		// m_isActiveData as it was.
		if( !InitNewDispData( ref m_nextData ) ) {
			if( m_nextData != null ) {
				AppDataUtil.DisposeData( m_nextData );
				m_nextData = null;
			}
			return false;
		}

		// アイテム画像かどうかチェック
		if( IsAssetItem( m_nextData ) ) {
			RequestAsset();
		} else {
			m_isActiveData = true;
		}
		return true;
	}

	/**
	 *	表示の実行
	 */
	private	void	Update			()
	{
		// A value is drawn and discarded every frame, moving the shared generator along.
		m_random.Next( 0.0f, UnityEngine.Time.deltaTime );

		switch( (eStatus)m_rno0 ) {
		case eStatus.Show:
			UpdateShow();
			break;

		case eStatus.WaitAssets:
			UpdateWaitAssets();
			break;
		}
	}

	/**
	 *	表示の実行中
	 */
	private	void	UpdateShow()
	{
		m_timer += aeUnityEngine.aeTime.GetDeltaTime();
		// A tip stays up for VIEW_TIME seconds or until a tap, then Show moves to the next one.
		if( m_timer >= VIEW_TIME || AppInputHelper.IsTapUp( true ) == true ) {
			Show( m_onFilter );
		}
	}

	/**
	 *	アセット待ち判定
	 */
	private	void	UpdateWaitAssets()
	{
		// Polls until the pending asset has loaded, then lets Show display it.
		if( m_isActiveData == false ) {
			return;
		}
		Show( m_onFilter );
	}

	//! 表示データ生成
	private		bool	InitNewDispData( ref AppTipsMasterData data )
	{
		// 初期化
		if( data != null ) {
			AppDataUtil.DisposeData( data );
			data = null;
		}

		// マスターデータがあれば優先する
		System.Collections.Generic.List<AppTipsMasterData>	spDataList = AppDataUtil.QueryTipsMasterDataList( -1 );
		if( spDataList != null ) {
			// 開始番号より前のデータを除外する
			int dfltId   = AppModuleConstHelper.GetPurposeTipsStId();
			// Walks backward so RemoveAt skips nothing; only ids at or above the start id remain.
			for( int i=spDataList.Count-1; i>=0; i-- ) {
				if( spDataList[i].GetId() >= dfltId ) { continue; }
				AppDataUtil.DisposeData( spDataList[i] );
				spDataList.RemoveAt( i );
			}

			// 絞込　(5 5) 
			// 分母と同数なら最後の一個以外削除
			if( spDataList.Count == m_viewList.GetCount() ) {
				while( m_viewList.GetCount() > 1 ) {
					m_viewList.RemoveAt( 0 );
				}
			// 分母より大きいときは毎回一つ削除     (10 5)
			} else if( m_viewList.GetCount() >= STACK_COUNT ) {
				m_viewList.RemoveAt( 0 );
			}

			if( spDataList.Count > 0 ) {
				System.Collections.Generic.List<AppTipsMasterData>	emptyDataList
					= new System.Collections.Generic.List<AppTipsMasterData>();

				for( int i=0; i<spDataList.Count; i++ ) {
					bool addFlag     = false;
					for( int j=0; j<m_viewList.GetCount(); j++ ) {
						if( spDataList[i].GetId() != m_viewList[j] ) { continue; }
						addFlag = true;
						break;
					}
					
					if( addFlag == false ) {
						emptyDataList.Add( spDataList[i] );
					}
				}

				// If every candidate was seen recently, all become eligible again and the history
				// is cleared.
				if( emptyDataList.Count <= 0 ) {
					emptyDataList = spDataList;
					m_viewList.Clear();
				}

				int dataIndex = m_random.Next( 0, emptyDataList.Count );
				data = new AppTipsMasterData();
				// The pick is copied because every queried entry is disposed below.
				data.CopyFrom( emptyDataList[ dataIndex ] );

				// スタックを溜める
				m_viewList.Add( data.GetId() );

				// クリア
				for( int i=0; i<spDataList.Count; i++ ) {
					AppDataUtil.DisposeData( spDataList[i] );
				}
				spDataList = null;
				emptyDataList.Clear();
				emptyDataList = null;

				return true;
			}
		}

		// - 表示データ選出 -

		// 開始番号
		int noticeDataStId = AppModuleConstHelper.GetPurposeTipsStId();

		// ローカルに持ってるやつ
		int localTexCnt = AppModuleConstHelper.GetTipsLocalTexMax();

		// idx
		int stIndex = noticeDataStId;

		// 空きリストを作成
		if( localTexCnt > 1 ) {
			// 全部表示

			System.Collections.Generic.List<int> full = new System.Collections.Generic.List<int>();
			// Fallback ids run upward from the start id, one per local texture; for example, start
			// id 200 with 4 textures gives 200 to 203.
			for( int i=0; i<localTexCnt; i++ ) {
				// 通知データId
				int no = noticeDataStId + i;
				full.Add( no );
			}

			// 空リストを作成
			System.Collections.Generic.List<int> empty = new System.Collections.Generic.List<int>();
			for( int i=0; i<full.Count; i++ ) {
				bool addFlag     = false;
				for( int j=0; j<m_viewList.GetCount(); j++ ) {
					if( full[i] != m_viewList[j] ) { continue; }
					addFlag = true;
					break;
				}
				
				if( addFlag == false ) {
					empty.Add( full[i] );
				}
			}
		
			// 見てないやつが一つもなかった場合初期化する
			if( empty.Count == 0 ) {
				// When all were seen, the history shrinks to its newest id and only that id is
				// excluded, so the same tip never shows twice in a row.
				while( m_viewList.GetCount() > 1 ) {
					m_viewList.RemoveAt( 0 );
				}

				empty.Clear();
				for( int i=0; i<full.Count; i++ ) {
					if( full[i] == m_viewList[0] ) { continue; }
					empty.Add( full[i] );
				}
			}

			// その中からランダム
			stIndex = empty[ m_random.Next( 0, empty.Count ) ];
		}

		// インスタンス作成
		data = new AppTipsMasterData();
		// With one or no local texture, stIndex is still the start id.
		data.SetId( stIndex );
		// The id string is the offset from the start id, padded to four digits; for example, start
		// id 200 and id 203 give "0003".
		data.SetDlrIdstr( string.Format("{0:D4}", stIndex - noticeDataStId) );

		// すでにあるかチェック
		bool addViewFlag     = true;
		for( int i=0; i<m_viewList.GetCount(); i++ ) {
			if( m_viewList[i] != data.GetId() ) { continue; }
			addViewFlag = false;
			break;
		}
		if( addViewFlag ) {
			m_viewList.Add( data.GetId() );
		}
		// For example, a fifth id added here is followed at once by dropping the oldest, leaving
		// four.
		if( m_viewList.GetCount() >= STACK_COUNT ) {
			m_viewList.RemoveAt( 0 );
		}

		return true;
	}

	//! アップデート情報をもとに表示
	public	void	Show( bool onFilter )
	{
		// フィルター表示
		m_onFilter = onFilter;
		if( onFilter ) {
			AppMessageBox.ShowFilter( AppMessageBox.eFilterFlag.PurposeTips );
		}

		// 表示用
		m_timer = 0.0f;

		// 次の表示があるか
		if( m_isActiveData ) {
			// Ready data moves to the screen, and the following tip is requested straight away.
			InitNextPanel();

			// 次のデータ取得
			RequestNextDisp();
		} else if( m_nextData == null ) {
			// With nothing pending, a request is made now; a locally stored tip is ready
			// immediately and shown, while an asset tip switches to WaitAssets.
			RequestNextDisp();

			if( m_isActiveData ) {
				InitNextPanel();

				// 次のデータ取得
				RequestNextDisp();
			} else {
				// 取得待ち
				SetRno( (int)eStatus.WaitAssets );
			}
		} else {
			// 取得待ち
			SetRno( (int)eStatus.WaitAssets );
		}
	}

	/**
	 *	隠す
	 */
	public	void	Hide()
	{
		AppMessageBox.HideFilter( AppMessageBox.eFilterFlag.PurposeTips  );
		// The root is shared with the indicator, message box and tips views, so it is hidden only
		// when none of them is shown.
		if( ( AppMessageBox.IsShownIndicator()   == false )
		 && ( AppMessageBox.IsShownMessageBox()  == false )
		 && ( AppMessageBox.IsShownTips()        == false ) ) {
			aeGameObject.SetActive( m_rootObject, false );
		}

		if( m_panelObj != null ) {
			m_panelObj.SetActive( false );
		}
		// Only the displayed tip is disposed; m_nextData is kept so the prepared tip can appear on
		// the next Show.
		if( m_dispData != null ) {
			AppDataUtil.DisposeData( m_dispData );
			m_dispData = null;
		}
		if( m_iconCom != null ) {
			m_iconCom.atlas = null;
			m_iconCom.spriteName = string.Empty;
		}
		SetRno( (int)eStatus.Invalid );
		SetActive( false );
	}

	//! アイテム画像かどうかチェック
	private		bool	IsAssetItem( AppTipsMasterData data )
	{
		// 決められた数だけ作る
		return data.GetId() >= AppModuleConstHelper.GetPurposeTipsStId() + LOCAL_ITEM_MAX;
	}

	/**
	 *	次の表示
	 */
	private	bool	InitNextPanel()
	{
		if( m_nextData == null ) { return false; }

		if( m_dispData != null ) {
			AppDataUtil.DisposeData( m_dispData );
			m_dispData = null;
		}
		// Ownership of the pending data passes to the display slot, and readiness is cleared until
		// the next tip is prepared.
		m_dispData	= m_nextData;
		m_nextData	= null;
		m_isActiveData = false;

		// 表示更新
		if( IsAssetItem( m_dispData ) ) {
			// アセットから読み込んだものを表示
			InitPanel( null );
		} else {
			// ローカルに保存してあるやつを表示
			InitLocalDataPanel();
		}

		// ステータスを切り替え
		SetRno( (int)eStatus.Show );
		return true;
	}

	//! ローカルに保存したデータのパネルの初期化
	private		bool	InitLocalDataPanel()
	{
		// ローカルに保存したアイコンアトラスを読み込み
		UIAtlas atlas = aeResource.Load<UIAtlas>( LOCAL_ATLAS_PATH + AppModuleTipsHelper.GetIconAtlasName( m_dispData ) );
		return InitPanel( atlas );
	}

	//! パネルの初期化
	private		bool	InitPanel( UIAtlas atlas )
	{
		if( m_panelObj  == null ) {
			return false;
		}
		if( m_iconCom   == null ) {
			return false;
		}

		// A null atlas means the UIAtlas component on the loaded bundle object is used instead.
		if( atlas == null ) {
			// アセットからのアトラスを取得して表示する
			if( m_assetInfo.data == null ) {
				return false;
			}

			UnityEngine.GameObject obj = m_assetInfo.data as UnityEngine.GameObject;
			m_iconCom.atlas = aeGameObject.GetComponent<UIAtlas>( obj );
            m_iconCom.spriteName = AppModuleTipsHelper.GetIconSpriteName( m_dispData );
		} else {
			// アトラスを設定
			m_iconCom.atlas      = atlas;
			m_iconCom.spriteName = AppModuleTipsHelper.GetIconSpriteName( m_dispData );
		}

		m_panelObj.gameObject.SetActive( true );
		return true;
	}

	//! アセット読み込み
	private		bool	RequestAsset()
	{
		if( m_nextData == null ) { return false; }
		// Cleared so Show waits until the matching load completes.
		m_isActiveData = false;

		// 要求開始
		AppMenuAssetBundleRequest.Instance().BeginRequest( REQUEST_NAME, OnEndAssetLoad, OnEndOneLoad );

		// The handle is kept so OnEndOneLoad can ignore results from earlier requests.
		m_assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestTips( REQUEST_NAME, m_nextData, false, true );

		AppMenuAssetBundleRequest.Instance().EndRequest( REQUEST_NAME );
		return true;
	}

	/**
	 *	1つのアセットをロード
	 */
	private		void	OnEndOneLoad( UnityEngine.GameObject data, long handle, aeAssetBundleManager.eDownLoadState state, string error = null )
	{
		// A failed load only logs a warning and leaves the tip not ready.
		if( state != aeAssetBundleManager.eDownLoadState.Success ) {
			aeDebug.Warning( error );
			return;
		}

		if( m_assetInfo.handle != handle ) {
			return;
		}
		m_assetInfo.data = data;
		m_isActiveData = true;
	}

	/**
	 *	アセットの一式のロード終了
	 */
	private		void	OnEndAssetLoad()
	{
		// Once the whole set has finished loading, the request entry is removed.
		AppMenuAssetBundleRequest.Instance().DeleteRequest( REQUEST_NAME );
	}
}
