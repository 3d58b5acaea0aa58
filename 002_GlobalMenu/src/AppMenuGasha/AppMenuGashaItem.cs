/*
 * Builds one gasha panel in the menu from an sSettingInfo. InitItem stores the settings, then
 * InitGashaType picks the consume type from the gasha family. InitAll then runs a fixed chain of
 * Init steps for the collider, plates, ad image, name, buttons, friend-point labels, detail text
 * and step-up counter, stopping at the first step that returns false. The consume type chosen
 * first indexes m_configs and decides which widgets are shown. Each
 * AppMenuGashaItemButtonComponent in m_buttonObj gets its master data and a button count from
 * InitButtonParent, then works out its own run count, cost text, position and visibility.
 * GetRunableCount and GetButtonID later answer questions about the panel's buttons and taps.
 */
using UnityEngine;
using System;
using AppMenuGasha;

public class AppMenuGashaItem : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// Lower bound when GetRunableCount clamps a multi-run count for a friend gasha, so a clamped
	/// count never drops below two.
	/// </summary>
	public const int PLURAL_MIN						 = 2;	//!< 複数回回すとき最小値
	/// <summary>
	/// GetRunableCount returns this for a diamond gasha when the fallback exebtns entry is zero or
	/// below.
	/// </summary>
	public const int PLURAL_MAX						 = 10;	//!< 複数回回すとき最大値
	private const float AUTO_CHANGE_AD				 = 6f;
	
	#region ボタン種類
	/// <summary>
	/// Values returned by GetButtonID for a tapped object; GetButtonID never returns Ad1, Ad2 or
	/// Max.
	/// </summary>
	public enum eButtonID {
		Button1 = 0,	//!< 単発
		Button2,		//!< 複発
		DetailButton,	//!< 詳細を見る
		Ad0,			//!< アドリスト0番目
		Ad1,			//!< アドリスト1番目
		Ad2,			//!< アドリスト2番目
		None,			//!< 何でもない
		Max,	
	};
	#endregion
	#region 回すのに必要なアイテムの種類
	/// <summary>
	/// The values 0, 1 and 2 index m_configs, so m_configs needs an entry for each type that gets
	/// set.
	/// </summary>
	public enum eConsumeItemType {
		Friend = 0,	//!< フレンドPt使う
		Diamond,	//!< ダイヤ使う
		Ticket,		//!< チケットを使う
	};
	#endregion

	// ユーザーが回すことができるの状態の種類
	public enum eAnimState {
		None = 0,
		DontMove,		//!< 探索できない
		Idling,			//!< 探索できる
		Move,			//!< 移動中(タップ不能)
	};

	////////////////////////////
	// コンテンツの配置に関する情報
	////////////////////////////
	[System.Serializable]
	public class ContentsConfig
	{
		/// <summary>
		/// Width and height given to the collider sprite in InitColliderObject, and returned per
		/// entry by GetItemSizeList.
		/// </summary>
		public Vector2 m_colliderSize;	//!< コライダーサイズ
		/// <summary>
		/// Local y that InitTobBaseObject gives m_topBaseObj.
		/// </summary>
		public float m_topBaseObjY;		//!< 上部ベースのｙ軸

		/// <summary>
		/// Local y that InitUnderBaseObject gives m_underBaseObj.
		/// </summary>
		public float m_underBaseObjY;	//!< 下部ベースのｙ軸
	};

	////////////////////////////	
	// 変数
	////////////////////////////

	public eConsumeItemType m_consumeItemType;	//!< どのアイテムを使って回すことができるのか

	public GameObject	m_itemObj			= null;		//!< ガシャアイテム
	public GameObject	m_baseObj			= null;		//!< 背景額縁

	/// <summary>
	/// Its sprite comes from the first VIEW_DATA entry of the asset's AppModuleGashaComponent, and
	/// its BoxCollider is on only when a shift-rate URL exists.
	/// </summary>
	public aeNGUISpriteExtend m_adObj		= null;		//!< ADのオブジェクト

	public GameObject	m_nameObj			= null;		//!< 名前のオブジェクト
	public GameObject	m_underBaseObj		= null;		//!< 回すボタンなどをまとめてるオブジェクト
	/// <summary>
	/// GetButtonID, RegistButton and InitStepUpObject read entries 0 and 1 directly, so at least
	/// two entries are expected.
	/// </summary>
	public AppMenuGashaItemButtonComponent[]	m_buttonObj = null;		//!< ガシャを回すボタンのオブジェクト
	public GameObject	m_detailBtn			= null;		//!< 詳細を見るボタンのオブジェクト
	public GameObject	m_colliderObj		= null;		//!< コライダーのオブジェクト

	public GameObject	m_topBaseObj		= null;		//!< 上部ベースのオブジェクト
	public GameObject	m_friendPointBaseObj = null;	//!< フレンドポイント表示
	public aeNGUILabelExtend	m_friendPointTextObj = null;		//!< 探索に必要な消費フレンド表記
	public aeNGUILabelExtend	m_friendNowPointTextObj = null;		//!< フレンドPt表記

	public GameObject	m_stepUpBaseObj		= null;		//!< 現在の探索回数と探索上限数の値を含んでいるオブジェクト
	public AppMenuNumberSpriteComponent m_stepUpCountObj	= null;		//!< 現在の探索回数
	public AppMenuNumberSpriteComponent m_maxStepObj		= null;		//!< 探索回数上限

	public GameObject	m_detailParentObj	= null;		//!< 詳細見るボタン含む親
	public aeNGUILabelExtend	m_detailTextObj		= null;		//!< 詳細テキスト

	/// <summary>
	/// Indexed by (int)m_consumeItemType, giving one layout per consume type.
	/// </summary>
	public ContentsConfig[]	m_configs			= null;	//!< コンテンツ配置に関する情報
	
	#region private変数
	/// <summary>
	/// Filled by InitItem through Set; the Init steps read its gashaInfo lists mostly at index 0.
	/// </summary>
	private AppMenuGashaItem.sSettingInfo m_settingInfo;
	private bool m_scale_initialize_flag = false;	//!< スケールの初期化を行ったらtrue
	#endregion

	////////////////////////////	
	// メソッド
	////////////////////////////
	private void Awake()
	{
		return;
	}

	// 更新
	private void Update()
	{
		return;
	}

	// 上のプレートを左右に動かす時用
	public void ItemMove()
	{
		// Nothing happens while m_topBaseObj is unassigned; otherwise deactivating then
		// reactivating m_baseObj makes Unity run OnDisable and OnEnable on its components.
		if(m_topBaseObj == null){
			return;
		}
		m_baseObj.SetActive(false);
		m_baseObj.SetActive(true);
	}

	// 上のプレートを左右に動かす時用
	public void ItemMoveEnd()
	{
		if(m_topBaseObj == null){
			return;
		}

		// Does the same toggle, but only when the gasha asset data is a GameObject carrying
		// AppModuleGashaComponent; a value that is not a GameObject makes the cast throw.
		AppModuleGashaComponent com = ((GameObject)m_settingInfo.gashaInfo.assetInfo.data).GetComponent<AppModuleGashaComponent>();
		if(com == null){
			return;
		}
		m_baseObj.SetActive(false);
		m_baseObj.SetActive(true);
	}

	// 広告情報を再設定
	public void AdReset()
	{
		return;
	}

	// 右へ移動
	public void MoveRight()
	{
		return;
	}

	// 左へ移動
	public void MoveLeft()
	{
		return;
	}

	// カウントダウン
	private int CountDown(int start,int down,int length)
	{
		// Subtracts down, then adds length until the result is non-negative. For example, start 1,
		// down 3, length 5 gives -2, then 3. Length must be above zero for the loop to end on a
		// negative result.
		int ret;
		ret = start-down;
		while(ret<0){
			ret = length+ret;
		}
		return ret;
	}

	// カウントアップ
	private int CountUp(int start,int up,int length)
	{
		// Adds up, then subtracts length until the result is below length. For example, start 4,
		// up 3, length 5 gives 7, then 2.
		int ret;
		ret = start+up;
		while(ret >= length){
			ret = ret-length;
		}
		return ret;
	}

	// 初期化
	public bool InitItem(AppMenuGashaItem.sSettingInfo info, bool is_show)
	{
		bool ret							= false;
		// Settings are stored before anything else because InitGashaType and every step of InitAll
		// read m_settingInfo.
		m_settingInfo.Set(info);

		if(InitGashaType() == false){
			return false;
		}
		// Its result is returned, but the base below is toggled whether or not it succeeded.
		ret = InitAll();	//!< 初期化し直し
		
		// Turning the base off first means a show request still passes through OnDisable and
		// OnEnable even if it was already active; is_show false leaves it hidden.
		m_baseObj.SetActive(false);
		m_baseObj.SetActive(is_show);
		return ret;
	}

	// ガシャのタイプを決める
	private bool InitGashaType()
	{
		// Families other than diamond and friend leave m_consumeItemType as it was; the method
		// returns true in every case.
		switch((AppDataConst.eGashaCatFamily)m_settingInfo.gashaInfo.catFamily){
		// ダイヤガシャ
		case AppDataConst.eGashaCatFamily.DiamondGasha:	
			m_consumeItemType 					= AppMenuGashaItem.eConsumeItemType.Diamond;
			break;
		// フレンドガシャ
		case AppDataConst.eGashaCatFamily.FriendGasha:		
			m_consumeItemType 					= AppMenuGashaItem.eConsumeItemType.Friend;
			break;
		}

		return true;
	}

	// 全体を初期化
	private bool InitAll()
	{
		// A null gashaData fails at once. Otherwise the steps run in this order, and the first
		// false ends the chain, leaving later widgets as they were.
		if(m_settingInfo.gashaInfo.gashaData != null){
			
			// The asset must hold an AppModuleGashaComponent, which InitAdObject reads for the ad
			// sprite.
			AppModuleGashaComponent com = ((GameObject)m_settingInfo.gashaInfo.assetInfo.data).GetComponent<AppModuleGashaComponent>();
			if(com == null){
				return false;
			}

			if(InitColliderObject()					== false){
				return false;
			}
			if(InitTobBaseObject()					== false){
				return false;
			}

			if(InitArrowObject(com)					== false){
				return false;
			}
			if(InitAdObject(com)				== false){
				return false;
			}
			if(InitAdParentObject(com)					== false){
				return false;
			}
			if(InitNameObject()				== false){
				return false;
			}
			if(InitUnderBaseObject()					== false){
				return false;
			}

			// Must run before InitStepUpObject, which places the step-up counter from the position
			// InitButton gives m_buttonObj[0].
			if(InitButtonParent()					== false){
				return false;
			}
			if(InitDetailButton()					== false){
				return false;
			}

			if(InitFriendPointBaseObject()					== false){
				return false;
			}
			if(InitFriendPointTextObject()					== false){
				return false;
			}
			if(InitFriendNowPointTextObject()					== false){
				return false;
			}

			if(InitDetailParentObject()					== false){
				return false;
			}
			if(InitDetailTextObject()					== false){
				return false;
			}

			if(InitStepUpObject()					== false){
				return false;
			}
		}else{
			return false;
		}
		return true;
	}

	// Sprite表現を作成
	private bool CreateSpriteHelper(GameObject obj, int score)
	{
		// Returns false when obj has no AppMenuNumberSpriteComponent; otherwise draws score
		// through it.
		AppMenuNumberSpriteComponent com 			= obj.GetComponent<AppMenuNumberSpriteComponent>();
		if(com == null){
			return false;
		}
		com.CreateSprite(score);
		return true;
	}

	// コライダーを初期化
	private bool InitColliderObject()
	{
		if(m_colliderObj == null){
			return false;
		}
		aeNGUISpriteExtend sp 				= m_colliderObj.GetComponent<aeNGUISpriteExtend>();
		if(sp == null){
			return false;
		}
		// Size comes from the config for the current consume type, cut to int; for example,
		// (200.7, 180.2) becomes 200 by 180.
		sp.SetDimensions((int)m_configs[(int)m_consumeItemType].m_colliderSize.x,
						  (int)m_configs[(int)m_consumeItemType].m_colliderSize.y);
		return true;
	}

	// 上部ベースを初期化
	private bool InitTobBaseObject()
	{
		if(m_topBaseObj == null){
			return false;
		}
		// Only y comes from the config; x and z are set to 0.
		m_topBaseObj.SetLocalPosition(new Vector3(0.0f,m_configs[(int)m_consumeItemType].m_topBaseObjY,0.0f));
		m_topBaseObj.SetActive(true);	//!< オンに設定しとく
		return true;
	}

	// 矢印を初期化
	private bool InitArrowObject(AppModuleGashaComponent com)
	{
		return true;
	}

	// 広告画像を初期化
	private bool InitAdObject(AppModuleGashaComponent com)
	{
		// VIEW_DATA needs at least one entry.
		m_adObj.atlas								= com.VIEW_DATA[0].ATLAS;
		m_adObj.spriteName							= com.VIEW_DATA[0].SPRITE_NAME;
		
		// The sprite is set even when gashaData is null or empty; only the collider step is
		// skipped.
		if (m_settingInfo.gashaInfo.gashaData == null) return true;
		if (m_settingInfo.gashaInfo.gashaData.Count < 1) return true;
		
		// A non-empty shift-rate URL makes the ad tappable through its BoxCollider; a null or
		// empty one turns the collider off.
		if (m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateUrl() != null &&
			m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateUrl() != String.Empty)
		{
			m_adObj.GetComponent<BoxCollider>().enabled = true;
		}
		else {
			m_adObj.GetComponent<BoxCollider>().enabled = false;
		}
		
		return true;
	}

	// 広告画像親オブジェクト情報を初期化
	private bool InitAdParentObject(AppModuleGashaComponent com)
	{
		return true;
	}

	// 名前バーの情報を初期化
	private bool InitNameObject()
	{
		if(m_nameObj == null){
			return false;
		}
		m_nameObj.SetActive(true);	//!< オンに設定しとく
		aeNGUILabelExtend name_label	= m_nameObj.GetComponent<aeNGUILabelExtend>();
		if(name_label != null){
			
			// A non-empty shift-rate name takes the place of the master data name.
			if (m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateName() != null &&
				m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateName() != String.Empty) 
			{
				name_label.text		= m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateName();
			}
			else {
				name_label.text		= m_settingInfo.gashaInfo.gashaData[0].GetName();
			}
			
			name_label.SetDimensions();
		}	
		return true;
	}

	// 下部の背景ベースを初期化
	private bool InitUnderBaseObject()
	{
		if(m_underBaseObj == null){
			return false;
		}

		m_underBaseObj.SetLocalPosition(new Vector3(0.0f,m_configs[(int)m_consumeItemType].m_underBaseObjY,0.0f));
		m_underBaseObj.SetActive(true);	//!< オンに設定しとく
		return true;
	}


	// ボタンを初期化
	private bool InitButtonParent()
	{
		if(m_buttonObj == null){
			return false;
		}

		// index becomes the button count passed to each InitButton as button_num; a value of 1 or
		// less hides Button2 and moves Button1 to the single-button position.
		int index = 0;

		// A first exebtns entry of 0 sets index to 2 and gives every button entry 0 of each list.
		if (m_settingInfo.gashaInfo.gashaData[0].GetExebtns()[0] == 0) 
		{
			index = 2;
			for(int i=0; i<this.m_buttonObj.Length; ++i){
				m_buttonObj[i].InitButton(m_settingInfo.gashaInfo.gashaData[0],
											m_settingInfo.gashaInfo.gashaShiftRateData[0],
											m_settingInfo.gashaInfo.shiftRateFlag[0],
											index);
			}
		}
		else {
			// Otherwise index counts the leading positive exebtns entries up to the first zero or
			// negative one; for example, {1, 10, 0} gives 2 and {1, 0} gives 1.
			for (int i = 0; i < m_settingInfo.gashaInfo.gashaData[0].GetExebtns().Count; ++i) {
				if (m_settingInfo.gashaInfo.gashaData[0].GetExebtns()[i] > 0) {
					++index;
				}
				else {
					break;
				}
			}

			for (int i = 0; i < m_buttonObj.Length; ++i) 
			{
				// Button i takes the i-th gashaData, shift-rate and flag entries when gashaData
				// has that many, else entry 0. The shift-rate and flag lists must be at least as
				// long as gashaData.
				if (i < m_settingInfo.gashaInfo.gashaData.Count) {
					m_buttonObj[i].InitButton(m_settingInfo.gashaInfo.gashaData[i],
											  	m_settingInfo.gashaInfo.gashaShiftRateData[i],
											  	m_settingInfo.gashaInfo.shiftRateFlag[i],
											 	index);
				}
				else {
					m_buttonObj[i].InitButton(m_settingInfo.gashaInfo.gashaData[0],
											  	m_settingInfo.gashaInfo.gashaShiftRateData[0],
											  	m_settingInfo.gashaInfo.shiftRateFlag[0],
											 	index);
				}
			}
		}

		return true;
	}

	// 詳細を見るボタンを初期化
	private bool InitDetailButton()
	{
		if(m_detailBtn == null){
			return false;
		}

		// Shown when either URL2 or URL of the first shift-rate entry is non-empty.
		if ((m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateUrl2() != null &&
			m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateUrl2() != String.Empty) ||
			(m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateUrl() != null &&
			m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateUrl() != String.Empty)) 
		{
			m_detailBtn.SetActive(true);
		}
		else {
			m_detailBtn.SetActive(false);
		}


		return true;
	}

	// フレンドポイント背景を初期化
	private bool InitFriendPointBaseObject()
	{
		if(m_friendPointBaseObj == null){
			return false;
		}

		// 消費アイテムごとのテキスト変更
		switch(m_consumeItemType){
		// フレンドポイント
		case eConsumeItemType.Friend:	
			// Only the friend type shows this base; Diamond and Ticket hide it.
			m_friendPointBaseObj.SetActive(true);
			break;
		// その他
		default:	
			m_friendPointBaseObj.SetActive(false);
			break;
		}
		return true;
	}

	// フレンドポイント消費の文字情報を初期化
	private bool InitFriendPointTextObject()
	{
		if(m_friendPointTextObj == null){
			return false;
		}

		// 消費アイテムごとのテキスト変更
		switch(m_consumeItemType){
		// フレンドポイント
		case eConsumeItemType.Friend:	
			// The text is localised message 1704, and SetDimensions runs after the text changes so
			// the label fits it.
			m_friendPointTextObj.text	= AppLocalize.GetInstance().GetMsg(1704);
			m_friendPointTextObj.SetDimensions();
			m_friendPointTextObj.gameObject.SetActive(true);
			break;
		// その他
		default:						
			m_friendPointTextObj.gameObject.SetActive(false);
			break;
		}
		return true;
	}

	// フレンドポイントの文字情報を初期化
	private bool InitFriendNowPointTextObject()
	{
		if(m_friendNowPointTextObj == null){
			return false;
		}

		int nFriendPoint = AppApplicationManager.GetUserDataInstance().GetFriendPoint();

		// 消費アイテムごとのテキスト変更
		switch(m_consumeItemType){
		// フレンドポイント
		case eConsumeItemType.Friend:	
			m_friendNowPointTextObj.gameObject.SetActive(true);
			// "#,0" adds group separators and no decimals, e.g. 12345 becomes 12,345.
			m_friendNowPointTextObj.text	= nFriendPoint.ToString("#,0");
			m_friendNowPointTextObj.SetDimensions();
			break;
		// その他
		default:
			m_friendNowPointTextObj.gameObject.SetActive(false);
			break;
		}

		return true;
	}

	// 詳細見るボタン親情報を初期化
	private bool InitDetailParentObject()
	{
		if(m_detailParentObj == null){
			return false;
		}

		// 消費アイテムごとのテキスト変更
		switch(m_consumeItemType){
		// ダイヤモンド
		case eConsumeItemType.Diamond:	
			// Only diamond gashas show the detail parent; Friend and Ticket hide it.
			m_detailParentObj.SetActive(true);
			break;
		// その他
		default:	
			m_detailParentObj.SetActive(false);
			break;
		}

		return true;
	}

	// 詳細を見るテキストを初期化
	private bool InitDetailTextObject()
	{
		if(m_detailTextObj == null){
			return false;
		}

		// 消費アイテムごとのテキスト変更
		switch(m_consumeItemType){
		// ダイヤモンド
		case eConsumeItemType.Diamond:	
			// A non-empty shift-rate description is used; otherwise the master data description
			// is.
			if (m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateDescription() != null &&
				m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateDescription() != String.Empty)
			{
				m_detailTextObj.text		= m_settingInfo.gashaInfo.gashaShiftRateData[0].GetShiftRateDescription();
			}
			else {
				m_detailTextObj.text		= m_settingInfo.gashaInfo.gashaData[0].GetDescription();
			}

			m_detailTextObj.SetDimensions();
			m_detailTextObj.gameObject.SetActive(true);
			break;
		// その他
		default:						
			m_detailTextObj.gameObject.SetActive(false);
			break;
		}

		return true;
	}

	// ステップアップガシャの周りの情報を初期化
	private bool InitStepUpObject()
	{
		// If any of the three objects is missing, this returns false and so fails InitAll, even
		// for gashas that are not step-up.
		if(m_stepUpBaseObj == null){
			return false;
		}
		if(m_stepUpCountObj == null){
			return false;
		}
		if(m_maxStepObj == null){
			return false;
		}

		if (m_settingInfo.gashaInfo.gashaData[0].GetGashaCatClass() == (int)AppDataConst.eGashaCatClass.Stepup) 
		{
			// The shown count is stepCount[0]+1, and the remainder is maxStep[0] minus
			// stepCount[0]; for example, stepCount 2 and maxStep 5 show 3 and 3.
			m_stepUpBaseObj.SetActive(true);
				
			// The counter sits at the mirrored x of m_buttonObj[0], 15 units higher; for example,
			// a button at (120, -40) puts it at (-120, -25).
			const float INTERVAL		= 15;
			m_stepUpBaseObj.SetLocalPosition(new Vector3(
												-m_buttonObj[0].GetLocalPosition().x,
												m_buttonObj[0].GetLocalPosition().y+INTERVAL,
												m_buttonObj[0].GetLocalPosition().z));

			// ユーザーに提示している現在の探索回数は+1フィールド数分進んだ値として表示するため+1
			m_stepUpCountObj.CreateSprite(m_settingInfo.gashaInfo.stepCount[0]+1);

			// 次の上限アップまでの残数
			m_maxStepObj.CreateSprite(
					m_settingInfo.gashaInfo.maxStep[0] - m_settingInfo.gashaInfo.stepCount[0]);
		}
		else {
			m_stepUpBaseObj.SetActive(false);
		}

		return true;
	}
	
	// ガシャ情報を取得
	public AppMenuGasha.stGashaInfo GetGashaInfo()
	{
		return m_settingInfo.gashaInfo;
	}

	// ガシャアイテムを回す時のボタンが回転できる回数を取得
	public int GetRunableCount(int index)
	{
		// Starts at 1, which is also the result for Ticket. For Friend, an exebtns entry of 1 or
		// less gives 1. Otherwise owned friend points are divided by the cost and clamped between
		// PLURAL_MIN and that entry. For example, 1000 points, cost 200 and entry 10 give 5, while
		// 300 points give 1, raised to 2.
		int count = 1;
		switch(m_consumeItemType){
		// フレンドポイント
		case eConsumeItemType.Friend:
			// For both types, the exebtns list is read at index itself, from gashaData[index] when
			// it exists, else from gashaData[0].
			if (index < m_settingInfo.gashaInfo.gashaData.Count) {
				if (m_settingInfo.gashaInfo.gashaData[index].GetExebtns()[index] <= 1) {
					count = 1;
				}
				else {
					count = Mathf.Clamp(AppApplicationManager.GetUserDataInstance().GetFriendPoint() / m_settingInfo.gashaInfo.gashaData[index].GetConsumptionAmount(), PLURAL_MIN, m_settingInfo.gashaInfo.gashaData[index].GetExebtns()[index]);
				}			
			}
			else {
				if (m_settingInfo.gashaInfo.gashaData[0].GetExebtns()[index] <= 1) {
					count = 1;
				}
				else {
					count = Mathf.Clamp(AppApplicationManager.GetUserDataInstance().GetFriendPoint() / m_settingInfo.gashaInfo.gashaData[0].GetConsumptionAmount(), PLURAL_MIN, m_settingInfo.gashaInfo.gashaData[0].GetExebtns()[index]);
				}		
			}


			break;
		// ダイヤモンド
		case eConsumeItemType.Diamond:
			// Diamond returns the entry as it is; only the fallback path turns a zero or negative
			// entry into PLURAL_MAX.
			if (index < m_settingInfo.gashaInfo.gashaData.Count) {
				count = m_settingInfo.gashaInfo.gashaData[index].GetExebtns()[index];
			}
			else {
				count = m_settingInfo.gashaInfo.gashaData[0].GetExebtns()[index];
				if (count <= 0) {
					count = PLURAL_MAX;
				}
			}
			break;
		}

		return count;
	}

	// 押せるボタンか判定
	public eButtonID GetButtonID(GameObject button)
	{
		// Checked in this order: null, ad, first button, second button, detail button; anything
		// else gives None.
		if(button == null){
			return eButtonID.None;
		}
		else if(button.Equals(m_adObj.gameObject)){		
			return eButtonID.Ad0;
		}
		else if(button.Equals(m_buttonObj[0].gameObject)){	
			return eButtonID.Button1;
		}
		else if(button.Equals(m_buttonObj[1].gameObject)){	
			return eButtonID.Button2;
		}
		else if(button.Equals(m_detailBtn)){
			return eButtonID.DetailButton;
		}
		return eButtonID.None;
	}

	// 各アイテムのの座標情報を取得
	public Vector2[] GetItemSizeList()
	{
		// Returns one collider size per config in the same order, or null when there are no
		// configs.
		if(m_configs == null){
			return null;
		}
		Vector2[] pos_list	= new Vector2[m_configs.Length];
		for(int i=0; i<m_configs.Length; ++i){
			pos_list[i]		= m_configs[i].m_colliderSize;
		}
		return pos_list;
	}

	// ボタン登録
	public bool RegistButton(int btnGpPri,int btnPri)
	{
		// The four objects get consecutive priorities btnPri to btnPri+3 in group btnGpPri.
		// Unity's object-to-bool check skips any that are unassigned or destroyed. The method
		// returns true in every case.
		if(this.m_buttonObj[0]) AppButtonEventManager.Instance().RegistButton(btnGpPri, btnPri, this.m_buttonObj[0].gameObject);
		if(this.m_buttonObj[1]) AppButtonEventManager.Instance().RegistButton(btnGpPri, btnPri+1, this.m_buttonObj[1].gameObject);
		if(this.m_detailBtn) AppButtonEventManager.Instance().RegistButton(btnGpPri, btnPri+2, this.m_detailBtn);
		if(this.m_adObj) AppButtonEventManager.Instance().RegistButton(btnGpPri, btnPri+3, this.m_adObj.gameObject);
		return true;
	}

	////////////////////////////	
	// クラス
	////////////////////////////
	public struct sSettingInfo
	{
		public Camera camera;
		public AppMenuGasha.stGashaInfo gashaInfo;
		public int btnGpPri;
		public int btnPri;
				
		/// <summary>
		/// Copies all four fields from info.
		/// </summary>
		public void Set(AppMenuGashaItem.sSettingInfo info)
		{
			camera				= info.camera;
			gashaInfo			= info.gashaInfo;
			btnGpPri			= info.btnGpPri;
			btnPri				= info.btnPri;
		}
		/// <summary>
		/// Ignores its argument; clears camera and gashaInfo but leaves the two priorities
		/// unchanged.
		/// </summary>
		public void Clear(AppMenuGashaItem.sSettingInfo info)
		{
			camera				= null;
			gashaInfo.Clear();
		}
	};
};

