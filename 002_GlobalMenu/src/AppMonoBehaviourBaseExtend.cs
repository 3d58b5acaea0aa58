using UnityEngine;
using GlobalMenu;

/////////////////////////////////////////////////////////////////////////
// アプリケーション継承用ベース.
/////////////////////////////////////////////////////////////////////////
public class AppMonoBehaviourBaseMenuBaseExtend : aeMonoBehaviourBaseExtend
{
    /// <summary>
    /// Invalid is the zero value, so a fresh menu reads as never started until a status is set.
    /// </summary>
    public enum eMenuStatusID
    {
        Invalid = 0,
        Standby,
        Active
    }

    // コールバック管理構造体.
	public class cCallbackInfo
	{
		// 破棄待機コールバック.
		public OnStandby	onStandby = null;
		// 初期化終了コールバック.
		public OnInitialized	onInitialized = null;
		// 選択終了コールバック(バック).
		public OnSelectBackEnd	onSelBackEnd = null;
		// 選択終了コールバック.
		public OnSelectEnd		onSelEnd = null;
		// 選択終了コールバック(エラー終了).
		public OnSelectEnd		onErrEnd = null;
		// イベント発生コールバック.
		public OnMenuEvent		onEvent = null;
		// オリジナルデータ.
		public object			original = null;

		// 情報格納.
		public void	Set(cCallbackInfo info)
		{
			// A null info leaves every stored callback as it was rather than clearing them.
			if(info == null){
				return;
			}
			// Every field is overwritten, including with nulls, so a partial info drops callbacks
			// set earlier.
			onStandby		= info.onStandby;
			onInitialized 	= info.onInitialized;
			onSelBackEnd	= info.onSelBackEnd;
			onSelEnd		= info.onSelEnd;
			onErrEnd		= info.onErrEnd;
			onEvent			= info.onEvent;
			original		= info.original;
		}
	};
	// 待機時コールバック.
	public delegate void	OnStandby(object obj = null);
	// 初期化終了コールバック.
	public delegate void	OnInitialized(object obj = null);
	// 選択終了コールバック(戻る).
	public delegate void	OnSelectBackEnd(object obj = null);
	// 選択終了コールバック.
	public delegate void	OnSelectEnd(object obj = null);
	// イベント発生コールバック.
	public delegate void	OnMenuEvent(object obj = null);

	// メニューのステータス.
	private	eMenuStatusID		m_statusId;
	// 初期化済みフラグ.
	protected bool				m_isInitialized;
	// ルートGameObject.
	private GameObject			m_rootObj;


    //---------------------------------------------------------------
	// Initialize時に情報を格納する構造体.
	protected cCallbackInfo		m_callbackInfo = new cCallbackInfo();


    /*!
	 * 起動時最初一回のみ初期化処理
	 * @par		なし
	 * @return	なし
	 */
    public virtual	void	InitFirst( object data = null ) {}

    /*!
	 * メニューのダイアログ初期化.
	 * @param	data		汎用引渡し.
	 * @param	callback	コールバック情報.
	 * @return	なし.
	 */
	public virtual	void	Initialize( object data = null, cCallbackInfo callback = null )
	{
		// Passing no callback keeps whatever callbacks an earlier Initialize stored.
		if(callback != null){
			m_callbackInfo.Set(callback);
		}
	}

    /*!
	 * メニューのステータス設定.
	 * @param	id		ステータス.
	 * @return	設定後のステータス.
	 */
	protected eMenuStatusID SetMenuStatusID( eMenuStatusID id )
	{
		m_statusId = id;
		return m_statusId;
	}
    /*!
	 * 終了(待機状態).
	 * @par		なし
	 * @return	true	終了待機済み
	 * @return	false	終了待機失敗.
	 */
	public virtual	bool	SetStandbyMode()
	{
		// Standby clears the initialized flag, so IsInitialized turns false while IsAlreadyStandby
		// stays true through the status.
		SetMenuStatusID( eMenuStatusID.Standby );
		m_isInitialized = false;
		return true;
	}

    /*!
	 * メニューのステータス取得.
	 * @par		なし
	 * @return	メニューのステータス.
	 */
	public	eMenuStatusID	GetMenuStatusID()
	{
		return m_statusId;
	}
    /*!
	 * 初回初期化完了取得.
	 * @par		なし
	 * @return	true	初期化済み
	 * @return	false	未初期化.
	 */
	public	bool	IsInitialized()
	{
		return m_isInitialized;
	}
	/*!
	 * 起動時最初の準備完了取得.
	 * @par		なし
	 * @return	true	初期化準備移行取得済み
	 * @return	false	初期化準備移行未取得
	 */
	public	bool	IsAlreadyStandby()
	{
		// True once the menu has left Invalid by either route, so it stays true after
		// SetStandbyMode.
		if( m_isInitialized ){
			return true;
		}
		if( m_statusId != eMenuStatusID.Invalid ){
			return true;
		}
		return false;
	}
	/*!
	 * 起動時最初のInitialize完了取得.
	 * @par		なし
	 * @return	true	initialize情報取得済み
	 * @return	false	initialize情報未取得
	 */
	public	bool	IsAlreadyInitialized()
	{
		// Unlike IsAlreadyStandby, Standby alone does not count; only Active or the flag does.
		if( m_isInitialized ){
			return true;
		}
		if( m_statusId == eMenuStatusID.Active ){
			return true;
		}
		return false;
	}

    /*!
	 * メニューのダイアログ処理.
	 * @par		なし
	 * @return	なし.
	 */
    public virtual	void	OnBackMenu() {}
    /*!
	 * メニューのダイアログ処理.
	 * @par		なし
	 * @return	なし.
	 */
    public virtual	void	OnEndMenu() {}

	/*!
	 * メニューのダイアログ処理.
	 * @par		なし
	 * @return	なし.
	 */
	public virtual	void	OnEvent( object data = null ) {}

    /*!
	 * メニューの表示開始.
	 * @par		なし
	 * @return	なし.
	 */
    public	virtual	void	OnShow() {}
    /*!
	 * メニューの非表示開始.
	 * @par		なし
	 * @return	なし.
	 */
    public	virtual	void	OnHide() {}
	/*!
	 * 親ルートオブジェクト取得
	 * @par		なし.
	 * @return	UIRootのゲームオブジェクト
	 */
	public	GameObject	GetRootObject()
	{
		// Looked up once from the nearest aeUIRootComponent parent and cached; with no such parent
		// the .gameObject access throws.
		if( m_rootObj == null ){
			m_rootObj	= aeGameObject.GetParentComponent<aeUIRootComponent>( base.GetGameObject() ).gameObject;
		}
		return	m_rootObj;
	}
};

/////////////////////////////////////////////////////////////////////////
// メニュー継承用ベース.
/////////////////////////////////////////////////////////////////////////
public	abstract	class	AppMonoBehaviourBaseMenuExtend : AppMonoBehaviourBaseMenuBaseExtend
{
	/// <summary>
	/// Re-declared abstract so every concrete menu must supply both entry points.
	/// </summary>
	public abstract	override void	InitFirst( object data = null );

	public abstract	override void	Initialize( object data = null, cCallbackInfo callback = null);
};
