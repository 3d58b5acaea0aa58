/*
 * Keeps one selected tab index for a row of tabs and switches tabs by replaying an animation named
 * after the tab's GameObject name plus "On". It reports through three callbacks: select as soon as
 * a tap changes the tab, error when the tapped tab is already selected, and change once the switch
 * animation has finished. Initialize must run after Awake and before the first tap, because it
 * sets the starting index and callbacks. Update advances the animator every frame and watches for
 * the moment playback ends.
 */
using UnityEngine;

/**
 * モジュール：タブグループ
 */
public class AppModuleTabGroup : aeMonoBehaviourBase
{
	// ***********************************************************************************
	// オーバーライドメソッド

	/// <summary>
	/// デストラクタ
	/// </summary>
	public override void OnDestroy()
	{
		if( m_animator != null )
		{
			m_animator.OnDestroy();
			m_animator = null;
		}

		// Dropping the callbacks releases any objects they hold.
		m_setting_info.Clear();
	}

	// ***********************************************************************************
	// ローカルメソッド

	public void ClearSetting()
	{
		m_setting_info.Clear();
	}

	// ***********************************************************************************
	// ローカルメソッド

	/// <summary>
	/// 待機時処理
	/// </summary>
	protected virtual void Awake()
	{
		// Update and Initialize use the animator without a null check, so the object must carry
		// one.
		m_animator		= GetComponentObject<aeAnimationEngine.ae2DAnimatorComponent>();
	}
	
	/// <summary>
	/// 待機時処理
	/// </summary>
	protected virtual void Update()
	{
		// The state is read before Execution, so the change callback fires only on the frame
		// playback turns finished. For example, false before and true after on frame N fires it,
		// and true before on frame N+1 does not.
		bool befor_animaton_play_state = m_animator.IsPlayEnd();	// １つ前の状態を取得

		// アニメーション更新
		m_animator.Execution();

		// アニメーションが終了していて、現在進行中でないならコールバックを呼ぶ
		if( m_animator.IsPlayEnd() && !befor_animaton_play_state )
		{
			// 変更後コールバック
			if( m_setting_info.call_back_change != null )
			{
				m_setting_info.call_back_change( m_selected_index );
			}
		}
	}

	/// <summary>
	/// データの登録
	/// </summary>
	/// <param name="info"></param>
	public virtual void Initialize( stSettingInfo info )
	{
		m_setting_info.Set( info );

		// Must be a valid index into TAB_GROUP, because it is used to look up the tab right away.
		m_selected_index = info.first_select_index;

		// 初期化
		m_animator.RePlay( aeGameObject.GetName( TAB_GROUP[ m_selected_index ].GetGameObject() ) + "On" );
		// Skip jumps straight to the end so the starting tab appears without a visible transition.
		// The change callback is then called directly below rather than waiting for Update.
		m_animator.Skip();

		// 変更後コールバック
		if( m_setting_info.call_back_change != null )
		{
			m_setting_info.call_back_change( m_selected_index );
		}
	}

	/// <summary>
	/// ボタン処理
	/// </summary>
	/// <param name="obj"></param>
	protected virtual void TabButtonEvent( GameObject obj )
	{
		// アニメーション中ならreturnする
		if( m_animator != null && !m_animator.IsPlayEnd() )
		{
			// Taps during a switch animation are ignored, with no select or error callback.
			return;
		}

		// 受け取ったオブジェクトと一緒のものを探す
		for( int i = 0; i < TAB_GROUP.Length; i++ )
		{
			// Tabs are matched by GameObject identity; a GameObject that is not in the group
			// triggers nothing.
			if( TAB_GROUP[ i ].GetGameObject() == obj )
			{
				// 選択されたコールバック
				if( Play( i ) )
				{
					if( m_setting_info.call_back_select != null )
					{
						// Select fires right away, and change follows later from Update when the
						// animation ends.
						m_setting_info.call_back_select( i );
					}
				}
				// 選択不可コールバック
				else
				{
					if( m_setting_info.call_back_error != null )
					{
						// Reached when the tapped tab is already the selected one, because Play
						// refuses it.
						m_setting_info.call_back_error( i );
					}
				}

				break;
			}
		}
	}

	/// <summary>
	/// 再生
	/// </summary>
	/// <returns></returns>
	protected virtual bool Play( int index )
	{
		// Re-selecting the current tab returns false without a sound or animation.
		if( m_selected_index != index )
		{
			// 再生中のタブをOFFにしてから選択されたものをONにする
			m_animator.RePlay( aeGameObject.GetName( TAB_GROUP[ index ].GetGameObject() ) + "On" );
			m_selected_index = index;
			// The OK sound plays only when the selection actually changes.
			aeSoundManager.GetSE().Play( aeSoundFileName.eList.SeOk );

			return ( true );
		}

		return (false );
	}

	/// <summary>
	/// 選択されているタブを取得
	/// </summary>
	/// <returns></returns>
	public virtual int GetSelectedIndex()
	{
		return ( m_selected_index );
	}

	public stSettingInfo GetSettingInfo()
	{
		// Returns a copy, since stSettingInfo is a struct.
		return m_setting_info;
	}

	/**
	 * イベントディスパッチャー ： 選択された時 : Index型
	 *
	 * @param Index選択いたインデックス
	 *
	 */
	public delegate void OnSelect		( int index );
	public delegate void OnChange		( int index );
	public delegate void OnError		( int index );

	/// <summary>
	/// Set copies all four fields, and Clear nulls the callbacks and resets the first index to 0.
	/// </summary>
	public struct stSettingInfo
	{
		public OnSelect call_back_select;
		public OnChange call_back_change;
		public OnError	call_back_error;
		public int		first_select_index;

		public void Set( stSettingInfo info )
		{
			call_back_select	= info.call_back_select;
			call_back_change	= info.call_back_change;
			call_back_error		= info.call_back_error;
			first_select_index	= info.first_select_index;
		}
		public void Clear()
		{
			call_back_select	= null;
			call_back_change	= null;
			call_back_error		= null;
			first_select_index	= 0;
		}
	}
	
	// ***********************************************************************************
	// メンバ変数

	/// <summary>
	/// タブ
	/// </summary>
	[SerializeField] protected AppModuleTab[] TAB_GROUP = null;

	// AppModuleTabGroupのローカル変数
	protected aeAnimationEngine.ae2DAnimatorComponent	m_animator;					// アニメーター
	protected int										m_selected_index;			// 選択されているタブ
	protected stSettingInfo								m_setting_info;				// 設定情報
}
