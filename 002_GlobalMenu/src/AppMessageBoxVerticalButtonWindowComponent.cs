/// <summary>
/// Shows a message box whose buttons are stacked vertically, optionally with a caller-supplied
/// object placed in its middle. CreateInstance must run first. It caches the animator, the config
/// table and one callback slot per button, and registers every button in one event group that stays
/// disabled until the window opens. Show lays out the message, background height, center object and
/// buttons from the config row chosen by whether an object was given, then starts the animation;
/// Update reveals the listed buttons once the animation ends. A tap goes through ButtonEvent, which
/// closes the box, releases the back key and then runs that button's callback.
/// </summary>
public class AppMessageBoxVerticalButtonWindowComponent : aeMonoBehaviourBase	// メッセージボックス
{
	// UI情報
	private UnityEngine.GameObject m_root_object = null;						//!< （ＵＩ）ウィンドウ

	public aeNGUILabelExtend	MESSAGE				= null;						//!< （ＵＩ）メッセージ

	public UnityEngine.GameObject CENTER_OBJECT	    = null;						//!< （ＵＩ）中央オブジェクト
	public UnityEngine.GameObject WINDOW_MIDDLE		= null;						//!< （ＵＩ）メッセージボックスの背景(Ｍ)
	public UnityEngine.GameObject BUTTON_PARENT		= null;						//!< （ＵＩ）ボタン親
	public UnityEngine.GameObject[] BUTTONS			= null;						//!< （ＵＩ）ボタン

	/// <summary>
	/// Indexed by the button count minus one, and each y array holds the local y of every slot for
	/// that count; for example, three buttons read BUTTON_POSITIONS[2].y[0], y[1] and y[2].
	/// </summary>
	public ButtonPosition[]	BUTTON_POSITIONS		= null;						// ボタンの位置

	/// <summary>
	/// One row per eWindowType value: row 0 for a message alone, row 1 when an object is shown in
	/// the middle.
	/// </summary>
	public ContentsConfig[]	CONFIGS					= null;						// コンテンツ毎の設定情報


	/// <summary>
	/// Callback slots parallel to BUTTONS, sized in CreateInstance; ButtonEvent reads slot i when
	/// BUTTONS[i] is tapped.
	/// </summary>
	private AppMessageBox.stButton[]			m_buttons						= null;			// ボタンのコールバック情報
	private aeAnimationEngine.ae2DAnimatorComponent m_animator					= null;			// アニメーター
	/// <summary>
	/// Despite its name this holds indices into BUTTONS of the buttons to reveal after the open
	/// animation; SetButton rebuilds it on each Show and DeleteContents sets it to null.
	/// </summary>
	private aeList<int>							m_reserve_active_button_count	= null;			// 非表示になっているボタンを予め入れておく
	private ContentsConfig[]					m_config						= null;			// コンテンツ毎の設定情報

	// ステートマシン
	private eState								m_state 						= eState.None;

	// 非表示ボタンあり
	private bool								m_is_button_hide				= false;

	[System.Serializable]
	public class ContentsConfig
	{
		public float m_message_y;
		public float m_center_object_y;
		public float m_button_x;
		public float m_button_y;
		/// <summary>
		/// Height given to the middle background sprite by SetWindow; the sprite's width is left as
		/// it is.
		/// </summary>
		public int	 m_bg_height;
	}

	[System.Serializable]
	public class ButtonPosition
	{
		/// <summary>
		/// Local y per button slot, indexed by slot number.
		/// </summary>
		public float[] y;
	} 

	// 状態
	public enum eState
	{
		None = 0,
		Show,	// 表示中
		Close,	// 閉じる中
	}

	// コンテンツタイプ
	public enum eWindowType
	{
		Message = 0,	// メッセージのみ
		MessageAndObject,	// メッセージと中身
	}

	//-------------------------------------------------------------------------------------------

		// 廃棄
	public			override	void	OnDestroy	() {
			base.OnDestroy();
			if( m_animator != null ){
				m_animator.OnDestroy();
				m_animator = null;
			}
	}

