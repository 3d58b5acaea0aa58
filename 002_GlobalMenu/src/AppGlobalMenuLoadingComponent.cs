/*
 * Drives the loading animation and panels of one loading prefab instance. Initialize checks the
 * serialized references and hides the panel. PlayLoading selects an eAnimID and restarts the clip
 * only when the clip name changes. Update then steps the animator each frame while m_isAnimation
 * is set, replaying PrgLoop clips from time zero as they end, until StopAnim pauses it and resets
 * the ID to MaxType. Show and Hide only toggle the root panel, separately from the animation
 * state.
 */
using UnityEngine;

/// <summary>
/// AppGlobalMenuLoading：Loadingコンポーネント.
/// </summary>
public class AppGlobalMenuLoadingComponent : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// ローディングアニメタイプ.
	/// </summary>
	public enum eAnimID
	{
		Loading = 0,
		Http,			//!< 通信.
		DownLoad,		//!< リソースダウンロード.

		MaxType,
	}

	/// <summary>
	/// アニメーションタイプ.
	/// </summary>
	private enum eAnimPlayType
	{
		Normal = 0,
		PrgLoop,
	}

	/// <summary>
	/// アニメーション情報.
	/// </summary>
	private struct sAnimInfo
	{
		public string			name;
		public eAnimPlayType	type;

		public sAnimInfo( string animName, eAnimPlayType playType )
		{
			name = animName;
			type = playType;
		}
	}
	
	// メンバ変数.
	[SerializeField]
	private GameObject m_rootPanelObj		= null;	//!< RootAppObj.
	[SerializeField]
	private aeAnimationEngine.ae2DAnimatorComponent m_animatorCom	= null;	//!< ローディングアニメーション.
	[SerializeField]
	private UIPanel m_textPanelCom    = null;	//!< テキストパネル.
	[SerializeField]
	private UIPanel m_animPanelCom	= null;	//!< アニメーションパネル.

	private bool							m_isAnimation = false;	//!< Animation中.
	/// <summary>
	/// Indexed by eAnimID. All three use "NowLoading" as PrgLoop, so switching between IDs never
	/// restarts the clip.
	/// </summary>
	sAnimInfo[]								animList = new sAnimInfo[(int)eAnimID.MaxType]
		{
			new sAnimInfo( "NowLoading", eAnimPlayType.PrgLoop ),
			new sAnimInfo( "NowLoading", eAnimPlayType.PrgLoop ),
			new sAnimInfo( "NowLoading", eAnimPlayType.PrgLoop ),
		};
	
	/// <summary>
	/// MaxType means no ID is selected; PlayLoading treats it as needing a replay.
	/// </summary>
	private eAnimID						m_playAnimId = eAnimID.MaxType;

	// メソッド.
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start()
	{
	}	

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// Nothing is stepped until PlayLoading sets the flag.
		if( m_isAnimation == false )
		{
			return;
		}

		m_animatorCom.Execution();

		if( m_animatorCom.IsPlayEnd() == false )
		{
			return;
		}

		// Normal clips stop after one pass; PrgLoop clips replay and resample at time zero, so
		// they loop until StopAnim.
		switch( animList[(int)m_playAnimId].type )
		{
		case eAnimPlayType.Normal :
		{
			m_isAnimation = false;
		} break;
		case eAnimPlayType.PrgLoop :
		{
			m_animatorCom.RePlay( animList[(int)m_playAnimId].name );
			m_animatorCom.Sampling( 0.0f );
		} break;
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public bool Initialize()
	{
		if( m_rootPanelObj == null )
		{
			return false;
		}

		if( m_animatorCom == null )
		{
			return false;
		}

		m_isAnimation = false;

		m_rootPanelObj.SetActive( false );

		m_playAnimId = eAnimID.MaxType;

		return true;
	}

	/// <summary>
	/// Ｌｏａｄｉｎｇアニメーションを実行する.
	/// </summary>
	/// <param name="id">表示するアニメーションの名前</param>
	public void PlayLoading( eAnimID id )
	{
		if( m_animatorCom == null )
		{
			return;
		}
		
		if( id == eAnimID.MaxType )
		{
			return;
		}

		// アニメーションを戻す必要があるかどうか
		bool needRePlay = false;

		// A replay happens only after Initialize or StopAnim, or when the clip name changes;
		// otherwise the running clip continues from its current frame.
		if( m_playAnimId == eAnimID.MaxType )
		{
			needRePlay = true;
		}
		else if( animList[(int)id].name.Equals( animList[(int)m_playAnimId].name ) == false )
		{
			needRePlay = true;
		}
		// 再生アニメIDを更新.
		m_playAnimId = id;

		if( needRePlay == true )
		{
			// アニメーションを再生.
			m_animatorCom.RePlay( animList[(int)m_playAnimId].name );
		}

		m_isAnimation = true;
	}

	public void StopAnim()
	{
		if( m_animatorCom == null )
		{
			return;
		}

		// Pausing and clearing the flag stops Update from stepping the animator; the next
		// PlayLoading replays from the start.
		m_animatorCom.Pause();

		m_playAnimId = eAnimID.MaxType;

		m_isAnimation = false;
	}

	/// <summary>
	/// RootPanel表示.
	/// </summary>
	public void Show()
	{
		if( m_rootPanelObj == null )
		{
			return;
		}

		m_rootPanelObj.SetActive( true );
	}

	/// <summary>
	/// RootPanel非表示.
	/// </summary>
	public void Hide()
	{
		if( m_rootPanelObj == null )
		{
			return;
		}

		m_rootPanelObj.SetActive( false );
	}

	/// <summary>
	/// 再生中IDを取得.
	/// </summary>
	public eAnimID GetNowPlayID()
	{
		// MaxType when stopped or not yet played.
		return m_playAnimId;
	}

	/// <summary>
	/// アニメーション再生中かどうかを取得.
	/// </summary>
	public bool IsAnimation()
	{
		return m_isAnimation;
	}

	/// <summary>
	/// 表示中かどうかを取得.
	/// </summary>
	public bool IsActivePanel()
	{
		return m_rootPanelObj.activeSelf;
	}

	/// <summary>
	/// アニメーションパネルのカラー値を設定.
	/// </summary>
	public bool SetAnimPanelAlpha( float value )
	{
		if( m_animPanelCom == null )
		{
			return false;
		}

		m_animPanelCom.alpha = value;
		
		return true;
	}

	/// <summary>
	/// テキストパネルのカラー値を設定.
	/// </summary>
	public bool SetTextPanelAlpha( float value )
	{
		if( m_textPanelCom == null )
		{
			return false;
		}

		m_textPanelCom.alpha = value;
		
		return true;
	}
}