namespace AppMenuGasha
{
	/// <summary>
	/// One gasha run button. InitButton stores the master data, works out m_exec_value, fills the
	/// cost and count labels, and places or hides itself by family, button type and button_num. The
	/// Get methods hand the stored values back.
	/// </summary>
	public class AppMenuGashaItemButtonComponent : aeMonoBehaviourBase
	{
		#region 定数
		public const int PLURAL_MIN  = 2;	//!< 複数回探索最小値
		public const int PLURAL_MAX  = 10;	//!< 複数回探索最大値
		#endregion

		#region ボタン種類
		public enum eButtonType 
		{
			Button1 = 0,	//!< 単発探索
			Button2,		//!< 複発探索
		};
		#endregion

		#region serialize variables
		/// <summary>
		/// Index 0 is the x for a lone button; index 1 is the x for a paired one, negated for a
		/// step-up gasha.
		/// </summary>
		[SerializeField] private float[] BUTTON_POSX;

		/// <summary>
		/// Decides which branch of InitButton this instance runs.
		/// </summary>
		[SerializeField] private eButtonType BUTTON_TYPE;

		[SerializeField] private GameObject FRIEND_NUMBER_SPRITE;
		[SerializeField] private aeNGUILabelExtend FRIEND_POINT;

		[SerializeField] private GameObject DIAMOND_NUMBER_SPRITE;
		[SerializeField] private aeNGUILabelExtend DIAMOND_POINT;