		// 更新
	private		void	Update					() {
		// The animator is stepped by hand every frame, and its end is what lets the listed buttons
		// appear.
		m_animator.Execution();
		// In hide mode the threshold is 1, so a single listed button stays hidden and is triggered
		// by any tap below; with more buttons, or outside hide mode with at least one, every
		// listed button is shown.
		if( m_animator.IsPlayEnd() == true ){
			// 非表示になっているボタンがあったら

			if( m_reserve_active_button_count.GetCount() > ( ( m_is_button_hide == true ) ? 1 : 0 ) ){
				for( int i = 0; i < m_reserve_active_button_count.GetCount(); i++ ){
					// ボタンを表示
					aeGameObject.SetActive( BUTTONS[ m_reserve_active_button_count[ i ] ], true );
				}
			}
		}


		// ボタンでタップされたらタップ処理を呼ぶ
		if( m_is_button_hide == true
		&& m_reserve_active_button_count.GetCount() == 1
		&& AppInputHelper.IsTapUp( true ) == true )
		{
			// Hide mode with exactly one button: a tap anywhere acts as a press of that
			// never-shown button.
			ButtonEvent( BUTTONS[ m_reserve_active_button_count[ 0 ] ] );
		}
	}

		// このコンポーネントの親UIルートオブジェクトを取得
	private	UnityEngine.GameObject	GetRootObject			()
	{
		// Finds the nearest aeUIRootComponent among this object's parents.
		return	aeGameObject.GetParentComponent<aeUIRootComponent>( GetGameObject() ).gameObject;
	}

