/*
 * Runs a login bonus popup for either the basic or the event bonus. Initialize stores the
 * settings, registers the close button, reads bonus info from the request flow, numbers the event
 * page frames, picks an asset counter name, and hides the root panel. UpdateBonusInfo re-reads the
 * info and starts a coroutine that builds or reuses icon objects per bonus entry and requests
 * their assets under that counter; onEndInfoUpdate fires from the counter's end callback or
 * directly when nothing needs building. Show fills the message, places the icons, resizes event
 * windows and starts the Update state machine (kept in m_rno0): one second of waiting, stamp
 * animations, then a press and release that closes the window. Release drops the counter, destroys
 * the icons and stops the coroutine.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ログインボーナスのウィンドウコンポーネント.
/// </summary>
public class LoginBonusWinComponent : aeMonoBehaviourBaseExtend
{
	// 要求名
	public const string REQUEST_NAME = "LoginBonusWinComponent";

	// 管理するカウンター名.
	private const string COUNTER_BASIC = "LoginBonusBasic";
	/// <summary>
	/// The counter name groups this window's asset requests for BeginRequest, EndRequest and
	/// DeleteRequest, and Initialize picks it by bonus type.
	/// </summary>
	private const string COUNTER_EVENT = "LoginBonusEvent";

	// 表示物リスト
	[SerializeField]
	private GameObject m_rootPanelObj;			// ルートパネル

	/* ボタンセット用-------------------------------------*/
	[SerializeField]
	private GameObject m_closeBtnObj;			// 閉じるボタン

	/* ボーナス用アイコン設定々---------------------------*/
	[SerializeField]
	private GameObject[] m_iconPosList;			// アイコンの表示場所
	[SerializeField]
	private GameObject m_eventPanelObj;			// イベントパネル
	/// <summary>
	/// ShowBonusIcon hands this icon the settings of the entry at the stamp index, so it mirrors
	/// today's reward.
	/// </summary>
	[SerializeField]
	private LoginBonusIconComponent m_todayBonusIconCom;// 今日のボーナスアイコン親

	/// <summary>
	/// InitIconPanelNumber labels these frames for event bonuses, and ShowBonusIcon activates one
	/// frame per bonus entry and hides the rest. The array must be non-null or Initialize fails.
	/// </summary>
	[SerializeField]
	private GameObject[] m_frameObjList;		// ページ数の親リスト
	[SerializeField]
	private aeNGUILabelExtend m_messageCom;		// 説明用テキスト
	/// <summary>
	/// When an event window shrinks, this panel moves down by half the removed height.
	/// </summary>
	[SerializeField]
	private GameObject m_windowPanelObj;		// ウィンドウ子パネル
	/// <summary>
	/// When an event window shrinks, this frame moves up by the full removed height.
	/// </summary>
	[SerializeField]
	private GameObject m_windowFrameObj;		// ウィンドウ子パネル
	/// <summary>
	/// Its height is reduced by the same amount as the window sprite when unused rows are cut.
	/// </summary>
	[SerializeField]
	private aeNGUISpriteExtend m_iconFrameSp;	// アイコンフレーム
	[SerializeField]
	private aeNGUISpriteExtend m_windowSp;		// ウィンドウ
	/// <summary>
	/// The child count of the first row gives the number of columns, and the vertical gaps between
	/// rows give the height to cut.
	/// </summary>
	[SerializeField]
	private GameObject[] m_iconLineList;		// 横列リスト

	// コールバックデータ用列挙.
	/// <summary>
	/// ボーナスタイプ
	/// </summary>
	public enum eBonusType
	{
		/// <summary>
		/// The type selects the counter name, the request-flow getter, the icon prefab and whether
		/// the window is resized and its frames numbered.
		/// </summary>
		Basic = 0,		// 基本
		Event,			// イベント
	}

	// 設定用情報構造体.
	public struct sSettingInfo
	{
		public eBonusType bonusType;       // ボーナスタイプ
		public int btnGpPri;               // ボタンラジオグループ優先度
		public int closeBtnPri;            // ボタンラジオプライオリティ
		/// <summary>
		/// Initialize and UpdateBonusInfo both return false when this is null.
		/// </summary>
		public AppMenuReqMyPageFlow reqFlow;	// マイページ要求フロー.

		/// <summary>
		/// Called with this component once asset loading ends, or at once when there is nothing to
		/// build.
		/// </summary>
		public OnEndInfoUpdate onEndInfoUpdate;       // 終了情報更新コールバック.
		/// <summary>
		/// Called with this component from CloseWindow after the root panel is hidden.
		/// </summary>
		public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onSelEnd;       // 選択終了コールバック.

		/// <summary>
		/// 構造体のセット.
		/// </summary>
		public void Set(sSettingInfo info)
		{
			bonusType = info.bonusType;
			btnGpPri = info.btnGpPri;
			closeBtnPri = info.closeBtnPri;
			reqFlow = info.reqFlow;

			onEndInfoUpdate = info.onEndInfoUpdate;
			onSelEnd = info.onSelEnd;
		}
	}

	// ボーナス情報アイテム用情報構造体.
	public struct sBonusItemInfo
	{
		public AppMyPageRequest.Result.BonusInfo.BonusItem info;
		/// <summary>
		/// OnEndBonusAssetsLoad matches handle against the finished request id and stores the
		/// loaded data here.
		/// </summary>
		public AppMenuAssets.sAssetsLoadInfo assetsInfo;
		public GameObject iconObj;

		/// <summary>
		/// 構造体をコピー.
		/// </summary>
		public void Set(sBonusItemInfo itemInfo)
		{
			info = itemInfo.info;
			assetsInfo.Set(itemInfo.assetsInfo);
			iconObj = itemInfo.iconObj;
		}

		/// <summary>
		/// 構造体のクリーンアップ.
		/// </summary>
		public void Clear()
		{
			info = null;
			assetsInfo.Clear();
			iconObj = null;
		}
	}

	// 並び情報.
	public struct sBonusItems
	{
		/// <summary>
		/// Stays null until Initialize. Because sBonusItems is a struct, code that fills the list
		/// through a copy must write the copy back into sheetInfo.
		/// </summary>
		public List<sBonusItemInfo> itemList;       // アイテム情報のリスト

		/// <summary>
		/// 構造体の初期化処理.
		/// </summary>
		public void Initialize()
		{
			if (null == itemList)
			{
				itemList = new List<sBonusItemInfo>();
			}
		}
	}

	// ボーナス情報用構造体.
	private struct sBonusInfo
	{
		public eBonusType type;							// ボーナスタイプ
		public AppMyPageRequest.Result.BonusInfo info;			// 取得情報

		public int nowBonusIdx;						// ボーナス設定ページ
		/// <summary>
		/// The code reads keys 0 through Count-1 in order, so each index in that range is expected
		/// to be present.
		/// </summary>
		public Dictionary<int, List<AppMyPageRequest.Result.BonusInfo.BonusItem>> nowBonusList;	// 今,使用しているボーナス情報

		/// <summary>
		/// Holds one entry per bonus index. It is kept between updates so existing icon objects are
		/// reused rather than created again.
		/// </summary>
		public List<sBonusItems> sheetInfo;			// アイコンアイテム情報(4つで1シート扱い)
	}

	// 終了情報更新コールバック所得用.
	public delegate void OnEndInfoUpdate(System.Object obj);

	// 内部で使用する情報.
	private sBonusInfo m_bonusInfo;
	private sSettingInfo m_settingInfo;			// 設定用情報.

	private string m_counterName;
	/// <summary>
	/// Show resets this to zero, and UpdateShowWaitStStampAnim adds the frame time to it until it
	/// reaches one second.
	/// </summary>
	private float m_stampAnimStWaitTime;

	/// <summary>
	/// The order is Hide, then ShowWaitStStampAnim (from Show), then ShowWaitTap (after one
	/// second), then ShowWaitRelTap (on touch down), then Hide again (on release through
	/// CloseWindow).
	/// </summary>
	private enum eStatus
	{
		// 非表示.
		Hide,
		// スタンプアニメ開始待ち.
		ShowWaitStStampAnim,
		// 表示待ち(処理を抜ける判定に使用するので開始時間を入れておく)
		ShowWaitTap,
		// タップ待ち（キー処理）.
		ShowWaitRelTap,
	}

	/// <summary>
	/// float.MinValue marks a size that has not been captured yet. InitWindowSize records the
	/// sprite's original size once, so later shrinks start from the full size and not from an
	/// already reduced one.
	/// </summary>
	private Vector2 m_iconFrameSize = new Vector2(float.MinValue, float.MinValue);
	private Vector2 m_windowSize = new Vector2(float.MinValue, float.MinValue);

	/// <summary>
	/// Holds the running icon build so that a new UpdateBonusInfo or Release can delete it first.
	/// </summary>
	private aeCoroutine m_coroutine = null;

	#region Unity継承処理.
	/// <summary>
	/// リリース処理.
	/// </summary>
	public void Release()
	{
		// カウンターの削除.
		if (null != m_counterName &&
			string.Empty != m_counterName)
		{
			// The counter is only removed after Initialize has picked a name for it.
			AppMenuAssetBundleRequest.Instance().DeleteRequest(m_counterName);
		}

		// 表示用オブジェクトの削除.
		DeleteIconObj();

		// コルーチンの削除.
		if (null != m_coroutine)
		{
			m_coroutine.Delete();
			m_coroutine = null;
		}
	}

	private void Start()
	{

	}

	private void Update()
	{
		// The state lives in the base class's m_rno0 and is set through SetRno.
		switch ((eStatus)m_rno0)
		{
			// 非表示.
			case eStatus.Hide:
				break;
			case eStatus.ShowWaitStStampAnim:
				UpdateShowWaitStStampAnim();
				break;
			// 表示待ち.
			case eStatus.ShowWaitTap:
				// タップガード.
				if (AppMenuInput.Instance().IsTouch(0))
				{
					// The window closes on release rather than on press, so one tap moves the
					// state here first and the next case closes on the lift.
					SetRno((int)eStatus.ShowWaitRelTap, 0, 0);
				}
				break;
			// タップ待ち（キー処理）.
			case eStatus.ShowWaitRelTap:
				// CloseWindow runs here only once the touch that moved the state into
				// ShowWaitRelTap has ended.
				if (!AppMenuInput.Instance().IsTouch(0))
				{
					// 評価のウィンドウを閉じる
					CloseWindow();
				}
				break;
		}
	}

	/// <summary>
	/// 枠組み待ち時間が過ぎるまで表示が変わらないように更新しておく処理.
	/// </summary>
	private void UpdateShowWaitStStampAnim()
	{
		// For example, at 60 fps about 60 frames pass before the stamps start.
		m_stampAnimStWaitTime += Time.deltaTime;

		// 枠待ち表示を指定時間過ぎたら立ち画を表示.
		if (1.0f > m_stampAnimStWaitTime) 
		{
			return;
		}

		// 表示すべきものが作成済み.
		for (int a = 0; a < m_bonusInfo.sheetInfo.Count; a++) 
		{
			// Items without an icon object are skipped. A missing LoginBonusIconComponent stops
			// only the remaining items of that sheet.
			int b = 0;
			for ( ; b < m_bonusInfo.sheetInfo[a].itemList.Count; b++) 
			{
				if (null == m_bonusInfo.sheetInfo [a].itemList [b].iconObj) 
				{
					continue;
				}

				// スクリプト取得.
				LoginBonusIconComponent iconScript = m_bonusInfo.sheetInfo [a].itemList [b].iconObj.GetComponent<LoginBonusIconComponent> ();
				if (null == iconScript) 
				{
					break;
				}
				iconScript.StartStampAnim();
			}
		}
		
		// ステータス変更(こいつが判定に入らないように遅延させている).
		SetRno((int)eStatus.ShowWaitTap, 0, 0);
	}
	#endregion

	#region public関数.
	/// <summary>
	/// 初期化処理.
	/// </summary>
	public bool Initialize(sSettingInfo info)
	{
		// The steps return false in order at the first failure. m_counterName is set only after
		// they pass, so an early failure leaves it null and Release skips DeleteRequest.
		m_settingInfo.Set (info);

		// ボタンイベントの初期化
		if(!InitButtonEvent ())
		{
			return false;
		}

		// ボーナス情報の初期化
		if(!InitBonusInfo ())
		{
			return false;
		}

		// 数字パネルの初期化
		if(!InitIconPanelNumber ())
		{
			return false;
		}

		// ボーナスアイコンの作成
		if (null == m_iconPosList) 
		{
			return false;
		}

		// A type outside the two cases leaves m_counterName unchanged.
		switch(m_settingInfo.bonusType)
		{
			case eBonusType.Basic:
				m_counterName = COUNTER_BASIC;
				break;
			case eBonusType.Event:
				m_counterName = COUNTER_EVENT;
				break;
		}

		// Update does nothing in Hide, so the window stays idle until Show.
		SetRno ((int)eStatus.Hide, 0, 0);
		// 非表示にしておく
		m_rootPanelObj.SetActive(false);

		return true;
	}

	/// <summary>
	/// ボタンイベントの初期化.
	/// </summary>
	/// <returns></returns>
	private bool InitButtonEvent()
	{
		// ボタンの登録処理.
		if (null != m_closeBtnObj) 
		{
			// The check keeps the button from being registered twice under the same group priority
			// when Initialize runs again.
			if (!AppButtonEventManager.Instance ().IsRegistButton (m_settingInfo.btnGpPri, m_closeBtnObj)) 
			{
				AppButtonEventManager.Instance ().RegistButton (m_settingInfo.btnGpPri, m_settingInfo.closeBtnPri, m_closeBtnObj);
			}
		}

		return true;
	}

	/// <summary>
	/// ログインボーナス情報の初期化.
	/// </summary>
	/// <returns></returns>
	private bool InitBonusInfo()
	{
		// 要求フローの存在チェック.
		if (null == m_settingInfo.reqFlow) 
		{
			return false;
		}

		// The info getter is chosen by type, and a type outside the two cases leaves info as it
		// was.
		m_bonusInfo.type = m_settingInfo.bonusType;

		// ログインボーナス情報の取得.
		switch(m_settingInfo.bonusType)
		{
			case eBonusType.Basic:
				m_bonusInfo.info = m_settingInfo.reqFlow.GetBasicBonusInfo();
				break;
			case eBonusType.Event:
				m_bonusInfo.info = m_settingInfo.reqFlow.GetEventBonusInfo();
				break;
		}

		// 表示情報の初期化
		if(null == m_bonusInfo.sheetInfo)
		{
			// The list is only created when missing, so icons built by earlier updates survive
			// re-initialisation.
			m_bonusInfo.sheetInfo = new List<sBonusItems> ();
		}

		return true;
	}

	/// <summary>
	/// ページ数の初期化.
	/// </summary>
	bool InitIconPanelNumber()
	{
		if (null == m_frameObjList) 
		{
			return false;
		}

		// Basic bonuses skip the page labels but still need a non-null frame list.
		if (eBonusType.Basic == m_settingInfo.bonusType) 
		{
			return true;
		}

		// ページ数の設定
		for (int a = 0; a < m_frameObjList.Length; a++) 
		{
			AppLabelLineConnectComponent lineCom = m_frameObjList[a].GetComponent<AppLabelLineConnectComponent>();
			if(null == lineCom)
			{
				return false;
			}
			// Labels are 1-based: frame 0 shows "1" and frame 2 shows "3".
			lineCom.SetText(string.Format("{0}", a + 1));
		}

		return true;
	}

	/// <summary>
	/// ボーナス情報の更新.
	/// </summary>
	/// <returns></returns>
	public bool UpdateBonusInfo()
	{
		// 要求フローの存在チェック.
		if (null == m_settingInfo.reqFlow) 
		{
			return false;
		}
		// ボーナス情報を所得する.
		InitBonusInfo();

		// With no info, or with no entries, the end callback fires directly, so the caller is
		// notified either way.
		if (null != m_bonusInfo.info) 
		{
			// 基本ログインボーナスかの確認
			// 基本ログインボーナスは,
			//（スタンプが存在し、夜の12時を超えていたらstampを１つづつ最新の状態まで変更して開始してください）
			// となっているが、
			// 早い段階でスタンプが変わってしまうので、要求上ではscheduled_dateを
			// 使用して現 在2日経過していたら２つ白く明るくします。という指示
			// 要求上では、１日経過したら１つづつ最新の状態まで変更しますという意味の指示に切り替わる。のでそれの対応をしなければならない。
			m_bonusInfo.nowBonusIdx = m_bonusInfo.info.GetStampIndex();

			// Its Count decides between starting the asynchronous build and notifying at once.
			m_bonusInfo.nowBonusList = m_bonusInfo.info.GetMasterBonusItems();
			// Any previous build is deleted before a new one starts, so two builds do not run over
			// the same sheetInfo.
			if(0 < m_bonusInfo.nowBonusList.Count)
			{
				// ボーナスリスト作成.
				if(null != m_coroutine)
				{
					m_coroutine.Delete();
					m_coroutine = null;
				}
				m_coroutine = aeCoroutine.Execution(CreateBonusIconCoroutine(), false);

			}
			else
			{
				// リクエスト終了確認.
				OnEndAssetsLoad();
			}
		}
		else
		{
			// リクエスト終了確認.
			OnEndAssetsLoad();
		}

		return true;
	}

	/// <summary>
	/// 開始処理.
	/// </summary>
	/// <returns></returns>
	public bool Show()
	{
		// メッセージの初期化
		if(!InitMessage())
		{
			// Show returns false before anything is displayed when the message cannot be filled,
			// including when bonus info is null.
			return false;
		}

		// ログインボーナスアイコンの表示
		ShowBonusIcon ();

		// ウィンドウの大きさ変更
		InitWindowSize ();

		// The state moves into the stamp wait before the panel appears, and CloseWindow ignores
		// that state, so the back key registered next cannot close the window before the stamps
		// start.
		SetRno((int)eStatus.ShowWaitStStampAnim, 0, 0);

		AppApplicationManager.RegistBackKeyCallback(AppBackKey.eProcessPriId.Popup, CloseWindow);

		// スタンプを押すカウンターのリセット.
		m_stampAnimStWaitTime = 0.0f;

		// 表示.
		m_rootPanelObj.SetActive(true);

		return true;
	}

	/// <summary>
	/// メッセージの初期化.
	/// </summary>
	bool InitMessage()
	{
		if (null == m_messageCom) 
		{
			return false;
		}

		if (null == m_bonusInfo.info) 
		{
			return false;
		}

		AppLoginBonusMasterData loginBonusInfo = m_bonusInfo.info.GetLoginBonusMaster ();
		if (null == loginBonusInfo) 
		{
			return false;
		}
		
		// The text comes from the login bonus master data and not from the per-item info.
		m_messageCom.text = loginBonusInfo.GetMsg();

		return true;
	}

	/// <summary>
	/// ウィンドウの初期化.
	/// </summary>
	/// <returns></returns>
	bool InitWindowSize()
	{
		// 基本ログインボーナスは縮めない.
		if (eBonusType.Event != m_settingInfo.bonusType) 
		{
			// Basic windows keep their authored layout.
			return true;
		}

		if (null == m_windowSp) 
		{
			return false;
		}

		if (null == m_iconFrameSp) 
		{
			return false;
		}

		// m_iconLineList is dereferenced directly here, so it must be assigned.
		if (0 >= m_iconLineList.Length) 
		{
			return false;
		}

		if (null == m_windowPanelObj) 
		{
			return false;
		}

		if (null == m_windowFrameObj) 
		{
			return false;
		}

		// The original size is captured on the first call only.
		if (m_windowSize.Equals(new Vector2(float.MinValue, float.MinValue)))
		{
			m_windowSize = new Vector2(m_windowSp.width, m_windowSp.height);
		}

		if (m_iconFrameSize.Equals (new Vector2 (float.MinValue, float.MinValue))) 
		{
			m_iconFrameSize = new Vector2(m_iconFrameSp.width, m_iconFrameSp.height);
		}

		// With no entries the size is captured, but the layout is left unchanged.
		if (0 >= m_bonusInfo.nowBonusList.Count) 
		{
			return true;
		}

		// 列で表示できる数.
		int columnNum = m_iconLineList [0].transform.childCount;
                
        // 行数を所得.
		int lineNum = m_bonusInfo.nowBonusList.Count / columnNum;
		
        // 列数があまっていたら、後1行追加する.
		if (0 < (m_bonusInfo.nowBonusList.Count % columnNum)) 
		{
			// Rounds up. For example, 10 entries with 4 columns give 10/4 = 2 rows plus 1 for the
			// remainder, so 3 rows.
			lineNum++;
		}
		
        // 最低でも1回は作るので行数も1カウント進める.
		if (0 >= lineNum) 
		{
			// Reached only when there are no entries, which the earlier return already covers, so
			// it is a floor of one row.
			lineNum = 1;
		}

        // 1行以下の場合は縮める
		float maxHeight = 0f;
		// Sums the gaps between rows from lineNum to the last row. For example, with rows at y 0,
		// -100, -200 and -300 and lineNum 2, only a = 2 runs and adds 100. The frame and window
		// become 100 shorter, the frame moves up 100 and the panel moves down 50.
		if (lineNum < m_iconLineList.Length - 1)
        {
            for (int a = lineNum; a < m_iconLineList.Length-1; a++)
            {
                maxHeight += m_iconLineList[a].transform.localPosition.y - m_iconLineList[a+1].transform.localPosition.y;
            }
			// The cut is taken from the stored original sizes, so repeated calls do not stack.
			m_iconFrameSp.height = (int)m_iconFrameSize.y - (int)maxHeight;
			m_windowSp.height = (int)m_windowSize.y - (int)maxHeight;

            // オブジェクトの再配置をする.
            m_windowFrameObj.transform.localPosition = new Vector3(0, maxHeight, 0);
			// Half the cut moves the panel down so the shorter window stays centred.
			m_windowPanelObj.transform.localPosition = new Vector3(0, -maxHeight*0.5f, 0);
        }
		else
        {
			// When every row is used, the original sizes and positions are restored in case an
			// earlier call had shrunk them.
			m_windowSp.height = (int)m_windowSize.y;
			m_iconFrameSp.height = (int)m_iconFrameSize.y;

			m_windowFrameObj.transform.localPosition = Vector3.zero;
			m_windowPanelObj.transform.localPosition = Vector3.zero;
        }

		return true;
	}

	/// <summary>
	/// ボーナスアイコンの表示.
	/// </summary>
	/// <returns></returns>
	bool ShowBonusIcon()
	{
		if (null == m_bonusInfo.info) 
		{
			return false;
		}

		LoginBonusIconComponent iconNowCom;

		// 本日ゲットできるログインボーナスアイテム.
		LoginBonusIconComponent.sSettingInfo todaySettingInfo = new LoginBonusIconComponent.sSettingInfo();

		// ボーナスの設定.
		int indexNo = m_bonusInfo.info.GetStampIndex();

		// sheetInfo must already hold an entry for every bonus index, which the icon build
		// creates. Calling Show before the build has reached an index would index past the list.
		int a = 0;
		for (; a < m_bonusInfo.nowBonusList.Count; a++) 
		{
			// 表示するアイテムリスト.
			sBonusItems itemList = m_bonusInfo.sheetInfo [a];

			 // 列数.
            int b = 0;
            // Only the first item of each sheet is shown; the loop after this one hides the rest.
            // The sheet's list must therefore hold at least one item.
            for (; b < 1; b++)
            {
                sBonusItemInfo iconInfo = itemList.itemList[b];

                //とりあえず、オブジェクトの存在を確認してから処理に入る.
                if (null == iconInfo.iconObj)
                {
                    continue;
                }

                // もし今までのサイズを超えていたら早々に切り上げる.
                if (m_iconPosList.Length <= a || null == m_iconPosList[a])
                {
                    // 表示しないのでオブジェクトの無効化.
                    iconInfo.iconObj.SetActive(false);
                    // Entries beyond the available positions are hidden rather than placed.
                    continue;
                }

                // オブジェクトのセット.
                iconInfo.iconObj.transform.parent = m_iconPosList[a].transform;

                // アイコン再配置
                iconInfo.iconObj.transform.localPosition = Vector3.zero;
                // The icon is reset to the slot's origin and unit scale after reparenting, so it
                // takes the slot's layout.
                iconInfo.iconObj.transform.localScale = Vector3.one;

                // 本日ゲットできる報酬.
				LoginBonusIconComponent.sSettingInfo settingInfo = new LoginBonusIconComponent.sSettingInfo();
				settingInfo.itemInfo = iconInfo;

                // For example, with stamp index 2, entries 0, 1 and 2 are marked as obtained, and
                // entry 2 also becomes the current stamp and is copied for today's icon.
                if (a <= indexNo)
                {
                    settingInfo.isGet = true;
                    // 今日ゲットできるログインボーナスアイテムか判定する.
                    // 今日ゲットできる場合は、立ち絵を出す(リアルタイムでスタンプを押して変更したりするので).
                    if (a == indexNo)
                    {
                        settingInfo.isNowStamp = true;
						todaySettingInfo.Set(settingInfo);
                    }
                }
                else
                {
                    settingInfo.isGet = false;
                }

                // コンポーネント取得.
                iconNowCom = iconInfo.iconObj.GetComponent<LoginBonusIconComponent>();
                if (null == iconNowCom)
                {
                    // Returning here leaves later entries and frames unprocessed.
                    return false;
                }

                iconNowCom.InitItem(settingInfo);

                // オブジェクトの表示開始.
                iconNowCom.gameObject.SetActive(true);
            }

			// 存在するアイテム情報を無効化.
			for (; b < itemList.itemList.Count; b++) 
			{
				sBonusItemInfo iconInfo = itemList.itemList [b];

				//とりあえず、オブジェクトの存在を確認してから処理に入る.
				if (null == iconInfo.iconObj) 
				{
					continue;
				}

				// その他のアイコンは無効化しておく.
				m_bonusInfo.sheetInfo [a].itemList [b].iconObj.gameObject.SetActive(false);
			}

			// フレーム表示.
			if (m_frameObjList.Length > a && null != m_frameObjList [a]) 
			{
				// Frames follow the entry index, so only frames that have a matching entry are
				// switched on.
				m_frameObjList [a].SetActive (true);
			}
		}
	
		// 使っていないフレームオブジェクトを無効化.
		for (; a < m_frameObjList.Length; a++) 
		{
			// The loop continues from the entry count, so frames beyond the last entry are hidden.
			if (null != m_frameObjList [a]) 
			{
				m_frameObjList [a].SetActive (false);
			}
		}

		// 本日のボーナスアイコンオブジェクトの表示.
		if (null != m_todayBonusIconCom) 
		{
			// If no entry matched the stamp index, today's icon receives default settings.
			m_todayBonusIconCom.InitItem(todaySettingInfo);
			m_todayBonusIconCom.gameObject.SetActive(true);
		}

		return true;
	}

	/// <summary>
	/// ログインボーナスのアイコンを作成する処理.
	/// </summary>
	/// <returns><c>true</c>, if bonus icon was created, <c>false</c> otherwise.</returns>
	bool CreateBonusIcon()
	{
		if (null == m_bonusInfo.info) 
		{
			return false;
		}

		if (null == m_bonusInfo.nowBonusList) 
		{
			return false;
		}

		// 全アイコンのロード待ちするようにしておく.
		AppMenuAssetBundleRequest.Instance ().BeginRequest (m_counterName, OnEndAssetsLoad, OnEndBonusAssetsLoad);

		sBonusItemInfo itemInfo = new sBonusItemInfo();

		// 必ず配列の数だけあるので１ループ
		for (int a = 0; a < m_bonusInfo.nowBonusList.Count; a++) 
		{
			// アイテムアイコンの削除.
			if (m_bonusInfo.sheetInfo.Count <= a) 
			{
				// 必ず生成してきているはずの配列になければ生成する.
				m_bonusInfo.sheetInfo.Add(new sBonusItems());
			}

			// 表示するアイテムリスト.
			sBonusItems itemList = m_bonusInfo.sheetInfo [a];

			// 列数.
			int b = 0;
			for (; b < m_bonusInfo.nowBonusList[a].Count; b++) 
			{
				// アイコンリストの初期化.
				if (null == itemList.itemList)
				{
					itemList.Initialize();
				}

				GameObject dominoIconObj = null;
				if (itemList.itemList.Count <= b) 
				{
					// 表示オブジェクト生成.
					// プレハブの走査.
					switch (m_settingInfo.bonusType) 
					{
					case eBonusType.Basic:
						dominoIconObj = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/MyPageMenu/LoginBonusIcon", true);
						break;
					case eBonusType.Event:
						dominoIconObj = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/MyPageMenu/EventBonusIcon", true);
						break;
					}
					if (null == dominoIconObj) 
					{
						return false;
					}

					// 情報の初期化.
					itemInfo.Clear();
					// 生成オブジェクトを登録.
					itemInfo.iconObj = dominoIconObj;
					itemList.itemList.Add(itemInfo);
				}

				// アイテム情報の初期化.
				itemInfo = itemList.itemList [b];
				// アイコンの無効化.
				itemInfo.iconObj.gameObject.SetActive(false);
				// アイテム情報の設定.
				itemInfo.info = m_bonusInfo.nowBonusList [a] [b];
				// アセットの読み込み.
				RequestAssetsLoad(ref itemInfo);

				// 更新した情報を登録しなおし.
				itemList.itemList[b] = itemInfo;
			}

			// 余り分を削除.
			for (; b < itemList.itemList.Count; b++) 
			{
				// 表示オブジェクト生成.
				itemInfo = itemList.itemList [b];
				// 未使用アイコンの削除(存在しないオブジェクトだということはない).
				if (null != itemInfo.iconObj) 
				{
					itemInfo.iconObj.gameObject.SetActive(false);
				}
			}

			// 更新した情報を登録しなおし.
			m_bonusInfo.sheetInfo[a] = itemList;
		}

		// 全アイコンのロードを終了.
		AppMenuAssetBundleRequest.Instance ().EndRequest (m_counterName);

		return true;
	}

	/// <summary>
	/// ログインボーナスのアイコンを作成する処理をコルーチンで分散処理する.
	/// </summary>
	IEnumerator CreateBonusIconCoroutine()
	{
		// 処理を積極的に解放する割合（48fpsの50%）.ここではフレームレートで決まってしまう
		float limitTime = (1.0f / aeUnityEngine.aeApplication.GetTargetFrameRate()) * 0.5f;
		// Gives each frame a time slice of half a frame. For example, a 60 fps target gives 1/60 ×
		// 0.5 ≈ 0.0083 seconds.
		float time = aeUnityEngine.aeTime.GetRealtimeSinceStartup();

		if (null == m_bonusInfo.info) 
		{
	        // リクエスト終了確認.
			OnEndAssetsLoad();
			// Missing data still reports the end, so the caller waiting on onEndInfoUpdate is not
			// left waiting.
			yield break;
		}

		if (null == m_bonusInfo.nowBonusList) 
		{
	        // リクエスト終了確認.
			OnEndAssetsLoad();
			yield break;
		}

		// 全アイコンのロード待ちするようにしておく.
		AppMenuAssetBundleRequest.Instance ().BeginRequest (m_counterName, OnEndAssetsLoad, OnEndBonusAssetsLoad);

		// One struct value is reused for every item, and each item is copied into it and written
		// back.
		sBonusItemInfo itemInfo = new sBonusItemInfo();

		// 必ず配列の数だけあるので１ループ
		for (int a = 0; a < m_bonusInfo.nowBonusList.Count; a++) 
		{
			// アイテムアイコンの削除.
			if (m_bonusInfo.sheetInfo.Count <= a) 
			{
				// 必ず生成してきているはずの配列になければ生成する.
				m_bonusInfo.sheetInfo.Add(new sBonusItems());
			}

			// 表示するアイテムリスト.
			sBonusItems itemList = m_bonusInfo.sheetInfo [a];

			// 列数.
			int b = 0;
			// One icon per item in the entry, and items are matched to list slots by position b.
			for (; b < m_bonusInfo.nowBonusList[a].Count; b++) 
			{
				// アイコンリストの初期化.
				if (null == itemList.itemList)
				{
					itemList.Initialize();
				}

				GameObject dominoIconObj = null;
				// Objects are created only when the list is shorter than the entry, so sizes seen
				// before reuse their objects.
				if (itemList.itemList.Count <= b) 
				{
					// 表示オブジェクト生成.
					// プレハブの走査.
					switch (m_settingInfo.bonusType) 
					{
					case eBonusType.Basic:
						dominoIconObj = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/MyPageMenu/LoginBonusIcon", true);
						break;
					case eBonusType.Event:
						dominoIconObj = aeResource.Load<GameObject>((int)Environment.eResourceTag.UIMenu, "Prefabs/Menu/MyPageMenu/EventBonusIcon", true);
						break;
					}
					if (null == dominoIconObj) 
					{
						// リクエスト終了確認.
						OnEndAssetsLoad();
						// The end callback is reported before the build stops.
						yield break;
					}

					// 情報の初期化.
					itemInfo.Clear();
					// 生成オブジェクトを登録.
					itemInfo.iconObj = dominoIconObj;
					// The new slot is added with no item info, and the code below fills it in the
					// same pass.
					itemList.itemList.Add(itemInfo);
				}

				// アイテム情報の初期化.
				itemInfo = itemList.itemList [b];
				// アイコンの無効化.
				itemInfo.iconObj.SetActive(false);
				// アイテム情報の設定.
				itemInfo.info = m_bonusInfo.nowBonusList [a] [b];
				// アセットの読み込み.
				RequestAssetsLoad(ref itemInfo);

				// 更新した情報を登録しなおし.
				itemList.itemList[b] = itemInfo;
			}

			// 余り分を削除.
			for (; b < itemList.itemList.Count; b++) 
			{
				// 表示オブジェクト生成.
				itemInfo = itemList.itemList [b];
				// 未使用アイコンの削除(存在しないオブジェクトだということはない).
				if (null != itemInfo.iconObj) 
				{
					// Surplus icons are only hidden, so they stay available for a later, larger
					// update.
					itemInfo.iconObj.gameObject.SetActive(false);
				}
			}

			// 更新した情報を登録しなおし.
			m_bonusInfo.sheetInfo[a] = itemList;

			// 処理に解放期間を与える.
			if (limitTime < aeUnityEngine.aeTime.GetRealtimeSinceStartup () - time) 
			{
				// The time is checked only after a whole sheet, so one sheet can overrun the slice
				// before the coroutine yields a frame.
				yield return 0;
				// The clock restarts after the yield, so each frame gets its own slice.
				time = aeUnityEngine.aeTime.GetRealtimeSinceStartup ();
			}
        }

		// 全アイコンのロードを終了.
		AppMenuAssetBundleRequest.Instance ().EndRequest (m_counterName);
	}

	/// <summary>
	/// アイコンデータのファイルをロードする処理.
	/// </summary>
	void RequestAssetsLoad(ref sBonusItemInfo itemInfo)
	{
		// アイテムの種類から所得できるアイコンの種類を判定する
		AppDataConst.eItemKind eKind = (AppDataConst.eItemKind)itemInfo.info.Item.GetItemKind();

		// Only Unit, Ability and Piece start an asset request. Every other kind leaves assetsInfo
		// as it was.
		switch (eKind) 
		{
		case AppDataConst.eItemKind.Diamond:
			break;
		case AppDataConst.eItemKind.Gold:
			break;
		case AppDataConst.eItemKind.PoolExp:
			break;
		case AppDataConst.eItemKind.FriendPoint:
			break;
		// QuestScore（fPlus）からの変更.
		case AppDataConst.eItemKind.EventPoint:
			break;
		case AppDataConst.eItemKind.CapItem:
			break;
		// ユニット.
		case AppDataConst.eItemKind.Unit:
		// ユニットのコスチュームはItemKindがUnitになるので条件に追加する.
            //DominoUnitIcon
			if (AppModuleConstHelper.IsChangeDownLoadCIconUrl()) 
			{
				// The module setting picks between the unit icon request and the unit request.
				// Both require Item to be an AppUnitMasterData.
				itemInfo.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnitIcon
					(m_counterName, (AppUnitMasterData)itemInfo.info.Item, false, false);
			}
			else 
			{
				itemInfo.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestUnit
					(m_counterName, (AppUnitMasterData)itemInfo.info.Item, false, false);
			}
            break;
		case AppDataConst.eItemKind.Ability:
            // Item must be an AppAbilityMasterData for this cast.
            itemInfo.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestAbilityIcon
				(m_counterName, (AppAbilityMasterData)itemInfo.info.Item, false);
			break;
		// ユニット登場アイテムはテキストで表示する.

		// 料理アイテムはLuncherUnitIcon.
		case AppDataConst.eItemKind.Food:
            break;
		// 料理の進化素材はDominoUnitIcon.
		case AppDataConst.eItemKind.Piece:
			// Item must be an AppPieceMasterData for this cast.
			itemInfo.assetsInfo.handle = AppMenuAssetBundleRequest.Instance().RequestPiece
				(m_counterName, (AppPieceMasterData)itemInfo.info.Item, false);
			break;

		// ガチャチケットはテキストで表示する.
		case AppDataConst.eItemKind.GashaTicket:
			break;

		// あいさつアイテム.
		case AppDataConst.eItemKind.Rankname:
            break;
		}
	}
	#endregion
	
	#region private関数.
	/// <summary>
    /// ログインボーナスのアイコンアセットロード時の処理を行う関数.
    /// </summary>
	void OnEndBonusAssetsLoad(GameObject data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
	{
		// On a failed download the matching item's data is not set.
		if (aeAssetBundleManager.eDownLoadState.Success != state) 
		{
			return;
		}

		for (int a = 0; a < m_bonusInfo.sheetInfo.Count; a++) 
		{
			int b = 0;
			for ( ; b < m_bonusInfo.sheetInfo[a].itemList.Count; b++) 
			{
				// Searches every sheet for the item whose handle matches and stores data only in
				// the first match.
				if (m_bonusInfo.sheetInfo [a].itemList [b].assetsInfo.handle != handle_id) 
				{
					continue;
				}

				// 処理にヒットしたので所得.
				sBonusItemInfo itemInfo = m_bonusInfo.sheetInfo [a].itemList [b];

				// データ登録.
				itemInfo.assetsInfo.data = data;

				// 表示オブジェクトの処理に移動するので、ここで更新.
				m_bonusInfo.sheetInfo [a].itemList [b] = itemInfo;

				// Stops after the first match, so a handle shared by two items fills only the
				// earlier one.
				return;
			}
		}
	}

	/// <summary>
	/// 表示オブジェクト削除.
	/// </summary>
	private void DeleteIconObj()
	{
		// アイコンの削除.
		if (null != m_bonusInfo.sheetInfo) 
		{
			for (int a = 0; a < m_bonusInfo.sheetInfo.Count; a++) 
			{
				int b = 0;
				// Each sheet's item list must be non-null here.
				for ( ; b < m_bonusInfo.sheetInfo[a].itemList.Count; b++) 
				{
					if (null != m_bonusInfo.sheetInfo [a].itemList [b].iconObj) 
					{
						// The icon objects are owned by this component and destroyed here.
						Destroy(m_bonusInfo.sheetInfo [a].itemList [b].iconObj);
					}

					// 情報のクリーンアップ.
					m_bonusInfo.sheetInfo[a].itemList[b].Clear();
				}
				// The lists are emptied, so the next build creates fresh objects.
				m_bonusInfo.sheetInfo[a].itemList.Clear();
			}

			// 個数初期化.
			m_bonusInfo.sheetInfo.Clear ();
		}
	}

	/// <summary>
	/// ウィンドウを閉じる.
	/// </summary>
	private void CloseWindow()
	{
		// Close requests from the button or back key are ignored while the window is hidden or
		// during the one-second stamp wait.
		if (eStatus.Hide == (eStatus)m_rno0 ||
			eStatus.ShowWaitStStampAnim == (eStatus)m_rno0) 
		{
			return;
		}

		m_rootPanelObj.SetActive(false);
		// The back key is released only on an actual close, which matches the registration in
		// Show.
		AppApplicationManager.ReleaseBackKeyCallback(AppBackKey.eProcessPriId.Popup);

		if (null != m_settingInfo.onSelEnd) 
		{
			m_settingInfo.onSelEnd (this);
		}

		// The state returns to Hide last, so Update stops handling touches after the callback
		// runs.
		SetRno ((int)eStatus.Hide, 0, 0);
	}

	/// <summary>
	/// ボタンイベント通知.
	/// </summary>
	public void OnSelButton(GameObject button)
	{
		// Only the registered close button closes the window; other buttons are ignored.
		if (null != m_closeBtnObj && m_closeBtnObj.Equals (button)) 
		{
			CloseWindow ();
		}
	}

	/// <summary>
	/// アセットのすべてのロードが終了したときに呼ばれる処理.
	/// </summary>
	void OnEndAssetsLoad()
	{
		// リクエスト終了確認.
		if (null != m_settingInfo.onEndInfoUpdate) 
		{
			// The component passes itself, so the caller can tell which window finished.
			m_settingInfo.onEndInfoUpdate (this);
		}

		return;
	}
	#endregion
}