		[SerializeField] private aeNGUILabelExtend COUNT_TEXT;

		#endregion
		
		#region private variables
		private AppGashaMasterData m_master_data;
		private AppGashaMasterShiftRateData m_shift_rate_data;
		private int m_shift_rate_flag;
		/// <summary>
		/// Run count chosen in InitButton; 0 after Reset.
		/// </summary>
		private int m_exec_value;
		#endregion

		// 破棄
		public override void OnDestroy()
		{
			base.OnDestroy();
			// Drops the stored data references when the object is destroyed.
			Reset();
		}

		// 初期化
		public void InitButton(AppGashaMasterData data, AppGashaMasterShiftRateData shift_rate_data, int shift_rate_flag, int button_num)
		{
			// Because of this reset, a family other than friend or diamond keeps only the three
			// values stored below, leaves m_exec_value at 0 and does not touch the widgets.
			Reset();
			m_master_data = data;
			m_shift_rate_flag = shift_rate_flag;
			m_shift_rate_data = shift_rate_data;
		
			var gashaCatFamily = (AppDataConst.eGashaCatFamily)data.GetGashaCatFamily();
			switch (gashaCatFamily) 
			{
			case AppDataConst.eGashaCatFamily.FriendGasha:
				{
					this.DIAMOND_NUMBER_SPRITE.SetActive(false);
					this.FRIEND_NUMBER_SPRITE.SetActive(true);
					int nFriendPoint = AppApplicationManager.GetUserDataInstance().GetFriendPoint();
			
					switch (BUTTON_TYPE) {
					case eButtonType.Button1:	// １回探索ボタン
						// If entry 0 is above 1, the run count is owned points divided by cost,
						// clamped between PLURAL_MIN and entry 0; otherwise it is 1. The label
						// shows run count times cost, e.g. 3 runs at 200 gives 600.
						m_exec_value = data.GetExebtns()[0] > 1 ? Mathf.Clamp(AppApplicationManager.GetUserDataInstance().GetFriendPoint() / data.GetConsumptionAmount(), PLURAL_MIN, data.GetExebtns()[0]) : 1;

						this.GetComponent<AppButtonStyleComponent>().GetSprite(0).spriteName = "ubt_gcf1";
						// 消費するフレンドポイント
						this.FRIEND_POINT.text = AppLocalize.GetInstance().GetMsg(210) + (m_exec_value*data.GetConsumptionAmount()).ToString("#,0");
						this.COUNT_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(6024), m_exec_value);
						this.FRIEND_POINT.SetDimensions();
						this.COUNT_TEXT.SetDimensions();
						aeGameObject.SetActive(this.FRIEND_POINT.gameObject, true);
						aeGameObject.SetActive(this.COUNT_TEXT.gameObject, true);
												
						// 所有フレンドポイントがこのガシャの２回分提示よりも少なかったら
						bool is_single				= false;
						// ステップアップガシャだったら
						bool is_step				= false;
						// ユーザー調整
						if(button_num <= 1 && m_master_data.GetGashaCatClass() == (int)AppDataConst.eGashaCatClass.Stepup){
							// A step-up gasha with one button is checked first and uses
							// -BUTTON_POSX[1]. Otherwise, points below two runs' cost or a single
							// button use BUTTON_POSX[0]. Any other case uses BUTTON_POSX[1].
							is_step					= true;
						}
						else if(nFriendPoint < data.GetConsumptionAmount() * PLURAL_MIN || button_num <= 1){
							is_single				= true;
						}
						if(is_single){
							// 横の回すボタンをつめる
							aeGameObject.SetLocalPosition(this.gameObject, new Vector3(BUTTON_POSX[0], this.GetLocalPosition().y, this.GetLocalPosition().z));
						}
						else if(is_step){
							// 横の回すボタンをつめる
							aeGameObject.SetLocalPosition(this.gameObject, new Vector3(-BUTTON_POSX[1], this.GetLocalPosition().y, this.GetLocalPosition().z));
						}
						else{
							// 横の回すボタンをつめる
							aeGameObject.SetLocalPosition(this.gameObject, new Vector3(BUTTON_POSX[1], this.GetLocalPosition().y, this.GetLocalPosition().z));
						}
						break;
					case eButtonType.Button2:	// ５回探索ボタン
						// Button2 reads exebtns entry 1 the same way Button1 reads entry 0.
						m_exec_value = data.GetExebtns()[1] > 1 ? Mathf.Clamp(AppApplicationManager.GetUserDataInstance().GetFriendPoint() / data.GetConsumptionAmount(), PLURAL_MIN, data.GetExebtns()[1]) : 1;

						this.GetComponent<AppButtonStyleComponent>().GetSprite(0).spriteName = "ubt_gcf1";
						// 消費するフレンドポイント
						this.FRIEND_POINT.text = AppLocalize.GetInstance().GetMsg(210) + (m_exec_value*data.GetConsumptionAmount()).ToString("#,0");
						this.COUNT_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(6024), m_exec_value);
						this.FRIEND_POINT.SetDimensions();
						this.COUNT_TEXT.SetDimensions();
						aeGameObject.SetActive(this.FRIEND_POINT.gameObject, true);
						aeGameObject.SetActive(this.COUNT_TEXT.gameObject, true);
					
						// 所有フレンドポイントがこのガシャの２回分提示よりも少なかったら
						bool is_show				= true;
						// Hidden when the points cannot pay for two runs or there is only one
						// button; for example, cost 200 with 350 points hides it.
						if(nFriendPoint < data.GetConsumptionAmount() * PLURAL_MIN || button_num <= 1){
							// ボタンを回せないようにする。
							is_show					= false;
						}
						base.SetActive(is_show);
						break;
					}
				}
				break;
			case AppDataConst.eGashaCatFamily.DiamondGasha:
				{
					this.DIAMOND_NUMBER_SPRITE.SetActive(true);
					this.FRIEND_NUMBER_SPRITE.SetActive(false);
					
					switch (BUTTON_TYPE) 
					{
					case eButtonType.Button1:	// １回探索ボタン
						// Diamond uses the exebtns entry as the run count, or 1 when the entry is
						// 1 or less.
						m_exec_value = data.GetExebtns()[0] > 1 ? data.GetExebtns()[0] : 1;

						base.SetActive(true);
						this.GetComponent<AppButtonStyleComponent>().GetSprite(0).spriteName = "ubt_gcd1";
						// The cost shown is (m_exec_value / GetExecNum()) times cost, in integer
						// division. For example, 10 runs, exec num 10 and cost 300 give 300, while
						// exec num 1 gives 3000.
						this.DIAMOND_POINT.text = AppLocalize.GetInstance().GetMsg(210) + ((m_exec_value/data.GetExecNum()) * data.GetConsumptionAmount());
						this.COUNT_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(6024), m_exec_value);
						this.DIAMOND_POINT.SetDimensions();
						this.COUNT_TEXT.SetDimensions();
						aeGameObject.SetActive(this.DIAMOND_POINT.gameObject, true);
						aeGameObject.SetActive(this.COUNT_TEXT.gameObject, true);
						
						
						bool is_single				= false;
						bool is_step				= false;
	
						// No point check here. One step-up button gets -BUTTON_POSX[1], one other
						// button gets BUTTON_POSX[0], and more buttons get BUTTON_POSX[1].
						if(button_num <= 1 && m_master_data.GetGashaCatClass() == (int)AppDataConst.eGashaCatClass.Stepup){
							is_step					= true;
						}
						else if(button_num <= 1){
							is_single				= true;
						}
						if(is_single){
							// 横の回すボタンをつめる
							aeGameObject.SetLocalPosition(this.gameObject, new Vector3(BUTTON_POSX[0], this.GetLocalPosition().y, this.GetLocalPosition().z));
						}
						else if(is_step){
							// 横の回すボタンをつめる
							aeGameObject.SetLocalPosition(this.gameObject, new Vector3(-BUTTON_POSX[1], this.GetLocalPosition().y, this.GetLocalPosition().z));
						} else {
							// 横の回すボタンをつめる
							aeGameObject.SetLocalPosition(this.gameObject, new Vector3(BUTTON_POSX[1], this.GetLocalPosition().y, this.GetLocalPosition().z));
						}
						break;
						case eButtonType.Button2:	// ５回探索ボタン
							m_exec_value = data.GetExebtns()[1] > 1 ? data.GetExebtns()[1] : 1;

							this.GetComponent<AppButtonStyleComponent>().GetSprite(0).spriteName = "ubt_gcd1";
							this.DIAMOND_POINT.text = AppLocalize.GetInstance().GetMsg(210) + ((m_exec_value/data.GetExecNum()) * data.GetConsumptionAmount());
							this.COUNT_TEXT.text = string.Format(AppLocalize.GetInstance().GetMsg(6024), m_exec_value);
							this.DIAMOND_POINT.SetDimensions();
							this.COUNT_TEXT.SetDimensions();
							aeGameObject.SetActive(this.DIAMOND_POINT.gameObject, true);
							aeGameObject.SetActive(this.COUNT_TEXT.gameObject, true);
						
							bool is_show				= true;
							// Diamond Button2 is hidden only when button_num is 1 or less.
							if(button_num <= 1){
								// ボタンを回せないようにする。
								is_show					= false;
							}
							base.SetActive(is_show);
							break;
					}
				}
				break;
			}		
		}

		// 初期化
		public void Reset()
		{
			m_master_data = null;
			m_shift_rate_data = null;
			// -1 marks that no flag has been given.
			m_shift_rate_flag = -1;
			m_exec_value = 0;
		}

		// もらったガシャマスタデータを返す
		public AppGashaMasterData GetGashaMasterData()
		{
			return m_master_data;
		}

		// もらったレートデータを返す
		public AppGashaMasterShiftRateData GetGashaShiftRateData()
		{
			return m_shift_rate_data;
		}

		// もらったレートフラグを返す
		public int GetShiftRateFlag()
		{
			return m_shift_rate_flag;
		}

		// 何回回して欲しいのか回すことが可能な回数を返す
		public int GetExecValue()
		{
			return m_exec_value;
		}
	};	
};