		// 動的に作る
	public	void	CreateInstance							( UnityEngine.GameObject obj )	{
		// Setup runs only on the first call; later calls just reactivate the root and this
		// component.
		if( m_root_object == null ){
			m_root_object = obj;

			m_animator = aeGameObject.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>( GetGameObject() );

			// コンテンツ毎の設定情報
			m_config	= CONFIGS;

			// ボタン情報
			m_buttons = new AppMessageBox.stButton[ BUTTONS.Length ];

			// ボタンイベントを登録
			AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.MessageBoxVerticalButtonWindow, ButtonEvent, null, 0.6f );
			// Each button is registered under its index in BUTTONS, the same index ButtonEvent
			// uses for callback slots.
			for( int i = 0; i < BUTTONS.Length; i++ ){
				AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.MessageBoxVerticalButtonWindow, i, BUTTONS[ i ] );
			}
			// The group stays off until the end of this method, so no tap reaches ButtonEvent
			// during setup.
			AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.MessageBoxVerticalButtonWindow, false );

		}
		// The root is shared with the indicator and tips views, so it is reactivated on every
		// call.
		aeGameObject.SetActive( m_root_object, true );
		SetActive( true );

		// ボタンを押せるようにする
		AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.MessageBoxVerticalButtonWindow, true );
	}

		// ボタンイベント
	private	void	ButtonEvent						( UnityEngine.GameObject obj ){
		// Taps after Close has set the state are ignored, so one opening cannot run a callback
		// twice.
		if( m_state != eState.Show ){
			return;
		}

        for( int i = 0; i < BUTTONS.Length; i++ ) {
            // The tapped object is matched by identity, and its index selects the callback slot.
            if( obj != BUTTONS[ i ] ){
				continue;
			}

			// 動的削除
			Close();

			// 登録解除
			AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.MessageBox );

			// コールバックが登録されていたら呼ぶ
            if( m_buttons != null ) {
                // Slots past the array or without a callback are skipped; the callback runs after
                // the box is closed and the back key released, so the state is already Close when
                // it runs.
                if( m_buttons.Length > i ) {
                    if( m_buttons[ i ].GetCallBack() != null ) {
                        m_buttons[ i ].GetCallBack().Invoke();
                    }
                }
            }
        }
	}

		// 閉じる
	private	void	Close()
	{
		// Setting the state first makes ButtonEvent ignore any further taps.
		m_state = eState.Close;

		// All buttons are hidden at once; SetButton decides again which ones return on the next
		// Show.
		for( int i = 0; i < BUTTONS.Length; i++ ){
			aeGameObject.SetActive( BUTTONS[ i ], false );
		}
		
		// フィルタを非表示
		AppMessageBox.HideFilter( AppMessageBox.eFilterFlag.MessageBox );

		// コンテンツを削除
		DeleteContents();

		SetActive( false );

		// The root object is shared, so it is hidden only when no indicator, tips or purpose tips
		// view still uses it.
		if( AppMessageBox.IsShownIndicator() == false
		 && AppMessageBox.IsShownTips()       == false
		 && AppMessageBox.IsShownPurposeTips() == false ) {
				aeGameObject.SetActive( m_root_object, false );
		}

		// ボタンを押せないようにする
		AppButtonEventManager.Instance().SetEnableGroup( (int)AppBtnEventGpPri.ePri.MessageBoxVerticalButtonWindow, false );
	}

		// メッセージをセット
	private	void	SetMessage						( aeNGUILabelExtend label, string message, float y )
	{
		label.text = GetHardLineText( message );
		label.SetDimensions();
		aeGameObject.SetLocalPosition( label.gameObject, new UnityEngine.Vector3( 0.0f, y, 0.0f ) );
	}

		// 改行コードを追加する
	private	string GetHardLineText( string text ) {
		// Null or empty input returns null rather than an empty string, so the label text becomes
		// null.
		if( string.IsNullOrEmpty( text ) ) { return null; }
		
		int len = text.Length;
		
		// bm holds the current character code, nc counts visible characters since the last line
		// break, and st marks where a symbol begins.
		int bm = 0;
		int nc = 0;
		
		int st = 0;

		string ret = string.Empty;


		for( int i = 0; i < len; i++ ) {
			bm = text[ i ];
			// Every character, control characters included, is copied before it is examined.
			ret += text[ i ].ToString();
			// A newline restarts the count; other characters below space are copied but not
			// counted.
			if( bm == '\n' ) {
				nc = 0;
				continue;
			} else if( bm < ' ' ) { continue; }
			st = i;
			// With NGUI symbol encoding on, ParseSymbol moves i past a symbol that starts here.
			// The rest of the symbol is copied and i is stepped back so the loop increment lands
			// on the next character, and symbol text never counts toward line length.
			if( NGUIText.encoding && NGUIText.ParseSymbol( text, ref i ) ) {
				for( int k = st + 1; k < i; k++ ) {
					ret += text[ k ].ToString();
				}
				i--;
				continue;
			}
			nc++;
			
			// After every 15 counted characters a newline is inserted, unless this is the last
			// character or a newline already follows; for example, a 20-character line becomes 15
			// characters, a break, then 5.
			if( nc >= 15 ) {
				nc = 0;
				if( i < len - 1 && text[ i + 1 ] != '\n' ) {
					ret += '\n'.ToString();
				}
			}
		}
		return ret;
	}

		// 表示
	public	void	Show( string message, AppMessageBox.stButton[] buttons, AppMessageBox.stBoxState box_state, UnityEngine.GameObject obj, bool is_hide_button )
	{
		// 非表示ボタンあり
		m_is_button_hide = is_hide_button;

		// 表示状態
		m_state = eState.Show;

		eWindowType window_type = eWindowType.Message;
		// Passing an object selects config row 1; otherwise row 0 is used.
		window_type = ( ( obj != null ) ? eWindowType.MessageAndObject : eWindowType.Message );

		// メッセージを設定
		SetMessage( MESSAGE, message, m_config[ ( int )window_type ].m_message_y );

		aeGameObject.SetActive( CENTER_OBJECT, true ); 

		// フィルターを表示
		if( box_state.GetUseFilter() == true ){
			AppMessageBox.ShowFilter( AppMessageBox.eFilterFlag.MessageBox );
		}

		// ウィンドウサイズを設定
		SetWindow( m_config[ ( int )window_type ].m_bg_height );

		// 指定したオブジェクトを追加
		if( obj != null ){
			// 位置
			aeGameObject.SetLocalPosition( CENTER_OBJECT, new UnityEngine.Vector3( 0.0f, m_config[ ( int )window_type ].m_center_object_y, 0.0f ) );
			// The object becomes a child of CENTER_OBJECT with zero position and unit scale;
			// DeleteContents deletes it when the box closes.
			aeGameObject.AddChild( CENTER_OBJECT, obj );
			aeGameObject.SetLocalPosition( obj, UnityEngine.Vector3.zero );
			aeGameObject.SetLocalScale( obj, UnityEngine.Vector3.one );
		}

		// ボタン設定
		SetButton( buttons, m_config[ ( int )window_type ].m_button_x, m_config[ ( int )window_type ].m_button_y );

		// アニメーション設定
		SetAnimator( box_state );

		// SE再生
		aeSoundManager.GetSE().Play( aeSoundFileName.eList.SePwinShow );
	}

		// アニメーターを設定
	public	void	SetAnimator						( AppMessageBox.stBoxState box_state )
	{
		// アニメーション再生
		if( box_state.GetAnimatrorNane() != string.Empty && box_state.GetAnimatrorNane() != null ){
			// Only a non-empty animator name replays, and sampling at time zero applies the first
			// frame right away.
			m_animator.RePlay( box_state.GetAnimatrorNane(), false );
			m_animator.Sampling( 0.0f );
		}
	}

		// ウィンドウをセット
	public	void	SetWindow						( float height )
	{
		aeNGUISpriteExtend window_middle = aeGameObject.GetComponent<aeNGUISpriteExtend>( WINDOW_MIDDLE );
		window_middle.SetDimensions( window_middle.width, ( int )height );
	}

		// ボタンをセット
	private	void	SetButton						( AppMessageBox.stButton[] buttons, float x, float y )
	{
		// 位置を変更
		aeGameObject.SetLocalPosition( BUTTON_PARENT, new UnityEngine.Vector3( x, y, 0.0f ) );

		// リセット
		if( m_reserve_active_button_count != null ){
			m_reserve_active_button_count.Clear();
			m_reserve_active_button_count = null;
		}
		// A fresh list is built on each Show, so indices from an earlier box never carry over.
		m_reserve_active_button_count = new aeList<int>( 32 );

		// すべて非表示にする
		for( int i = 0; i < BUTTONS.Length; i++ ){
			// Everything starts hidden here; this method only lists the buttons that Update
			// reveals after the animation.
			aeGameObject.SetActive( BUTTONS[ i ], false );
		}


		// ボタンの位置を調整
		float offset = 0.0f;
		if( buttons != null
		 && buttons.Length > 0
		 && buttons[ 0 ].GetButtonType() == AppMessageBox.stButton.eType.None ){
			// A first entry of type None shifts every button 160 units down; for example, a slot
			// at y = 40 ends at y = -120.
			offset = 160.0f;
		}

		// ボタンを設定
		for( int i = 0; i < buttons.Length; i++ ){
			// 無しボタンは処理しない
			if( buttons[ i ].GetButtonType() == AppMessageBox.stButton.eType.None ){
				// None entries keep their slot index but get no position, callback or list entry,
				// so later buttons still use their own slots.
				continue;
			}

			// ボタンの位置を決める
			aeGameObject.SetLocalPosition( BUTTONS[ i ], new UnityEngine.Vector3( 0.0f, BUTTON_POSITIONS[ buttons.Length - 1 ].y[ i ] - offset, 0.0f ) );

			// タップエリアのドラッグ閾値設定
			AppMessageBox.GetInstance().SetButtonSettingData( ref BUTTONS[ i ], buttons[ i ].GetButtonType(), buttons[ i ].GetButtonFilter() );

			// ボタン情報を設定
			m_buttons[ i ] = buttons[ i ];
			AppModuleSpriteHelper.SetButtonActive( BUTTONS[ i ], ( buttons[ i ].GetButtonFilter() == false ) );

			// いいえ、閉じるならバックキーで押せるように登録する
			switch( buttons[ i ].GetButtonType() ){
				case AppMessageBox.stButton.eType.No:
				case AppMessageBox.stButton.eType.Close:
					// No and Close buttons are bound to the back key only once the named tutorial
					// has ended.
					if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) == true ){
						AppApplicationManager.RegistBackKeyCallbackButton( AppBackKey.eProcessPriId.MessageBox, false, (int)AppBtnEventGpPri.ePri.MessageBoxVerticalButtonWindow, BUTTONS[ i ] );
					}
					break;
			}
			// 表示ボタンを入れておく
			m_reserve_active_button_count.Add( i );
		}

		// 表示ボタンが１個の場合は、どのボタンでもバックキーで決定するように登録する
		if( m_reserve_active_button_count.GetCount() == 1
		 && buttons[ m_reserve_active_button_count[ 0 ] ].GetButtonType() != AppMessageBox.stButton.eType.None ){
			// A single listed button is bound to the back key whatever its type; the None test
			// always passes here because None entries are never listed.
			AppApplicationManager.RegistBackKeyCallbackButton( AppBackKey.eProcessPriId.MessageBox, false, (int)AppBtnEventGpPri.ePri.MessageBoxVerticalButtonWindow, BUTTONS[ m_reserve_active_button_count[ 0 ] ] );
		}
	}

		// コンテンツを削除
	private	void		DeleteContents						()
	{
		// Removes everything Show attached under CENTER_OBJECT.
		System.Collections.Generic.List<UnityEngine.GameObject> child_objects = aeGameObject.GetAllChildObjects( CENTER_OBJECT );
		if( child_objects != null ){
			for( int i = 0; i < child_objects.Count; i++ ){
				aeGameObject.Delete( child_objects[ i ] );
			}
			child_objects.Clear();
			child_objects = null;
		}

		// 表示ボタンリストは常にフリーにする
		if( m_reserve_active_button_count != null ){
			m_reserve_active_button_count.Clear();
			m_reserve_active_button_count = null;
		}
	}
}
