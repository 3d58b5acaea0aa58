/*
 * Runs the battle's unit-selection step as a state machine that Execution advances every frame.
 * InitializeExecution prepares the reel, gauges, rack phrases and buttons with selection input
 * off, and enters UnitSelectStart. That state either opens a tutorial page or switches input on
 * and moves to UnitSelectWait. In UnitSelectWait, a detail-button press opens the character detail
 * screen, whose back callback returns to UnitSelectWait. A reel selection instead stores the unit,
 * prepares the versus phase and reaches UnitSelectComplete, which requests the ProcessStart
 * section. The tutorial states are left only through ShowEndCallback, the touch handlers feed reel
 * drags only in UnitSelectWait, and the two skill behaviour classes also declared here have hooks
 * with empty bodies.
 */
using UnityEngine;
using GlobalMenu;

/// <summary>
/// スキルを使用する挙動。
/// </summary>
public class AppSkillBehaviorTest1 : AppSkillBehaviorBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppSkillBehaviorTest1() : base()
	{
	}

	/// <summary>
	/// 挙動の初期化処理。
	/// </summary>
	protected override void OnInitializeBehavior()
	{
	}

	/// <summary>
	/// 挙動を更新する。
	/// </summary>
	protected override void ExecutionBehavior()
	{
	}

	/// <summary>
	/// 挙動の後始末をする。
	/// </summary>
	protected override void OnTerminateBehavior()
	{
	}
}

/// <summary>
/// スキルを使用する挙動。
/// </summary>
public class AppSkillBehaviorTest2 : AppSkillBehaviorBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppSkillBehaviorTest2() : base()
	{
	}

	/// <summary>
	/// 挙動の初期化処理。
	/// </summary>
	protected override void OnInitializeBehavior()
	{
	}

	/// <summary>
	/// 挙動を更新する。
	/// </summary>
	protected override void ExecutionBehavior()
	{
	}

	/// <summary>
	/// 挙動の後始末をする。
	/// </summary>
	protected override void OnTerminateBehavior()
	{
	}
}

/// <summary>
/// バトル処理：ユニット選択
/// </summary>
public class AppBattleSectionUnitSelect : AppBattleSectionBase
{
	#region 定義

	/// <summary>
	/// リクエスト名
	/// </summary>
	public const string REQUEST_NAME = "AppBattleSectionUnitSelect";

	/// <summary>
	/// 何をシミュレートしているか
	/// </summary>
	enum eState
	{
		/// <summary>
		/// Execution switches on these. Both tutorial states are left only through ShowEndCallback,
		/// and UnitSelectCharacterDetail only through OnSelBackCharDetail.
		/// </summary>
		UnitSelectStart = 0,		//開始
		UnitSelectStartTutorial,	//開始チュートリアル
		UnitSelectWait,				//[リール操作受付]ユニット選択操作入力待ち
		UnitSelectCharacterDetail,	//[詳細表示中]キャラクター詳細
		UnitSelectTutorial,			//[チュートリアル中]
		UnitSelectComplete,			//1ステート終了
	};

	#endregion


	#region メインルーチン

