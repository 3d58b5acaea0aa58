/*
 * Shows the player's decks as a looping carousel of panels that the user flicks left and right.
 * UpdateDeck rebuilds m_list from the user data and asks AppMenuAssetBundleRequest for each unit's
 * asset under REQUEST_NAME, and OnEndAssets then attaches the loaded objects to the matching
 * entries by handle. Show must follow UpdateDeck, because it reads m_list; if the request is still
 * open it parks in WaitAssets and is called again through OnEndWaitAssets. In the Action state,
 * flicks drive MoveRight or MoveLeft, which rotate panel contents and start an animation.
 * UpdateAction then finishes the move and reports the new deck index through the callback given to
 * Initialize.
 */
using UnityEngine;
using System.Collections.Generic;
using aeAnimationEngine;

/// <summary>
/// デッキ制御
/// </summary>
public class AppMenuDeckViewComponent : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// アセット要求で使用する識別名
	/// </summary>
	public const string REQUEST_NAME = "AppMenuDeckViewComponent";
	/// <summary>
	/// カーソル
	/// </summary>
	[SerializeField]
	private ae2DAnimatorComponent m_cursor;
	/// <summary>
	/// デッキ画面用パネル
	/// </summary>
	[SerializeField]
	private ae2DAnimatorComponent m_deckPanelList;
	/// <summary>
	/// パネルセット用
	/// </summary>
	[SerializeField]
	private AppMenuDeckViewGroupComponent[] m_deckItem;
	/// <summary>
	/// デッキテキスト
	/// </summary>
	[SerializeField]
	private aeNGUILabelExtend m_deckText;
	/// <summary>
	/// 選択中のデッキ表示用アイコン
	/// </summary>
	[SerializeField]
	private AppMenuDeckSelIcon m_deckSelIcon;
	/// <summary>
	/// フリックやタップ等、操作するエリア
	/// </summary>
	[SerializeField]
	private BoxCollider m_flickArea;
	/// <summary>
	/// 設定情報
	/// </summary>
	private sSettingInfo m_settingInfo;
	/// <summary>
	/// デッキデータリスト
	/// </summary>
	private List<sDeckListInfo> m_list;
	/// <summary>
	/// デッキ番号
	/// </summary>
	private int m_selDeckIndex = 0;
	/// <summary>
	/// 選択デッキ
	/// </summary>
	private int m_selDeckItemIndex;
	/// <summary>
	/// 表示状態
	/// </summary>
	private ePanelViewType m_viewType;
	/// <summary>
	/// 状態
	/// </summary>
	private eAnimState m_animState;
	/// <summary>
	/// デッキ情報更新で受け取る情報
	/// </summary>
	private sDeckReqInfo m_reqDeckInfo;
	/// <summary>
	/// 操作無効フラグ
	/// </summary>
	private bool m_inActiveFlick = false;

	//==============================================================
	// 初期化

	/// <summary>
	/// 解放
	/// </summary>
	public void Release()
	{
		// Invalid makes Update do nothing, so no animation or flick handling runs after release.
		this.SetRno((int)eStatus.Invalid, 0, 0);
		// Panel 1 becomes the centre panel again, matching Initialize.
		m_selDeckItemIndex = 1;
		m_selDeckIndex = 0;
		m_inActiveFlick = false;
		m_deckSelIcon.Release();

		if (m_cursor != null)
		{
			m_cursor.SetActive(false);
		}

		if (m_list != null)
		{
			for(int i = 0; i < m_list.Count; ++i)
			{
				// sDeckListInfo is a struct, so Clear runs on a copy; writing the copy back stores
				// the entry whose list was disposed and nulled.
				sDeckListInfo info = m_list[i];
				info.Clear();
				m_list[i] = info;
			}
			m_list.Clear();
			m_list = null;
		}
		for (int cnt = 0; cnt < m_deckItem.Length; ++cnt)
			m_deckItem[cnt].DeleteButton();

		// Unregisters the OnFlick callback that InitButtonEvent registered.
		AppMenuInput.Instance().ReleaseFlickCallback();
		// This nulls the callback object; Set in Initialize creates a new one when it finds null.
		m_settingInfo.Clear();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public bool Initialize(sSettingInfo info)
	{
		if (m_deckPanelList == null)
		{
			aeDebug.Warning("初期化失敗");
			return false;
		}
		// Panels stay hidden until Show activates them.
		m_deckPanelList.SetActive(false);
		m_inActiveFlick = false;
		// Index 1 of m_deckItem is the centre panel; InitDeckPanel puts the selected deck there,
		// with its neighbours on either side.
		m_selDeckItemIndex = 1;
		m_selDeckIndex = AppApplicationManager.GetUserDataInstance().GetCurDeckIdx();
		m_viewType = ePanelViewType.Status;
		m_animState = eAnimState.None;
		m_settingInfo.Set(info);
		m_deckSelIcon.CreateIconList(AppApplicationManager.GetUserDataInstance().GetDeckNumMax(), m_selDeckIndex);

		InitButtonEvent();

		// Initialize stops short of Action, the only state with per-frame work; Show moves there.
		this.SetRno((int)eStatus.Initialize, 0, 0);

		return true;
	}

	/// <summary>
	/// ボタン関係の初期化
	/// </summary>
	private void InitButtonEvent()
	{
		// フリック登録
		AppMenuInput.Instance().RegistFlickCallback(OnFlick);
		// デッキパネルのボタン登録(ステータスとメインスキル)
		for (int cnt = 0; cnt < m_deckItem.Length; ++cnt)
			m_deckItem[cnt].RegistButton(m_settingInfo.btnPri, cnt);
	}

	//==============================================================
	// 更新

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// m_rno0 holds the state last set through SetRno.
		eStatus status = (eStatus)m_rno0;

		switch (status)
		{
		case eStatus.Invalid:			// NOP
			break;

		case eStatus.Standby:			// 待機中
			break;

		case eStatus.Initialize:		// 初期化
			break;

		case eStatus.WaitAssets:		// 別窓待ち
			break;

		case eStatus.Action:			// 操作中
			UpdateAction();
			break;

		case eStatus.EndMenu:			// 終了
			break;
		}
	}

	/// <summary>
	/// 操作中の更新
	/// </summary>
	private void UpdateAction()
	{
		// The animators are advanced by hand here, so cursor and panel animations progress only
		// while in Action.
		m_cursor.Execution();
		m_deckPanelList.Execution();

		switch (m_animState)
		{
		case eAnimState.None:
			// The first frame after Show opens input by moving to Idling; MoveRight, MoveLeft and
			// OnFlick accept nothing before that.
			m_animState = eAnimState.Idling;
			break;
		case eAnimState.Idling:
			break;
		case eAnimState.Move:
			// While the rotation plays, the clear front filter shown by the move also blocks
			// flicks; it is lifted only when the clip ends.
			if (m_deckPanelList.IsPlayEnd())
			{
				InitDeckSelIcon();
				InitDeckText();
				m_animState = eAnimState.Idling;
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
				if (m_settingInfo.callback != null &&
					 m_settingInfo.callback.original != null)
				{
					// The stored callback is kept untyped in original and is cast back to
					// OnSelectEnd, then called with the newly selected deck index.
					AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd endEvent
						 = (AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd)m_settingInfo.callback.original;
					if (AppUIHelper.IsActiveDelegate(endEvent))
					{
						endEvent(m_selDeckIndex);
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Show()
	{
		//アセットバンドル読み込み中か
		bool is_request_end = AppMenuAssetBundleRequest.Instance().IsEnd(REQUEST_NAME);

		//アセットバンドルの読み込みが終了していない場合
		if (!is_request_end)
		{
			// 読み込み終了後に再度表示を行う
			m_reqDeckInfo.isAssetsBack = false;
			// Overwriting onEnd makes OnEndAssets call OnEndWaitAssets, which runs Show again;
			// isAssetsBack set to false makes OnEndAssets choose onEnd over onBackAssetsEnd.
			m_reqDeckInfo.onEnd = OnEndWaitAssets;
			// The filter stays up while waiting, and the completed Show hides it.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			this.SetRno((int)(eStatus.WaitAssets), 0, 0);
			return;
		}

		if (m_deckPanelList == null)
		{
			aeDebug.Warning("表示に失敗しました");
			return;
		}

		m_deckPanelList.SetActive(true);
		// With a single deck there is nothing to scroll to, so the cursor is hidden and DontMove
		// keeps the state from ever reaching Idling, which refuses every move.
		if (m_list.Count > 1)
		{
			// None turns into Idling on the first UpdateAction.
			m_animState = eAnimState.None;
			m_cursor.SetActive(true);
			if (m_cursor.IsPlayEnd())
			{
				// The idle loop restarts only once it has stopped, and sampling frame 0 shows its
				// first pose at once.
				m_cursor.RePlay("Idling");
				// 0フレーム目のデータを使用するように
				m_cursor.Sampling(0.0f);
			}
		}
		else
		{
			m_animState = eAnimState.DontMove;
			m_cursor.SetActive(false);
		}
		// Panels are filled first, then the selection icon and the text for m_selDeckIndex.
		InitDeckPanel();
		InitDeckSelIcon();
		InitDeckText();
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
		this.SetRno((int)eStatus.Action, 0, 0);
	}

	/// <summary>
	/// 表示切替
	/// </summary>
	public void ChangeViewType(ePanelViewType type)
	{
		// Each group applies the request on its own next Update, and later SetData calls also pass
		// m_viewType.
		m_viewType = type;
		for (int cnt = 0; cnt < m_deckItem.Length; ++cnt)
			m_deckItem[cnt].ReqViewType(m_viewType);
	}

	/// <summary>
	/// デッキ情報更新
	/// </summary>
	public bool UpdateDeck(sDeckReqInfo info)
	{
		//アセットバンドル読み込み中か
		bool is_request_end = AppMenuAssetBundleRequest.Instance().IsEnd(REQUEST_NAME);

		//アセットバンドルの読み込みが終了していない場合
		if (!is_request_end)
		{
			// A refresh cannot start while an earlier request under REQUEST_NAME is still open.
			aeDebug.Warning("デッキ情報更新失敗");
			return false;
		}
		m_reqDeckInfo.Set(info);
		AppUserData player_data = AppApplicationManager.GetUserDataInstance();
		m_cursor.SetActive(false);

		if (m_list != null)
		{
			// Each entry is disposed and written back, as in Release, but the list object itself
			// is kept for reuse.
			for (int i = 0; i < m_list.Count; ++i)
			{
				sDeckListInfo info_r = m_list[i];
				info_r.Clear();
				m_list[i] = info_r;
			}
			m_list.Clear();
		}
		else
		{
			m_list = new List<sDeckListInfo>();
		}
		// With isAssetsBack set, no filter is shown and onEnd is called before the assets arrive.
		if (!m_reqDeckInfo.isAssetsBack)
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

		// デッキ番号
		m_deckText.text = string.Format(AppLocalize.GetInstance().GetMsg(201), player_data.GetCurDeckIdx() + 1, player_data.GetDeckList().Count);
		// This text uses the user's current deck and the deck list count; InitDeckText later
		// replaces it using m_selDeckIndex and GetDeckNumMax.
		m_deckText.SetDimensions();

		// Every unit request made before EndRequest joins the REQUEST_NAME batch, and OnEndAssets
		// is registered as its completion callback.
		AppMenuAssetBundleRequest.Instance().BeginRequest(REQUEST_NAME, OnEndAssets);
		for (int cnt = 0; cnt < player_data.GetDeckList().Count; ++cnt)
		{
			// キャラ情報
			sDeckListInfo deck_info = new sDeckListInfo();
			deck_info.list = new aeList<AppStateInfo.stUnitDispInfo>(32);
			AppDeckUserData deck_data = player_data.GetDeckList()[cnt];
			for (int i = 0; i < deck_data.GetSetUnitList().Count; ++i)
			{
				AppStateInfo.stUnitDispInfo set_data = new AppStateInfo.stUnitDispInfo();
				set_data.unitInfo.playerData = player_data;
				set_data.unitInfo.unitData = deck_data.GetSetUnitList()[i].GetRefUnit();
				// The flag decides which asset is requested; either way the returned handle is the
				// key OnEndAssets matches loaded assets against.
				if(AppModuleConstHelper.IsChangeDownLoadCIconUrl() == true)
				{
					set_data.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnitIcon(REQUEST_NAME, set_data.unitInfo.unitData.GetMasterData(), false);
				}
				else
				{
					set_data.assetInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnit(REQUEST_NAME, set_data.unitInfo.unitData.GetMasterData(), false);
				}
				deck_info.list.Add(set_data);
			}
			m_list.Add(deck_info);
		}

		//アセットを更新せずに実体があった場合はコールバックを走らせる
		if(m_reqDeckInfo.isAssetsBack && AppUIHelper.IsActiveDelegate(m_reqDeckInfo.onEnd))
		{
			// This early onEnd is why OnEndAssets calls onBackAssetsEnd instead of onEnd when
			// isAssetsBack is set.
			m_reqDeckInfo.onEnd(this);
		}
		AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_NAME);

		return true;
	}

	/// <summary>
	/// デッキパネル更新
	/// </summary>
	private void InitDeckPanel()
	{
		// Example with three panels, five decks, m_selDeckIndex 0 and m_selDeckItemIndex 1: center
		// is 4 and panleIndex is 0, so panels 0, 1 and 2 get decks 4, 0 and 1, putting the
		// selection in the middle panel. Both indices wrap, so the carousel loops.
		int center = CountDown(m_selDeckIndex, 1, m_list.Count); // 中央の値
		int panleIndex = CountDown(m_selDeckItemIndex, 1, m_deckItem.Length); // 中央のパネル
		for (int cnt = 0; cnt < m_deckItem.Length; ++cnt)
		{
			int dataIndex = CountUp(center, cnt, m_list.Count);
			int setIndex = CountUp(panleIndex, cnt, m_deckItem.Length);
			m_deckItem[setIndex].SetData(m_list[dataIndex].list, m_viewType);
		}
	}

	/// <summary>
	/// デッキ情報のテキスト変更
	/// </summary>
	private bool InitDeckText()
	{
		if (m_deckText == null)
		{
			return false;
		}
		// The selected deck is shown 1-based, out of GetDeckNumMax.
		m_deckText.text = string.Format(AppLocalize.GetInstance().GetMsg(201), m_selDeckIndex + 1, AppApplicationManager.GetUserDataInstance().GetDeckNumMax());
		m_deckText.SetDimensions();
		m_deckText.gameObject.SetActive(true);
		return true;
	}

	/// <summary>
	/// デッキ情報のボタンを光らせるやつ
	/// </summary>
	private bool InitDeckSelIcon()
	{
		if (m_deckSelIcon == null)
		{
			return false;
		}
		// Marks the selected deck in the icon list built by Initialize.
		m_deckSelIcon.SetDeckSprite(m_selDeckIndex);
		return true;
	}

	/// <summary>
	/// 標準の表示状態にする
	/// </summary>
	public void SetDefault()
	{
		if (m_deckPanelList != null)
			m_deckPanelList.SetActive(false);
	}

	/// <summary>
	/// 今選んでるデッキのインデックスを返す
	/// </summary>
	public int GetNowSelDeckIndex()
	{
		return m_selDeckIndex;
	}

	/// <summary>
	/// フリック操作できないようにフラグを立てる
	/// </summary>
	public void SetActiveFlick(bool state)
	{
		// Passing true enables flicks and false makes OnFlick return at once; MoveRight and
		// MoveLeft called directly do not check this flag.
		m_inActiveFlick = !state;
	}

	//================================================================
	// ヘルパー関数

	/// <summary>
	/// 減算
	/// </summary>
	private int CountDown(int start, int down, int length)
	{
		
		// Below zero, length is added as often as needed: CountDown(0, 2, 5) gives -2, then 3.
		int ret = start - down;
		while (ret < 0)
		{
			ret = length + ret;
		}
		return ret;
	}

	/// <summary>
	/// 加算
	/// </summary>
	private int CountUp(int start, int up, int length)
	{
		// At or above length, length is subtracted: CountUp(4, 2, 5) gives 6, then 1.
		int ret = start + up;
		while (ret >= length)
		{
			ret -= length;
		}
		return ret;
	}

	/// <summary>
	/// 右移動
	/// </summary>
	public void MoveRight()
	{
		if (m_deckPanelList == null)
		{
			return;
		}

		// Only an idle carousel moves; a running move, a single deck (DontMove) or the frame
		// before the first UpdateAction all block.
		if (m_animState != eAnimState.Idling)
			return;

		aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

		// 入れ替えるパネルの番号
		int changeIndex = CountUp(m_selDeckItemIndex, 1, m_deckItem.Length);
		// 入れ替えるデータの番号
		int centerIndex = CountDown(m_selDeckIndex, 2, m_list.Count);

		// パネルを先にセット
		m_deckItem[changeIndex].SetData(m_list[centerIndex].list, m_viewType);
		// アニメ再生
		m_deckPanelList.RePlay("ChangeRight_" + m_selDeckItemIndex);
		// The clip name uses the centre panel from before the move, so each clip pairs with one
		// starting layout.
		m_deckPanelList.Sampling(0.0f);
		// Move blocks further input until UpdateAction sees the clip end.
		m_animState = eAnimState.Move;

		// インデックス更新
		m_selDeckItemIndex = CountDown(m_selDeckItemIndex, 1, m_deckItem.Length);
		// Example with three panels, five decks, panel 1 centred on deck 0: panel 2 gets deck 3
		// and ChangeRight_1 plays, then panel 0 becomes the centre with deck 4, and panel 2, now
		// on its left, already holds deck 3, the new left neighbour.
		m_selDeckIndex = CountDown(m_selDeckIndex, 1, m_list.Count);
		// 必要なパネルにデータをセット
		m_deckItem[m_selDeckItemIndex].SetData(m_list[m_selDeckIndex].list, m_viewType);

		//フリッククリア
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Clear,
																														GlobalMenu.eFrontFilterFlgID.Normal, null);
	}

	/// <summary>
	/// 左移動
	/// </summary>
	public void MoveLeft()
	{
		if (m_deckPanelList == null)
		{
			return;
		}

		if (m_animState != eAnimState.Idling)
			return;

		aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

		// 入れ替えるパネルの番号
		int changeIndex = CountDown(m_selDeckItemIndex, 1, m_deckItem.Length);
		// 入れ替えるデータの番号
		int centerIndex = CountUp(m_selDeckIndex, 2, m_list.Count);

		// パネルを先にセット
		m_deckItem[changeIndex].SetData(m_list[centerIndex].list, m_viewType);
		// アニメ再生
		m_deckPanelList.RePlay("ChangeLeft_" + m_selDeckItemIndex);
		m_deckPanelList.Sampling(0.0f);
		m_animState = eAnimState.Move;

		// インデックス更新
		m_selDeckItemIndex = CountUp(m_selDeckItemIndex, 1, m_deckItem.Length);
		// Mirror of MoveRight: from the same start, panel 0 gets deck 2 and ChangeLeft_1 plays,
		// then panel 2 becomes the centre with deck 1.
		m_selDeckIndex = CountUp(m_selDeckIndex, 1, m_list.Count);
		// 必要なパネルにデータをセット
		m_deckItem[m_selDeckItemIndex].SetData(m_list[m_selDeckIndex].list, m_viewType);

		//フリッククリア
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Clear,
																									 GlobalMenu.eFrontFilterFlgID.Normal, null);
	}

	//================================================================
	// コールバック

	/// <summary>
	/// フリック動作
	/// </summary>
	private void OnFlick(int touch_id, float flick_time, Vector2 position,
												Vector2 dir, float length)
	{
		//操作可能状態でなければ入力を受けません
		if (m_rno0 != (int)eStatus.Action)
			return;

		//操作不可能時はフリック動作を行いません
		if (m_inActiveFlick)
		{
			return;
		}

		//操作が可能状態ではないので何もしない
		if (m_animState != eAnimState.Idling)
			return;

		//フロントフレーターが有効なので動作不可能
		if( GlobalMenu.AppGlobalMenu.IsShowFrontFilter() )
			return;

		//キャラクターポップアップウィンドウが表示中は操作出来ない
		if( GlobalMenu.AppGlobalMenu.Instance().IsShowCharacterPopupWin() )
			return;

		//横移動でないのは無視する
		if (Mathf.Abs(dir.x) < 0.5f)
		{
			// Mostly vertical flicks are ignored: the horizontal part of dir must be at least 0.5
			// in size.
			return;
		}

		// A ray from the settings camera through the flick position must hit m_flickArea among all
		// colliders, so flicks elsewhere on screen are ignored.
		Ray ray = m_settingInfo.cam.ScreenPointToRay(position);
		RaycastHit[] hit_list = Physics.RaycastAll(ray);
		bool is_hit = false;
		foreach (RaycastHit hit_data in hit_list)
		{
			if (hit_data.collider.Equals(m_flickArea))
			{
				is_hit = true;
				break;
			}
		}
		if (!is_hit)
		{
			return;
		}

		// 右移動
		if (dir.x > 0)
		{
			// A flick toward positive x moves to the previous deck index.
			MoveRight();
		}
		else
		{
			MoveLeft();
		}
	}

	/// <summary>
	/// アセット更新コールバック
	/// </summary>
	private void OnEndAssets()
	{
		//読み込みが終了したアセットのリストを取得する
		// アセットのパスは取得できないので、ハンドルを使用して終了したアセットを配置する
		// デッキデータは今後編集されるのでハンドルとデッキデータを関連付けする
		// AppMenuAssetBundleRequestではロードが完了したアセットをリストに保持しておき、破棄はこちらで行う

		List<AppMenuAssets.sAssetsLoadInfo> load_assets = new List<AppMenuAssets.sAssetsLoadInfo>();

		//アセットが取得出来なかったら抜ける
		if (!AppMenuAssetBundleRequest.Instance().GetLoadAssetsList(REQUEST_NAME, ref load_assets))
			return;

		//取得出来たら
		for (int deck_data_i = 0; deck_data_i < m_list.Count; ++deck_data_i)
		{
			// This loop runs only when the loaded list was fetched; otherwise the request stays,
			// the filter stays up and no callback runs. set_data is a struct copy, but its list is
			// shared with m_list, so writes through it reach m_list.
			sDeckListInfo set_data = m_list[deck_data_i];
			for (int set_data_i = 0; set_data_i < set_data.list.GetCount(); ++set_data_i)
			{
				for (int i = 0; i < load_assets.Count; i++)
				{
					// Units and loaded assets are paired only by the handle returned from the
					// request, because asset paths are not available.
					if (set_data.list[set_data_i].assetInfo.handle != load_assets[i].handle)
						continue;

					AppStateInfo.stUnitDispInfo info = set_data.list[set_data_i];
					// The entry is copied out, updated and written back so the stored entry
					// changes.
					info.assetInfo.data = load_assets[i].data as GameObject;
					set_data.list[set_data_i] = info;

					// Removing the match gives each loaded asset to at most one unit and shortens
					// later searches.
					load_assets.RemoveAt(i);
					break;
				}
			}
		}

		//リクエストが終了したので破棄する
		AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);

		//読み込み終了処理
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

		//アセットを更新せずに実体があった場合はコールバックを走らせる
		if (m_reqDeckInfo.isAssetsBack)
		{
			// The isAssetsBack caller already got onEnd from UpdateDeck, so here it gets
			// onBackAssetsEnd instead.
			if (AppUIHelper.IsActiveDelegate(m_reqDeckInfo.onBackAssetsEnd))
				m_reqDeckInfo.onBackAssetsEnd(this);
		}
		else if (AppUIHelper.IsActiveDelegate(m_reqDeckInfo.onEnd))
		{
			// After Show has been deferred, this is OnEndWaitAssets.
			m_reqDeckInfo.onEnd(this);
		}
	}

	/// <summary>
	/// 終了通知
	/// </summary>
	private void OnEndWaitAssets(object obj = null)
	{
		// Show checks IsEnd again and either displays the panels or waits once more.
		this.Show();
	}
	/// <summary>
	/// 初期化情報
	/// </summary>
	public struct sSettingInfo
	{
		/// <summary>
		/// Camera used to cast the flick ray in OnFlick.
		/// </summary>
		public Camera cam;
		/// <summary>
		/// Base button priority that InitButtonEvent hands to each panel.
		/// </summary>
		public int btnPri;
		public AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback;

		/// <summary>
		/// 設定
		/// </summary>
		public void Set(sSettingInfo info)
		{
			this.cam		= info.cam;
			this.btnPri = info.btnPri;	
			// Reuses any existing callback object and copies into it through its Set; after Clear
			// a new one is created.
			if (this.callback == null)
			{
				this.callback = new AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo();
			}
			this.callback.Set(info.callback);
		}

		/// <summary>
		/// クリア
		/// </summary>
		public void Clear()
		{
			this.cam = null;
			this.btnPri = int.MinValue;
			this.callback = null;
		}
	}
	/// <summary>
	/// ユーザーデータのデッキ情報
	/// </summary>
	private struct sDeckListInfo
	{
		public aeList<AppStateInfo.stUnitDispInfo> list;		// キャラリスト

		/// <summary>
		/// クリア
		/// </summary>
		public void Clear()
		{
			// The list is disposed once and nulled, so a second Clear does nothing.
			if (this.list != null)
			{
				for (int i = 0; i < this.list.GetCount(); ++i)
				{
					// Each unit entry is cleared on a copy and written back into the list before
					// disposal.
					AppStateInfo.stUnitDispInfo info = this.list[i];
					info.Clear();
					this.list[i] = info;
				}
				this.list.Dispose();
				this.list = null;
			}
		}
	}
	/// <summary>
	/// デッキ情報更新情報
	/// </summary>
	public struct sDeckReqInfo
	{
		/// <summary>
		/// When true, UpdateDeck shows no filter and calls onEnd at once, and OnEndAssets calls
		/// onBackAssetsEnd in place of onEnd.
		/// </summary>
		public bool isAssetsBack;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onBackAssetsEnd;
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onEnd;

		/// <summary>
		/// 設定
		/// </summary>
		public void Set(sDeckReqInfo info)
		{
			this.isAssetsBack		 = info.isAssetsBack;
			this.onBackAssetsEnd = info.onBackAssetsEnd;
			this.onEnd					 = info.onEnd;
		}

		/// <summary>
		/// クリア
		/// </summary>
		public void Clear()
		{
			this.isAssetsBack = false;
			this.onBackAssetsEnd = null;
			this.onEnd = null;
		}
	}
	/// <summary>
	/// 状態
	/// </summary>
	private enum eAnimState
	{
		None,
		/// <summary>
		/// Set by Show when there is at most one deck; it never becomes Idling, so moves are
		/// refused.
		/// </summary>
		DontMove,
		/// <summary>
		/// The only state in which a move can start.
		/// </summary>
		Idling,
		/// <summary>
		/// A rotation is playing; UpdateAction returns to Idling when the clip ends.
		/// </summary>
		Move,
	}
	public enum ePanelViewType
	{
		Status,
		MainSkill,
		/// <summary>
		/// The group maps any value other than MainSkill, this one included, to Status display.
		/// </summary>
		MaxType
	}
	/// <summary>
	/// 内部状態
	/// </summary>
	private enum eStatus
	{
		Invalid,
		Standby,
		Initialize,
		WaitAssets,
		/// <summary>
		/// The only state in which Update does per-frame work.
		/// </summary>
		Action,
		EndMenu,
	}
}
