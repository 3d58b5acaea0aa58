/*
 *	AppTipsComponent.cs
 *	ヒント表示コンポーネント
 */

public class AppTipsComponent : aeMonoBehaviourBase
{
    // UIオブジェクト
	private UnityEngine.GameObject	m_root_object	= null;		//!< ヒント表示全体の親オブジェクト
	// NGUIのラベル情報
	[UnityEngine.SerializeField]	private	aeNGUILabelExtend		LBL_TIPS		= null;		//!< （ＵＩ）ヒントテキスト
    // ランダム値取得
    private static  aeRandom.aeXorShiftGenerator    m_random    = null;				//!< 取得ランダム数

    //-------------------------------------------------------------------------------------------
	/*
	 *	表示する際最大スタック数
	 *	重複しないよう確認するため
	 *	5個ある場合　総数-5(最低でも) よりもランダム値が出ることはない
	 */
	private	const	int		STACK_COUNT	= 5;
	
	/*
	 *	ヒント表示時間
	 */
	private	const	float	VIEW_TIME		= 8.0f;

	/*
	 *	表示管理
	 */
	private	aeList<int>		m_view_list		= null;	//!< 表示履歴（表示したインデックス）
	/// <summary>
	/// Seconds since the current tip appeared; Update moves to another tip when this reaches
	/// VIEW_TIME.
	/// </summary>
	private	float			m_timer			= 0.0f;	//!< 表示タイマ
	private bool			m_on_filter		= false;//!< true : フィルタを同時に表示する

    // テキストのスケール等を初めに保存
    private UnityEngine.Vector2 m_text_size;

    /**
     * @brief   初期化
     */
    private void Awake()
    {
        // ラベルのサイズを保存
        m_text_size = LBL_TIPS.localSize;

    }

	/**
	 *	表示の実行
	 */
	private	void	Update			()
	{
		m_timer += aeUnityEngine.aeTime.GetDeltaTime();
		if( m_timer >= VIEW_TIME || AppInputHelper.IsTapUp( true ) == true ) {
			Show( m_on_filter );
		}
	}

	/**
	 *	廃棄
	 */
	public			override	void	OnDestroy	() {
		base.OnDestroy();
		if( m_view_list != null ) {
			m_view_list.Dispose();
			m_view_list = null;
		}
		if( m_random != null ) {
			m_random.Dispose();
			m_random = null;
		}
	}

	/**
	 *	動的に作る
	 */
	public	void	CreateInstance				( UnityEngine.GameObject obj ){
		if( m_root_object == null ){
			m_root_object = obj;
            // 初期化
			m_view_list = new aeList<int>( STACK_COUNT );
            // The generator is static, so all instances of this class share it.
            m_random = new aeRandom.aeXorShiftGenerator();
		}
		aeGameObject.SetActive( m_root_object, true );
		SetActive( true );
	}

	/**
	 *	アップデート情報をもとに表示
	 */
	public	void	Show( bool on_filter )
	{
		// フィルター表示
		m_on_filter = on_filter;
		if( on_filter ) {
			AppMessageBox.ShowFilter( AppMessageBox.eFilterFlag.Tips );
		}

		// 表示用
		m_timer = 0.0f;

		// 表示を取得
		System.Collections.Generic.List<AppTipsMasterData>	dataList	= AppDataUtil.QueryTipsMasterDataList( -1 );
		if( dataList == null || dataList.Count <= 0 ) {
			// ヒントを表示しない
			LBL_TIPS.text = string.Empty;
			return;
		}
		
		int noticeDataStId = AppModuleConstHelper.GetPurposeTipsStId();
		// Only ids below the start id are kept here, the opposite of the range
		// AppPurposeTipsComponent keeps.
		for( int i=dataList.Count-1; i>=0; i-- ) {
			if( dataList[i].GetId() < noticeDataStId ) { continue; }

			// 指定のデータ以降は追加データなので、表示から除外する
			AppDataUtil.DisposeData( dataList[i] );
			dataList.RemoveAt( i );
		}
		
		// 表示履歴
		// データが履歴以下であったとき　または　履歴が最大であったとき
		if( ( ( dataList.Count < STACK_COUNT )
		     && ( m_view_list.GetCount() > 0 ) )
		 || ( m_view_list.GetCount() >= STACK_COUNT ) ) {
			// The history stores list positions, not ids. With fewer than five tips a non-empty
			// history loses its oldest entry, and a full history always does.
			m_view_list.RemoveAt( 0 );
		}

		// ランダムで一つ表示
		int rand_val = m_random.Next( 0, dataList.Count - m_view_list.GetCount() );
		int cnt = 0;
		for( int i=0; i<dataList.Count; i++ ) {
			// すでに表示したものであれば外す
			if( m_view_list.Contains( i ) ) {
				continue;
			}
			
			// 表示インデックスであれば表示
			if( cnt == rand_val ) {
                // The width is reset to the size saved in Awake before TextAdjust reflows the
                // message.
                LBL_TIPS.width = ( int )m_text_size.x;
				LBL_TIPS.text = LBL_TIPS.GetComponent<AppModuleTextAdjustHelper>().TextAdjust( LBL_TIPS, dataList[i].GetMsg() );
				// 表示履歴に追加
				m_view_list.Add( i );
				break;
			}
			cnt++;
		}

		// 開放
		for( int i=0; i<dataList.Count; i++ ) {
			AppDataUtil.DisposeData( dataList[i] );
		}
		dataList = null;

	}

		// 隠す
	public	void	Hide				()
	{
		AppMessageBox.HideFilter( AppMessageBox.eFilterFlag.Tips  );
		// The root is shared with the indicator, message box and purpose tips views, so it is
		// hidden only when none of them is shown.
		if(!AppMessageBox.IsShownIndicator()
		&& !AppMessageBox.IsShownMessageBox()
        && !AppMessageBox.IsShownPurposeTips())
        {
			aeGameObject.SetActive( m_root_object, false );
        }
		SetActive( false );
	}
}
