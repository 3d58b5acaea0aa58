/*
 * Drives the quest screen's looping banner carousel. Initialize stores the banner list and the
 * selection callback, rebuilds the QuestBanner button group, and gives an AppMenuFlickLoopMove the
 * first and last entries of m_bannerPosList as hidden slots and the middle entries as visible
 * slots. The mover then calls OnGetBannerItem to load and register each banner, and Update steps
 * the mover only while the state is Action. Show and Hide switch between Action and Hide. A button
 * press goes through OnSelButton to SelectBannerItem, which either runs the banner's own action or
 * reports a quest type through onSelQuestBanner, and Release removes the group and returns the
 * component to Invalid.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GlobalMenu;

/// <summary>
/// クエスト（バナー）コンポーネント
/// </summary>
public class AppMenuQuestBannerComponent : aeMonoBehaviourBaseExtend
{
	[SerializeField] private Camera									m_cam;				// カメラ
	[SerializeField] private GameObject								m_rootPanelObj;		// バナーのパネル
	[SerializeField] private GameObject[]							m_bannerPosList;	// バナー位置格納リスト
	private sSettingInfo											m_settingInfo;		// 設定情報
	private AppMenuFlickLoopMove									m_flickMove = null;	// バナー物理移動用オブジェクト
	/// <summary>
	/// Starts at 10 and goes up by one each time OnGetBannerItem registers a banner, so every
	/// created banner gets a distinct, rising priority in the QuestBanner group; neither Initialize
	/// nor Release resets it.
	/// </summary>
	private int														m_bannerBtnPri = (int)eButtonID.ItemTop;	// バナーのボタンの優先度
	public const string												REQUEST_NAME = "AppMenuQuestBannerComponent";
	public delegate void OnSelQuestBanner( AppMenuQuestComponent.eQuestType type );

	private enum eButtonID
	{
		ItemTop = 10
	};

	private enum eStatusID
	{
		Invalid		= 0,

		Initialized	= 1,		// 初期化済み

		Action		= 2,		// 動作中
		Hide		= 3			// 非表示
	}

	// バナーの自動移動時間
	public const float												BANNER_AUTO_MOVE_TIME = 5.0f;

	//==================================================================
	// static構造体
	//==================================================================
	/// <summary>
	/// 設定用構造体
	/// </summary>
	public struct sSettingInfo
	{
		public List<AppMenuQuestComponent.stBannerInfo>		list;					// 表示情報
		public OnSelQuestBanner onSelQuestBanner;

		public void Set(sSettingInfo info)
		{
			// Only references are copied, so the list stays shared with the caller and later
			// changes to it are seen here.
			list = info.list;
			onSelQuestBanner = info.onSelQuestBanner;
		}
	};

	public void Release()
	{
		// Deleting the group drops every banner button registered by OnGetBannerItem; the Invalid
		// state then makes Show return early and Update skip until Initialize runs again.
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.QuestBanner);
		if( null != m_flickMove )
		{
			m_flickMove.Release();
		}
		SetRno( (int)eStatusID.Invalid, 0, 0 );
	}

	//==========================================================================
	// Unity側から呼び出されるメソッド
	//==========================================================================
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only Action, which Show enters, advances the carousel; Initialized, Hide and Invalid
		// leave it still.
		if( m_rno0 != (int)eStatusID.Action ) return;

		// Flick input is turned off on each frame a character popup is open and turned back on
		// once the popup closes, and this happens before the mover takes its step.
		m_flickMove.SetActiveFlick( !AppGlobalMenu.Instance().IsShowCharacterPopupWin() );
		m_flickMove.Execution();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="info">設定情報</param>
	/// <returns></returns>
	public bool Initialize( sSettingInfo info )
	{
		if( null == m_rootPanelObj )
		{
			return false;
		}

		// The settings are stored before the position checks, so a call that then fails still
		// keeps the new list and callback.
		m_settingInfo.Set(info);
		if ( null == m_flickMove ) m_flickMove = new AppMenuFlickLoopMove();
		if ( null == m_bannerPosList ) return false;
		// At least three positions are needed: the first and last become the hidden entry and exit
		// slots, which leaves at least one visible slot.
		if ( m_bannerPosList.Length < 3 ) return false;
		
		// ボタンの初期化
		InitButtonEvent();
		// 物理移動の初期化
		if ( !InitFlickBanner() ) return false;
		
		// 初期化完了時に非表示
		m_rootPanelObj.SetActive( false );
		// The panel is hidden but the state is Initialized, so a later Show can start the
		// carousel.
		SetRno( (int)eStatusID.Initialized, 0, 0 );
		return true;
	}

	//==========================================================================
	// プライベート関数
	//==========================================================================
	// ボタンイベントの初期化
	private void InitButtonEvent()
	{
		// 既にグループが解放されずに残っている場合は強制破棄して生成
		// もしイベントが残っていると制御が正常に動かなくなる
		if ( AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.QuestBanner) )
		{
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.QuestBanner );
		}
		AppButtonEventManager.Instance().CreateGroup(
				(int)AppBtnEventGpPri.ePri.QuestBanner,
				new AppButtonEvent.OnSelect(OnSelButton),
				null,
				0.6f );	
	}

	// ユニットリストのフリック処理（ループ）の初期化
	private bool InitFlickBanner()
	{
		if( null == m_rootPanelObj )
		{
			return false;
		}

		AppMenuFlickLoopMove.sSettingInfo info = new AppMenuFlickLoopMove.sSettingInfo();

		// Example: with five positions, entries 0 and 4 become minInVisPos and maxInVisPos, and
		// entries 1 to 3 fill visiblePos[0] to visiblePos[2].
		info.visiblePos	= new Vector3[m_bannerPosList.Length - 2];
		info.minInVisPos= m_bannerPosList[0].transform.localPosition;
		for( int no = 1 ; no < m_bannerPosList.Length - 1 ; ++no ){
			info.visiblePos[no - 1] = m_bannerPosList[no].transform.localPosition;
		}
		info.maxInVisPos= m_bannerPosList[m_bannerPosList.Length - 1].transform.localPosition;
		
		info.cam			= m_cam;
		info.getItemPrg		= OnGetBannerItem;
		info.onMoveStartPrg	= OnMoveStartBanner;
		info.onFinishMovePrg= OnFinishMoveBanner;
		info.parent			= m_rootPanelObj;
		// A null list gives zero items, and Show later hides the panel for the same list.
		info.maxItem		= ( null == m_settingInfo.list ) ? 0 : m_settingInfo.list.Count;
		info.autoMoveTime	= BANNER_AUTO_MOVE_TIME;	// バナーの自動移動時間は5秒固定
		info.isOneItemStay	= true;
		
		if( !m_flickMove.Initialize( info ) )
			return false;

		return true;
	}

	//==================================================================

	/// <summary>
	/// 表示
	/// </summary>
	public void Show()
	{
		// Any state other than Invalid is accepted, so Show works from Initialized and from Hide.
		if( (int)eStatusID.Invalid == m_rno0 )								// 初期化済みでなかったら
			return;
		
		// バナー表示情報がない場合は非表示にして終了
		if( null == m_settingInfo.list || 0 >= m_settingInfo.list.Count )
		{
			// A null or empty list is handled as a hide rather than a show.
			Hide();
			return;
		}
		
		// ユニットリストの制御を有効
		m_flickMove.SetActiveFlick( true );
		
		// 動作状態に変更
		SetRno( (int)eStatusID.Action, 0, 0 );
		
		// ユニットリストを表示
		m_rootPanelObj.SetActive( true );
	}
	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide()
	{
		// ユニットリストのフリック制御を無効
		if ( null != m_flickMove )
		{
			m_flickMove.SetActiveFlick( false );
		}
		// Leaving Action stops Update from stepping the mover, and Hide does not check the current
		// state first.
		SetRno( (int)eStatusID.Hide, 0, 0 );
		// ユニットリストを非表示
		m_rootPanelObj.SetActive( false );
	}
	
	/// <summary>
	/// バナー選択
	/// </summary>
	private bool SelectBannerItem( AppMenuBannerItemComponent com )
	{
		if ( null == com ) return false;
		// The method returns false when the banner's own handling fails or its link data is
		// missing; OnSelButton ignores the result.
		switch ( com.GetTransType() )
		{
			// Flicking stays off until the banner's web view closes and calls OnEndWebView through
			// onWebViewClose.
			case AppMenuBannerItemComponent.eTransType.WebView:
			{
				// WEBは再生可能になるまでユニットリストの制御を無効
				m_flickMove.SetActiveFlick( false );
				if ( !com.OnSelectButton() )
				{
					return false;
				}
			}
			break;
			case AppMenuBannerItemComponent.eTransType.ChangeRoom:
			{
				AppMenuBannerItemComponent.sSettingInfo info = com.GetSettingInfo();
				if ( null == info.masterData )
				{
					return false;
				}
				string text = info.masterData.GetLinkText();
				if ( null == text || string.Empty == text )
				{
					return false;
				}
				if (m_settingInfo.onSelQuestBanner != null)
				{
					// The master data's link text picks the destination: 1 reports Special, 2
					// Story and 3 Event through onSelQuestBanner, and any other number falls back
					// to the banner's own OnSelectButton; text that is not a number makes
					// int.Parse throw a FormatException, which is not caught here.
					switch (int.Parse(text))
					{
						case 1:
							m_settingInfo.onSelQuestBanner(AppMenuQuestComponent.eQuestType.Special);
							break;
						case 2:
							m_settingInfo.onSelQuestBanner(AppMenuQuestComponent.eQuestType.Story);
							break;
						case 3:
							m_settingInfo.onSelQuestBanner(AppMenuQuestComponent.eQuestType.Event);
							break;
						default:
							if (!com.OnSelectButton())
							{
								return false;
							}
							break;
					}
				}
				else
				{
					// Without a callback, the banner always handles a room change itself.
					if (!com.OnSelectButton())
					{
						return false;
					}
				}
			}
			break;
			default:
			{
				if ( !com.OnSelectButton() )
				{
					return false;
				}
			}
			break;
		}
		return true;
	}
	
	//==================================================================
	// コールバック関数
	//==================================================================
	// ボタン選択コールバック
	private void OnSelButton( GameObject button )
	{
		AppMenuBannerItemComponent com = button.GetComponent<AppMenuBannerItemComponent>();
		if ( null == com ) return;
		SelectBannerItem( com );
		return;
	}
	// バナーリストフリック評価時にコールバック：開始枠外にあるバナーオブジェクトの生成、及び設定をバナー移動用オブジェクトに伝達する
	private GameObject OnGetBannerItem( int index )
	{
		// An index at or past the end of the list returns null instead of a banner.
		if ( index >= m_settingInfo.list.Count )
		{
			return null;
		}
		GameObject obj = aeResource.Load<GameObject>( 9 ,"Prefabs/Menu/Quest/Item/QuestBannerItem", true );
		if ( null == obj ) return null;
		AppMenuBannerItemComponent info = obj.GetComponent<AppMenuBannerItemComponent>();
		if ( null == info ) return null;

		AppMenuBannerItemComponent.sSettingInfo setting_info = new AppMenuBannerItemComponent.sSettingInfo();
		setting_info.assetsInfo.Set(m_settingInfo.list[index].assetsInfo);
		setting_info.masterData				= m_settingInfo.list[index].masterData;
		setting_info.index = index;
		// Closing this banner's web view calls OnEndWebView, which turns flicking back on after
		// SelectBannerItem turned it off.
		setting_info.onWebViewClose			= OnEndWebView;
		if ( !info.InitItem( setting_info ) )
		{
			return null;
		}
		// The banner's panel joins the QuestBanner group, so a press on it reaches OnSelButton.
		AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.QuestBanner ,m_bannerBtnPri ,info.GetPanelObject() );
		++m_bannerBtnPri;
		return obj;
	}
	// バナーリストフリック開始時にコールバック
	private void OnMoveStartBanner()
	{
	}
	// バナーリストフリック終了時にコールバック
	private void OnFinishMoveBanner()
	{
		
	}
	// WEBコンテンツ閉じた時のコールバック
	private void OnEndWebView()
	{
		// ユニットリストのフリック制御を有効
		if ( null != m_flickMove )
		{
			m_flickMove.SetActiveFlick( true );
		}
	}
}