	/// <summary>
	/// UnitSelectState用初期化処理。
	/// </summary>
	public override void InitializeExecution()
	{
		base.InitializeExecution();

		// Resetting here puts the machine back at the first state even if this instance has run
		// before.
		m_state = eState.UnitSelectStart;

		//デフォルトで、リール停止状態にセットしておく
		AppBattleObject.SetActiveUnitSelect(true);
		AppBattleObject.SetCurrentReelUnitSetup();

		// The enemy's main unit is passed together with its own atlas.
		AppBattleObject.SetEnemyDataOfUnitSelect(AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas(), AppBattleObject.GetEnemyUnitController().GetMainUnit());

		// ステート開始
		AppBattleObject.GetWaveInfo().Setup();
		AppBattleObject.GetThemeComponent().SetExaminerInUnitSelect();	//審査ブース＞ユニット選別
		AppBattleObject.PlayPreUnitSelect();							//ワイプ明けむかえ演出・Enter
		AppBattleObject.GetPlayerGaugeController().SetFillAmount(0, true);
		AppBattleObject.GetEnemyGaugeController().SetFillAmount(0, true);
		AppBattleObject.GetUnitController().SetUnitSelectColor(true);	//上５キャラ白黒
		AppBattleObject.GetEnemyUnitComponent().SetActiveUnit(false);	//アンリｼﾞｭｱﾙ非表示
		AppBattleObject.UnitSelectPlayAnimator();

		AppBattleRackPhraseController player_rack_controller = AppBattleObject.GetRackPhraseController();
		AppBattleRackPhraseController enemy_rack_controller = AppBattleObject.GetRackPhraseControllerForEnemy();
		// If either controller is missing, neither side's phrase data is initialised.
		if(player_rack_controller != null && enemy_rack_controller != null)
		{
			player_rack_controller.InitBattle();		//セリフ情報を初期化
			enemy_rack_controller.InitBattle();			//セリフ情報を初期化
		}

		// キャラ選択
		if (AppBattleData.IsTutorial() == false)
		{
			//オートモードボタン表示
			AppBattleObject.GetSkipButtonComponent().SetActiveAutoButton(
				true,
				new UnityEngine.Vector3(360, 296, 0),	//EnterFixPositionと同位置
				new UnityEngine.Vector2(380, 200)
			);
		}

		//詳細ボタンも表示させるが、ボタンをプレス状態にしないように、
		//チュートリアルの最後にボタンを表示させたり、操作できないようにする。
		AppBattleObject.ReqEnableCollisionOfUnitSelect(false);
		// Selection input, switched off just above, is turned on again by Execution's start state
		// or by ShowEndCallback. The detail flag starts cleared, and only InitCharDetail sets it.
		AppBattleObject.SetShowCharacterDetail(false);
	}

	/// <summary>
	/// 終了処理。
	/// </summary>
	public override void Terminate()
	{
		base.Terminate();

		// Clears the detail flag so it does not stay set if the section ends while the detail
		// screen is open.
		AppBattleObject.SetShowCharacterDetail(false);
	}

