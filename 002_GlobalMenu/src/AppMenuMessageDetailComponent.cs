/*
 * Shows one news entry or one present/achievement message in a popup, and claims attached rewards
 * either one at a time or in bulk. The caller passes an stSettingInfo through SetNewsData,
 * SetMesssageData or RequestLumpReadMessage, and gets control back through its close_prg and
 * reload_prg callbacks. A claim first records the user's state before the grant and loads the
 * needed icon assets. OnAtlasLoadEnd waits until every tracked entry has its atlas, then Request
 * or LumpRequest sends the HTTP call. ResponseMessage or ResponseLumpMessage shows the result and
 * queues grant effects, which PrepareDirection and NextDirection play in order before
 * OnListReLoadEvent hands the processed messages back. m_request_handle links each request to its
 * response handler, so only one request can be outstanding at a time.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Before buttons respond, the caller must call InitializeButtonEventGroup, and later Release,
/// which deletes the button group, disposes the snapshots and releases the effect singletons.
/// </summary>
public class AppMenuMessageDetailComponent : aeMonoBehaviourBase
{
	//!< 終了コール.
	public delegate void OnClose();
	//!< リロードコール.
	public delegate void OnReLoad( int[] index, AppMenuMessageListComponent.stPresentInfo[] data, bool flag );

	//!< 設定情報 ( 初期化時のみ使用の物は送らない. 情報が多い場合はポインタ渡し. )
	public struct stSettingInfo
	{
		/// <summary>
		/// Never read here; it is handed back unchanged through reload_prg.
		/// </summary>
		public int[] index;
		public OnReLoad reload_prg;
		public OnClose close_prg;
		/// <summary>
		/// When non-null, Update treats the popup as news, and OnBtnEvent reads its URL for the
		/// Info button.
		/// </summary>
		public AppNewsMasterData news_data;
		/// <summary>
		/// Used for single-message display and claims; its message field is read directly, so it
		/// must be filled for SetMesssageData and RequestReadMessage.
		/// </summary>
		public AppMenuMessageListComponent.stPresentInfo message_data;
		/// <summary>
		/// When non-null, the bulk path is chosen in OnAtlasLoadEnd, and OnListReLoadEvent passes
		/// this array back instead of wrapping message_data.
		/// </summary>
		public AppMenuMessageListComponent.stPresentInfo[] lump_message_data;

		//	代入.
		public void Set( AppMenuMessageDetailComponent.stSettingInfo info )
		{
			// Arrays and delegates are reference types, so the caller and this component share the
			// same index and lump arrays after this copy.
			this.index				= info.index;
			this.reload_prg			= info.reload_prg;
			this.close_prg			= info.close_prg;
			this.news_data			= info.news_data;
			this.message_data		= info.message_data;
			this.lump_message_data	= info.lump_message_data;
		}

		//	開放.
		public void Clear()
		{
			this.index				= null;
			this.reload_prg			= null;
			this.close_prg			= null;
			this.news_data			= null;
			this.message_data.Clear();

			// Set shares this array with the caller, so clearing its entries here also clears the
			// entries in the array the previous caller passed in.
			if( this.lump_message_data != null )
			{
				for( int i=0; i<this.lump_message_data.Length; i++ )
				{
					this.lump_message_data[i].Clear();
				}

				this.lump_message_data	= null;
			}
		}
	}

	// ボタンプライオリティ
	private enum eButtonPrio : int
	{
		/// <summary>
		/// The values are passed as button ids to RegistButton in InitializeButtonEventGroup;
		/// OnBtnEvent identifies the pressed button by its GameObject, not by this value.
		/// </summary>
		Receive = 0,
		Achieve,
		Info,
		Close,
	}
	
	public enum eTabMode
	{
		Info,
		Message,
	}

	public enum eMessageType
	{
		Present,
		Achievement,
	}

	//	付与前のユーザデータ.
	public struct stBeforeUserData
	{
		/// <summary>
		/// Before the claim is sent, holds a copy of an owned unit. ResponseMessage later uses it
		/// as the "before" side of the enhancement effect.
		/// </summary>
		public AppUnitUserData unit;
		public AppAbilityUserData ability;
		/// <summary>
		/// Six slots indexed by the piece's GetRelItemSeq, holding how many of each piece in the
		/// series the user owns. Being non-null also marks the entry as waiting on an asset in
		/// OnAtlasLoadEnd.
		/// </summary>
		public int[] have_piece_count_list;

		public int piece_rel_item_id;
		/// <summary>
		/// Return value of the asset request; OnAtlasLoadEnd compares it with the handle it
		/// receives to find which entry a loaded asset belongs to.
		/// </summary>
		public long handle_id;
		/// <summary>
		/// Set when the user was asked to accept an auto-sell; ResponseMessage then shows the sold
		/// message instead of an effect.
		/// </summary>
		public bool is_auto_sell;
		/// <summary>
		/// Filled by OnAtlasLoadEnd; while it is null on a tracked entry, the claim request is held
		/// back.
		/// </summary>
		public UIAtlas atlas;

		//	開放.
		public void Clear()
		{
			// Disposes the unit and ability copies this struct owns before dropping them, and
			// drops the other references without disposing them.
			if( this.unit != null )
			{
				this.unit.Dispose();
				this.unit	= null;
			}

			if( this.ability != null )
			{
				this.ability.Dispose();
				this.ability	= null;
			}

			if( this.have_piece_count_list != null )
			{
				this.have_piece_count_list	= null;
			}

			if( this.atlas != null )
			{
				this.atlas	= null;
			}

			// After Clear, -1 marks no series and no request; a freshly built struct holds 0 in
			// these fields instead.
			this.piece_rel_item_id	= -1;
			this.handle_id			= -1;
			this.is_auto_sell		= false;
		}
	}

	// 演出方法.
	public enum eDirection
	{
		AutoEnhance,
		PieceGet,
	}

	// 演出情報.
	public struct stDirectionInfo
	{
		/// <summary>
		/// Picks which payload PrepareDirection uses: card_info for AutoEnhance, piece_info for
		/// PieceGet.
		/// </summary>
		public eDirection direction_type;
		public AppModuleGimmickPieceComponent.stGimmickInfo piece_info;
		/// <summary>
		/// Holds every unit and ability granted in one bulk claim, so they share a single
		/// auto-enhance effect.
		/// </summary>
		public aeList<AppModuleGimmickAutoEnhance.stItemInfo> card_info;

		//	開放.
		public void Clear()
		{
			// piece_info is cleared whatever direction_type is set, so AutoEnhance entries also
			// run it on their default piece_info.
			this.piece_info.Clear();

			if( this.card_info != null )
			{
				for( int i=0; i<this.card_info.GetCount(); i++ )
				{
					this.card_info[i].Clear();
				}
				this.card_info	= null;
			}
		}
	}

	/// <summary>
	/// Chooses the URL and callbacks that InitWebView gives the web view window.
	/// </summary>
	private enum eWebViewType
	{
		News,
		Achievement,
	}

	//============================================================//
	// Field.
	//============================================================//
	private stSettingInfo						m_setting_info;					//!< 設定情報.
	/// <summary>
	/// Holds one element for a single claim. For a bulk claim it matches lump_message_data in
	/// length, and index i pairs with message i.
	/// </summary>
	private stBeforeUserData[]					m_before_user_data;				//!< 付与前のユーザデータ.
	/// <summary>
	/// Created on first use and kept for reuse between claims until Release disposes it.
	/// </summary>
	private AppModuleGimmickAutoEnhance			m_auto_enhance;					//!< カード強化演出.
	/// <summary>
	/// Queue of grant effects built by ResponseLumpMessage and consumed from m_play_direction_index
	/// by PrepareDirection.
	/// </summary>
	private aeList<stDirectionInfo>				m_direction_info_list;			//!< 演出管理.
	private int									m_play_direction_index;			//!< 演出インデックス.
	/// <summary>
	/// Read by callers through GetIsPlayingDirection. OnListReLoadEvent clears it when an effect or
	/// queue ends.
	/// </summary>
	private bool								m_is_playing_direction;			//!< 演出中フラグ.
	/// <summary>
	/// SetActiveObject toggles this with the popup, and CheckTouch rejects every touch while it is
	/// null.
	/// </summary>
	[SerializeField]	private	GameObject		CAMERA				= null;		//!< カメラ.
	[SerializeField]	private	aeNGUILabelExtend		TITLE		= null;		//!< タイトル.
	[SerializeField]	private aeNGUILabelExtend		DETAIL		= null;		//!< 詳細テキスト.
	[SerializeField]	private	aeNGUISpriteExtend		ITEM		= null;		//!< アイテム画像.
	[SerializeField]	private	GameObject		BTN_RECEIVE			= null;		//!< 受取り.
	[SerializeField]	private	GameObject		BTN_CLOSE			= null;		//!< 閉じる.
	[SerializeField]	private	GameObject		BTN_INFO			= null;		//!< 詳細.
	/// <summary>
	/// Shown alone beside a centred Close button when the message was already received.
	/// </summary>
	[SerializeField]	private	GameObject		TXT_RECEIVED		= null;		//!< 受取済み.
	[SerializeField]	private	GameObject		ACHIEVEMENT_BUTTON	= null;		//!< 実績ボタン.
	[SerializeField]	private	GameObject		MESSAGE_AREA		= null;		//!< メッセージスクロールエリア.
	/// <summary>
	/// Shows a localized notice when the attached item would hit an auto-sell state and the message
	/// can still be claimed.
	/// </summary>
	[SerializeField]	private	aeNGUILabelExtend		CAUTION		= null;		//!< 割り切れない分テキスト.
	[SerializeField]	private	aeNGUILabelExtend		ITEM_NAME	= null;		//!< アイテム名.

	/// <summary>
	/// Used when a news entry has no URL, so its text scrolls without any buttons.
	/// </summary>
	[SerializeField]	private	GameObject		INFO_NO_BUTTON_MESSAGE_AREA	= null;		//!< お知らせ用.
	[SerializeField]	private	aeNGUILabelExtend		INFO_NO_BUTTON_DETAIL		= null;		//!< お知らせ用詳細.
	
	/// <summary>
	/// Overwritten by every Request, LumpRequest, RequestReadOnly and RequestDiffData call, and
	/// read back by the matching response handler.
	/// </summary>
	private	int				m_request_handle = -1;	//!< 通信ハンドル.


	//============================================================//
	//============================================================//
	public AppMenuMessageDetailComponent()
	{
	}


	//============================================================//
	// Method.
	//============================================================//
	/**
	 * @brief 開放.
	 */
	public void Release()
	{
		// Teardown order: button group, setting info, snapshots (disposing their unit and ability
		// copies), the enhance helper, the effect queue, then both effect singletons.
		this.DeleteButtonEventGroup();

		// This also clears the caller's shared lump entries, as Set stores the caller's array
		// itself.
		this.m_setting_info.Clear();

		if( this.m_before_user_data != null )
		{
			for( int i=0; i<this.m_before_user_data.Length; i++ )
			{
				this.m_before_user_data[i].Clear();
			}
			this.m_before_user_data	= null;
		}

		if( this.m_auto_enhance != null )
		{
			this.m_auto_enhance.Dispose();
			this.m_auto_enhance	= null;
		}

		if( this.m_direction_info_list != null )
		{
			for( int i=0; i<this.m_direction_info_list.GetCount(); i++ )
			{
				this.m_direction_info_list[i].Clear();
			}
			this.m_direction_info_list	= null;
		}
		// The index and flag are reset, so a later bulk claim starts its queue from the first
		// entry.
		this.m_play_direction_index	= 0;
		this.m_is_playing_direction	= false;

		// Each singleton is checked with IsExistInstance first, so Release is only called on an
		// instance that already exists.
		if( AppModuleGimmickAutoEnhanceComponent.IsExistInstance() )
		{
			AppModuleGimmickAutoEnhanceComponent.GetInstance().Release();
		}
		if( AppModuleGimmickPieceComponent.IsExistInstance() )
		{
			AppModuleGimmickPieceComponent.GetInstance().Release();
		}
	}


	/**
	 * @brief 再生成.
	 */
	private void Awake()
	{
	}


	/**
	 * @brief 破棄.
	 */
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	//-----------------------------------------------------//
	private void Update()
	{
		// When a news entry is shown with BTN_CLOSE hidden (SetNewsData hides it when the URL is
		// null or empty), a short tap anywhere closes the popup. OnCloseEvent still ignores the
		// tap while a web view is open.
		if( this.CheckTouch() == true )
		{
			if( this.m_setting_info.news_data != null &&
				this.BTN_CLOSE.activeSelf == false )
			{
				this.OnCloseEvent();
			}
		}
	}

	/*
	 * @brief 付与演出の準備.
	 */
	private void PrepareDirection()
	{
		// Set before the bounds check, so GetIsPlayingDirection stays true while the queue
		// advances. OnListReLoadEvent clears it once the index passes the end.
		this.m_is_playing_direction	= true;

		// An index past the end means the queue is finished or empty, so the list reload fires.
		// For example, one auto-enhance entry and two piece entries play at indices 0, 1 and 2,
		// and index 3 reloads.
		if( this.m_direction_info_list.GetCount() > this.m_play_direction_index )
		{
			stDirectionInfo info	= this.m_direction_info_list[this.m_play_direction_index];
			switch( info.direction_type )
			{
				case eDirection.AutoEnhance:
				{
					// The helper is created on demand and kept, so one instance serves every
					// auto-enhance entry across claims.
					if( this.m_auto_enhance == null )
					{
						this.m_auto_enhance	= new AppModuleGimmickAutoEnhance();
					}

					// NextDirection is passed as the completion callback. If Prepare returns
					// false, the queue moves on at once instead of stalling on an effect it cannot
					// play.
					if( this.m_auto_enhance.Prepare( this.m_direction_info_list[this.m_play_direction_index].card_info, this.NextDirection ) == true )
					{
						this.m_auto_enhance.Play();
					}
					else
					{
						this.NextDirection();
					}
				}
				break;
				case eDirection.PieceGet:
				{
					// The piece effect moves the queue on through its func_end, which
					// ResponseLumpMessage set to NextDirection when it built the entry.
					AppModuleGimmickPieceComponent.GetInstance().Prepare( this.m_direction_info_list[this.m_play_direction_index].piece_info );
					AppModuleGimmickPieceComponent.GetInstance().Play();
				}
				break;
			}
		}
		else
		{
			this.OnListReLoadEvent();
		}
	}

	/*
	 * @brief 次の演出.
	 */
	private void NextDirection()
	{
		// Moves the index forward and re-enters PrepareDirection, so skipped entries chain
		// synchronously until one plays or the queue ends.
		this.m_play_direction_index++;
		this.PrepareDirection();
	}

	//-----------------------------------------------------//
	/**
	 * @brief アクティブ設定.
	 */
	public void SetActiveObject( bool flag )
	{
		// The camera is toggled together with the popup. CheckTouch depends on that camera
		// reference, and a hidden camera stops the popup from rendering.
		aeGameObject.SetActive( CAMERA, flag );

		this.SetActive( flag );

		// Only after this tutorial step has ended does the popup register the back key, at Popup
		// priority, to run OnCloseEvent. Before that, the key is neither registered nor released
		// here.
		if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) == true )
		{
			if( flag == true )
			{
				AppApplicationManager.RegistBackKeyCallback
				(
					AppBackKey.eProcessPriId.Popup,
					this.OnCloseEvent
				);
			}
			else
			{
				AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.Popup );
			}
		}
	}

	//-----------------------------------------------------//
	/**
	 * @brief ボタンイベントグループの生成.
	 */
	public void InitializeButtonEventGroup()
	{
		// Creates the group at MessageDetail priority, with OnBtnEvent as the single handler for
		// all four buttons registered below.
		AppButtonEventManager.Instance().CreateGroup
		(
			(int)AppBtnEventGpPri.ePri.MessageDetail,
			this.OnBtnEvent, null, 0.6f
		);

		// Each button is registered with its eButtonPrio value as id. OnBtnEvent then tells them
		// apart by comparing the pressed GameObject.
		AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.MessageDetail, (int)eButtonPrio.Achieve,		this.ACHIEVEMENT_BUTTON	);
		AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.MessageDetail, (int)eButtonPrio.Receive,		this.BTN_RECEIVE		);
		AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.MessageDetail, (int)eButtonPrio.Info,			this.BTN_INFO			);
		AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.MessageDetail, (int)eButtonPrio.Close,			this.BTN_CLOSE			);
	}

	/**
	 * @brief ボタンイベントグループの破棄.
	 */
	public void DeleteButtonEventGroup()
	{
		// Also called from Release; the group has to be rebuilt with InitializeButtonEventGroup
		// before the buttons work again.
		AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.MessageDetail );
	}

	//-----------------------------------------------------//
	/**
	 * @brief ニュースデータを設定.
	 */
	public void SetNewsData( stSettingInfo info )
	{
		// Clear runs before Set so callbacks and arrays from the previously shown message are
		// dropped before the new ones are stored.
		this.m_setting_info.Clear();
		this.m_setting_info.Set( info );

		// A non-empty URL selects the scrolling MESSAGE_AREA with Close and Info buttons.
		// Otherwise INFO_NO_BUTTON_MESSAGE_AREA is used with both buttons hidden, and Update
		// closes the popup on a tap.
		if( this.m_setting_info.news_data.GetUrl() != null &&
			this.m_setting_info.news_data.GetUrl() != string.Empty )
		{
			aeGameObject.SetActive( this.MESSAGE_AREA, true );
			aeGameObject.SetActive( this.INFO_NO_BUTTON_MESSAGE_AREA, false );

			// タイトル.
			this.TITLE.text	= this.m_setting_info.news_data.GetTitle();
			// 改行させるのに最後に改行文字を入れているので無視させる設定.
			this.TITLE.SetDimensions();

			this.DETAIL.text	= this.m_setting_info.news_data.GetMsg();
			// The label is laid out before its height is read, so the collider covers the full
			// text and dragging works anywhere on it.
			UIWidget widget		= aeGameObject.GetComponent<UIWidget>( this.DETAIL.gameObject );
			BoxCollider collider= aeGameObject.GetComponent<BoxCollider>( this.DETAIL.gameObject );
			// Center is offset by half the size, so the box extends right and down from the widget
			// origin. For example, size (400, 300) gives center (200, -150).
			collider.size		= new Vector3( collider.size.x, widget.height, collider.size.z );
			collider.center		= new Vector3( collider.size.x / 2f, - collider.size.y / 2f, 0f );

			// Both scroll areas go back to their top after the new text is in place, so a previous
			// scroll position does not carry over.
			this.InitializePanelArea();
		}
		else
		{
			aeGameObject.SetActive( this.INFO_NO_BUTTON_MESSAGE_AREA, true );
			aeGameObject.SetActive( this.MESSAGE_AREA, false );

			// タイトル.
			this.TITLE.text	= this.m_setting_info.news_data.GetTitle();
			// 改行させるのに最後に改行文字を入れているので無視させる設定.
			this.TITLE.SetDimensions();

			this.INFO_NO_BUTTON_DETAIL.text	= this.m_setting_info.news_data.GetMsg();
			UIWidget widget		= aeGameObject.GetComponent<UIWidget>( this.INFO_NO_BUTTON_DETAIL.gameObject );
			BoxCollider collider= aeGameObject.GetComponent<BoxCollider>( this.INFO_NO_BUTTON_DETAIL.gameObject );
			collider.size		= new Vector3( collider.size.x, widget.height, collider.size.z );
			collider.center		= new Vector3( collider.size.x / 2f, - collider.size.y / 2f, 0f );

			this.InitializePanelArea();
		}

		aeGameObject.SetActive( this.ITEM.gameObject, false );
		aeGameObject.SetActive( this.ITEM_NAME.gameObject, false );
		aeGameObject.SetActive( this.CAUTION.gameObject, false );
		aeGameObject.SetActive( this.ACHIEVEMENT_BUTTON, false );
		aeGameObject.SetActive( this.BTN_RECEIVE, false );
		// The same URL test as above decides visibility, so Close and Info appear only together
		// with MESSAGE_AREA.
		aeGameObject.SetActive( this.BTN_CLOSE, ( this.m_setting_info.news_data.GetUrl() != null && this.m_setting_info.news_data.GetUrl() != string.Empty ) ? true : false );
		aeGameObject.SetActive( this.BTN_INFO, ( this.m_setting_info.news_data.GetUrl() != null && this.m_setting_info.news_data.GetUrl() != string.Empty ) ? true : false );
		aeGameObject.SetActive( this.TXT_RECEIVED, false );
		// Close is re-enabled and given the clear tint, undoing the half-tint SetMesssageData
		// applies during the tutorial.
		AppModuleSpriteHelper.SetButtonActive( this.BTN_CLOSE, true );
		AppModuleSpriteHelper.SetButtonColor( this.BTN_CLOSE, AppModuleSpriteHelper.eButtonColor.ClearColor );
	}

	/**
	 * @brief メッセージデータを設定.
	 */
	public void SetMesssageData( stSettingInfo info )
	{
		// Same replace-then-fill order as SetNewsData; message_data.message must be non-null,
		// because it is read right below without a check.
		this.m_setting_info.Clear();
		this.m_setting_info.Set( info );

		aeGameObject.SetActive( this.MESSAGE_AREA, true );
		aeGameObject.SetActive( this.INFO_NO_BUTTON_MESSAGE_AREA, false );

		// Scroll reset runs here before the text changes; MESSAGE_AREA is the only area made
		// visible for messages.
		this.InitializePanelArea();

		// タイトル.
		this.TITLE.text	= this.m_setting_info.message_data.message.GetTitle();
		// 改行させるのに最後に改行文字を入れているので無視させる設定.
		this.TITLE.SetDimensions();

		this.DETAIL.text	= this.m_setting_info.message_data.message.GetMsg();
		UIWidget widget		= aeGameObject.GetComponent<UIWidget>( this.DETAIL.gameObject );
		BoxCollider collider= aeGameObject.GetComponent<BoxCollider>( this.DETAIL.gameObject );
		collider.size		= new Vector3( collider.size.x, widget.height, collider.size.z );

		// True when the message is unread (IsRead not 1) and has an attachment (kind not 0). For
		// example, IsRead 0 with a gold attachment gives true, and IsRead 1 gives false.
		bool before_flag		= ( ( this.m_setting_info.message_data.message.GetIsRead() != 1 ) && ( this.m_setting_info.message_data.message.GetAttachItemKind() != 0 ) )? true : false;
		AppModuleItemHelper.eAutoSellState state = AppModuleItemHelper.eAutoSellState.None;
		// Only the auto-sell state returned through ref is used here, to decide whether the
		// caution label appears.
		AppModuleItemHelper.IsAvailable( this.m_setting_info.message_data.message.GetAttachItemKind(), this.m_setting_info.message_data.message.GetAttachItemId(), this.m_setting_info.message_data.message.GetAttachItemNum(), ref state );

		// The caution shows only when the state is not None and the reward can still be claimed
		// (before_flag).
		aeGameObject.SetActive( this.CAUTION.gameObject, ( state != AppModuleItemHelper.eAutoSellState.None )? ( before_flag ? true : false ) : false );
		if( state != AppModuleItemHelper.eAutoSellState.None )
		{
			if( before_flag == true )
			{
				this.CAUTION.text = AppLocalize.GetInstance().GetMsg(939);
				this.CAUTION.SetDimensions();
			}
		}

		// Achievement and rank-name messages show no item panel. Close and the achievement button
		// appear only for the achieved id, and the claim for both runs from Close in OnBtnEvent.
		if( ( this.m_setting_info.message_data.message.GetMsgId() == AppModuleConstHelper.GetMsgAchieved() ) ||
			( this.m_setting_info.message_data.message.GetMsgId() == AppModuleConstHelper.GetMsgGetRankname() ) )
		{
			//-------------------
			// 実績の場合はアイテムを渡さないから
			aeGameObject.SetActive( this.ITEM.gameObject, false );
			aeGameObject.SetActive( this.ITEM_NAME.gameObject, false );
			aeGameObject.SetActive( this.BTN_CLOSE, ( this.m_setting_info.message_data.message.GetMsgId() == AppModuleConstHelper.GetMsgAchieved() ) ? true : false );
			aeGameObject.SetActive( this.BTN_INFO, false );
			aeGameObject.SetActive( this.ACHIEVEMENT_BUTTON, ( this.m_setting_info.message_data.message.GetMsgId() == AppModuleConstHelper.GetMsgAchieved() ) );
			aeGameObject.SetActive( this.TXT_RECEIVED, false );
			aeGameObject.SetActive( this.BTN_RECEIVE, false );
		}
		else
		{
			// True when the message was read and had an attachment, which selects the received
			// label and a centred Close button.
			bool flag		= ( ( this.m_setting_info.message_data.message.GetIsRead() == 1 ) && ( this.m_setting_info.message_data.message.GetAttachItemKind() != 0 ) )? true : false;
			aeGameObject.SetActive( this.ITEM.gameObject, true );
			aeGameObject.SetActive( this.ITEM_NAME.gameObject, true );
			// The atlas comes with the caller's message data; this method does not load it.
			this.ITEM.atlas	= this.m_setting_info.message_data.atlas;

			// The kind picks the label and sprite. Currency kinds format the amount with a
			// localized string. Master-data kinds show the name, localized string 206 and the
			// count, and a rank name is appended to the detail text instead.
			int kind	= this.m_setting_info.message_data.message.GetAttachItemKind();
			if( kind == (int)AppDataConst.eItemKind.Diamond )
			{
				this.ITEM_NAME.text = string.Format
				(
					AppLocalize.GetInstance().GetMsg( 943 ),
					this.m_setting_info.message_data.message.GetAttachItemNum()
				);
				this.ITEM_NAME.SetDimensions();

				this.ITEM.spriteName	= "Dummy_dish";
			}
			else if( kind == (int)AppDataConst.eItemKind.Gold )
			{
				this.ITEM_NAME.text = string.Format
				(
					AppLocalize.GetInstance().GetMsg( 944 ),
					this.m_setting_info.message_data.message.GetAttachItemNum()
				);
				this.ITEM_NAME.SetDimensions();

				this.ITEM.spriteName	= "Dummy_coin";
			}
			else if( kind == (int)AppDataConst.eItemKind.PoolExp )
			{
				this.ITEM_NAME.text = string.Format
				(
					AppLocalize.GetInstance().GetMsg( 945 ),
					this.m_setting_info.message_data.message.GetAttachItemNum()
				);
				this.ITEM_NAME.SetDimensions();

				this.ITEM.spriteName	= "Dummy_Exp";
			}
			else if( kind == (int)AppDataConst.eItemKind.FriendPoint )
			{
				this.ITEM_NAME.text = string.Format
				(
					AppLocalize.GetInstance().GetMsg( 946 ),
					this.m_setting_info.message_data.message.GetAttachItemNum()
				);
				this.ITEM_NAME.SetDimensions();

				this.ITEM.spriteName	= "Dummy_FP";
			}
			else if( kind == (int)AppDataConst.eItemKind.Unit )
			{
				// Each master-data query is disposed right after its name and sprite name are
				// read, so none is kept beyond this call.
				AppUnitMasterData m_data	= AppDataUtil.QueryUnitMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
				
				this.ITEM_NAME.text = m_data.GetName() + AppLocalize.GetInstance().GetMsg(206) + this.m_setting_info.message_data.message.GetAttachItemNum();
				this.ITEM_NAME.SetDimensions();

				this.ITEM.spriteName	= AppModuleUnitHelper.GetIconSpriteName( m_data );

				AppDataUtil.DisposeData( m_data );
			}
			else if( kind == (int)AppDataConst.eItemKind.Ability )
			{
				AppAbilityMasterData a_data	= AppDataUtil.QueryAbilityMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
				
				this.ITEM_NAME.text = a_data.GetName() + AppLocalize.GetInstance().GetMsg(206) + this.m_setting_info.message_data.message.GetAttachItemNum();
				this.ITEM_NAME.SetDimensions();

				this.ITEM.spriteName	= AppModuleAbilityHelper.GetIconSpriteName( a_data );
				
				AppDataUtil.DisposeData( a_data );
			}
			else if( kind == (int)AppDataConst.eItemKind.CapItem )
			{
				AppItemMasterData i_data	= AppDataUtil.QueryItemMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
				
				this.ITEM_NAME.text = i_data.GetName() + AppLocalize.GetInstance().GetMsg(206) + this.m_setting_info.message_data.message.GetAttachItemNum();
				this.ITEM_NAME.SetDimensions();

				this.ITEM.spriteName	= AppModuleItemHelper.GetSpriteName( i_data );
				
				AppDataUtil.DisposeData( i_data );
			}
			else if( kind == (int)AppDataConst.eItemKind.Piece )
			{
				AppPieceMasterData p_data	= AppDataUtil.QueryPieceMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
				
				this.ITEM_NAME.text = p_data.GetName() + AppLocalize.GetInstance().GetMsg(206) + this.m_setting_info.message_data.message.GetAttachItemNum();
				this.ITEM_NAME.SetDimensions();

				this.ITEM.spriteName	= AppModulePieceHelper.GetSpriteName( p_data );
				AppDataUtil.DisposeData( p_data );
			}
			else if( kind == (int)AppDataConst.eItemKind.Rankname )
			{
				AppRanknameMasterData r_data	= AppDataUtil.QueryRanknameMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );

				// The rank name goes under the detail text after a blank line, and the item icon
				// and name are hidden for this kind.
				this.DETAIL.text	+= "\n\n" + string.Format
				(
					AppLocalize.GetInstance().GetMsg( 957 ),
					r_data.GetName()
				);
				AppDataUtil.DisposeData( r_data );

				aeGameObject.SetActive( this.ITEM.gameObject, false );
				aeGameObject.SetActive( this.ITEM_NAME.gameObject, false );
			}
			else
			{
				// Unknown kinds, including kind 0 (no attachment), hide the icon and name.
				aeGameObject.SetActive( this.ITEM.gameObject, false );
				aeGameObject.SetActive( this.ITEM_NAME.gameObject, false );
			}

			// Shows the popup and, once the tutorial step is over, registers the back key; the
			// achievement branch above does not call this.
			this.SetActiveObject(true);

			aeGameObject.SetActive( this.BTN_CLOSE, true );
			// An already received message keeps Close alone at the local origin. Otherwise Close
			// moves to x = -199, leaving room for Receive, which appears when before_flag is true.
			if( flag == true )
			{
				aeGameObject.SetLocalPosition( this.BTN_CLOSE, Vector3.zero );
			}
			else
			{
				aeGameObject.SetLocalPosition( this.BTN_CLOSE, new Vector3( -199, 0, 0 ) );
			}
			aeGameObject.SetActive( this.BTN_INFO, false );
			aeGameObject.SetActive( this.ACHIEVEMENT_BUTTON, false );
			aeGameObject.SetActive( this.TXT_RECEIVED, flag );
			aeGameObject.SetActive( this.BTN_RECEIVE, before_flag );
		}

		// While this tutorial phase is running, Close is disabled and half-tinted, so the user has
		// to press Receive to move on.
		if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) == false &&
			AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == false )
		{
			AppModuleSpriteHelper.SetButtonActive( this.BTN_CLOSE, false );
			AppModuleSpriteHelper.SetButtonColor( this.BTN_CLOSE, AppModuleSpriteHelper.eButtonColor.HalfColor );
		}
		else
		{
			AppModuleSpriteHelper.SetButtonActive( this.BTN_CLOSE, true );
			AppModuleSpriteHelper.SetButtonColor( this.BTN_CLOSE, AppModuleSpriteHelper.eButtonColor.ClearColor );
		}
	}

	//-----------------------------------------------------//
	/**
	 * @brief アイテムのアトラストール終了コール.
	 */
	private void OnItemAtlasLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// Removes the Normal front filter, assigns the atlas from the loaded object and shows the
		// popup; a non-GameObject payload becomes null through the as cast.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );

		GameObject obj	= data as GameObject;
		this.ITEM.atlas	= aeGameObject.GetComponent<UIAtlas>( obj );
		this.SetActiveObject( true );
	}

	/**
	 * @brief パネルの初期化.
	 */
	private void InitializePanelArea()
	{
		// Any SpringPanel tween is stopped and its target zeroed before the reset, so a spring
		// left from an earlier drag does not pull the view away again.
		if( aeGameObject.GetComponent<SpringPanel>( this.MESSAGE_AREA ) != null )
		{
			aeGameObject.GetComponent<SpringPanel>( this.MESSAGE_AREA ).enabled = false;
			aeGameObject.GetComponent<SpringPanel>( this.MESSAGE_AREA ).target = Vector3.zero;
		}
		aeGameObject.GetComponent<UIScrollView>( this.MESSAGE_AREA ).currentMomentum	= Vector3.zero;
		// A scrollbar alpha of zero hides the bar until NGUI shows it again on the next scroll.
		aeGameObject.GetComponent<UIScrollView>( this.MESSAGE_AREA ).verticalScrollBar.alpha	= 0f;
		aeGameObject.GetComponent<UIScrollView>( this.MESSAGE_AREA ).ResetPosition();

		// Both areas are reset whichever one is visible, so switching between news and message
		// layouts starts each at the top.
		if( aeGameObject.GetComponent<SpringPanel>( this.INFO_NO_BUTTON_MESSAGE_AREA ) != null )
		{
			aeGameObject.GetComponent<SpringPanel>( this.INFO_NO_BUTTON_MESSAGE_AREA ).enabled = false;
			aeGameObject.GetComponent<SpringPanel>( this.INFO_NO_BUTTON_MESSAGE_AREA ).target = Vector3.zero;
		}
		aeGameObject.GetComponent<UIScrollView>( this.INFO_NO_BUTTON_MESSAGE_AREA ).currentMomentum	= Vector3.zero;
		aeGameObject.GetComponent<UIScrollView>( this.INFO_NO_BUTTON_MESSAGE_AREA ).verticalScrollBar.alpha	= 0f;
		aeGameObject.GetComponent<UIScrollView>( this.INFO_NO_BUTTON_MESSAGE_AREA ).ResetPosition();
	}


	//-----------------------------------------------------//
	/**
	 * @brief ボタンイベント.
	 */
	private void OnBtnEvent( GameObject obj )
	{
		// During the tutorial phase, the navigation hint is hidden before the claim starts.
		if( obj == this.BTN_RECEIVE )
		{
			if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) == false &&
				AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == false )
			{
				AppModuleNavi.HideStayNavi();
			}
			this.RequestReadMessage();
		}
		else if( obj == this.ACHIEVEMENT_BUTTON )
		{
			// The URL argument is empty because InitWebView builds the achievement URL itself.
			this.InitWebView( "", eWebViewType.Achievement );
		}
		else if( obj == this.BTN_INFO )
		{
			this.InitWebView( this.m_setting_info.news_data.GetUrl(), eWebViewType.News );
		}
		else if( obj == this.BTN_CLOSE )
		{
			// message null means the popup holds news, so Close just closes.
			if( this.m_setting_info.message_data.message != null )
			{
				if( ( this.m_setting_info.message_data.message.GetMsgId() == AppModuleConstHelper.GetMsgAchieved() ) ||
					( this.m_setting_info.message_data.message.GetMsgId() == AppModuleConstHelper.GetMsgGetRankname() ) )
				{
					// Unread achievement or rank-name messages are claimed through Close, since
					// those layouts hide the Receive button.
					if( this.m_setting_info.message_data.message.GetIsRead() != 1 )
					{
						//	実績報酬.
						this.RequestReadMessage();
					}
					else
					{
						this.OnCloseEvent();
					}
				}
				else
				{
					this.OnCloseEvent();
				}
			}
			else
			{
				this.OnCloseEvent();
			}
		}
	}

	//-----------------------------------------------------//
	/**
	 * @brief リクエスト.
	 */
	private void RequestReadMessage()
	{
		// The popup is hidden first (and the back key released), so each path below ends in a
		// dialog, an effect or the reload callback rather than returning to this view.
		this.SetActiveObject( false );

		// An already claimed message shows the obtained error, and its OK closes the popup through
		// close_prg.
		if( this.m_setting_info.message_data.message.GetIsRead() == 1 )
		{
			this.ErrorObtained();
			return;
		}

		//	報酬付与実績はここでは請求していない.
		if( ( this.m_setting_info.message_data.message.GetMsgId() == AppModuleConstHelper.GetMsgAchieved() ) ||
			( this.m_setting_info.message_data.message.GetMsgId() == AppModuleConstHelper.GetMsgGetRankname() ) )
		{
			// Achievement messages skip the availability check and the snapshot, and go straight
			// to the claim request.
			this.Request();
		}
		else
		{
			//	個別処理.
			AppModuleItemHelper.eAutoSellState state = AppModuleItemHelper.eAutoSellState.None;
			// True when the grant fits the user's limits; state carries the auto-sell result that
			// the unit and ability branches read.
			bool add_enable = AppModuleItemHelper.IsAvailable( this.m_setting_info.message_data.message.GetAttachItemKind(), this.m_setting_info.message_data.message.GetAttachItemId(), this.m_setting_info.message_data.message.GetAttachItemNum(), ref state );
			if( add_enable == true )
			{
				//	判定用ユーザーデータを退避.
				if( this.m_before_user_data != null )
				{
					for( int i=0; i<this.m_before_user_data.Length; i++ )
					{
						this.m_before_user_data[i].Clear();
					}
					this.m_before_user_data	= null;
				}

				this.m_before_user_data	= new stBeforeUserData[1];
				this.m_before_user_data[0]	= new stBeforeUserData();

				//	ユニット.
				if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Unit )
				{
					// State OK means the unit would be sold automatically. Yes sends the claim and
					// No reloads the list, and is_auto_sell is set first so ResponseMessage shows
					// the sold text.
					if( state == AppModuleItemHelper.eAutoSellState.OK )
					{
						// 売却よますか.
						this.m_before_user_data[0].is_auto_sell	= true;

						AppUnitMasterData m_data	= AppDataUtil.QueryUnitMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
						AppMessageBox.ShowConfirm
						(
							AppLocalize.GetInstance().GetMsg(902),
							string.Format( AppLocalize.GetInstance().GetMsg( 938 ), AppApplicationManager.eErrorCode.SE0005.ToString(), m_data.GetName() ),
							new AppMessageBox.stButton( this.Request,					AppMessageBox.stButton.eType.Yes	),
							new AppMessageBox.stButton( this.OnListReLoadEvent,	AppMessageBox.stButton.eType.No		),
							new AppMessageBox.stBoxState( "ScaleStart", true )
						);

						AppDataUtil.DisposeData( m_data );
					}
					else
					{
						// GetUserUnitData returns the live owned object, so it is copied. The copy
						// keeps the pre-grant state for the before/after enhancement effect.
						AppUnitUserData u_data	= this.GetUserUnitData( this.m_setting_info.message_data.message.GetAttachItemId() );
						if( u_data != null )
						{
							this.m_before_user_data[0].unit	= new AppUnitUserData();
							this.m_before_user_data[0].unit.CopyFrom( u_data );

							// The claim is not sent here: OnAtlasLoadEnd sends it once this unit's
							// asset has arrived and its atlas is stored.
							this.m_before_user_data[0].handle_id	= AppAssetBundleManager.RequestUnit<GameObject>
																	(
																		u_data.GetMasterData(),
																		this.OnAtlasLoadEnd<GameObject>,
																		false, false
																	);

							// The front filter blocks input while the asset loads. It is hidden
							// again by the response handler once the claim comes back.
							GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http );
						}
						else
						{
							// When the unit is not owned there is no snapshot, and ResponseMessage
							// sees unit null and shows the plain obtained message.
							this.Request();
						}
					}
				}
				//	アビリティ.
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Ability )
				{
					if( state == AppModuleItemHelper.eAutoSellState.OK )
					{
						// 売却よますか.
						this.m_before_user_data[0].is_auto_sell	= true;

						AppAbilityMasterData a_data	= AppDataUtil.QueryAbilityMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
						AppMessageBox.ShowConfirm
						(
							AppLocalize.GetInstance().GetMsg(902),
							string.Format( AppLocalize.GetInstance().GetMsg( 938 ), AppApplicationManager.eErrorCode.SE0005.ToString(), a_data.GetName() ),
							new AppMessageBox.stButton( this.Request,					AppMessageBox.stButton.eType.Yes	),
							new AppMessageBox.stButton( this.OnListReLoadEvent,	AppMessageBox.stButton.eType.No		),
							new AppMessageBox.stBoxState( "ScaleStart", true )
						);

						AppDataUtil.DisposeData( a_data );
					}
					else
					{
						// The ability snapshot is built from master data with an add count of 0
						// rather than copied from an owned ability.
						this.m_before_user_data[0].ability	= new AppAbilityUserData();
						this.m_before_user_data[0].ability.SetAbilityId( this.m_setting_info.message_data.message.GetAttachItemId() );
						this.m_before_user_data[0].ability.SetAddNum( 0 );
						this.m_before_user_data[0].ability.ReflectFromMasterData();

						this.m_before_user_data[0].handle_id	= AppAssetBundleManager.RequestAbility<GameObject>
																(
																	this.m_before_user_data[0].ability.GetMasterData(),
																	this.OnAtlasLoadEnd<GameObject>,
																	false
																);
						GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http );
					}
				}
				//	ピース.
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Piece )
				{
					AppPieceMasterData p_data	= AppDataUtil.QueryPieceMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
					// The six-slot list marks this entry as waiting on an asset. ResponseMessage
					// later fills the counts from the response.
					this.m_before_user_data[0].have_piece_count_list	= new int[6];

					this.m_before_user_data[0].handle_id	= AppAssetBundleManager.RequestPiece<GameObject>
															(
																p_data,
																this.OnAtlasLoadEnd<GameObject>,
																false
															);

					AppDataUtil.DisposeData( p_data );
				}
				else
				{
					// Currency, cap items and other kinds need no asset, so the claim is sent
					// straight away.
					this.Request();
				}
			}
			else
			{
				// The grant would exceed a limit, so a kind-specific limit dialog is shown instead
				// of sending the claim.
				this.ErrorGetItem( state );
			}
		}
	}

	//-----------------------------------------------------//
	/**
	 * @brief リクエスト.
	 */
	public void RequestLumpReadMessage( stSettingInfo info )
	{
		//	演出リスト初期化.
		if( this.m_direction_info_list != null )
		{
			// Entries from an earlier bulk claim are cleared and a fresh queue starts at index 0.
			// PrepareDirection relies on this list being non-null even when nothing is queued.
			for( int i=0; i<this.m_direction_info_list.GetCount(); i++ )
			{
				this.m_direction_info_list[i].Clear();
			}
			this.m_direction_info_list	= null;
		}
		this.m_direction_info_list		= new aeList<stDirectionInfo>();
		this.m_play_direction_index		= 0;

		//	情報登録.
		this.m_setting_info.Clear();
		this.m_setting_info.Set( info );

		int count	= 0;
		int num		= 0;

		//	判定用ユーザーデータを退避.
		if( this.m_before_user_data != null )
		{
			for( int i=0; i<this.m_before_user_data.Length; i++ )
			{
				this.m_before_user_data[i].Clear();
			}
			this.m_before_user_data	= null;
		}

		// With no list, the summary shows 0 items, and its OK runs PrepareDirection on the empty
		// queue, which reloads the list.
		if( this.m_setting_info.lump_message_data == null )
		{
			this.ShowLumpEndPopUp( 0, null );
			return;
		}
		else
		{
			//	未受取報酬数確認.
			for( int i=0; i<this.m_setting_info.lump_message_data.Length; i++ )
			{
				if( this.m_setting_info.lump_message_data[i].message == null )
				{
					continue;
				}

				// Counts unread messages (IsRead 0); null message entries are skipped here and in
				// every later loop that checks them.
				if( this.m_setting_info.lump_message_data[i].message.GetIsRead() == 0 )
				{
					num++;
				}
			}
		}

		if( num > 0 )
		{
			// Same length as the lump array so index i pairs snapshot and message. Entries that
			// need no asset keep null fields, and OnAtlasLoadEnd ignores them.
			this.m_before_user_data	= new stBeforeUserData[this.m_setting_info.lump_message_data.Length];

			for( int i=0; i<this.m_setting_info.lump_message_data.Length; i++ )
			{
				if( this.m_setting_info.lump_message_data[i].message == null )
				{
					continue;
				}

				if( this.m_setting_info.lump_message_data[i].message.GetIsRead() == 0 )
				{
					// ユニット.
					if( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Unit )
					{
						// count only counts messages that started an asset load; it decides
						// whether the claim waits for OnAtlasLoadEnd.
						count++;
						this.m_before_user_data[i]		= new stBeforeUserData();
						this.m_before_user_data[i].unit	= new AppUnitUserData();
						this.m_before_user_data[i].unit.SetUnitId( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );
						// The bulk unit snapshot is a level-1 unit built from master data; only
						// its asset and atlas are used later.
						this.m_before_user_data[i].unit.SetLevel( 1 );
						this.m_before_user_data[i].unit.ReflectFromMasterData();

						this.m_before_user_data[i].handle_id	= AppAssetBundleManager.RequestUnit<GameObject>
																(
																	this.m_before_user_data[i].unit.GetMasterData(),
																	this.OnAtlasLoadEnd<GameObject>,
																	false, false
																);
					}
					//	アビリティ.
					else if( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Ability )
					{
						count++;

						this.m_before_user_data[i]				= new stBeforeUserData();
						this.m_before_user_data[i].ability		= new AppAbilityUserData();
						this.m_before_user_data[i].ability.SetAbilityId( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );
						this.m_before_user_data[i].ability.SetAddNum( 0 );
						this.m_before_user_data[i].ability.ReflectFromMasterData();

						this.m_before_user_data[i].handle_id	= AppAssetBundleManager.RequestAbility<GameObject>
																(
																	this.m_before_user_data[i].ability.GetMasterData(),
																	this.OnAtlasLoadEnd<GameObject>,
																	false
																);
					}
					//	ピース.
					else if( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Piece )
					{
						count++;

						this.m_before_user_data[i]				= new stBeforeUserData();
						AppPieceMasterData p_data	= AppDataUtil.QueryPieceMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );
						this.m_before_user_data[i].have_piece_count_list	= new int[6];
						// The series id is stored here, but the before counts are filled later
						// from the claim response.
						this.m_before_user_data[i].piece_rel_item_id	= p_data.GetRelItemId();
						this.m_before_user_data[i].handle_id	= AppAssetBundleManager.RequestPiece<GameObject>
																(
																	p_data,
																	this.OnAtlasLoadEnd<GameObject>,
																	false
																);

						AppDataUtil.DisposeData( p_data );
					}
				}
			}

			// No asset loads means the claim is sent at once. For example, three unread gold
			// messages plus one unit give count 1, so LumpRequest waits for that one load.
			if( count <= 0 )
			{
				//	データの取得のみ.
				this.LumpRequest();
			}
			else
			{
				// The filter stays up through the asset loads until ResponseLumpMessage hides it.
				GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http );
			}
		}
		else
		{
			this.ShowLumpEndPopUp( 0, null );
		}
	}

	/**
	 * @brief 読むだけ.
	 */
	private void RequestReadOnly()
	{
		// Marks one message as read without granting anything; the result goes to
		// ResponseReadOnlyMessage through m_request_handle.
		AppReadMsgRequest request	= new AppReadMsgRequest();
		request.SetUserMsgId( this.m_setting_info.message_data.message.GetId() );

		this.m_request_handle	= AppMenuReqHttpSequencer.Instance().Request
								(
									request,
									AppHttpSequencer.eSequenceType.Default,
									this.ResponseReadOnlyMessage,
									true
								);
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
	}

	//-----------------------------------------------------//
	/*
	 * @brief リクエスト.
	 */
	private void Request()
	{
		// During this tutorial phase, tutorial progress is set to 1 before the claim is sent.
		if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.renewal_st.afterIg" ) == false &&
			AppMenuTutorialStateHelper.IsPresentTutorialPhaseEnd() == false )
		{
			AppModuleTutorialHelper.SetProgress( "tutorial.renewal_st.afterIg", 1 );
		}
		AppGetPresentRequest request = new AppGetPresentRequest();
		request.SetUserMsgId( this.m_setting_info.message_data.message.GetId() );

		// The handle is stored so ResponseMessage can fetch this request's result and its
		// per-message codes.
		this.m_request_handle	= AppMenuReqHttpSequencer.Instance().Request
								(
									request,
									AppHttpSequencer.eSequenceType.Default,
									this.ResponseMessage,
									true
								);
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
	}

	/*
	 * @brief リクエスト.
	 */
	private void LumpRequest()
	{
		AppGetPresentRequest request = new AppGetPresentRequest();
		
		// Collects the ids of unread, non-null messages, so a bulk claim sends one request for all
		// of them.
		List<long> id_list	= new List<long>();
		for( int i=0; i<this.m_setting_info.lump_message_data.Length; i++ )
		{
			if( this.m_setting_info.lump_message_data[i].message == null )
			{
				continue;
			}

			if( this.m_setting_info.lump_message_data[i].message.GetIsRead() == 0 )
			{
				id_list.Add( this.m_setting_info.lump_message_data[i].message.GetId() );
			}
		}

		// With nothing left to claim, the request is skipped and the summary shows 0.
		if( id_list.Count > 0 )
		{
			request.SetUserMsgIds( id_list.ToArray() );

			this.m_request_handle	= AppMenuReqHttpSequencer.Instance().Request
									(
										request,
										AppHttpSequencer.eSequenceType.Default,
										this.ResponseLumpMessage,
										true
									);
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFilterType.Alpha, GlobalMenu.eFrontFilterFlgID.Http );
		}
		else
		{
			this.ShowLumpEndPopUp( 0, null );
		}
	}

	/*
	 * @brief アトラストール終了コール.
	 */
	private void OnAtlasLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// Called once per asset load. The atlas is stored on the entry whose handle matches, and
		// the claim goes out only when no tracked entry still lacks an atlas.
		bool loaded	= true;
		GameObject obj	= data as GameObject;

		for( int i=0; i<this.m_before_user_data.Length; i++ )
		{
			// An entry is tracked when it holds a unit, an ability or a piece count list. For
			// example, with entries 0 (unit) and 2 (piece), the first callback for 2 waits because
			// entry 0 has no atlas, and the second sends the claim.
			if( ( this.m_before_user_data[i].unit != null ) ||
				( this.m_before_user_data[i].ability != null ) ||
				( this.m_before_user_data[i].have_piece_count_list != null ) )
			{
				if( this.m_before_user_data[i].handle_id == handle_id )
				{
					this.m_before_user_data[i].atlas	= aeGameObject.GetComponent<UIAtlas>( obj );
				}

				if( this.m_before_user_data[i].atlas == null )
				{
					loaded	= false;
				}
			}
		}

		if( loaded == true )
		{
			// The lump array decides between the bulk and single claim, matching the method that
			// started the loads.
			if( this.m_setting_info.lump_message_data != null )
			{
				this.LumpRequest();
			}
			else
			{
				this.Request();
			}
		}
	}

	//-----------------------------------------------------//
	/**
	 * @brief 受領済みエラー.
	 */
	private void ErrorObtained()
	{
		// OK closes the popup through close_prg; the list is not reloaded from here.
		AppMessageBox.ShowOK
		(
			AppLocalize.GetInstance().GetMsg(902),
			AppLocalize.GetInstance().GetMsg(903),
			new AppMessageBox.stButton( this.OnCloseEvent, AppMessageBox.stButton.eType.OK ),
			new AppMessageBox.stBoxState( "ScaleStart", true )
		);
	}

	/**
	 * @brief アイテム取得エラー.
	 */
	private void ErrorGetItem( AppModuleItemHelper.eAutoSellState state )
	{
		// Picks a limit dialog by attachment kind. The currency dialogs get null callbacks, so no
		// reload is triggered from them.
		if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Diamond )
		{
			AppMessageBox.ShowDiamondOver();
		}
		else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Gold )
		{
			AppMessageBox.ShowGoldOver( new AppMessageBox.stButton( null, AppMessageBox.stButton.eType.Close ) );
		}
		else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.PoolExp )
		{
			AppMessageBox.ShowExpOver( new AppMessageBox.stButton( null ) );
		}
		else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.FriendPoint )
		{
			AppMessageBox.ShowFriendPointOver( new AppMessageBox.stButton( null ) );
		}
		else if( ( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Unit ) ||
				( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Ability ) )
		{
			//	自動売却チェック.
			if( state == AppModuleItemHelper.eAutoSellState.GoldOver )
			{
				AppMessageBox.ShowGoldOver( new AppMessageBox.stButton( null, AppMessageBox.stButton.eType.Close ) );
			}
			else if( state == AppModuleItemHelper.eAutoSellState.ExpOver )
			{
				AppMessageBox.ShowExpOver( new AppMessageBox.stButton( null ) );
			}
		}
		else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Piece )
		{
			//	保有限界.
			AppMessageBox.ShowOK
			(
				AppLocalize.GetInstance().GetMsg(902),
				string.Format( AppLocalize.GetInstance().GetMsg(934), AppApplicationManager.eErrorCode.SE0003.ToString() ),
				new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ),
				new AppMessageBox.stBoxState( "ScaleStart", true )
			);
		}
		else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.CapItem )
		{
			//	保有限界.
			AppMessageBox.ShowOK
			(
				AppLocalize.GetInstance().GetMsg(902),
				string.Format( AppLocalize.GetInstance().GetMsg(937), AppApplicationManager.eErrorCode.SE0004.ToString() ),
				new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ),
				new AppMessageBox.stBoxState( "ScaleStart", true )
			);
		}
	}

	/**
	 * @brief 処理数画面.
	 */
	private void ShowLumpEndPopUp( int count, Dictionary<int, string> item )
	{
		// The body lists kinds in a fixed order (diamond, cap item, friend point, exp, gold, unit,
		// ability, piece, rank name), whatever order the response had.
		string text	= string.Empty;
		if( item != null )
		{
			// Currency totals are kept as strings in the dictionary and parsed back to int so the
			// localized format gets a number.
			if( item.ContainsKey( (int)AppDataConst.eItemKind.Diamond ) == true )
			{
				text	+= string.Format
						(
							AppLocalize.GetInstance().GetMsg(943),
							int.Parse( item[(int)AppDataConst.eItemKind.Diamond] )
						);
				text	+= "\n";
			}
			if( item.ContainsKey( (int)AppDataConst.eItemKind.CapItem ) == true )
			{
				text	+= item[(int)AppDataConst.eItemKind.CapItem];
				text	+= "\n";
			}
			if( item.ContainsKey( (int)AppDataConst.eItemKind.FriendPoint ) == true )
			{
				text	+= string.Format
						(
							AppLocalize.GetInstance().GetMsg(946),
							int.Parse( item[(int)AppDataConst.eItemKind.FriendPoint] )
						);
				text	+= "\n";
			}
			if( item.ContainsKey( (int)AppDataConst.eItemKind.PoolExp ) == true )
			{
				text	+= string.Format
						(
							AppLocalize.GetInstance().GetMsg(945),
							int.Parse( item[(int)AppDataConst.eItemKind.PoolExp] )
						);
				text	+= "\n";
			}
			if( item.ContainsKey( (int)AppDataConst.eItemKind.Gold ) == true )
			{
				text	+= string.Format
						(
							AppLocalize.GetInstance().GetMsg(944),
							int.Parse( item[(int)AppDataConst.eItemKind.Gold] )
						);
				text	+= "\n";
			}
			if( item.ContainsKey( (int)AppDataConst.eItemKind.Unit ) == true )
			{
				text	+= item[(int)AppDataConst.eItemKind.Unit];
				text	+= "\n";
			}
			if( item.ContainsKey( (int)AppDataConst.eItemKind.Ability ) == true )
			{
				text	+= item[(int)AppDataConst.eItemKind.Ability];
				text	+= "\n";
			}
			if( item.ContainsKey( (int)AppDataConst.eItemKind.Piece ) == true )
			{
				text	+= item[(int)AppDataConst.eItemKind.Piece];
				text	+= "\n";
			}
			if( item.ContainsKey( (int)AppDataConst.eItemKind.Rankname ) == true )
			{
				text	+= item[(int)AppDataConst.eItemKind.Rankname];
				text	+= "\n";
			}
		}
		// The title is formatted with the claimed count, and OK starts the effect queue through
		// PrepareDirection.
		AppMessageBox.ShowOK
		(
			string.Format
			(
				AppLocalize.GetInstance().GetMsg(942),
				count
			),
			text,
			new AppMessageBox.stButton( this.PrepareDirection, AppMessageBox.stButton.eType.OK),
			new AppMessageBox.stBoxState( "ScaleStart", true, UIWidget.Pivot.TopLeft )
		);
	}

	/*!
	 * @brief リクエスト.
	 */
	private void RequestDiffData()
	{
		// Runs when the achievement web view ends: the latest user data is fetched before the
		// reward claim, with AtFirst as the sequence type.
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

		// ボタン無効化.
		this.SetActiveObject( false );

		AppUserDiffDataRequest request = new AppUserDiffDataRequest();

		this.m_request_handle	= AppMenuReqHttpSequencer.Instance().Request
								(
									request,
									AppHttpSequencer.eSequenceType.AtFirst,
									this.OnRequestDiffDataEnd,
									true
								);
	}

	/**
	 * @brief 通信結果...
	 */
	private void OnRequestDiffDataEnd()
	{
		AppMenuReqHttpSequencer.sReqInfo getData	= new AppMenuReqHttpSequencer.sReqInfo();
		AppMenuReqHttpSequencer.Instance().GetRequestInfo( this.m_request_handle, out getData );
		// On error the filter is hidden, the room change for the to-title code is tried, and any
		// other error shows the common popup.
		if( getData.httpInfo.httpSeq.IsError() )
		{
			//	ローカル止めたかも.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

			if( this.CheckCommonErrorCode( getData ) )
			{
				return;
			}

			this.CommonErrorPopUp( getData );
		}
		else
		{
			//	読んだデータをロード.
			if( this.m_setting_info.message_data.message.GetIsRead() != 1 )
			{
				//	実績報酬.
				this.Request();
			}
			else
			{
				//	閉じた時にロード.
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

				this.OnListReLoadEvent();
			}
		}
	}

	//-----------------------------------------------------//
	/**
	 * @brief 閉じた時.
	 */
	private void OnCloseEvent()
	{
		// Close requests are ignored while a web view is shown, so a tap or back key does not
		// close the popup underneath it.
		if( AppMenuWebViewWindowComponent.IsShow() == true )
		{
			return;
		}

		if( this.m_setting_info.close_prg != null )
		{
			this.m_setting_info.close_prg();
		}
	}

	/**
	 * @brief リストリロード.
	 */
	private void OnListReLoadEvent()
	{
		// Clears the direction flag first, as this is the end point of every effect and most
		// result dialogs.
		this.m_is_playing_direction	= false;

		if( this.m_setting_info.reload_prg != null )
		{
			// A single claim wraps message_data in a one-element array, so the caller always gets
			// an array whichever path ran.
			this.m_setting_info.reload_prg
			(
				this.m_setting_info.index,
				(this.m_setting_info.lump_message_data == null )? new AppMenuMessageListComponent.stPresentInfo[]{this.m_setting_info.message_data} : this.m_setting_info.lump_message_data, 
				true
			);
		}
	}

	//-----------------------------------------------------//
	/**
	 * @brief 個別メッセージ閲覧.
	 */
	private void ResponseReadOnlyMessage()
	{
		AppMenuReqHttpSequencer.sReqInfo getData	= new AppMenuReqHttpSequencer.sReqInfo();
		AppMenuReqHttpSequencer.Instance().GetRequestInfo( this.m_request_handle, out getData );
		// Same error handling as the other responses; on success the filter is hidden and the list
		// reloaded.
		if( getData.httpInfo.httpSeq.IsError() )
		{
			//	ローカル止めたかも.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

			if( this.CheckCommonErrorCode( getData ) )
			{
				return;
			}

			this.CommonErrorPopUp( getData );
		}
		else
		{
			//	閉じた時にロード.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

			this.OnListReLoadEvent();
		}
	}

	/*
	 * @brief 通信結果（メッセージ）.
	 */
	private void ResponseMessage()
	{
		AppGetPresentRequest request	= null;

		AppMenuReqHttpSequencer.sReqInfo getData	= new AppMenuReqHttpSequencer.sReqInfo();
		AppMenuReqHttpSequencer.Instance().GetRequestInfo( this.m_request_handle, out getData );
		// The request is cast before the error check, so the success branch has the per-message
		// codes and the piece list.
		request		= getData.httpInfo.request as AppGetPresentRequest;

		if( getData.httpInfo.httpSeq.IsError() )
		{
			//	ローカル止めたかも.
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

			if( this.CheckCommonErrorCode( getData ) )
			{
				return;
			}

			this.CommonErrorPopUp( getData );
			return;
		}
		else
		{
			// Each message id maps to a result code; a code not starting with "S" is an error. For
			// example, "E9201" shows the gold limit dialog.
			Dictionary<long, string> codeList	= request.GetResResponseCodeList();
			foreach( KeyValuePair<long, string> pair in codeList )
			{
				// エラーチェック.
				string code	= pair.Value;
				// S始まり以外はエラー始まり.
				if( code.Substring( 0, 1 ).Equals( "S" ) == false )
				{
					if( code == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() )
					{
						// タイトルへ.
						aeRoomManager.GetInstance().ChangeRoom( 24 );
					}
					else if( code == aeHttpResult.eCode.E9200.ToString() )
					{
						// ダイヤ限界.
						AppMessageBox.ShowDiamondOver();
					}
					else if( code == aeHttpResult.eCode.E9201.ToString() )
					{
						// 金限界.
						AppMessageBox.ShowGoldOver( new AppMessageBox.stButton( null, AppMessageBox.stButton.eType.Close ) );
					}
					else if( code == aeHttpResult.eCode.E0430.ToString() ||
							code == aeHttpResult.eCode.E0451.ToString() ||
							code == aeHttpResult.eCode.E0704.ToString() )
					{
						// 経験値限界.
						AppMessageBox.ShowExpOver( new AppMessageBox.stButton( null ) );
					}
					else if( code == aeHttpResult.eCode.E9204.ToString() )
					{
						// フレポ限界.
						AppMessageBox.ShowFriendPointOver( new AppMessageBox.stButton( null ) );

					}
					else if( code == aeHttpResult.eCode.E9205.ToString() )
					{
						// フレポ限界.
						AppMessageBox.ShowFriendPointOver( new AppMessageBox.stButton( null ) );
					}
					else if( code == aeHttpResult.eCode.E9206.ToString() )
					{
						// カード限界.
						AppMessageBox.ShowOK
						(
							AppLocalize.GetInstance().GetMsg(902),
							string.Format( AppLocalize.GetInstance().GetMsg(937), code ),
							new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ),
							new AppMessageBox.stBoxState( "ScaleStart", true )
						);
					}
					else if( code == aeHttpResult.eCode.E9207.ToString() )
					{
						// 経験値限界.
						AppMessageBox.ShowExpOver( new AppMessageBox.stButton( null ) );
					}
					else
					{
						// 上記以外は未定義.
						AppMessageBox.ShowOK
						(
							string.Empty,
							string.Format( AppLocalize.GetInstance().GetMsg(1900), code ),
							new AppMessageBox.stButton( this.UnkownError, AppMessageBox.stButton.eType.OK ),
							new AppMessageBox.stBoxState( "ScaleStart", true )
						);
					}
					// The first error code ends processing, so later codes are not examined and
					// player info is not refreshed.
					GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );
					return;
				}
			}

			// On success the header player info is refreshed before the result dialog, so it
			// already shows the new totals.
			GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

			//	表示関連.
			if( this.m_setting_info.message_data.message == null )
			{
				//	閲覧のみ.
				this.OnListReLoadEvent();
			}
			else
			{
				//	表示.
				if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Diamond )
				{
					AppMessageBox.ShowShort
					(
						AppLocalize.GetInstance().GetMsg( 933 ),
						string.Format
						(
							AppLocalize.GetInstance().GetMsg( 904 ),
							this.m_setting_info.message_data.message.GetAttachItemNum()
						),
						new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
						new AppMessageBox.stBoxState( "ScaleStart", true ),
						false
					);
				}
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Gold )
				{
					AppMessageBox.ShowShort
					(
						AppLocalize.GetInstance().GetMsg( 933 ),
						string.Format
						(
							AppLocalize.GetInstance().GetMsg( 905 ),
							this.m_setting_info.message_data.message.GetAttachItemNum()
						),
						new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
						new AppMessageBox.stBoxState( "ScaleStart", true ),
						false
					);
				}
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.PoolExp )
				{
					AppMessageBox.ShowShort
					(
						AppLocalize.GetInstance().GetMsg( 933 ),
						string.Format
						(
							AppLocalize.GetInstance().GetMsg( 941 ),
							this.m_setting_info.message_data.message.GetAttachItemNum()
						),
						new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
						new AppMessageBox.stBoxState( "ScaleStart", true ),
						false
					);
				}
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.FriendPoint )
				{
					AppMessageBox.ShowShort
					(
						AppLocalize.GetInstance().GetMsg( 933 ),
						string.Format
						(
							AppLocalize.GetInstance().GetMsg( 909 ),
							this.m_setting_info.message_data.message.GetAttachItemNum()
						),
						new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
						new AppMessageBox.stBoxState( "ScaleStart", true ),
						false
					);
				}
				//	ユニット.
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Unit )
				{
					// A unit that was auto-sold shows the sold text. Without a snapshot (unit not
					// owned before), a plain obtained text is shown. Otherwise the enhancement
					// effect plays.
					if( this.m_before_user_data[0].is_auto_sell == true )
					{
						AppUnitMasterData m_data	= AppDataUtil.QueryUnitMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
						AppMessageBox.ShowShort
						(
							AppLocalize.GetInstance().GetMsg( 933 ),
							string.Format
							(
								AppLocalize.GetInstance().GetMsg( 940 ),
								m_data.GetName()
							),
							new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
							new AppMessageBox.stBoxState( "ScaleStart", true ),
							false
						);

						AppDataUtil.DisposeData( m_data );
					}
					else if( this.m_before_user_data[0].unit == null )
					{
						AppUnitMasterData m_data	= AppDataUtil.QueryUnitMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
						AppMessageBox.ShowShort
						(
							AppLocalize.GetInstance().GetMsg( 933 ),
							string.Format
							(
								AppLocalize.GetInstance().GetMsg( 906 ),
								m_data.GetName(),
								this.m_setting_info.message_data.message.GetAttachItemNum()
							),
							new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
							new AppMessageBox.stBoxState( "ScaleStart", true ),
							false
						);

						AppDataUtil.DisposeData( m_data );
					}
					else
					{
						AppModuleGimmickAutoEnhanceComponent gimmick	= AppModuleGimmickAutoEnhanceComponent.GetInstance();
						AppModuleGimmickAutoEnhanceComponent.stUnitInfo unit_info	= new AppModuleGimmickAutoEnhanceComponent.stUnitInfo();

						// The before side is the snapshot copy and the after side is the live
						// owned unit, so the effect shows the change made by the claim.
						unit_info.base_before_data	= this.m_before_user_data[0].unit;
						unit_info.base_after_data	= this.GetUserUnitData( this.m_setting_info.message_data.message.GetAttachItemId() );

						// One level-1 material is built per attached unit; for example, an
						// attached count of 3 gives three material entries.
						unit_info.material_data		= new AppUnitUserData[this.m_setting_info.message_data.message.GetAttachItemNum()];
						for( int i=0; i<this.m_setting_info.message_data.message.GetAttachItemNum(); i++ )
						{
							AppUnitUserData u_data	= new AppUnitUserData();
							u_data.SetUnitId( this.m_setting_info.message_data.message.GetAttachItemId() );
							u_data.SetLevel( 1 );
							u_data.ReflectFromMasterData();

							unit_info.material_data[i]	= u_data;
						}
						unit_info.atlas				= this.m_before_user_data[0].atlas;
						unit_info.func_end			= this.OnListReLoadEvent;

						gimmick.Prepare( unit_info );
						// The flag stays true until func_end runs OnListReLoadEvent.
						this.m_is_playing_direction	= true;
					}
				}
				//	アビリティ.
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Ability )
				{
					if( this.m_before_user_data[0].is_auto_sell == true )
					{
						AppAbilityMasterData m_data	= AppDataUtil.QueryAbilityMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
						AppMessageBox.ShowShort
						(
							AppLocalize.GetInstance().GetMsg( 933 ),
							string.Format
							(
								AppLocalize.GetInstance().GetMsg( 940 ),
								m_data.GetName()
							),
							new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
							new AppMessageBox.stBoxState( "ScaleStart", true ),
							false
						);

						AppDataUtil.DisposeData( m_data );
					}
					else
					{
						// Abilities use the shared auto-enhance helper with a one-item list. If
						// Prepare fails, a plain text dialog uses the snapshot's name.
						if( this.m_auto_enhance == null )
						{
							this.m_auto_enhance	= new AppModuleGimmickAutoEnhance();
						}

						aeList<AppModuleGimmickAutoEnhance.stItemInfo> list	= new aeList<AppModuleGimmickAutoEnhance.stItemInfo>();
						AppModuleGimmickAutoEnhance.stItemInfo info	= new AppModuleGimmickAutoEnhance.stItemInfo();
						info.item_atlas	= this.m_before_user_data[0].atlas;
						info.item_id	= this.m_setting_info.message_data.message.GetAttachItemId();
						info.item_type	= this.m_setting_info.message_data.message.GetAttachItemKind();
						list.Add( info );

						if( this.m_auto_enhance.Prepare( list, this.OnListReLoadEvent ) == true )
						{
							this.m_auto_enhance.Play();

							this.m_is_playing_direction	= true;
						}
						else
						{
							AppMessageBox.ShowShort
							(
								AppLocalize.GetInstance().GetMsg( 933 ),
								string.Format
								(
									AppLocalize.GetInstance().GetMsg( 907 ),
									this.m_before_user_data[0].ability.GetMasterData().GetName(),
									this.m_setting_info.message_data.message.GetAttachItemNum()
								),
								new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
								new AppMessageBox.stBoxState( "ScaleStart", true ),
								false
							);
						}
					}
				}
				//	称号.
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Rankname )
				{
					AppRanknameMasterData data	= AppDataUtil.QueryRanknameMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
					AppMessageBox.ShowShort
					(
						AppLocalize.GetInstance().GetMsg( 933 ),
						string.Format
						(
							AppLocalize.GetInstance().GetMsg( 958 ),
							data.GetName()
						),
						new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
						new AppMessageBox.stBoxState( "ScaleStart", true ),
						false
					);

					AppDataUtil.DisposeData( data );
				}
				//	アイテム.
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.CapItem )
				{
					AppItemMasterData i_data	= AppDataUtil.QueryItemMasterData( this.m_setting_info.message_data.message.GetAttachItemId() );
					AppMessageBox.ShowShort
					(
						AppLocalize.GetInstance().GetMsg( 933 ),
						string.Format
						(
							AppLocalize.GetInstance().GetMsg( 936 ),
							i_data.GetName(),
							this.m_setting_info.message_data.message.GetAttachItemNum()
						),
						new AppMessageBox.stButton[]{ new AppMessageBox.stButton( this.OnListReLoadEvent, AppMessageBox.stButton.eType.OK ) },
						new AppMessageBox.stBoxState( "ScaleStart", true ),
						false
					);

					AppDataUtil.DisposeData( i_data );
				}
				//	ピース.
				else if( this.m_setting_info.message_data.message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Piece )
				{
					//	ピースゲット演出.
					AppModuleGimmickPieceComponent.stGimmickInfo info	= new AppModuleGimmickPieceComponent.stGimmickInfo();

					//	既存ピースデータ.
					aeList<AppPieceMasterData> get_pieces	= new aeList<AppPieceMasterData>();
					// The piece master data queried here stays in get_pieces for the effect and is
					// not disposed in this method.
					get_pieces.Add( AppDataUtil.QueryPieceMasterData( this.m_setting_info.message_data.message.GetAttachItemId() ) );

					// The count list is rebuilt so only counts from this response are shown as the
					// before state.
					this.m_before_user_data[0].have_piece_count_list	= new int[6];

					// Without the request object there are no piece counts, so the method returns
					// without starting the effect.
					if( request == null )
					{
						return;
					}

					//	ピースデータ.
					foreach( KeyValuePair<int, int> pair_pieces in request.GetResRelPieceList() )
					{
						AppPieceMasterData p_data	= AppDataUtil.QueryPieceMasterData( pair_pieces.Key );
						// Only pieces in the same series as the granted one are counted;
						// GetRelItemSeq must be 0 to 5 to fit the six slots.
						if( p_data.GetRelItemId() == get_pieces[0].GetRelItemId() )
						{
							this.m_before_user_data[0].have_piece_count_list[p_data.GetRelItemSeq()]	= pair_pieces.Value;
						}

						AppDataUtil.DisposeData( p_data );
					}

					//	情報解析.
					info.before_view	= this.m_before_user_data[0].have_piece_count_list;
					info.atlas			= this.m_before_user_data[0].atlas;
					info.get_pieces		= get_pieces;
					info.func_end		= this.OnListReLoadEvent;

					AppModuleGimmickPieceComponent.GetInstance().Prepare( info );
					AppModuleGimmickPieceComponent.GetInstance().Play();
					this.m_is_playing_direction	= true;
				}
				else
				{
					this.OnListReLoadEvent();
				}
			}
		}
	}

	/*
	 * @brief 通信結果（一括処理）.
	 */
	private void ResponseLumpMessage()
	{
		// The filter is hidden before the result is read, so the summary or error dialog is not
		// covered by it.
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Http );

		AppMenuReqHttpSequencer.sReqInfo getData	= new AppMenuReqHttpSequencer.sReqInfo();
		AppMenuReqHttpSequencer.Instance().GetRequestInfo( this.m_request_handle, out getData );
		if( getData.httpInfo.httpSeq.IsError() )
		{
			// 通信エラー.
			if( this.CheckCommonErrorCode( getData ) )
			{
				return;
			}

			this.CommonErrorPopUp( getData );
			return;
		}
		else
		{
			GlobalMenu.AppGlobalMenu.Instance().UpdatePlayerInfo();

			//	正常取得最初の一回だけポップアップ.
			AppGetPresentRequest request	= getData.httpInfo.request as AppGetPresentRequest;

			int count	= 0;

			Dictionary<long, string> codeList	= request.GetResResponseCodeList();

			aeList<AppModuleGimmickAutoEnhance.stItemInfo> auto_list	= new aeList<AppModuleGimmickAutoEnhance.stItemInfo>();
			Dictionary<int, stDirectionInfo> piece_list	= new Dictionary<int, stDirectionInfo>();
			Dictionary<int, string> item	= new Dictionary<int, string>();

			// 項目作成.
			foreach( KeyValuePair<long, string> pair in codeList )
			{
				// エラーチェック.
				string code	= pair.Value;
				// S始まり以外はエラー始まり.
				if( code.Substring( 0, 1 ).Equals( "S" ) == true )
				{
					int i=0;
					// Finds the lump index of the message with this id. Each response id must
					// match an entry, since i is used as an index after the loop.
					for( i=0; i<this.m_setting_info.lump_message_data.Length; i++ )
					{
						if( pair.Key == this.m_setting_info.lump_message_data[i].message.GetId() )
						{
							break;
						}
					}

					// Currency amounts add up as strings per kind; for example, two gold messages
					// of 100 and 250 give "350".
					if( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Gold ||
						this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.FriendPoint ||
						this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.PoolExp ||
						this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Diamond ||
						this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.EventPoint )
					{
						//既存データがあるか.
						if( item.ContainsKey( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() ) == true )
						{
							item[this.m_setting_info.lump_message_data[i].message.GetAttachItemKind()]	=
							( int.Parse( item[this.m_setting_info.lump_message_data[i].message.GetAttachItemKind()] ) + this.m_setting_info.lump_message_data[i].message.GetAttachItemNum() ).ToString();
						}
						else
						{
							item[this.m_setting_info.lump_message_data[i].message.GetAttachItemKind()]	=
							this.m_setting_info.lump_message_data[i].message.GetAttachItemNum().ToString();
						}
					}
					// Cap items get one formatted line each, joined with newlines under a single
					// dictionary key.
					if( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.CapItem )
					{
						//既存データがあるか.
						if( item.ContainsKey( (int)AppDataConst.eItemKind.CapItem ) == true )
						{
							AppItemMasterData idata	= AppDataUtil.QueryItemMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.CapItem]	= item[(int)AppDataConst.eItemKind.CapItem] + "\n" +
							string.Format
							(
								AppLocalize.GetInstance().GetMsg( 959 ),
								idata.GetName(),
								this.m_setting_info.lump_message_data[i].message.GetAttachItemNum()
							);

							AppDataUtil.DisposeData( idata );
						}
						else
						{
							AppItemMasterData idata	= AppDataUtil.QueryItemMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.CapItem]	= string.Format
							(
								AppLocalize.GetInstance().GetMsg( 959 ),
								idata.GetName(),
								this.m_setting_info.lump_message_data[i].message.GetAttachItemNum()
							);

							AppDataUtil.DisposeData( idata );
						}
					}
					else if( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Rankname )
					{
						//既存データがあるか.
						if( item.ContainsKey( (int)AppDataConst.eItemKind.Rankname ) == true )
						{
							AppRanknameMasterData idata	= AppDataUtil.QueryRanknameMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.Rankname]	= item[(int)AppDataConst.eItemKind.Rankname] + "\n" +
							string.Format
							(
								AppLocalize.GetInstance().GetMsg( 957 ),
								idata.GetName()
							);

							AppDataUtil.DisposeData( idata );
						}
						else
						{
							AppRanknameMasterData idata	= AppDataUtil.QueryRanknameMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.Rankname]	= string.Format
							(
								AppLocalize.GetInstance().GetMsg( 957 ),
								idata.GetName()
							);

							AppDataUtil.DisposeData( idata );
						}
					}
					else if( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Unit )
					{
						//既存データがあるか.
						if( item.ContainsKey( (int)AppDataConst.eItemKind.Unit ) == true )
						{
							AppUnitMasterData idata	= AppDataUtil.QueryUnitMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.Unit]	= item[(int)AppDataConst.eItemKind.Unit] + "\n" +
							string.Format
							(
								AppLocalize.GetInstance().GetMsg( 960 ),
								idata.GetName(),
								this.m_setting_info.lump_message_data[i].message.GetAttachItemNum()
							);

							AppDataUtil.DisposeData( idata );
						}
						else
						{
							AppUnitMasterData idata	= AppDataUtil.QueryUnitMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.Unit]	= string.Format
							(
								AppLocalize.GetInstance().GetMsg( 960 ),
								idata.GetName(),
								this.m_setting_info.lump_message_data[i].message.GetAttachItemNum()
							);

							AppDataUtil.DisposeData( idata );
						}

						// Units and abilities join one shared auto-enhance list, each using the
						// atlas loaded for its snapshot i.
						AppModuleGimmickAutoEnhance.stItemInfo info	= new AppModuleGimmickAutoEnhance.stItemInfo();
						info.item_atlas	= this.m_before_user_data[i].atlas;
						info.item_id	= this.m_setting_info.lump_message_data[i].message.GetAttachItemId();
						info.item_type	= this.m_setting_info.lump_message_data[i].message.GetAttachItemKind();
						auto_list.Add( info );
					}
					else if( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Ability )
					{
						//既存データがあるか.
						if( item.ContainsKey( (int)AppDataConst.eItemKind.Ability ) == true )
						{
							AppAbilityMasterData idata	= AppDataUtil.QueryAbilityMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.Ability]	= item[(int)AppDataConst.eItemKind.Ability] + "\n" +
							string.Format
							(
								AppLocalize.GetInstance().GetMsg( 960 ),
								idata.GetName(),
								this.m_setting_info.lump_message_data[i].message.GetAttachItemNum()
							);

							AppDataUtil.DisposeData( idata );
						}
						else
						{
							AppAbilityMasterData idata	= AppDataUtil.QueryAbilityMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.Ability]	= string.Format
							(
								AppLocalize.GetInstance().GetMsg( 960 ),
								idata.GetName(),
								this.m_setting_info.lump_message_data[i].message.GetAttachItemNum()
							);

							AppDataUtil.DisposeData( idata );
						}

						AppModuleGimmickAutoEnhance.stItemInfo info	= new AppModuleGimmickAutoEnhance.stItemInfo();
						info.item_atlas	= this.m_before_user_data[i].atlas;
						info.item_id	= this.m_setting_info.lump_message_data[i].message.GetAttachItemId();
						info.item_type	= this.m_setting_info.lump_message_data[i].message.GetAttachItemKind();
						auto_list.Add( info );
					}
					else if( this.m_setting_info.lump_message_data[i].message.GetAttachItemKind() == (int)AppDataConst.eItemKind.Piece )
					{
						//既存データがあるか.
						if( item.ContainsKey( (int)AppDataConst.eItemKind.Piece ) == true )
						{
							AppPieceMasterData idata	= AppDataUtil.QueryPieceMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.Piece]	= item[(int)AppDataConst.eItemKind.Piece] + "\n" +
							string.Format
							(
								AppLocalize.GetInstance().GetMsg( 961 ),
								idata.GetName(),
								this.m_setting_info.lump_message_data[i].message.GetAttachItemNum()
							);

							AppDataUtil.DisposeData( idata );
						}
						else
						{
							AppPieceMasterData idata	= AppDataUtil.QueryPieceMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );

							item[(int)AppDataConst.eItemKind.Piece]	= string.Format
							(
								AppLocalize.GetInstance().GetMsg( 961 ),
								idata.GetName(),
								this.m_setting_info.lump_message_data[i].message.GetAttachItemNum()
							);

							AppDataUtil.DisposeData( idata );
						}

						// Pieces are grouped by series id so one effect plays per series.
						// stDirectionInfo is a struct, but get_pieces is a shared list reference,
						// so Add on the copy still reaches the stored entry.
						AppPieceMasterData data	= AppDataUtil.QueryPieceMasterData( this.m_setting_info.lump_message_data[i].message.GetAttachItemId() );
						if( data != null )
						{
							//	シリーズでまとめて演出.
							if( piece_list.ContainsKey( data.GetRelItemId() ) == true )
							{
								stDirectionInfo info	= piece_list[data.GetRelItemId()];
								info.piece_info.get_pieces.Add( data );
							}
							else
							{
								stDirectionInfo info	= new stDirectionInfo();
								info.piece_info.get_pieces	= new aeList<AppPieceMasterData>();
								info.piece_info.get_pieces.Add( data );
								// The first piece of a series supplies the atlas, and the counts
								// already owned in that series, read from the response.
								info.piece_info.atlas		= this.m_before_user_data[i].atlas;

								//	既存ピースデータ.
								this.m_before_user_data[i].have_piece_count_list	= new int[6];
								foreach( KeyValuePair<int, int> pair_pieces in request.GetResRelPieceList() )
								{
									AppPieceMasterData p_data	= AppDataUtil.QueryPieceMasterData( pair_pieces.Key );
									if( p_data.GetRelItemId() == data.GetRelItemId() )
									{
										this.m_before_user_data[i].have_piece_count_list[p_data.GetRelItemSeq()]	= pair_pieces.Value;
									}

									AppDataUtil.DisposeData( p_data );
								}

							info.piece_info.before_view			= this.m_before_user_data[i].have_piece_count_list;
							// NextDirection is the completion callback, so each series effect
							// passes control to the next queued entry.
							info.piece_info.func_end			= this.NextDirection;
							info.direction_type					= eDirection.PieceGet;
							piece_list.Add( data.GetRelItemId(), info );
							}
						}
					}

					// count goes up once per successful message and becomes the number shown in
					// the summary title.
					count++;
				}
			}

			// The auto-enhance entry is queued first and then one piece entry per series, so the
			// effects play in that order after the summary.
			if( auto_list.GetCount() > 0 )
			{
				stDirectionInfo info	= new stDirectionInfo();
				info.direction_type	= eDirection.AutoEnhance;
				info.card_info	= auto_list;
				this.m_direction_info_list.Add( info );
			}
			foreach( stDirectionInfo info in piece_list.Values )
			{
				this.m_direction_info_list.Add( info );
			}

			this.ShowLumpEndPopUp( count, item );
		}
	}

	/**
	 * @brief 不明なエラー.
	 */
	private void UnkownError()
	{
		// OK on the unknown-code dialog leaves this screen by changing to room 24.
		aeRoomManager.GetInstance().ChangeRoom( 24 );
	}

	/**
	 * @brief ユーザーユニットデータ取得.
	 */
	private AppUnitUserData GetUserUnitData( int unit_master_id )
	{
		// Returns the first owned unit whose master id matches, as the live object in the user's
		// list, or null when none matches.
		List<AppUnitUserData> list	= AppApplicationManager.GetUserDataInstance().GetUnitList();
		for( int i=0; i<list.Count; i++ )
		{
			if( list[i].GetMasterData().GetId() == unit_master_id )
			{
				return list[i];
			}
		}

		return null;
	}

	/**
	 * @brief ユーザーアビリティデータ取得.
	 */
	private AppAbilityUserData GetUserAbilityData( int unit_master_id )
	{
		// Same search over the user's independent ability list, returning the live object or null.
		List<AppAbilityUserData> list	= AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
		for( int i=0; i<list.Count; i++ )
		{
			if( list[i].GetMasterData().GetId() == unit_master_id )
			{
				return list[i];
			}
		}

		return null;
	}

	//-----------------------------------------------------//
	/**
	 * @brief WebViewを生成する関数.
	 */
	private void InitWebView( string url, eWebViewType type )
	{
		AppMenuWebViewWindowComponent.stSettingInfo info;
		info = new AppMenuWebViewWindowComponent.stSettingInfo();
		// News passes OnEndWebView for both end and cancel. Achievement sets end to
		// RequestDiffData, so closing normally fetches fresh data and claims the reward.
		switch( type )
		{
			case eWebViewType.News:
				//	続きを表示するときに初期化する関数.
				info.end_prg	= this.OnEndWebView;
				//	LINK切る時の要はクローズ.
				info.cancel_prg = this.OnEndWebView;
				// The news path is appended to the web view domain; for achievements, the passed
				// URL is not used.
				info.url		= AppModuleConstHelper.GetWebViewDomain() + url;
				break;
			case eWebViewType.Achievement:
				//	続きを表示するときに初期化する関数.
				info.end_prg	= this.RequestDiffData;
				//	LINK切る時の要はクローズ.
				info.cancel_prg = this.OnEndWebView;
				info.url		= AppModuleConstHelper.GetWebViewDomain() + AppModuleConstHelper.GetAchievementURL();
				break;
		}
		AppMenuWebViewWindowComponent.GetInstance().Show( info );
	}

	/** 
	 * @brief Webを閉じたとき.
	 */
	private void OnEndWebView()
	{
		
	}

	/**
	 * @brief 通信エラーチェック.
	 */
	private bool CheckCommonErrorCode( AppMenuReqHttpSequencer.sReqInfo data )
	{
		// Returns true after changing to room 24 for the to-title code, and callers then stop
		// handling the response.
		if( data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() )
		{
			//	タイトルにいかざる終えない.
			aeRoomManager.GetInstance().ChangeRoom( 24 );
			return true;
		}

		return false;
	}

	/**
	 * @brief 通信エラーポップアップ.
	 */
	private void CommonErrorPopUp( AppMenuReqHttpSequencer.sReqInfo data )
	{
		// OK leads to CommonErrorPopUpSelOK, which hides the Normal filter and changes to room 24.
		AppMessageBox.ShowOK
		(
			string.Empty,
			string.Format( AppLocalize.GetInstance().GetMsg(1901), data.httpInfo.httpSeq.GetErrCode() ),
			new AppMessageBox.stButton( this.CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK ),
			new AppMessageBox.stBoxState( "ScaleStart", true )
		);
	}

	/**
	 * @brief 通信エラーYES.
	 */
	private void CommonErrorPopUpSelOK()
	{
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter( GlobalMenu.eFrontFilterFlgID.Normal );

		// タイトルへ.
		aeRoomManager.GetInstance().ChangeRoom( 24 );
	}

	//-----------------------------------------------------//
	/*
	 * @brief 有効なタッチかどうか.
	 */
	public bool CheckTouch()
	{
		// Counts a tap only when the camera reference exists, so a popup that was never given a
		// camera never closes on touch.
		if( this.CAMERA == null )
		{
			return false;
		}

		int idx = -1;
		for( int i = 0; i < aeInput.aeTouch.GetCount(); i++ ){
			// Stops at the first touch found in the Ended or Canceled phase; other phases continue
			// the loop without setting idx.
			if( idx != -1 ){break;}

			switch( aeInput.aeTouch.GetTouches()[i].phase ){
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					// This break leaves only the switch, so the code below records this touch's
					// index.
					break;
				default: continue;
			}

			idx = i;
		}

		// クリックしていない
		if( idx == -1 ) { return false; }

		// フリックしている(タップ時間オーバー)
		if( AppMenuInput.Instance().GetCurrentTapTime( idx ) > 0.50f ){ return false; }

		// フリックしている(移動距離オーバー)
		if( AppMenuInput.Instance().GetCurrentMaxMagnitude( idx ) > 50.00f ){ return false; }

		return true;
	}

	//-----------------------------------------------------//
	/**
	 * @brief 演出中フラグを取得.
	 */
	public bool GetIsPlayingDirection()
	{
		// Lets callers hold back their own actions while a grant effect or effect queue is
		// running.
		return this.m_is_playing_direction;
	}
}
