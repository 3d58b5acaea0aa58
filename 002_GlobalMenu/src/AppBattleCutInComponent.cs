/*
 * Queues cut-in requests for battle events and plays them one at a time as a two-character banner
 * with dialogue text. RequestPlay stores up to REQUEST_MAX entries and wakes the component. In the
 * Wait stage, Update takes the lowest-type request, and Setup resolves the text, the portraits and
 * the final type. The Play stage then runs ExecPlay's in, idle and out steps. When the out clip
 * ends, the next queued request starts; otherwise the component and the shared serif display are
 * switched off. CreateSpecificSerif has to run before the Ex types can show its cached text, and
 * Skip drops the whole queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//;//////////////////////////////////////////////////////////////////////////
//!
//! @file	AppBattleCutInComponent.cs
//!
//! @brief	カットイン クラス
//!         シーン管理
///////////////////////////////////////////////////////////////////////////////
public class AppBattleCutInComponent : aeMonoBehaviourBase {
	///==========================================================================
	/// <summary>
	/// カットインの完了コールバック
	/// </summary>
	/// <param name="bResult">流されたかどうか</param>
	/// <param name="type">流されたタイプ</param>
	public delegate void RequestCallback( bool bResult, AppBattleCutInComponent.eCutInType type );
	// end callback


	///==========================================================================
	/// <summary>
	/// カットインタイプ
	/// </summary>
	public enum eCutInType {
		/// <summary>
		/// ChkRequest sorts the queue by these values, so WaveStart is served first and
		/// InGameExaminerEx last.
		/// </summary>
		WaveStart = 0,			// ウェーブ開始
		InGameEnemy,			// 対戦相手の出撃ユニットのセリフを採用
		/// <summary>
		/// Ex types show the text cached by CreateSpecificSerif.
		/// </summary>
		InGameEnemyEx,
		InGameExaminer,			// 対戦相手のデッキリーダーセリフを採用
		InGameExaminerEx,
	};
	// end enum


	///==========================================================================
	/// <summary>
	/// リクエスト構造体
	/// </summary>
	public struct stRequest {
		/// <summary>
		/// player is always required. enemy is required for enemy types and for WaveStart in waves
		/// 1 to 3. examiner is required for every other type.
		/// </summary>
		public AppBattleCutInComponent.eCutInType type;		// タイプ
		public AppBattleUnit player;			//!< プレイヤー
		public AppBattleUnit enemy;				//!< エネミー
		public AppExaminerMasterData examiner;	//!< 試験官
		/// <summary>
		/// Picks between the two idle clips in ExecPlay.
		/// </summary>
		public bool bPlFast;					// プレイヤー側が早く演出を始めるかどうか
		/// <summary>
		/// Called with false when the queue is full, and with true when the request is taken off
		/// the queue.
		/// </summary>
		public AppBattleCutInComponent.RequestCallback callback;	//!< コールバック
	};
	// end struct


	private enum eProc {
		/// <summary>
		/// Wait polls the queue each frame; Play runs ExecPlay.
		/// </summary>
		Wait,			// 待ちプロセス
		Play,			// 再生プロセス
	};
	// end enum


	struct stSpecificSerif {
		public string player;		//!< プレイヤーのセリフ
		public string opponent;		//!< 相手のセリフ
	};
	// end struct


	const int	REQUEST_MAX					= 3;		//!< リクエスト最大数
	/// <summary>
	/// Seconds between the end of the in clip and the start of the out clip, counted with
	/// BATTLE_SYSTEM delta time.
	/// </summary>
	const float	IDLING_TIME					= 2.4f;		//!< アイドリング時間

	//-------------------------------------------------------
	// アニメーション名
	private const string	ANIMATOR_CUT_IN_IN				= "CutInIn";			//!< アニメーション名 : INイン
	private const string	ANIMATOR_CUT_IN_IDLING_HF		= "CutInIdlingHF";		//!< アニメーション名 : アイドリング
	private const string	ANIMATOR_CUT_IN_IDLING_FH		= "CutInIdlingFH";		//!< アニメーション名 : アイドリング
	private const string	ANIMATOR_CUT_IN_OUT				= "CutInOut";			//!< アニメーション名 : アウト
	
	// コンポーネント
	[SerializeField] aeNGUISpriteExtend	CHARACTER_L;		//!< キャラクター左
	[SerializeField] aeNGUISpriteExtend	CHARACTER_R;		//!< キャラクター右


	// そのた
	private AppBattleCutInComponent.eProc	m_proc;		//!< プロセス
	/// <summary>
	/// Step inside the Play stage: 0 starts the in clip, 1 waits for it, 2 idles, and 3 waits for
	/// the out clip.
	/// </summary>
	private int						m_rno;				//!< 乱数
	/// <summary>
	/// Final type after Setup's remapping, so WaveStart is usually stored here as an enemy type.
	/// </summary>
	private AppBattleCutInComponent.eCutInType m_type;		// タイプ
	private float					m_timer;			//!< タイマー
	private bool					m_bPlFast;					// プレイヤー側が早く演出を始めるかどうか

	// リクエスト
	private List<AppBattleCutInComponent.stRequest>	m_request;	//!< リクエスト

	// 固有セリフ
	private AppBattleCutInComponent.stSpecificSerif	m_specific_pl_ex;	//!< プレイヤー側進入用固有カットインセリフ
	/// <summary>
	/// Both pairs are filled by CreateSpecificSerif: _ex holds player-versus-examiner text and _em
	/// holds player-versus-enemy-main-unit text. Each string stays null when no master row matches.
	/// </summary>
	private AppBattleCutInComponent.stSpecificSerif	m_specific_pl_em;	//!< プレイヤー側出撃CPUによる固有カットインセリフ

	// アニメーター
	private aeAnimationEngine.ae2DAnimatorComponent	m_animator;		//!< アニメーター


	/*************************************************************************//*!
	 * @brief	初期化
	 * @param	none
	 * @retval	none
	 */
	public static void Prepare()
	{
	}


	/*************************************************************************//*!
	 * @brief	起動
	 * @param	none
	 * @retval	none
	 */
	void Awake()
	{
		// リクエスト
		m_request	= new List<stRequest>(REQUEST_MAX);

		// アニメーター
		m_animator	= GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
		
		// 初期化
		m_proc	= AppBattleCutInComponent.eProc.Wait;
		// Step counter reset; Setup sets it to 0 again before each play.
		m_rno	= default(int);
		
		// The animator and the idle timer in ExecPlay both use the BATTLE_SYSTEM speed type.
		m_animator.SetSpeedType(aeSpeedRate.eType.BATTLE_SYSTEM);

		// 初期は表示しない
		SetActive(false);
	}
	// end Awake()


	/*************************************************************************//*!
	 * @brief	破棄
	 * @param	none
	 * @retval	none
	 */
	/* virtual */ public override void OnDestroy()
	{
		base.OnDestroy();
		
		// リクエスト
		if(m_request != null)
		{
			m_request.Clear();
			m_request	 = null;
		}
		

		// アニメーター
		if(m_animator != null)
		{
			m_animator.OnDestroy();
			m_animator	= default(aeAnimationEngine.ae2DAnimatorComponent);
		}
	}
	// end OnDestroy()



	/*************************************************************************//*!
	 * @brief	テキストの取得
	 * @param	type	テキストタイプ
	 * @param	pl_id	プレイヤー側ID
	 * @param	op_id	相手側ID
	 * @retval	plmsg	プレイヤー側テキスト
	 * @retval	opmsg	相手側テキスト
	 * @retval	bool	取得できたかどうか
	 */
	private bool GetMessage(AppBattleCutInComponent.eCutInType type, int pl_id, int op_id, out string plmsg, out string opmsg)
	{
		// type1 is always 1, and type2 is 2 only for InGameExaminerEx, so the examiner lookup and
		// the enemy lookup read different rows. When no row is found, both outputs stay null and
		// false is returned. A found row is disposed after its two strings are read.
		bool bResult = false;
		plmsg = null;
		opmsg = null;

		int type1 = 1;
		int type2 = 1;

		switch ( type ){
		case AppBattleCutInComponent.eCutInType.WaveStart:
		case AppBattleCutInComponent.eCutInType.InGameEnemy:
		case AppBattleCutInComponent.eCutInType.InGameExaminer:
			break;
		case AppBattleCutInComponent.eCutInType.InGameEnemyEx:
			break;
		case AppBattleCutInComponent.eCutInType.InGameExaminerEx:
			type2 = 2;
			break;
		}

		AppWavespecmsgMasterData master = AppDataUtil.QueryWavespecmsgMasterDataList(type1, pl_id, type2, op_id);
		if (master != null)
		{
			plmsg = master.GetSpecmsgAlways1();
			opmsg = master.GetSpecmsgAlways2();
			bResult = true;
			AppDataUtil.DisposeData(master);
		}

		return bResult;
	}

	public void CreateSpecificSerif()
	{
		// Reads the main units of both sides and the current wave's examiner. If any master is
		// missing it returns without touching the cache, so earlier values stay.
		AppUnitMasterData plMaster = AppBattleObject.GetUnitController().GetMainUnit().GetUnitUserData().GetMasterData();
		AppUnitMasterData opMaster = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData();
		AppExaminerMasterData exMaster1 = AppBattleData.GetExaminerMasterDataOfCurrentWave();
		if (plMaster == null || exMaster1 == null || opMaster == null)
		{
			return;
		}

		// 試験官進入(プレイヤー側)
		GetMessage(AppBattleCutInComponent.eCutInType.InGameExaminerEx, plMaster.GetId(), exMaster1.GetId(), out m_specific_pl_ex.player, out m_specific_pl_ex.opponent);
		// CPU進撃(プレイヤー側)
		GetMessage(AppBattleCutInComponent.eCutInType.InGameEnemyEx, plMaster.GetId(), opMaster.GetId(), out m_specific_pl_em.player, out m_specific_pl_em.opponent);
	}

	/// <summary>
	/// WaveStart counts as an examiner type, so a WaveStart that Setup did not remap goes through
	/// the examiner checks.
	/// </summary>
	private bool IsTypeExaminer(AppBattleCutInComponent.eCutInType type)
	{
		bool bResult = false;
		
		switch(type)
		{
		case AppBattleCutInComponent.eCutInType.WaveStart:
		case AppBattleCutInComponent.eCutInType.InGameExaminer:
		case AppBattleCutInComponent.eCutInType.InGameExaminerEx:
			bResult = true;
			break;
		};

		return bResult;
	}

	private bool IsTypeEnemy(AppBattleCutInComponent.eCutInType type)
	{
		bool bResult = false;

		switch(type)
		{
		case AppBattleCutInComponent.eCutInType.InGameEnemy:
		case AppBattleCutInComponent.eCutInType.InGameEnemyEx:
			bResult = true;
			break;
		};

		return bResult;
	}

	/// <summary>
	/// Left text is the player's general message 1. Right text is the examiner's general message 1,
	/// or the cached examiner-specific opponent text when the examiner has no row.
	/// </summary>
	private void GetInGameExaminerSerif(AppWavemsgMasterData pl_msg_master, int op_id, out string textL, out string textR)
	{
		textL = (pl_msg_master != null) ? pl_msg_master.GetGenmsgAlways1() : null;
		
		AppWavemsgMasterData master = AppBattleData.GetExaminerWavemsgMasterData(op_id);
		if (master != null)
		{
			textR = master.GetGenmsgAlways1();
		}
		else
		{
			textR = m_specific_pl_ex.opponent;
		}
	}

	private void GetInGameExaminerExSerif(out string textL, out string textR)
	{
		textL = m_specific_pl_ex.player;
		textR = m_specific_pl_ex.opponent;
	}

	/// <summary>
	/// Left text is the player's general message 2. Right text is the enemy's general message 3, or
	/// the cached enemy-specific opponent text when the enemy has no row.
	/// </summary>
	private void GetInGameEnemySerif(AppWavemsgMasterData pl_msg_master, int op_id, out string textL, out string textR)
	{
		textL = (pl_msg_master != null) ? pl_msg_master.GetGenmsgAlways2() : null;
		
		AppWavemsgMasterData master = AppBattleData.GetUnitWavemsgMasterData(op_id);
		if (master != null)
		{
			textR = master.GetGenmsgAlways3();
		}
		else
		{
			textR = m_specific_pl_em.opponent;
		}
	}

	private void GetInGameEnemyExSerif(out string textL, out string textR)
	{
		textL = m_specific_pl_em.player;
		textR = m_specific_pl_em.opponent;
	}

	/*************************************************************************//*!
	 * @brief	再生開始 準備
	 * @param	none
	 * @retval	bool	成功・失敗
	 */
	private bool Setup(AppBattleCutInComponent.stRequest request)
	{
		// Returns false without touching component state when required data is missing.
		bool bResult = false;

		if (request.player == null)
		{
			return bResult;
		}

		AppBattleCutInComponent.eCutInType type = request.type;
		int pl_id = request.player.GetUnitID();
		int op_id = -1;

		// Enemy types take the opponent ID from the enemy unit. Every other type, WaveStart
		// included, needs an examiner and uses its ID.
		switch (type)
		{
		case AppBattleCutInComponent.eCutInType.InGameEnemy:
		case AppBattleCutInComponent.eCutInType.InGameEnemyEx:
			if (request.enemy == null)
			{
				return bResult;
			}
			op_id = request.enemy.GetUnitID();
			break;
		default:
			if (request.examiner == null)
			{
				return bResult;
			}
			op_id = request.examiner.GetId();
			break;
		}

		//-----------------------------------------
		// テキスト取得
		string plSerif = null;
		string opSerif = null;

		// 味方ユニットごとの固有セリフを取得する
		AppWavemsgMasterData userWavemsg = AppBattleData.GetUnitWavemsgMasterData(pl_id);

		switch(type)
		{
		case AppBattleCutInComponent.eCutInType.WaveStart:
			// During waves 1 to 3, WaveStart is turned into an enemy cut-in. For any other process
			// index the type stays WaveStart and both texts stay null, so the examiner check below
			// returns false.
			switch (AppBattleData.GetProcessIndex())
			{
			// Wave 1 uses both sides' start message 1 and the plain InGameEnemy presentation.
			case AppBattleDefine.PROC_BATTLE_WAVE_1ST:
				if (request.enemy == null)
				{
					return bResult;
				}
				plSerif = (userWavemsg != null) ? userWavemsg.GetGenmsgStart1() : null;
				type = AppBattleCutInComponent.eCutInType.InGameEnemy;

				// セリフ再生前に相手情報の取得
				AppWavemsgMasterData eneWavemsg = AppBattleData.GetUnitWavemsgMasterData(request.enemy.GetUnitID());
				if (eneWavemsg != null)
				{
					opSerif = eneWavemsg.GetGenmsgStart1();
				}
				break;
			case AppBattleDefine.PROC_BATTLE_WAVE_2ND:
			case AppBattleDefine.PROC_BATTLE_WAVE_3RD:
				if (request.enemy == null)
				{
					return bResult;
				}
				// Range with int arguments excludes the upper bound, so r is 0 to 100. The 51 even
				// values pick the general InGameEnemy text and the 50 odd ones try the Ex text.
				// For example, r = 37 tries Ex and falls back to InGameEnemy when its opponent
				// text is empty.
				int r = UnityEngine.Random.Range(0, 101);
				op_id = request.enemy.GetUnitID();
				if ((r & 1) == 0)
				{
					type = AppBattleCutInComponent.eCutInType.InGameEnemy;
					GetInGameEnemySerif(userWavemsg, op_id, out plSerif, out opSerif);
				}
				else
				{
					type = AppBattleCutInComponent.eCutInType.InGameEnemyEx;
					GetInGameEnemyExSerif(out plSerif, out opSerif);
					if (string.IsNullOrEmpty(opSerif))
					{
						type = AppBattleCutInComponent.eCutInType.InGameEnemy;
						GetInGameEnemySerif(userWavemsg, op_id, out plSerif, out opSerif);
					}
				}
				break;
			}
			break;
		case AppBattleCutInComponent.eCutInType.InGameExaminer:
			GetInGameExaminerSerif(userWavemsg, op_id, out plSerif, out opSerif);
			break;
		case AppBattleCutInComponent.eCutInType.InGameExaminerEx:
			GetInGameExaminerExSerif(out plSerif, out opSerif);
			break;
		case AppBattleCutInComponent.eCutInType.InGameEnemy:
			GetInGameEnemySerif(userWavemsg, op_id, out plSerif, out opSerif);
			break;
		case AppBattleCutInComponent.eCutInType.InGameEnemyEx:
			GetInGameEnemyExSerif(out plSerif, out opSerif);
			break;
		}
		// end テキスト取得

		if (IsTypeExaminer(type))
		{
			// The examiner portrait is set before the text check, so an examiner request that is
			// then rejected has already changed CHARACTER_R.
			CHARACTER_R.atlas		= AppBattleObject.GetExaminer().GetCurrentAtlas();
			CHARACTER_R.spriteName	= AppModuleExaminerHelper.GetCutInSpriteName(AppBattleData.GetExaminerMasterDataOfCurrentWave());

			// Examiner cut-ins with no opponent text are abandoned; enemy cut-ins play even when
			// their text is empty.
			if (string.IsNullOrEmpty(opSerif))
			{
				return bResult;
			}
		}

		// Always true here, because a null player returned at the start.
		if (request.player != null)
		{
			CHARACTER_L.atlas		= request.player.GetAtlas();
			CHARACTER_L.spriteName	= AppModuleUnitHelper.GetCutInSpriteName(request.player.GetUnitUserData().GetMasterData());
		}

		// request.enemy is non-null here: enemy types checked it above, and WaveStart only becomes
		// an enemy type after its own check.
		if (IsTypeEnemy(type))
		{
			CHARACTER_R.atlas		= request.enemy.GetAtlas();
			CHARACTER_R.spriteName	= AppModuleUnitHelper.GetCutInSpriteName(request.enemy.GetUnitUserData().GetMasterData());
		}

		// テキスト
		AppBattleObject.GetCutInSerifComponent().Setup(plSerif, opSerif);

		// プレイヤーか相手の能力実体のセリフを強制的にストップさせる
		AppBattleObject.GetSerifComponent().GetPlayerSerifComponent().PlayStop();
		// Regular in-battle serifs on both sides and the examiner's are stopped so they do not
		// overlap the cut-in text.
		AppBattleObject.GetSerifComponent().GetEnemySerifComponent().PlayStop();
		
		AppBattleObject.GetUIExaminer().PlayStop();

		// プレイヤー画像カットイン
		AppBattleObject.SetPlayerImageCutIn(true);

		// Stored only after every early return, so a failed Setup leaves the previous state. m_rno
		// 0 makes ExecPlay start with the in clip.
		m_bPlFast	= request.bPlFast;
		m_type		= type;
		m_proc		= AppBattleCutInComponent.eProc.Play;		// プロセス切り替え
		m_rno		= 0;
		bResult		= true;
		
		// リターン
		return bResult;
	}
	// end Setup()


	/*************************************************************************//*!
	 * @brief	再生開始 リクエスト
	 * @param	none
	 */
	public bool RequestPlay(stRequest request)
	{
		bool bResult = false;

		// A full queue rejects the new request immediately and does not store it.
		if (m_request.Count >= REQUEST_MAX)
		{
			if (request.callback != null)
			{
				request.callback(false, request.type);
			}
			return bResult;
		}

		m_request.Add(request);
		
		// Activating the component lets Update pick the request up.
		if(!IsActive())
		{
			SetActive(true);
		}

		bResult = true;

		return bResult;
	}
	// end RequestPlay()


	/*************************************************************************//*!
	 * @brief	再生開始 チェック
	 * @param	none
	 */
	private bool ChkRequest()
	{
		bool bResult = false;

		// リクエストするものがあるなら、表示に切り替えて開始に準備
		if(m_request.Count > 0)
		{
			// タイプで並び替えを行う
			if (m_request.Count > 1)
			{
				// Lower enum values come first. List.Sort is not stable, so requests of equal type
				// may not keep their arrival order.
				m_request.Sort(CompareByType);
			}

			// リクエストを取得
			stRequest wk_request	= m_request[0];
			m_request.RemoveAt(0);
			
			// 表示の準備
			bResult = Setup(wk_request);
			
			// リクエスト毎のコールバック
			if (wk_request.callback != null)
			{
				// The callback gets true whenever a request is taken, even if Setup returned
				// false.
				wk_request.callback(true, wk_request.type);
			}
		}

		// リターン
		return bResult;
	}
	// end ChkRequest()


	/*************************************************************************//*!
	 * @brief	比較処理
	 * @param	none
	 *//*************************************************************************/
	private int CompareByType(stRequest a , stRequest b)
	{
		// Plain ascending comparison of the enum values.
		int a_type = (int)a.type;
		int b_type = (int)b.type;

		int ret = 0;

		if (a_type < b_type)
		{
			ret = -1;
		}
		else if (a_type > b_type)
		{
			ret = 1;
		}

		return ret;
	}
	// end CompareByType()


	/*************************************************************************//*!
	 * @brief	再生状態
	 * @param	none
	 * @retval	none
	 */
	private void ExecPlay()
	{
		if(m_animator == null)
		{
			return ;
		}

		// The animator advances before the pause check; while paused, the step logic and the idle
		// timer wait.
		AppBattleObject.ExecuteAnimator(m_animator);
		
		if ( AppBattleObject.IsPauseMenu() )
		{
			return ;
		}

		// Tension effects on both sides are hidden every frame from the in clip to the end of the
		// out clip.
		switch ( m_rno ){
		case 1:
		case 2:
		case 3:
			AppBattleObject.SetActivePlayerTensionEffect(false);
			AppBattleObject.SetActiveEnemyTensionEffect(false);
			break;
		}

		switch ( m_rno ){
		case 0:
			switch ( m_type ){
			case AppBattleCutInComponent.eCutInType.WaveStart:
				// ウェーブ開始
				break;
			case AppBattleCutInComponent.eCutInType.InGameEnemy:
				break;
			case AppBattleCutInComponent.eCutInType.InGameEnemyEx:
				break;
			case AppBattleCutInComponent.eCutInType.InGameExaminer:
				break;
			case AppBattleCutInComponent.eCutInType.InGameExaminerEx:
				break;
			}
			// The per-type switch above does nothing, so every type plays the same in clip.
			m_animator.RePlay(ANIMATOR_CUT_IN_IN);
			++m_rno;
			break;
		case 1:
			// After the in clip, the text is moved onto the score display, the idle clip is chosen
			// by bPlFast and the idle timer starts.
			if(m_animator.IsPlayEnd())
			{
				// テキスト
				AppBattleObject.GetCutInSerifComponent().ScoreVIew();

				//----------------------------------
				// アイドリング
				m_animator.RePlay(m_bPlFast ? ANIMATOR_CUT_IN_IDLING_HF : ANIMATOR_CUT_IN_IDLING_FH);
				++m_rno;
				m_timer	= IDLING_TIME;
			}
			break;
		case 2:
			// With the 2.4 s idle time, the out clip starts on the first unpaused frame that
			// brings the timer to zero or below.
			m_timer -= aeSpeedRate.GetDeltaTime(aeSpeedRate.eType.BATTLE_SYSTEM);
			if(m_timer <= 0.0f)
			{
				// OUT
				m_animator.RePlay(ANIMATOR_CUT_IN_OUT);
				++m_rno;
			}
			break;
		case 3:
			// After the out clip, the next request is set up in place. Only when none can play
			// does the component go back to Wait, hide, and end the player image cut-in.
			if(m_animator.IsPlayEnd())
			{
				//----------------------------------
				// スキップボタンの非表示（stop）
				AppBattleObject.GetSkipButtonComponent().HideSkipButton();

				if(!ChkRequest())
				{
					// 待機に移行
					m_proc	= AppBattleCutInComponent.eProc.Wait;
					
					// 自分を非表示に
					SetDeactive();
					
					// キャラクター画像のカットイン再生終了
					AppBattleObject.SetPlayerImageCutIn(false);
				}
			}
			break;
		}
	}
	// end ExecPlay()

	/*************************************************************************
	 * 不活性にします
	 *************************************************************************/
	private void SetDeactive() {
		// Hiding also restores the score objects through NonDisable.
		SetActive(false);

		AppBattleObject.GetCutInSerifComponent().NonDisable();
	}

	/*************************************************************************//*!
	 * @brief	更新
	 * @param	none
	 * @retval	none
	 */
	void Update()
	{
		switch(m_proc)
		{
		case AppBattleCutInComponent.eProc.Wait :
			// リクエストを調べ、何も無ければ
			if(!ChkRequest() && m_request.Count == 0)
			{
				// 自分を非表示に
				SetDeactive();
			}
			break;
		case AppBattleCutInComponent.eProc.Play :
			ExecPlay();
			break;
		}
	}
	// end Update()


	/*************************************************************************//*!
	 * @brief	スキップ
	 * @return	bool	
	 */
	private bool OnSkipButton()
	{
		// Always reports the press as handled, whether or not Skip did anything.
		Skip();
		return true;
	}
	// end OnSkipButton()


	/*************************************************************************//*!
	 * @brief	スキップ
	 */
	private void Skip()
	{
		// 再生中でなければスキップ出来ない
		if(!IsPlaying())
		{
			return ;
		}
		
		//スキップ
		m_animator.Skip();
		
		// Queued requests are dropped without their callbacks being called.
		m_request.Clear();	// 破棄
		
		// 待機に移行
		m_proc	= AppBattleCutInComponent.eProc.Wait;
		
		// 自分を非表示に
		SetDeactive();
		
		// キャラクター画像のカットイン再生終了
		AppBattleObject.SetPlayerImageCutIn(false);
	}

	/*************************************************************************//*!
	 * @brief	再生中
	 * @param	none
	 * @retval	bool	成功・失敗
	 */
	public bool IsPlaying()
	{
		bool bResult	= false;

		// Playing means active and in the Play stage; a queued but unstarted request does not
		// count.
		if(IsActive() && m_proc == AppBattleCutInComponent.eProc.Play)
		{
			bResult	= true;
		}
		
		return bResult;
	}
}