	/// <summary>
	/// 解清処理。
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		// The detail object is created on first use by InitCharDetail and kept across openings.
		// Here its component is released and the object is handed back to the shared cache.
		if(m_charDetailObj != null)
		{
			m_charDetailCom.Release();
			AppShareCacheObject.Instance().DeleteObject(m_charDetailObj);

			m_charDetailObj = null;
			m_charDetailCom = null;
		}
	}

	// メニュー表示・非表示の切り替え
	private void EnableMenuButton(bool bEnable)
	{
		// During a tutorial this returns before touching the menu button, so its visibility and
		// collider keep whatever state they already had.
		if (AppBattleData.IsTutorial())
		{
			//チュートリアル中はメニューボタン非表示
			return;
		}

		aeGameObject.SetActive(AppBattleObject.GetMenuButtonObject(), bEnable);
		AppBattleObject.SetMenuButtonBoxColliderEnable( bEnable );
	}

	/// <summary>
	/// Execution。
	/// </summary>
	public override void Execution()
	{
		base.Execution();

		//オートモードクリック
		if (aeGameObject.GetComponent<aeNGUISpriteExtend>(AppBattleObject.GetSkipButtonComponent().GetAutoButton()).IsClickTrigger()) 
		{
			// The trigger is reset after switching to auto mode, so one click acts only once.
			AppBattleObject.GetSkipButtonComponent().SetAutoMode(true);
			aeGameObject.GetComponent<aeNGUISpriteExtend>(AppBattleObject.GetSkipButtonComponent().GetAutoButton()).ResetClickTrigger();
		}

		//詳細確認ボタン
		bool is_detail_trigger = aeGameObject.GetComponent<aeNGUISpriteExtend>(AppBattleObject.GetUnitSelectDetailButton()).IsClickTrigger();
		// Both button triggers are read and reset before the retire and pause checks below. A
		// press made while either of those is up is therefore consumed and not kept for later.
		if (is_detail_trigger) 
		{
			aeGameObject.GetComponent<aeNGUISpriteExtend>(AppBattleObject.GetUnitSelectDetailButton()).ResetClickTrigger();
		}

		//リタイアポップアップ中はなにもさせない
		if(ChkRetireSelect())
		{
			return;
		}

		//ポーズ中はなにもさせない
		if (ChkPauseMenu() || aeGameObject.IsActive(AppBattleObject.GetMenuObject()))
		{
			return;
		}

		// 内部ステート更新
		switch (m_state)
		{
		case eState.UnitSelectStart:
			{
				bool is_tutorial_execution = false;

				// Only tutorial battles can take the page branch; every other battle goes straight
				// to opening input below.
				if (AppBattleData.IsTutorial())
				{
					switch (AppBattleData.GetWaveIndex())
					{
					case 0://初回チュートリアル
						{
							// A page is shown only if the lookup returns a non-empty array;
							// otherwise this wave also opens input at once.
							AppModuleTutorialAtlasLocation.Data[] anim_atlas = AppBattleObject.GetTutorialImageDataArray(10, 0);
							if (anim_atlas != null && anim_atlas.Length > 0)
							{
								is_tutorial_execution = true;
								m_state = eState.UnitSelectStartTutorial;
								StartShowPage(anim_atlas);
							}
						}
						break;

					case 2://チュートリアル最後：バトルスキル
						{
							AppModuleTutorialAtlasLocation.Data[] anim_atlas = null;		//バトル用
							if (anim_atlas != null && anim_atlas.Length > 0)
							{
								is_tutorial_execution = true;
								m_state = eState.UnitSelectStartTutorial;
								StartShowPage(anim_atlas);
							}
						}
						break;
					}
				}

				// Opening input shows the detail button, enables the menu and turns selection
				// collision on together. The tutorial path does the same later, in
				// ShowEndCallback.
				if (is_tutorial_execution == false)
				{
					//入力可能
					aeGameObject.SetActive(AppBattleObject.GetUnitSelectDetailButton(), true);
					m_state = eState.UnitSelectWait;
					this.EnableMenuButton(true);
					AppBattleObject.ReqEnableCollisionOfUnitSelect(true);
				}
			}
			break;
		// Stays here until ShowEndCallback moves the state on.
		case eState.UnitSelectStartTutorial:
			//チュートリアル端末
			break;
		case eState.UnitSelectWait:
			{
				//詳細ボタン
				if(is_detail_trigger)
				{
					//操作制限
					if(aeGameObject.IsActive(AppBattleObject.GetMenuButtonObject()))
					{
						AppBattleObject.SetMenuButtonBoxColliderEnable( false );
					}

					// A detail press wins over a unit selection in the same frame, because the
					// selection is only checked in the else branch. The menu collider is disabled
					// first so the menu cannot be pressed while the detail screen opens.
					InitCharDetail();
					m_state = eState.UnitSelectCharacterDetail;
				}
				else
				{
					// ユニット選択チェック
					int select_index = AppBattleObject.GetSelectedIndex();
					// -1 means no unit has been chosen yet, so this check repeats every frame
					// until the reel reports a selection.
					if (select_index != (-1))
					{
						aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeOk);

						// The index is stored first because the following calls read it back
						// through GetSelectUnitIndex.
						AppBattleData.SetSelectUnitIndex(select_index);
						AppBattleObject.GetUnitController().SetMainUnit(AppBattleData.GetSelectUnitIndex());
						AppBattleObject.GetUnitController().SetBattleImg(AppBattleData.GetSelectUnitIndex());

						AppBattleObject.GetUnitController().SetUnitSelectColor(false);
						AppBattleObject.SetActiveUnitSelect(false);
						AppBattleObject.GetUnitController().GetMainUnit().ResetTension();
						aeGameObject.SetActive(AppBattleObject.GetPlayerTensionObject(), false);
						AppBattleObject.SetDeactivePlayerFeverGauge();
						AppBattleData.SetWaveGetItems();

						//チュートリアル中は待機で停止されてしまわないように。
						if(AppBattleData.IsTutorial() && AppBattleData.GetWaveIndex()==0)
						{
							EnableMenuButton(false);
						}

						// The selection is committed, the versus phase prepared and the auto
						// button hidden before the state moves on.
						AppBattleObject.SetCurrentReelUnitSetEnd();
						PrepareVS();
						AppBattleObject.GetSkipButtonComponent().SetActiveAutoButton(false, UnityEngine.Vector3.zero, UnityEngine.Vector2.zero);

						// UnitSelectComplete is handled on the next Execution, so the section
						// change comes one frame after the selection.
						m_state = eState.UnitSelectComplete;

						//リール停止、ユニットアニメーション開始時のチュートリアル
						if(AppBattleData.IsTutorial() && AppBattleData.GetWaveIndex()==0)
						{
							AppModuleTutorialAtlasLocation.Data[] anim_atlas = AppBattleObject.GetTutorialImageDataArray(11, 0);
							// If a page set is returned, the state becomes UnitSelectTutorial and
							// completion waits for ShowEndCallback; if it is null, the state stays
							// UnitSelectComplete.
							if (anim_atlas != null)
							{
								this.StartShowPage(anim_atlas);
								m_state = eState.UnitSelectTutorial;
							}
						}
					}
				}
			}
			break;
		// Waits for OnSelBackCharDetail, which sets UnitSelectWait again.
		case eState.UnitSelectCharacterDetail:
			break;
		case eState.UnitSelectComplete:
			// The theme switches to operation before the ProcessStart section is requested.
			AppBattleObject.GetThemeComponent().SetExaminerInOperation();	//審査ブース＞オペレーション
			base.RequestChangeSection((int)AppBattleSectionController.eSection.ProcessStart);
			break;

		case eState.UnitSelectTutorial:
			//チュートリアル端末
			break;
		}
	}

	/// <summary>
	/// チュートリアルページ表示開始
	/// </summary>
	/// <param name="image_array">チュートリアル画像データ配列</param>
	/// <param name="animator_name">初期アニメーションのステート名</param>
	/// <param name="use_filter">表示元の明るさを考慮するかどうか</param>
	protected void StartShowPage(AppModuleTutorialAtlasLocation.Data[] image_array, string animator_name = "ScaleStart", bool use_filter = true)
	{
		// Every page shown hides the detail button, and ShowEndCallback shows it again only when
		// returning to UnitSelectWait.
		AppModuleTutorial.stTutorialState tutorial_state = new AppModuleTutorial.stTutorialState(
				AppModuleTutorial.stTutorialState.eViewType.Page,
				animator_name,
				use_filter
			);
		AppModuleTutorial.Show(image_array, tutorial_state, this.ShowEndCallback);

		//「詳細」ボタンを隠す
		aeGameObject.SetActive(AppBattleObject.GetUnitSelectDetailButton(), false);
	}

	/// <summary>
	/// チュートリアル表示終了時に呼ばれる
	/// </summary>
	private void ShowEndCallback()
	{
		// The current state decides where a closed page leads: the start tutorial goes to input,
		// and the post-selection tutorial goes to UnitSelectComplete. Any other state is left as
		// it is.
		switch (m_state)
		{
		case eState.UnitSelectStartTutorial:
			//入力可能
			m_state = eState.UnitSelectWait;
			AppBattleObject.ReqEnableCollisionOfUnitSelect(true);
			// Records tutorial progress under the key shown, with the value 1.
			AppModuleTutorialHelper.SetProgress("tutorial.st.Ig", 1);

			//「詳細」ボタンを表示
			aeGameObject.SetActive(AppBattleObject.GetUnitSelectDetailButton(), true);
			break;
		case eState.UnitSelectTutorial:
			//1ステート終了
			m_state = eState.UnitSelectComplete;
			break;
		}

		//メニューボタンを表示する
		this.EnableMenuButton(true);
	}

	/// <summary>
	/// フリック処理
	/// </summary>
	/// <param name="touch_id">Touch id.</param>
	/// <param name="flick_time">Flick time.</param>
	/// <param name="position">Position.</param>
	/// <param name="dir">Dir.</param>
	/// <param name="length">Length.</param>
	public override void OnFlick(int touch_id, float flick_time,  Vector2 position, Vector2 dir, float length)
	{
		// Unlike the touch handlers, a flick is not gated by IsDisableTouchEvent, so it plays the
		// reel animation in every state.
		AppBattleObject.PlayRellAnimation(dir);
	}

	/// <summary>
	/// チュートリアルが表示中かどうか
	/// </summary>
	/// <returns>真の場合、表示中。</returns>
	private bool IsShowTutorial()
	{
		bool is_show = false;

		switch (m_state)
		{
		case eState.UnitSelectStartTutorial:
		case eState.UnitSelectTutorial:
			is_show = true;
			break;
		}

		return is_show;
	}

	/// <summary>
	/// 詳細画面表示中かどうか
	/// </summary>
	/// <returns>真の場合、詳細画面が表示中</returns>
	private bool IsShowDetail()
	{
		bool is_show = ( m_state == eState.UnitSelectCharacterDetail);

		return is_show;
	}

	/// <returns><c>true</c>, if battle was skipped, <c>false</c> otherwise.</returns>
	public override bool OnSkipBattle()
	{
		//処理がコアスタイルによって異なるので。
		AppBattleRackPhraseController.SkipBattle(false, false);
		// Returning true follows the rack phrase controller's battle skip; no state in this
		// section is changed here.
		return true;
	}

	/// <returns><c>true</c>, if wave was skipped, <c>false</c> otherwise.</returns>
	public override bool OnSkipWave()
	{
		//処理がコアスタイルによって異なるので。
		AppBattleRackPhraseController.SkipWave(false, false);
		// Leaves the screen as a committed selection would, with the theme set to operation and
		// the selection view hidden.
		AppBattleObject.GetThemeComponent().SetExaminerInOperation();	//審査ブース＞オペレーション
		AppBattleObject.SetActiveUnitSelect(false);

		return true;
	}

	/// <summary>
	/// タッチイベント無効かどうか
	/// </summary>
	/// <returns>真の場合、タッチイベントが無効。</returns>
	private bool IsDisableTouchEvent()
	{
		bool is_disable = false;

		// Touch is accepted only in UnitSelectWait. The tutorial and detail states also fail the
		// last test, so that test alone decides.
		if (this.IsShowTutorial() || this.IsShowDetail() || (m_state != eState.UnitSelectWait))
		{
			is_disable = true;
		}

		return is_disable;
	}

	#endregion

	#region タッチイベント

	//===================================================================================================
	//	タッチイベント
	//===================================================================================================
	/// <summary>
	/// タッチ開始処理
	/// </summary>
	/// <param name="touch_id">タッチID</param>
	/// <param name="position">スクリーン座標</param>
	public override void OnTouchStart(int touch_id, Vector2 position)
	{
		if (this.IsDisableTouchEvent() == true)
		{
			return;
		}

		//リール外のタッチイベントは無効。
		Camera control_camera = AppBattleObject.GetBattleCamera();
		// Without a camera the reel filter is skipped. A point with no collider is also accepted,
		// and only a collider outside the reel rejects the touch.
		if (control_camera != null)
		{
			UnityEngine.Vector3 world_position = control_camera.ScreenToWorldPoint(position);
			Collider2D collider = Physics2D.OverlapPoint(world_position);
			if (collider != null && AppBattleObject.IsContainReelObject(collider.gameObject) == false)
			{
				return;
			}
		}

		// Only the first touch is claimed. Later touches are ignored until the claimed one ends
		// and m_touch_id returns to -1.
		if (m_touch_id < 0)
		{
			m_touch_id = touch_id;
			m_bak_position = position;
		}
	}

	/// <summary>
	/// タッチ中処理
	/// </summary>
	/// <param name="touch_id">タッチID</param>
	/// <param name="position">スクリーン座標</param>
	public override void OnTouch(int touch_id, Vector2 position)
	{
		if (this.IsDisableTouchEvent() == true)
		{
			return;
		}

		if (m_touch_id < 0)
		{
			return;
		}

		Vector2 vec = position - m_bak_position;

		// The reference position moves only after a drag is sent, so small moves add up. Starting
		// from x 0, a move to 1.5 sends nothing, and a move to 3.0 then sends a drag of 3.0.
		if (Mathf.Abs(vec.x) > 2.0f)
		{
			AppBattleObject.PlayDragAnimation(vec);
			m_bak_position = position;
		}
	}

	/// <summary>
	/// タッチ終了処理
	/// </summary>
	/// <param name="touch_id">タッチID</param>
	/// <param name="position">スクリーン座標</param>
	public override void OnTouchEnd(int touch_id, Vector2 position)
	{
		if (this.IsDisableTouchEvent() == true)
		{
			return;
		}

		// Only the claimed touch ends the drag; lifting any other finger changes nothing.
		if (m_touch_id == touch_id)
		{
			AppBattleObject.EndDragAnimation();
			m_touch_id = -1;
		}
	}
	#endregion

	/// <summary>
	/// vsの準備を行う
	/// </summary>
	public static void PrepareVS()
	{
		// Units lose their colliders and are hidden before both sides' phrase data is built.
		// Execution calls this once the chosen unit has been made the main unit.
		AppBattleObject.GetUnitController().SetEnableBoxCollider2D(false);
		AppBattleObject.GetUnitController().SetUnitActive(false);

		AppBattleObject.GetRackPhraseController().CreateSerifData();
		AppBattleObject.GetRackPhraseControllerForEnemy().CreateSerifData();
	}

	/// <summary>
	/// キャラ詳細情報の初期化
	/// </summary>
	private bool InitCharDetail()
	{
		// The flag is set first, so it stays on even if the method later returns false. The caller
		// in Execution does not check the result and still moves to UnitSelectCharacterDetail.
		AppBattleObject.SetShowCharacterDetail(true);

		// 使いまわす
		if(m_charDetailObj == null)
		{
			// The prefab object is fetched from the shared cache only once and reused. If either
			// lookup fails, false is returned and nothing is shown.
			m_charDetailObj = AppShareCacheObject.Instance().GetMenuObject("Prefabs/Menu/CharacterDetail/CharacterDetailRoot");
			if(m_charDetailObj == null)
				return false;

			m_charDetailCom = m_charDetailObj.GetComponent<AppMenuCharacterDetailComponent>() as AppMenuCharacterDetailComponent;
			if(m_charDetailCom == null)
				return false;
		}

		// Reset to defaults on every opening, because the same object is reused.
		m_charDetailCom.SetDefault();

		AppMenuCharacterDetailComponent.sInitAllInfo init_param = new AppMenuCharacterDetailComponent.sInitAllInfo();

		init_param.settingInfo.camAbiDetailPos	= new Vector3(-20000f, 0f, 0f);
		init_param.settingInfo.camDetailPos		= new Vector3(-18000f, 0f, 0f);

		init_param.settingInfo.standbyPrg		= null;
		// The detail screen calls OnInitializedCharDetail when it is ready and OnSelBackCharDetail
		// when the user backs out; no standby or end callback is set.
		init_param.settingInfo.initializedPrg	= OnInitializedCharDetail;
		init_param.settingInfo.backEndPrg		= OnSelBackCharDetail;
		init_param.settingInfo.endPrg			= null;

		init_param.detailInfo.mode				= AppMenuCharacterDetailComponent.eMode.Battle;//ｽｷﾙ表示なし
		init_param.detailInfo.unitDetailInfo.abilityList = AppApplicationManager.GetUserDataInstance().GetIndepAbilityList();
		init_param.detailInfo.unitDetailInfo.unitInfo.playerData = AppApplicationManager.GetUserDataInstance();

		init_param.camDepth = 2;

		// データ作り
		AppUserData appUserData = AppApplicationManager.GetUserDataInstance();
		if(appUserData == null)
			return false;

		// The unit shown is the one under the current reel position, not a committed selection.
		int index = AppBattleObject.GetCurrentReelSelectIndex();
		init_param.detailInfo.unitDetailInfo.unitInfo.unitData = AppBattleObject.GetUnitController().GetUnit(index).GetUnitUserData();

		// 表示
		m_charDetailObj.SetActive(true);

		// The object is activated first, then the parameters are posted under REQUEST_NAME for
		// AppMenuCharacterDetailComponent to pick up.
		AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuCharacterDetailComponent", 2, init_param);

		return true;
	}

	/// <summary>
	/// キャラ詳細の初期化
	/// </summary>
	private void OnInitializedCharDetail(object data)
	{
		// While the detail screen is up, the battle's back-key callback is released and the menu,
		// theme, selection view and skip panel are hidden. OnSelBackCharDetail restores all of
		// them.
		AppBattleObject.GetBattleScene().ReleaseBackKeyCallback();

		// 各部表示調整
		this.EnableMenuButton(false);
		AppBattleObject.SetActiveTheme(false);
		AppBattleObject.SetActiveUnitSelect(false);
		AppBattleObject.SetActiveSkipPanel(false);
	}

	/// <summary>
	/// キャラ詳細見終わったのでもどる
	/// </summary>
	private void OnSelBackCharDetail(object data)
	{
		// Restores what OnInitializedCharDetail hid, returns to UnitSelectWait and re-registers
		// the back key before clearing the detail flag.
		AppGlobalMenu.Instance().Hide();

		// 各部表示調整
		AppBattleObject.SetActiveUnitSelect(true);
		AppBattleObject.SetActiveTheme(true);
		AppBattleObject.SetActiveSkipPanel(true);
		this.EnableMenuButton(true);
		m_state = eState.UnitSelectWait;

		AppBattleObject.GetBattleScene().RegistBackKeyCallback();

		AppBattleObject.SetShowCharacterDetail(false);
	}

	#region 変数

	/// <summary>
	/// 何をシミュレートしているか
	/// </summary>
	private eState				m_state = eState.UnitSelectStart;

	/// <summary>
	/// The last screen position a drag was measured from; it is set when a touch is claimed and
	/// again each time a drag is sent.
	/// </summary>
	private Vector2				m_bak_position;

	/// <summary>
	/// タッチ識別: 単純なマルチタッチ対応
	/// </summary>
	private int					m_touch_id = (-1);

	/// <summary>
	/// リール番号
	/// </summary>
	private int					m_rno;

	/// <summary>
	/// キャラ詳細情報
	/// 親オブジェクト
	/// </summary>
	private GameObject			m_charDetailObj = null;

	/// <summary>
	/// キャラ詳細情報
	/// パーツオブジェクト
	/// </summary>
	private AppMenuCharacterDetailComponent	m_charDetailCom = null;

	#endregion
}
