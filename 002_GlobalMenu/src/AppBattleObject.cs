/*
 * Holds the shared objects of a battle in static fields and gives the rest of the battle code one
 * place to create, reach and release them. Most accessors reach through the in-game component
 * stored by SetInGameComponent, so that call has to come before them. The tuning getters read the
 * scene setting and fall back to literal defaults while it is unset. Loaded data holders follow a
 * Create (which starts Load), then poll IsLoadEnd, then Get, then Release cycle, and an IsLoadEnd
 * check reports true for a holder that was never created. Create methods check for an existing
 * instance so repeated calls keep the first one, and ReleaseResource tears the objects down in an
 * order where dependants go before what they use.
 */
using UnityEngine;
using aeAnimationEngine;

// バトル用オブジェクトクラス
public class AppBattleObject : aeBase
{
	// panel name
	public static string BG_PANEL_NAME = "BGPanel" ;	// background
	/// <summary>
	/// INGAME_PANEL_NAME is the panel that CreateEffectObject, CreateLineObject and
	/// CreateRackObject register their layers on, while BG_PANEL_NAME is the panel
	/// CreateCFComponent registers the background animation object on.
	/// </summary>
	public static string INGAME_PANEL_NAME = "Panel" ;	// gauge
	/// <summary>
	/// LINE_OBJ_NAME and RACK_OBJ_NAME are used here only as the names handed to
	/// aeGameObject.Create when the line and rack parent objects are made.
	/// </summary>
	private static string LINE_OBJ_NAME = "Line" ;
	private static string RACK_OBJ_NAME = "Rack" ;
	public static string CUTIN_PANEL_NAME = "CutInPanel" ;
	public static string FILTER_PANEL_NAME = "FilterPanel" ;
	/// <summary>
	/// Name given to the empty GameObject that CreateEffectObject builds and attaches to the
	/// in-game panel layer.
	/// </summary>
	public static string BATTLE_EFFECT_OBJ_NAME = "BattleEffect" ;

	public enum ePanelDepth
	{
		SkillCutIn = 9,	// スキルカットイン
	}

	// random
	private static aeRandom.aeMTRandGenerator		m_random = null;

	// バトル用オブジェクト
	private static AppBattleInGameComponent 		m_in_game_com = null;

	// メニュー用コンポーネント
	private static AppBattleMenuComponent			m_menu_com = null;

	// リザルト用コンポーネント
	private static AppBattleResultComponent			m_result_com = null;

	// パーティ編成選択画面
	private static AppBattleMenu						m_menu = null;

	// Background
	private static AppBattleBGController			m_bg_controller = null;

	// ユニット(player)
	private static AppBattleUnitController			m_unit_controller = null;

	// ユニット(enemy)
	private static AppBattleEnemyUnitController		m_enemy_unit_controller = null;

	// レーンの音符
	private static AppBattleRackPhraseController	m_phrase_controller = null;

	// レーンの音符 for enemy
	private static AppBattleRackPhraseController	m_enemy_phrase_controller = null;

	// キャラセリフ
	private static AppBattleSerifComponent			m_serif_component = null;

	// プレイヤー
	private static AppBattleGauge 					m_player_gauge = null;
	/// <summary>
	/// The player score display is built in CreatePlayerScoreController from the player score
	/// component's gauge objects, play time, comma flag and sprite name. The score popup holder
	/// beside it is constructed with no arguments.
	/// </summary>
	private static AppBattleScore					m_player_score = null;
	private static AppBattleGetScores				m_player_get_score = null;
	/// <summary>
	/// Built in CreatePlayerTensionGaugeController against the in-game component's player tension
	/// gauge component, with false as the second Create argument.
	/// </summary>
	private static AppBattleTensionGauge			m_player_tension_gauge = null;

	// enemy
	private static AppBattleGauge 					m_enemy_gauge = null;
	/// <summary>
	/// The enemy score uses the same AppBattleScore type as the player and is built the same way,
	/// from the enemy score component's widgets.
	/// </summary>
	private static AppBattleScore					m_enemy_score = null;

	// ラック生成.
	private static AppBattleRackPhraseGenerator	m_generator = null;

	// chain.
	private static AppBattleChain					m_good_chain = null;
	/// <summary>
	/// The good and excellent chain counters are each built like the score displays, from their own
	/// chain component's gauge objects, play time, comma flag and sprite name.
	/// </summary>
	private static AppBattleExcellentChain			m_excellent_chain = null;

	// メモリ管理
	private static AppBattleSceneSetting			m_scene_setting = null;

	// 料理配置情報
	private static AppBattleDish					m_dish	= null;

	// 審査員データ
	private static AppBattleExaminer				m_examiner	= null;

	// 審査員アクターデータ
	private static AppBattleExaminerActor			m_examiner_actor	= null;

	// ピース添付絵
	private static AppBattlePiece					m_piece	= null;

	// カード画像
	private static AppBattleCard					m_card	= null;

	// サウンド
	private static AppBattleSound					m_sound	= null;

	// 背景画像
	private static AppBattleBG						m_bg		= null;

	// 背景アニメーション
	private static AppBattleBGAnimation						m_bg_animation	= null;

	// チュートリアルイベント
	private static AppBattleTutorialData			m_tutorial_data = null;

	// カットインアニメーション
	private static AppBattleCFSSViewComponent		m_cf_animation_com = null;

	// スタートデモ
	private static AppBattleStartDemo				m_start_demo = null;
	/// <summary>
	/// Component added to the start demo's current object when CreateStartDemoComponent moves that
	/// object under the demo panel. It is null before that call and again after
	/// ReleaseStartDemoComponent.
	/// </summary>
	private static AppBattleDemoLocalComponent		m_start_demo_component = null;

	// エンドデモ
	private static AppBattleEndDemo					m_end_demo = null;
	/// <summary>
	/// End-demo counterpart of the start demo component. It uses the same shared demo panel, so the
	/// two release paths both hide that panel.
	/// </summary>
	private static AppBattleDemoLocalComponent		m_end_demo_component = null;

	// battle effect object.
	private static GameObject						m_battle_effect = null;

	// line effect object.
	private static GameObject						m_line_effect = null;

	// rack object.
	private static GameObject						m_rack_object = null;

	// UI scene: examiner message
	private static AppBattleUIExaminer				m_ui_examiner = null;

	// リソース
	private static AppBattleResource				m_battle_resource = null;

	// キャラクター詳細情報を表示するか
	private static bool								m_show_character_detail = false;

	// パネルに関しているSSコンポーネント
	private static AppBattleSSViewComponent			m_panel_ss_component = null;


	//==============================================================
	// 継承
	//==============================================================
	// Dispose
	override public void Dispose()
	{
		// Disposing any instance clears the static battle state shared by every caller, not state
		// owned by this instance alone.
		Release() ;
	}

	// release
	public static void Release()
	{
		// Resources are freed first, then the character detail flag is cleared, so the next battle
		// starts with details hidden even if the last one ended with them shown.
		ReleaseResource() ;
		SetShowCharacterDetail( false ) ;
	}

	// リソース解放
	public static void ReleaseResource()
	{
		// The order matters. ReleaseCFComponent runs before ReleaseCF because it calls into
		// m_bg_animation, which ReleaseCF nulls. The demo component releases run before
		// ReleaseSceneSetting because they hide the scene setting's demo panel.
		// ReleaseSerifComponent runs before ReleaseRackObject, which is the serif object's parent.
		ReleaseUIExaminer() ;
		ReleaseBG() ;
		ReleaseEnemyUnit() ;
		ReleaseUnit() ;
		ReleaseMenu() ;
		ReleaseRackPhraseForEnemy() ;
		ReleaseRackPhrase() ;
		ReleasetRackGenerator() ;
		ReleasePlayerTensionGauge() ;
		ReleasetPlayerScore() ;
		ReleasePlayerGetScores() ;
		ReleasetEnemyScore() ;
		ReleaseSerifComponent() ;
		ReleaseMenuComponent() ;
		ReleaseInGameComponent() ;
		ReleaseGoodChain() ;
		ReleaseExcellentChain() ;
		ReleaseRondom() ;
		ReleaseDish() ;
		ReleaseExaminer() ;
		ReleaseExaminerActor() ;
		ReleasePiece() ;
		ReleaseCard() ;
		ReleaseSound() ;
		ReleaseTutorialData() ;
		ReleaseCFComponent() ;
		ReleaseCF() ;
		ReleaseStartDemoComponent() ;
		ReleaseStartDemo() ;
		ReleaseEndDemoComponent() ;
		ReleaseEndDemo() ;
		ReleaseEffectObject() ;
		ReleaseLineObject() ;
		ReleaseRackObject() ;
		ReleaseSceneSetting() ;
		ReleaseBattleResource() ;
		ReleasePanelSSComponent() ;
	}

	/// <summary>
	/// Pass-through to the application manager's user data instance, so battle code can reach it
	/// without depending on the manager directly.
	/// </summary>
	public static AppUserData GetUserData()
	{
		return AppApplicationManager.GetUserDataInstance();
	}
	//==============================================================


	//==============================================================
	// ランダム
	//==============================================================
	public static void CreateRandom()
	{
		// Seeded once, from the presumed server time converted by the Unix time helper and cast to
		// ulong. Later calls keep the existing generator rather than reseeding it.
		if( null == m_random ) {
			m_random = new aeRandom.aeMTRandGenerator( ( ulong )AppModuleDateTimeHelper.GetUnixTimeUtc( AppNetDataContainer.GetInstance().GetPresumedServerTime() ) ) ;
		}
	}
	/// <summary>
	/// Returns null until CreateRandom has run.
	/// </summary>
	public static aeRandom.aeMTRandGenerator GetRandom()
	{
		return m_random ;
	}
	/// <summary>
	/// The body is empty, so m_random survives ReleaseResource. A later CreateRandom sees it as
	/// non-null and keeps the same generator and its place in the sequence.
	/// </summary>
	public static void ReleaseRondom()
	{
	}
	//==============================================================


	//==============================================================
	// Setting
	//==============================================================
	public static void SetSceneSetting( AppBattleSceneSetting setting )
	{
		// Replaces any previous setting. Every tuning getter in the BattleSystemSetting section
		// reads from it and returns its literal default while this field is null.
		m_scene_setting = setting ;
	}
	/// <summary>
	/// Only the reference is dropped; nothing on the setting object is disposed or unregistered
	/// here.
	/// </summary>
	public static void ReleaseSceneSetting()
	{
		if( m_scene_setting != null ) {
			m_scene_setting = null ;
		}
	}
	public static AppBattleSceneSetting GetSceneSetting()
	{
		return m_scene_setting ;
	}
	//==============================================================


	//==============================================================
	// InGameComponent
	//==============================================================
	public static void SetInGameComponent( AppBattleInGameComponent component )
	{
		// Most accessors in this class dereference this component without a null check, so it must
		// be set before they are called. GetAutoButtonComponent, GetSkipButtonComponent,
		// GetPanelSSComponent and the tension-gauge setters are the ones that tolerate it being
		// null.
		m_in_game_com = component ;
	}
	public static AppBattleInGameComponent GetInGameComponent()
	{
		return m_in_game_com ;
	}
	/// <summary>
	/// Only the reference is dropped; the component and its GameObject stay in the scene.
	/// </summary>
	public static void ReleaseInGameComponent()
	{
		if( m_in_game_com != null ) {
			m_in_game_com = null ;
		}
	}
	//==============================================================


	//==============================================================
	// モード演出の親コンポーネント
	//==============================================================
	public static void SetMenuComponent( AppBattleMenuComponent component )
	{
		m_menu_com = component ;
	}
	public static AppBattleMenuComponent GetMenuComponent()
	{
		return m_menu_com ;
	}
	public static GameObject GetMenuObject()
	{
		// Throws when SetMenuComponent has not been called, because the component is dereferenced
		// directly.
		return m_menu_com.gameObject ;
	}
	public static void ReleaseMenuComponent()
	{
		if( m_menu_com != null ) {
			m_menu_com = null ;
		}
	}
	//==============================================================


	//==============================================================
	// リザルト画面の親コンポーネント
	//==============================================================
	public static AppBattleResultComponent GetResultComponent()
	{
		// Read through the in-game component on every call instead of from a stored field, so it
		// returns whatever result component that object holds at the moment.
		return m_in_game_com.GetBattleResultComponent() ;
	}
	public static GameObject GetResultObject()
	{
		return m_in_game_com.GetBattleResultComponent().GetGameObject() ;
	}
	//==============================================================


	//==============================================================
	// UI用審査員
	//==============================================================
	// 審査員 controller
	public static AppBattleUIExaminer GetUIExaminer()
	{
		return m_ui_examiner ;
	}
	/// <summary>
	/// Needs m_in_game_com and its theme component, because the theme's examiner speech transform
	/// is passed to the new AppBattleUIExaminer. Repeated calls keep the first instance.
	/// </summary>
	public static void CreateUIExaminer()
	{
		if( null == m_ui_examiner ) {
			m_ui_examiner = new AppBattleUIExaminer( m_in_game_com.GetThemeComponent().GetExaminerSerifTransform() ) ;
		}
	}
	/// <summary>
	/// Unregisters before dropping the reference, the same teardown the controllers below use, so
	/// CreateUIExaminer can build a fresh one afterwards.
	/// </summary>
	private static void ReleaseUIExaminer()
	{
		if( null != m_ui_examiner ) {
			m_ui_examiner.UnRegist() ;
			m_ui_examiner = null ;
		}
	}
	//==============================================================


	//==============================================================
	// トピックUI
	//==============================================================
	public static AppBattleThemeComponent GetThemeComponent()
	{
		return m_in_game_com.GetThemeComponent() ;
	}
	/// <summary>
	/// Toggles the whole theme component's GameObject rather than any child, which hides or shows
	/// everything under it.
	/// </summary>
	public static void SetActiveTheme( bool bActive )
	{
		aeGameObject.SetActive( m_in_game_com.GetThemeComponent().gameObject, bActive ) ;
	}
	//==============================================================


	//==============================================================
	// ウェーブリザルトUI
	//==============================================================
	public static AppBattleWaveResultComponent GetWaveResultComponent()
	{
		return m_in_game_com.GetWaveResultComponent() ;
	}
	//==============================================================


	//==============================================================
	// 昇格UI
	//==============================================================
	public static AppBattleAscensionComponent GetAscensionComponent()
	{
		return m_in_game_com.GetAscensionComponent() ;
	}
	//==============================================================


	//==============================================================
	// スキルUI
	//==============================================================
	public static AppBattleSkillIconComponent GetSkillIconInComponent()
	{
		return m_in_game_com.GetSkillIconComponent() ;
	}
	public static AppBattleSkillIconComponent GetEnemySkillIconInComponent()
	{
		return m_in_game_com.GetEnemySkillIconComponent() ;
	}
	//==============================================================


	//==============================================================
	// メニューボタン
	//==============================================================
	public static GameObject GetMenuButtonObject()
	{
		return m_in_game_com.GetMenuButtonObject() ;
	}
	public static void SetMenuButtonBoxColliderEnable( bool flag )
	{
		m_in_game_com.SetMenuButtonBoxColliderEnable( flag ) ;
	}
	public static bool IsMenuButtonBoxColliderEnable()
	{
		return m_in_game_com.IsMenuButtonBoxColliderEnable() ;
	}
	public static bool IsMenuButtonActive()
	{
		return aeGameObject.IsActive( m_in_game_com.GetMenuButtonObject() ) ;
	}
	//==============================================================


	//==============================================================
	// 演出・メニュー共通
	//==============================================================
	public static bool IsEffectSkip()
	{
		// Three checks veto a skip, in order. Tutorials never skip. No tap on the battle camera
		// means no skip. A menu button that is shown while its box collider is disabled also
		// blocks the skip. Example: outside a tutorial, with a tap and the menu button active with
		// its collider enabled, the first three checks pass and the result is true.
		if( AppBattleData.IsTutorial() )								return false ;	// チュートリアル中
		// GetBattleCamera returns null while no scene setting is stored, and that null is handed
		// to IsTapDown as it is.
		if( AppInputHelper.IsTapDown( AppBattleObject.GetBattleCamera() ) == false )	return false ;
		if( AppBattleObject.IsMenuButtonBoxColliderEnable() == false &&
			AppBattleObject.IsMenuButtonActive()             == true )	return false ;

		return true ;
	}
	//==============================================================


	//==============================================================
	// ドロップアイテム
	//==============================================================
	public static GameObject GetDropItemObject()
	{
		return m_in_game_com.GetDropItemObject() ;
	}
	//==============================================================


	//==============================================================
	// 背景
	//==============================================================
	public static GameObject GetBgObject()
	{
		return m_in_game_com.GetBGObject() ;
	}
	/// <summary>
	/// The controller is constructed and its Create is called once; later calls find the field set
	/// and do nothing.
	/// </summary>
	public static void CreateBGController()
	{
		if( null == m_bg_controller ) {
			m_bg_controller = new AppBattleBGController() ;
			m_bg_controller.Create() ;
		}
	}
	public static AppBattleBGController GetBGController()
	{
		return m_bg_controller ;
	}
	/// <summary>
	/// ReleaseResource calls ReleaseBG, not this method, so the background controller is released
	/// only when this is called directly.
	/// </summary>
	public static void ReleaseBGController()
	{
		if( null != m_bg_controller ) {
			m_bg_controller.UnRegist() ;
			m_bg_controller = null ;
		}
	}
	//==============================================================


	//==============================================================
	// ウェーブ情報
	//==============================================================
	// ウェーブ情報 component
	public static AppBattleProcessInfoComponent GetWaveInfo()
	{
		return m_in_game_com.GetWaveInfo() ;
	}
	//==============================================================


	//==============================================================
	// ユニット(player)
	//==============================================================
	// ユニット controller
	public static AppBattleUnitComponent GetUnitComponent()
	{
		// Like most unit accessors below, this goes through m_in_game_com without a null check.
		return m_in_game_com.GetUnitComponent() ;
	}

	public static GameObject[] GetUnitObjects()
	{
		return m_in_game_com.GetUnitComponent().GetUnitObjects() ;
	}

	/// <summary>
	/// Unlike most accessors here, this returns null instead of throwing when the in-game component
	/// has not been set.
	/// </summary>
	public static AppBattleAutoButtonComponent GetAutoButtonComponent()
	{
		if( m_in_game_com == null ) return null ;

		return m_in_game_com.GetAutoButtonComponent() ;
	}
	
	/// <summary>
	/// The image and animation calls in this group forward straight to the player unit component
	/// and need m_in_game_com to be set.
	/// </summary>
	public static void SetPlayerImage()
	{
		m_in_game_com.GetUnitComponent().SetPlayerImage() ;
	}
	public static void SetPlayerImageCutIn( bool bEnable )
	{
		m_in_game_com.GetUnitComponent().SetCutInImage( bEnable ) ;
	}
	public static void SetPlayerImageDiactive( bool active )
	{
		m_in_game_com.GetUnitComponent().SetImageDiactive( active ) ;
	}

	public static AppBattleEnemyComponent GetEnemyUnitComponent()
	{
		return m_in_game_com.GetEnemyUnitComponent() ;
	}
	public static void SkipUnitAnimator()
	{
		m_in_game_com.GetUnitComponent().SkipAnimator() ;
	}
	public static void PlayPreUnitSelect()
	{
		m_in_game_com.GetUnitComponent().PlayPreUnitSelect() ;
	}
	public static void PlayPostWaveStart()
	{
		m_in_game_com.GetUnitComponent().PlayPostWaveStart() ;
	}
	public static void PlayTensionEffectLow()
	{
		m_in_game_com.GetUnitComponent().PlayTensionEffectLow() ;
	}
	public static void PlayTensionEffectNormal()
	{
		m_in_game_com.GetUnitComponent().PlayTensionEffectNormal() ;
	}
	public static void PlayTensionEffectHigh()
	{
		m_in_game_com.GetUnitComponent().PlayTensionEffectHigh() ;
	}
	public static void PlayTensionEffectFever()
	{
		m_in_game_com.GetUnitComponent().PlayTensionEffectFever() ;
	}
	public static void PlayTensionEffectFeverReady()
	{
		m_in_game_com.GetUnitComponent().PlayTensionEffectFeverReady() ;
	}
	public static void PlayTensionEffectSpecialConditionUp()
	{
		m_in_game_com.GetUnitComponent().PlayTensionEffectSpecialConditionUp() ;
	}
	public static void PlayTensionEffectSpecialConditionDown()
	{
		m_in_game_com.GetUnitComponent().PlayTensionEffectSpecialConditionDown() ;
	}
	public static bool IsUnitObjectPlaying()
	{
		return m_in_game_com.GetUnitComponent().IsPlaying() ;
	}
	/// <summary>
	/// Constructed with no arguments and no separate Create call, unlike the background controller.
	/// </summary>
	public static void CreateUnitController()
	{
		if( null == m_unit_controller ) {
			m_unit_controller = new AppBattleUnitController() ;
		}
	}
	public static AppBattleUnitController GetUnitController()
	{
		return m_unit_controller ;
	}
	public static void ReleaseUnit()
	{
		if( null != m_unit_controller ) {
			m_unit_controller.UnRegist() ;
			m_unit_controller = null ;
		}
	}
	//==============================================================

	//==============================================================
	// ユニット(enemy)
	//==============================================================
	public static void CreateEnemyUnitController()
	{
		if( null == m_enemy_unit_controller ) {
			m_enemy_unit_controller = new AppBattleEnemyUnitController() ;
		}
	}
	public static AppBattleEnemyUnitController GetEnemyUnitController()
	{
		return m_enemy_unit_controller ;
	}
	public static void ReleaseEnemyUnit()
	{
		if( null != m_enemy_unit_controller ) {
			m_enemy_unit_controller.UnRegist() ;
			m_enemy_unit_controller = null ;
		}
	}

	/// <summary>
	/// The null checks cover only missing unit components. Both getters still dereference
	/// m_in_game_com, so that field has to be set first.
	/// </summary>
	public static void SetUnitFrameActive( bool active )
	{
		if( GetUnitComponent() != null )
		{
			GetUnitComponent().SetFrameActive( active ) ;
		}
		if( GetEnemyUnitComponent() != null )
		{
			GetEnemyUnitComponent().SetFrameActive( active ) ;
		}
	}
	//==============================================================

	//==============================================================
	// レーンメニュー
	//==============================================================
	// レーンメニュー
	public static void CreateMenuController()
	{
		if( null == m_menu ) {
			m_menu = new AppBattleMenu() ;
		}
	}
	public static AppBattleMenu GetMenuController()
	{
		return m_menu ;
	}
	public static void ReleaseMenu()
	{
		if( null != m_menu ) {
			m_menu.UnRegist() ;
			m_menu = null ;
		}
	}
	//==============================================================


	//==============================================================
	// レーンの音符
	//==============================================================
	// 音符生成.
	public static void CreateRackPhraseController()
	{
		// The player phrase controller is constructed with false and the enemy one with true. Both
		// use the same type and the same Create, Get and Release shape, each with its own field.
		if( null == m_phrase_controller ) {
			m_phrase_controller = new AppBattleRackPhraseController( false ) ;
		}
	}
	public static AppBattleRackPhraseController GetRackPhraseController()
	{
		return m_phrase_controller ;
	}
	public static void ReleaseRackPhrase()
	{
		if( null != m_phrase_controller ) {
			m_phrase_controller.UnRegist() ;
			m_phrase_controller = null ;
		}
	}
	// 音符生成.
	public static void CreateRackPhraseControllerForEnemy()
	{
		if( null == m_enemy_phrase_controller ) {
			m_enemy_phrase_controller = new AppBattleRackPhraseController( true ) ;
		}
	}
	public static AppBattleRackPhraseController GetRackPhraseControllerForEnemy()
	{
		return m_enemy_phrase_controller ;
	}
	public static void ReleaseRackPhraseForEnemy()
	{
		if( null != m_enemy_phrase_controller ) {
			m_enemy_phrase_controller.UnRegist() ;
			m_enemy_phrase_controller = null ;
		}
	}
	//==============================================================

	//==============================================================
	// Load BattleSystemSetting
	//==============================================================
	// 基準移動量
	public static float GetBaseLineSpeed()
	{
		// Each tuning getter returns the scene setting's value, or the literal default when no
		// setting is stored. Example: before SetSceneSetting, GetBaseLineSpeed returns 400,
		// GetMaxTension 2000 and GetPointRateNormal 1.0.
		return m_scene_setting != null ? m_scene_setting.GetBaseLineSpeed() : 400;
	}
	// 基準入力時間.
	public static float GetBaseInputTime()
	{
		return m_scene_setting != null ? m_scene_setting.GetBaseInputTime() : 0.25f ;
	}
	// 基準入力開始猶予時間.
	public static float GetBaseInputPostTime()
	{
		return m_scene_setting != null ? m_scene_setting.GetBaseInputPostTime() : 0.25f ;
	}
	// 基準飛翔時間.
	public static float GetBaseFlyingTime()
	{
		return m_scene_setting != null ? m_scene_setting.GetBaseFlyingTime() : 0.15f ;
	}
	// エクセレント時間.
	public static float GetExcellentValue()
	{
		return m_scene_setting != null ? m_scene_setting.GetExcellentValue() : 0.5f ;
	}
	// テンション最大値
	public static float GetMaxTension()
	{
		return m_scene_setting != null ? m_scene_setting.GetMaxTension() : 2000 ;
	}
	// 基準得点.
	public static float GetBaseAddPoint()
	{
		return m_scene_setting != null ? m_scene_setting.GetBaseAddPoint() : 100 ;
	}
	// 一致ジャンルの基準得点.
	public static float GetBaseFavGenrePointRate()
	{
		return m_scene_setting != null ? m_scene_setting.GetBaseFavGenrePointRate() : 1.1f ;
	}
	// 一致料理の基準得点.
	public static float GetBaseFavDishPointRate()
	{
		return m_scene_setting != null ? m_scene_setting.GetBaseFavDishPointRate() : 1.1f ;
	}
	// 一致食材の基準得点.
	public static float GetBaseFavFoodPointRate()
	{
		return m_scene_setting != null ? m_scene_setting.GetBaseFavFoodPointRate() : 1.1f ;
	}
	// 混乱状態の単音音符時の倍率.
	public static float GetPointRateConfuse()
	{
		return m_scene_setting != null ? m_scene_setting.GetPointRateConfuse() : 0.2f ;
	}
	// 抑え気味状態の単音音符時の倍率.
	public static float GetPointRateDefensive()
	{
		return m_scene_setting != null ? m_scene_setting.GetPointRateDefensive() : 0.5f ;
	}
	// 通常状態の単音音符時の倍率.
	public static float GetPointRateNormal()
	{
		return m_scene_setting != null ? m_scene_setting.GetPointRateNormal() : 1.0f ;
	}
	// 攻勢状態の単音音符時の倍率.
	public static float GetPointRateAggressive()
	{
		return m_scene_setting != null ? m_scene_setting.GetPointRateAggressive() : 1.5f ;
	}
	// 自信状態の単音音符時の倍率.
	public static float GetPointRateConfidence()
	{
		// The single-note rate defaults rise from 0.2 (confuse) through 0.5, 1.0 and 1.5 to 2.0
		// (confidence), so the ordering holds while no setting is loaded.
		return m_scene_setting != null ? m_scene_setting.GetPointRateConfidence() : 2.0f ;
	}
	// BGM操作
	// テンション低下
	public static float GetBgmTensionDown()
	{
		return m_scene_setting != null ? m_scene_setting.GetBgmTensionDown() : 0.25f ;
	}
	// テンション上昇
	public static float GetBgmTensionUp()
	{
		return m_scene_setting != null ? m_scene_setting.GetBgmTensionUp() : 0.75f ;
	}
	// フィーヴァー時の得点レート
	public static float GetFeverPointRate()
	{
		return m_scene_setting != null ? m_scene_setting.GetFeverPointRate() : 3.0f ;
	}
	// フィーヴァー継続回数
	public static int GetFeverDurationCount()
	{
		// This is the only integer tuning value, with a default of 3.
		return m_scene_setting != null ? m_scene_setting.GetFeverDurationCount() : 3 ;
	}
	// カットイン再生割合
	public static float GetCutInPlayerCompleteRate()
	{
		return m_scene_setting != null ? m_scene_setting.GetCutInPlayerCompleteRate() : 0.5f ;
	}
	// カットイン再生割合(Enemy)
	public static float GetCutInEnemyCompleteRate()
	{
		return m_scene_setting != null ? m_scene_setting.GetCutInEnemyCompleteRate() : 0.4f ;
	}
	// カットイン量(プレイヤーエキセレント量)
	public static float GetCutInPlayerExcellentRate()
	{
		return m_scene_setting != null ? m_scene_setting.GetCutInPlayerExcellentRate() : 0.9f ;
	}
	// カットイン再生量(審査員)
	public static float GetCutInExaminerCompleteRate()
	{
		return m_scene_setting != null ? m_scene_setting.GetCutInExaminerCompleteRate() : 0.7f ;
	}
	// 審査員カットイン時のプレイヤーエキセレントしきい値
	public static float GetCutInPlayerExcellentRateForExaminer()
	{
		return m_scene_setting != null ? m_scene_setting.GetCutInPlayerExcellentRateForExaminer() : 0.9f ;
	}
	// ユニットのレベル加算ボーナスのレート
	public static float GetUnitLevelBonusRate()
	{
		// Defaults to 0.0, so the level bonus contributes nothing until a scene setting supplies a
		// rate.
		return m_scene_setting != null ? m_scene_setting.GetUnitLevelBonusRate() : 0.0f ;
	}
	// レーンのパーティクル
	public static float GetMeshPathWidth()
	{
		return m_scene_setting != null ? m_scene_setting.GetMeshPathWidth() : 50.0f ;
	}
	// レーンのパーティクル(背景)
	public static float GetMeshPathBgWidth()
	{
		return m_scene_setting != null ? m_scene_setting.GetMeshPathBgWidth() : 70.0f ;
	}
	// レーンのパーティクル(アニメスピード)
	public static float GetMeshPathUvSpeed()
	{
		return m_scene_setting != null ? m_scene_setting.GetMeshPathUvSpeed() : 3.0f ;
	}
	// バトルシーンのカメラ
	public static Camera GetBattleCamera()
	{
		// There is no fallback camera, so callers such as IsEffectSkip receive null while no scene
		// setting is stored.
		return m_scene_setting != null ? m_scene_setting.GetBattleCamera() : null ;
	}
	//==============================================================


	//==============================================================
	// Rack Generator
	//==============================================================
	public static void CreateRackGenerator()
	{
		// Constructed without arguments; later calls keep the existing generator.
		if( null == m_generator ) {
			m_generator = new AppBattleRackPhraseGenerator() ;
		}
	}
	public static AppBattleRackPhraseGenerator GetRackGenerator()
	{
		return m_generator ;
	}
	/// <summary>
	/// The generator is disposed rather than unregistered, unlike the controllers above it.
	/// </summary>
	public static void ReleasetRackGenerator()
	{
		if( m_generator != null ) {
			m_generator.Dispose() ;
			m_generator = null ;
		}
	}
	//==============================================================


	//==============================================================
	// プレイヤーのスコア
	//==============================================================
	public static void CreatePlayerScoreController()
	{
		// Reads the gauge objects, play time, comma flag and sprite name from the in-game
		// component's player score component and passes them on with the BATTLE speed-rate type.
		// This requires m_in_game_com to be set.
		if( null == m_player_score ) {
			m_player_score = new AppBattleScore();
			m_player_score.Create( m_in_game_com.GetPlayerScoreComponent().GetGaugeObjects(), m_in_game_com.GetPlayerScoreComponent().GetPlayTime(), m_in_game_com.GetPlayerScoreComponent().IsComma(), m_in_game_com.GetPlayerScoreComponent().GetSpriteName(), aeSpeedRate.eType.BATTLE ) ;
		}
	}
	public static GameObject[] GetPlayerScoreObjects()
	{
		return m_in_game_com.GetPlayerScoreComponent().GetGaugeObjects() ;
	}
	public static GameObject GetPlayerScoreObject()
	{
		return m_in_game_com.GetPlayerScoreComponent().gameObject ;
	}
	public static AppBattleScore GetPlayerScoreController()
	{
		return m_player_score ;
	}
	public static void ReleasetPlayerScore()
	{
		if( null != m_player_score ) {
			m_player_score.UnRegist() ;
			m_player_score = null ;
		}
	}
	public static void CreatePlayerGetScoreController()
	{
		if( null == m_player_get_score ) {
			m_player_get_score = new AppBattleGetScores();
		}
	}
	public static AppBattleGetScores GetPlayerGetScoresController()
	{
		return m_player_get_score;
	}
	public static void ReleasePlayerGetScores()
	{
		if( null != m_player_get_score ) {
			m_player_get_score.UnRegist() ;
			m_player_get_score = null ;
		}
	}
	public static GameObject GetPlayerFoodIconParent()
	{
		return m_in_game_com.GetPlayerFoodIconParent() ;
	}
	//==============================================================

	//==============================================================
	// プレイヤーのテンション
	//==============================================================
	public static void CreatePlayerTensionGaugeController()
	{
		// Created once against the player tension gauge component; requires m_in_game_com.
		if( null == m_player_tension_gauge ) {
			m_player_tension_gauge = new AppBattleTensionGauge();
			m_player_tension_gauge.Create( m_in_game_com.GetPlayerTensionGaugeComponent(), false ) ;
		}
	}
	public static GameObject GetPlayerTensionObject()
	{
		return m_in_game_com.GetPlayerTensionGaugeComponent().GetGameObject();
	}
	public static void SetDeactivePlayerFeverGauge()
	{
		// Turns off only the fever gauge part of the tension gauge component, not the tension
		// gauge itself.
		m_in_game_com.GetPlayerTensionGaugeComponent().SetActiveFeverGauge( false );
	}
	public static AppBattleTensionGauge GetPlayerTensionGaugeController()
	{
		return m_player_tension_gauge ;
	}
	public static void ReleasePlayerTensionGauge()
	{
		if( null != m_player_tension_gauge ) {
			m_player_tension_gauge.UnRegist() ;
			m_player_tension_gauge = null ;
		}
	}
	/// <summary>
	/// Does nothing when no in-game component exists, and passes null as the second argument of
	/// SetCondition.
	/// </summary>
	public static void SetTensionGaugeCondition( AppBattleUnitCondition.eCondition condition )
	{
		if( null != m_in_game_com ) {
			m_in_game_com.GetPlayerTensionGaugeComponent().SetCondition( condition, null );
		}
	}
	/// <summary>
	/// Routes by side. The player path checks m_in_game_com first. The enemy path calls
	/// GetEnemyUnitComponent, which dereferences m_in_game_com without that check.
	/// </summary>
	public static void ChangeTensionGaugeCondition( bool bEnemy, AppBattleUnitCondition.eCondition condition, AppBattleUnitCondition.eConditionChange change, string resourceId )
	{
		if( false == bEnemy ) {
			if( null != m_in_game_com ) {
				m_in_game_com.GetPlayerTensionGaugeComponent().ChangeCondition( condition, change, resourceId );
			}
		} else {
			GetEnemyUnitComponent().ChangeCondition( condition, change, resourceId );
		}

	}
	/// <summary>
	/// Like SetTensionGaugeCondition, this does nothing while the in-game component is unset.
	/// </summary>
	public static void SetPlayerFeverButtonCollision( bool bEnable )
	{
		if( null != m_in_game_com ) {
			m_in_game_com.GetPlayerTensionGaugeComponent().SetFeverButtonCollision( bEnable );
		}
	}
	public static AppBattleFeverGaugeComponent GetPlayerFeverGaugeComponent()
	{
		return m_in_game_com.GetPlayerFeverGaugeComponent() ;
	}
	//==============================================================


	//==============================================================
	// プレイヤー獲得アイテム管理（チラ見せUI用）
	//==============================================================
	public static AppBattleGetItemManagerComponent GetPlayerGetItemComponent()
	{
		return m_in_game_com.GetPlayerGetItemComponent() ;
	}
	//==============================================================


	//==============================================================
	// グッドチェイン
	//==============================================================
	public static void CreateGoodChain()
	{
		// Built from the good chain component's widgets with the BATTLE speed-rate type. The
		// excellent chain below is built the same way from its own component.
		if( null == m_good_chain ) {
			m_good_chain = new AppBattleChain();
			m_good_chain.Create( m_in_game_com.GetGoodChainComponent().GetGaugeObjects(), m_in_game_com.GetGoodChainComponent().GetPlayTime(), m_in_game_com.GetGoodChainComponent().IsComma(), m_in_game_com.GetGoodChainComponent().GetSpriteName(), aeSpeedRate.eType.BATTLE ) ;
		}
	}
	public static AppBattleChain GetGoodChain()
	{
		return m_good_chain ;
	}
	public static void ReleaseGoodChain()
	{
		if( null != m_good_chain ) {
			m_good_chain.UnRegist() ;
			m_good_chain = null ;
		}
	}
	public static void CreateExcellentChain()
	{
		if( null == m_excellent_chain ) {
			m_excellent_chain = new AppBattleExcellentChain();
			m_excellent_chain.Create( m_in_game_com.GetExcellentChainComponent().GetGaugeObjects(), m_in_game_com.GetExcellentChainComponent().GetPlayTime(), m_in_game_com.GetExcellentChainComponent().IsComma(), m_in_game_com.GetExcellentChainComponent().GetSpriteName(), aeSpeedRate.eType.BATTLE ) ;
		}
	}
	public static AppBattleExcellentChain GetExcellentChain()
	{
		return m_excellent_chain ;
	}
	public static void ReleaseExcellentChain()
	{
		if( null != m_excellent_chain ) {
			m_excellent_chain.UnRegist() ;
			m_excellent_chain = null ;
		}
	}
	//==============================================================


	//==============================================================
	// エネミーのスコア
	//==============================================================
	public static void CreateEnemyScoreController()
	{
		if( null == m_enemy_score ) {
			m_enemy_score = new AppBattleScore();
			m_enemy_score.Create( m_in_game_com.GetEnemyScoreComponent().GetGaugeObjects(), m_in_game_com.GetEnemyScoreComponent().GetPlayTime(), m_in_game_com.GetEnemyScoreComponent().IsComma(), m_in_game_com.GetEnemyScoreComponent().GetSpriteName(), aeSpeedRate.eType.BATTLE ) ;
		}
	}
	public static GameObject GetEnemyScoreObject()
	{
		return m_in_game_com.GetEnemyScoreComponent().gameObject ;
	}
	public static AppBattleScore GetEnemyScoreController()
	{
		return m_enemy_score ;
	}
	public static void ReleasetEnemyScore()
	{
		if( null != m_enemy_score ) {
			m_enemy_score.UnRegist() ;
			m_enemy_score = null ;
		}
	}
	public static GameObject GetEnemyFoodIconParent()
	{
		return m_in_game_com.GetEnemyFoodIconParent() ;
	}
	//==============================================================

	//==============================================================
	// キャラセリフ
	//==============================================================
	public static void CreateSerifComponent()
	{
		// Loads and attaches the serif prefab once. While the field is null, each call tries the
		// load again.
		if( null == m_serif_component ) {
			// If the load yields null, the field stays null and nothing is attached.
			GameObject serif_load = aeResource.Load<GameObject>( "Prefabs/Battle/CharacterSerif", true ) ;
			if( serif_load != null ) {
				// Parented under the rack object, so CreateRackObject must have run first. The
				// local scale is then set back to one.
				aeGameObject.AddChild( AppBattleObject.GetRackObject(), serif_load ) ;
				aeGameObject.SetLocalScale( serif_load, Vector3.one ) ;
				m_serif_component = aeGameObject.GetComponent<AppBattleSerifComponent>( serif_load ) ;
			}
		}
	}
	public static AppBattleSerifComponent GetSerifComponent()
	{
		return m_serif_component ;
	}
	public static void ReleaseSerifComponent()
	{
		if( null != m_serif_component ) {
			// The object is deactivated and then deleted, and the reference is dropped so
			// CreateSerifComponent can load a fresh instance later.
			aeGameObject.SetActive( m_serif_component.gameObject, false ) ;
			aeGameObject.Delete( m_serif_component.gameObject ) ;
			m_serif_component = null ;
		}
	}
	//==============================================================


	//==============================================================
	// 料理配置情報
	//==============================================================
	public static void CreateDish( AppBattleResumeDataContainer.eResumeLocation location )
	{
		// Construction and Load happen together. Callers poll IsLoadEndDish until it returns true
		// before reading the dish data.
		if( null == m_dish ) {
			m_dish = new AppBattleDish() ;
			m_dish.Load( location ) ;
		}
	}
	public static void SetDish( AppBattleDish dish_data )
	{
		// Stores the given holder without disposing any previous one. ReleaseDish disposes
		// whatever is stored when it runs.
		m_dish = dish_data ;
	}
	public static AppBattleDish GetDish()
	{
		if( null == m_dish ) return null ;
		return m_dish ;
	}
	public static bool IsLoadEndDish()
	{
		// A holder that was never created counts as finished, so a caller polling this does not
		// wait on a holder that was never requested.
		if( null == m_dish ) return true ;
		return m_dish.IsLoadEnd() ;
	}
	private static void ReleaseDish()
	{
		if( null != m_dish ) {
			m_dish.Dispose() ;
			m_dish = null ;
		}
	}
	//==============================================================


	//==============================================================
	// 審査員配置情報
	//==============================================================
	public static void CreateExaminer( AppBattleResumeDataContainer.eResumeLocation location )
	{
		// Same cycle as the dish data: construct, Load with the resume location, then poll
		// IsLoadEndExaminer.
		if( null == m_examiner ) {
			m_examiner = new AppBattleExaminer() ;
			m_examiner.Load( location ) ;
		}
	}
	public static void SetExaminer( AppBattleExaminer examiner_data )
	{
		m_examiner = examiner_data ;
	}
	public static AppBattleExaminer GetExaminer()
	{
		if( null == m_examiner ) return null ;
		return m_examiner ;
	}
	public static bool IsLoadEndExaminer()
	{
		if( null == m_examiner ) return true ;
		return m_examiner.IsLoadEnd() ;
	}
	private static void ReleaseExaminer()
	{
		if( null != m_examiner ) {
			m_examiner.Dispose() ;
			m_examiner = null ;
		}
	}
	//==============================================================


	//==============================================================
	// 審査員アクター情報
	//==============================================================
	public static void CreateExaminerActor()
	{
		// Loads without a resume location, unlike the dish and examiner data.
		if( null == m_examiner_actor ) {
			m_examiner_actor = new AppBattleExaminerActor() ;
			m_examiner_actor.Load() ;
		}
	}
	public static void SetExaminerActor( AppBattleExaminerActor actor_data )
	{
		m_examiner_actor = actor_data ;
	}
	public static AppBattleExaminerActor GetExaminerActor()
	{
		if( null == m_examiner_actor ) return null ;
		return m_examiner_actor ;
	}
	public static bool IsLoadEndExaminerActor()
	{
		if( null == m_examiner_actor ) return true ;
		return m_examiner_actor.IsLoadEnd() ;
	}
	private static void ReleaseExaminerActor()
	{
		if( null != m_examiner_actor ) {
			m_examiner_actor.Dispose() ;
			m_examiner_actor = null ;
		}
	}
	//==============================================================


	//==============================================================
	// ピース情報
	//==============================================================
	public static void CreatePiece()
	{
		if( null == m_piece ) {
			m_piece = new AppBattlePiece() ;
			m_piece.Load() ;
		}
	}
	public static void SetPiece( AppBattlePiece piece_data )
	{
		m_piece = piece_data ;
	}
	/// <summary>
	/// Returns null when no piece holder exists; otherwise the holder picks the atlas for the given
	/// master record.
	/// </summary>
	public static UIAtlas GetPieceAtlas( AppPieceMasterData piece_master )
	{
		if( null == m_piece ) return null ;
		return m_piece.GetAtlas( piece_master ) ;
	}
	public static bool IsLoadEndPiece()
	{
		if( null == m_piece ) return true ;
		return m_piece.IsLoadEnd() ;
	}
	private static void ReleasePiece()
	{
		if( null != m_piece ) {
			m_piece.Dispose() ;
			m_piece = null ;
		}
	}
	//==============================================================


	//==============================================================
	// カード情報
	//==============================================================
	public static void CreateCard()
	{
		// Card images load once; the atlas getters below return null until this holder exists.
		if( null == m_card ) {
			m_card = new AppBattleCard() ;
			m_card.Load() ;
		}
	}
	public static void SetCard( AppBattleCard card_data )
	{
		m_card = card_data ;
	}
	public static UIAtlas GetCardAtlas( AppAbilityMasterData ability_master ) {
		if( null == m_card ) return null;
		return m_card.GetAtlas( ability_master );
	}
	public static UIAtlas GetCardAtlas( AppUnitMasterData unit_master ) {
		if( null == m_card ) return null;
		return m_card.GetAtlas( unit_master );
	}
	public static UIAtlas GetIconAtlas( AppAbilityMasterData ability_master ) {
		if( null == m_card ) return null;
		// The helper flag chooses between the card holder's separate icon atlas and its card
		// atlas. With the flag false, both icon overloads return the same atlas as GetCardAtlas.
		if( AppModuleConstHelper.IsChangeDownLoadCIconUrl() )
		{
			return m_card.GetIconAtlas( ability_master );
		} else {
			return m_card.GetAtlas( ability_master ) ;
		}
	}
	public static UIAtlas GetIconAtlas( AppUnitMasterData unit_master ) {
		if( null == m_card ) return null;
		if( AppModuleConstHelper.IsChangeDownLoadCIconUrl() )
		{
			return m_card.GetIconAtlas( unit_master );
		} else {
			return m_card.GetAtlas( unit_master ) ;
		}
	}
	public static bool IsLoadEndCard()
	{
		if( null == m_card ) return true ;
		return m_card.IsLoadEnd() ;
	}
	private static void ReleaseCard()
	{
		if( null != m_card ) {
			m_card.Dispose() ;
			m_card = null ;
		}
	}
	//==============================================================


	//==============================================================
	// 審査員のボイス
	//==============================================================
	public static void CreateSound( AppBattleResumeDataContainer.eResumeLocation location )
	{
		// Sound data is loaded with the resume location. The result sound and voice requests below
		// act only on this holder.
		if( null == m_sound ) {
			m_sound = new AppBattleSound() ;
			m_sound.Load( location ) ;
		}
	}
	/// <summary>
	/// Does nothing when no sound holder exists; otherwise it asks the holder to load the result
	/// sounds.
	/// </summary>
	public static void RequestBattleResultSound()
	{
		if( m_sound != null ) {
			m_sound.BattleResultLoad() ;
		}
	}
	public static void RequestVoice()
	{
		if( m_sound != null ) {
			m_sound.VoiceRequest() ;
		}
	}
	public static void SetSound( AppBattleSound sound_data )
	{
		m_sound = sound_data ;
	}
	/// <summary>
	/// Lookup by file name; returns null when no sound holder exists.
	/// </summary>
	public static aeSound.aeSoundData GetSoundData( string file_name )
	{
		if( null == m_sound ) return null ;
		return m_sound.GetSoundData( file_name ) ;
	}
	public static aeSound.aeSoundData GetVoiceData( AppAssetBundleManager.eVoiceType type, AppUnitMasterData unit_master )
	{
		if( null == m_sound ) return null ;
		return m_sound.GetVoiceData( type, unit_master ) ;
	}
	public static aeSound.aeSoundData GetVoiceData( AppAssetBundleManager.eExaminerVoiceType type )
	{
		if( null == m_sound ) return null ;
		return m_sound.GetVoiceData( type ) ;
	}
	public static bool IsLoadEndSound()
	{
		if( null == m_sound ) return true ;
		return m_sound.IsLoadEnd() ;
	}
	private static void ReleaseSound()
	{
		if( null != m_sound ) {
			m_sound.Dispose() ;
			m_sound = null ;
		}
	}
	//==============================================================


	//==============================================================
	// 背景画像
	//==============================================================
	public static void CreateBG()
	{
		// The background image holder is constructed and loaded once; poll IsLoadEndBG before
		// SetBg.
		if( null == m_bg ) {
			m_bg = new AppBattleBG() ;
			m_bg.Load() ;
		}
	}
	public static void SetBG( AppBattleBG bg_data )
	{
		m_bg = bg_data ;
	}
	public static bool IsLoadEndBG()
	{
		if( null == m_bg ) return true ;
		return m_bg.IsLoadEnd() ;
	}
	private static void ReleaseBG()
	{
		if( null != m_bg ) {
			m_bg.Dispose() ;
			m_bg = null ;
		}
	}
	// 背景画像.
	public static void SetBg()
	{
		// Needs CreateBG first, because unlike the other background image accessors this one has
		// no null check.
		m_bg.SetBg() ;
	}
	//==============================================================

	//==============================================================
	// 背景アニメーション
	//==============================================================
	public static void CreateBGAnimation( AppBattleResumeDataContainer.eResumeLocation location)
	{
		// Loaded with the resume location. Its current object later becomes the cut-in component's
		// host in CreateCFComponent.
		if( null == m_bg_animation ) {
			m_bg_animation = new AppBattleBGAnimation() ;
			m_bg_animation.Load( location ) ;
		}
	}
	public static bool IsLoadEndBGAnimation()
	{
		if( null == m_bg_animation ) return true;
		return m_bg_animation.IsLoadEnd() ;
	}
	/// <summary>
	/// Disposes the background animation holder. ReleaseResource calls ReleaseCFComponent before
	/// this because that method still needs m_bg_animation.
	/// </summary>
	private static void ReleaseCF()
	{
		if( null != m_bg_animation )
		{
			m_bg_animation.Dispose();
			m_bg_animation = null ;
		}
	}
	//==============================================================

	//==============================================================
	// カットインアニメーション
	//==============================================================
	public static void CreateCFComponent()
	{
		// Skipped during tutorials, so GetCFComponent stays null there. Otherwise this needs
		// m_bg_animation created and loaded, because its current object is used without a check.
		if( AppBattleData.IsTutorial() == false && null == m_cf_animation_com )
		{
			// Registers a layer for the background panel under the named UI root and 2D camera,
			// moves the animation's current object onto it, and caches the view component found on
			// that object.
			long layer_id = aeLayerManager.Regist( "__aeUIRoot", "__aeCamera2D", BG_PANEL_NAME ) ;
			GameObject game_object = m_bg_animation.GetCurrentObject() ;
			aeLayerManager.SetGameObjectToPanel( layer_id, game_object ) ;
			m_cf_animation_com = aeGameObject.GetComponent<AppBattleCFSSViewComponent>( game_object ) ;
		}
	}

	public static AppBattleCFSSViewComponent GetCFComponent()
	{
		return m_cf_animation_com ;
	}

	public static void ReleaseCFComponent()
	{
		if( null != m_cf_animation_com
		)
		{
			// Hands the current object back to the animation holder before the cached component is
			// dropped.
			m_bg_animation.ReleaseCurrentObject();
			m_cf_animation_com = null;
		}
	}
	//==============================================================

	//==============================================================
	// スタートデモ
	//==============================================================
	public static void CreateStartDemo()
	{
		// The start demo holder is constructed and loaded once; IsExistStartDemo tells callers
		// whether there is a demo to play.
		if( null == m_start_demo ) {
			m_start_demo = new AppBattleStartDemo() ;
			m_start_demo.Load() ;
		}
	}
	public static bool IsLoadEndStartDemo()
	{
		if( null == m_start_demo ) return true;
		return m_start_demo.IsLoadEnd() ;
	}
	public static bool IsExistStartDemo()
	{
		// An absent holder means no demo here, whereas IsLoadEndStartDemo reports true for the
		// same absent holder.
		if( m_start_demo == null ) return false ;
		return m_start_demo.IsExistDemo() ;
	}
	private static void ReleaseStartDemo()
	{
		if( null != m_start_demo ) {
			m_start_demo.Dispose() ;
			m_start_demo = null ;
		}
	}
	//==============================================================

	//==============================================================
	// スタートデモデータ
	//==============================================================
	public static void CreateStartDemoComponent()
	{
		if( null == m_start_demo_component ) {
			// Needs m_scene_setting and a loaded m_start_demo. The shared demo panel is shown
			// before the demo object is moved under it.
			aeGameObject.SetActive( m_scene_setting.DemoPanelObject(), true ) ;
			// The local scale is read before reparenting and written back afterwards, so the
			// object keeps its own scale whatever AddChild does to it.
			Vector3 scale = m_start_demo.GetCurrentObject().transform.localScale ;
			aeGameObject.AddChild( m_scene_setting.DemoPanelObject(), m_start_demo.GetCurrentObject() ) ;
			aeGameObject.SetActive( m_start_demo.GetCurrentObject(), true ) ;
			aeGameObject.SetLocalScale( m_start_demo.GetCurrentObject(), scale ) ;
			// The component is added, then fetched back for Setup in Camera2D mode with the demo's
			// atlas and for the battle camera. The field caches that same component.
			aeGameObject.AddComponent<AppBattleDemoLocalComponent>( m_start_demo.GetCurrentObject() ) ;
			aeGameObject.GetComponent<AppBattleDemoLocalComponent>( m_start_demo.GetCurrentObject() ).Setup( AppBattleDemoLocalComponent.eMode.Camera2D, m_start_demo.GetAltas() ) ;
			aeGameObject.GetComponent<AppBattleDemoLocalComponent>( m_start_demo.GetCurrentObject() ).SetCamera( AppBattleObject.GetBattleCamera() ) ;
			m_start_demo_component = aeGameObject.GetComponent<AppBattleDemoLocalComponent>( m_start_demo.GetCurrentObject() ) ;
		}
	}

	public static AppBattleDemoLocalComponent GetStartDemoComponent()
	{
		return m_start_demo_component ;
	}

	public static void ReleaseStartDemoComponent()
	{
		if( null != m_start_demo_component ) {
			// Deletes the demo object and hides the shared demo panel. Because the end demo uses
			// the same panel, releasing either one hides it.
			aeGameObject.Delete( m_start_demo_component.GetGameObject() ) ;
			aeGameObject.SetActive( m_scene_setting.DemoPanelObject(), false ) ;
			m_start_demo_component = null ;
		}
	}
	//==============================================================

	//==============================================================
	// エンドデモ
	//==============================================================
	public static void CreateEndDemo()
	{
		if( null == m_end_demo ) {
			m_end_demo = new AppBattleEndDemo() ;
			m_end_demo.Load() ;
		}
	}
	public static void SetEndDemo( AppBattleEndDemo end_demo )
	{
		m_end_demo = end_demo ;
	}
	/// <summary>
	/// Follows the same null rule as IsLoadEndEndDemo but polls the holder's out-of-game completion
	/// check instead.
	/// </summary>
	public static bool IsLoadEndEndDemoCallFromOutGame()
	{
		if( null == m_end_demo ) return true;
		return m_end_demo.IsLoadEndCallFromOutGame() ;
	}
	public static bool IsLoadEndEndDemo()
	{
		if( null == m_end_demo ) return true;
		return m_end_demo.IsLoadEnd() ;
	}
	public static bool IsExistEndDemo()
	{
		if( m_end_demo == null ) return false ;
		return m_end_demo.IsExistDemo() ;
	}
	private static void ReleaseEndDemo()
	{
		if( null != m_end_demo ) {
			m_end_demo.Dispose() ;
			m_end_demo = null ;
		}
	}
	//==============================================================

	//==============================================================
	// エンドデモデータ
	//==============================================================
	public static void CreateEndDemoComponent()
	{
		// Mirrors CreateStartDemoComponent for the end demo: it shows the shared panel, reparents
		// while keeping the original scale, and adds and sets up the demo component with the
		// battle camera.
		if( null == m_end_demo_component ) {
			aeGameObject.SetActive( m_scene_setting.DemoPanelObject(), true ) ;
			Vector3 scale = m_end_demo.GetCurrentObject().transform.localScale ;
			aeGameObject.AddChild( m_scene_setting.DemoPanelObject(), m_end_demo.GetCurrentObject() ) ;
			aeGameObject.SetActive( m_end_demo.GetCurrentObject(), true ) ;
			aeGameObject.SetLocalScale( m_end_demo.GetCurrentObject(), scale ) ;
			aeGameObject.AddComponent<AppBattleDemoLocalComponent>( m_end_demo.GetCurrentObject() ) ;
			aeGameObject.GetComponent<AppBattleDemoLocalComponent>( m_end_demo.GetCurrentObject() ).Setup( AppBattleDemoLocalComponent.eMode.Camera2D, m_end_demo.GetAltas() );
			aeGameObject.GetComponent<AppBattleDemoLocalComponent>( m_end_demo.GetCurrentObject() ).SetCamera( AppBattleObject.GetBattleCamera() ) ;
			m_end_demo_component = aeGameObject.GetComponent<AppBattleDemoLocalComponent>( m_end_demo.GetCurrentObject() ) ;
		}
	}

	public static AppBattleDemoLocalComponent GetEndDemoComponent()
	{
		return m_end_demo_component ;
	}

	public static void ReleaseEndDemoComponent()
	{
		if( null != m_end_demo_component ) {
			aeGameObject.Delete( m_end_demo_component.GetGameObject() ) ;
			aeGameObject.SetActive( m_scene_setting.DemoPanelObject(), false ) ;
			m_end_demo_component = null ;
		}
	}
	//==============================================================

	//==============================================================
	// アニメーション
	//==============================================================
	public static void ExecuteAnimation( ae2DAnimationSystem animation )
	{
		// While the menu pause is off, a paused animation is restarted and then advanced by one
		// Execution step. While it is on, the animation is paused once and not advanced, and
		// repeat calls leave it paused.
		if( IsPauseMenu() == false ) {
			if( animation.IsPause() == true ) {
				animation.ReStart() ;
			}
			animation.Execution() ;
		} else {
			if( animation.IsPause() == false ) {
				animation.Pause() ;
			}
		}
	}

	/// <summary>
	/// Same pause rule as the overload above, applied to an animation component.
	/// </summary>
	public static void ExecuteAnimation( ae2DAnimationComponent animation )
	{
		if( IsPauseMenu() == false ) {
			if( animation.IsPause() == true ) {
				animation.ReStart() ;
			}
			animation.Execution() ;
		} else {
			if( animation.IsPause() == false ) {
				animation.Pause() ;
			}
		}
	}

	/// <summary>
	/// Same pause rule again, for animators.
	/// </summary>
	public static void ExecuteAnimator( ae2DAnimatorComponent animator )
	{
		if( IsPauseMenu() == false ) {
			if( animator.IsPause() == true ) {
				animator.ReStart() ;
			}
			animator.Execution() ;
		} else {
			if( animator.IsPause() == false ) {
				animator.Pause() ;
			}
		}
	}

	public static void ExecuteAnimatorWithPhrasePause( ae2DAnimatorComponent animator )
	{
		bool bIsPhraseHalt = GetRackPhraseController().IsHalt() ;
		// Also holds the animator while the player's rack phrase controller is halted, so
		// CreateRackPhraseController must have run. Example: with the menu unpaused but the phrase
		// controller halted, bPause is true and the animator is paused.
		bool bPause = ( IsPauseMenu() == true || GetRackPhraseController().IsHalt() == true ) ;
		if( bPause == false ) {
			if( animator.IsPause() == true ) {
				animator.ReStart() ;
			}
			animator.Execution() ;
		} else {
			if( animator.IsPause() == false ) {
				animator.Pause() ;
			}
		}
	}

	public static bool IsPauseMenu()
	{
		bool bPause = false ;
		// Only the Menu pause value counts; any other pause value of the task manager reads as not
		// paused here.
		if( aeObjectTaskManager.GetInstance().GetPause() == (int)AppBattleScene.eTaskPause.Menu ) {
			// menu pause.
			bPause = true ;
		}
		return bPause ;
	}
	//==============================================================


	//==============================================================
	// バトル演出用GameObject
	//==============================================================
	public static void CreateEffectObject()
	{
		// Registers a layer on the in-game panel, creates an empty object under it, and keeps it
		// as the parent for battle effects. The line and rack objects below use the same steps
		// with their own names.
		if( null == m_battle_effect ) {
			long layer_id = aeLayerManager.Regist( "__aeUIRoot", "__aeCamera2D", AppBattleObject.INGAME_PANEL_NAME ) ;
			m_battle_effect = aeGameObject.Create( BATTLE_EFFECT_OBJ_NAME );
			aeLayerManager.SetGameObjectToPanel( layer_id, m_battle_effect ) ;
		}
	}

	public static GameObject GetEffectObject()
	{
		return m_battle_effect ;
	}

	public static void ReleaseEffectObject()
	{
		if( null != m_battle_effect ) {
			// The object is deleted and the field cleared, so CreateEffectObject can build a new
			// one after a release.
			aeGameObject.Delete( m_battle_effect ) ;
			m_battle_effect = null ;
		}
	}
	//==============================================================

	//==============================================================
	// 横幅エフェクト用GameObject
	//==============================================================
	public static void CreateLineObject()
	{
		if( null == m_line_effect ) {
			long layer_id = aeLayerManager.Regist( "__aeUIRoot", "__aeCamera2D", AppBattleObject.INGAME_PANEL_NAME ) ;
			m_line_effect = aeGameObject.Create( LINE_OBJ_NAME ) ;
			aeLayerManager.SetGameObjectToPanel( layer_id, m_line_effect ) ;
		}
	}

	public static GameObject GetLineObject()
	{
		return m_line_effect ;
	}

	public static void ReleaseLineObject()
	{
		if( null != m_line_effect ) {
			aeGameObject.Delete( m_line_effect ) ;
			m_line_effect = null ;
		}
	}
	//==============================================================

	//==============================================================
	// ラック親GameObject
	//==============================================================
	public static void CreateRackObject()
	{
		// The rack object has to exist before CreateSerifComponent, which attaches the serif
		// prefab beneath it.
		if( null == m_rack_object ) {
			long layer_id = aeLayerManager.Regist( "__aeUIRoot", "__aeCamera2D", AppBattleObject.INGAME_PANEL_NAME ) ;
			m_rack_object = aeGameObject.Create( RACK_OBJ_NAME );
			aeLayerManager.SetGameObjectToPanel( layer_id, m_rack_object ) ;
		}
	}

	public static GameObject GetRackObject()
	{
		return m_rack_object ;
	}

	public static void ReleaseRackObject()
	{
		if( null != m_rack_object ) {
			aeGameObject.Delete( m_rack_object ) ;
			m_rack_object = null ;
		}
	}
	//==============================================================


	//==============================================================
	// チュートリアルイベント情報
	//==============================================================
	public static void CreateTutorialData()
	{
		// The tutorial event data is constructed and loaded once; the image lookups below return
		// null until it exists.
		if( null == m_tutorial_data ) {
			m_tutorial_data = new AppBattleTutorialData() ;
			m_tutorial_data.Load() ;
		}
	}
	public static void SetTutorialData( AppBattleTutorialData tutorial_data )
	{
		m_tutorial_data = tutorial_data ;
	}
	public static bool IsLoadEndTutorialData()
	{
		if( null == m_tutorial_data ) return true ;
		return m_tutorial_data.IsLoadEnd() ;
	}

	// チュートリアル演出画像.
	public static AppModuleTutorialAtlasLocation.Data[] GetTutorialImageDataArray( int location, int info_no = 0 )
	{
		// Returns null when no tutorial data exists. info_no defaults to 0 for callers that pass
		// only a location.
		AppModuleTutorialAtlasLocation.Data[]	data = null ;
		if( null != m_tutorial_data ) {
			data = m_tutorial_data.GetImageDataArray( location, info_no ) ;
		}
		return data ;
	}
	private static void ReleaseTutorialData()
	{
		if( null != m_tutorial_data ) {
			m_tutorial_data.Dispose() ;
			m_tutorial_data = null ;
		}
	}
	//==============================================================

	//==============================================================
	// キャラクター詳細情報設定フラグ
	//==============================================================
	public static bool IsShowCharacterDetail()
	{
		// Cleared by Release, so it starts out false in each battle unless SetShowCharacterDetail
		// turns it on.
		return m_show_character_detail ;
	}

	public static void SetShowCharacterDetail( bool bShow )
	{
		m_show_character_detail = bShow ;
	}
	//==============================================================

	//==============================================================
	// スキップボタン
	//==============================================================
	public static AppBattleSkipButtonComponent GetSkipButtonComponent()
	{
		// Returns null instead of throwing while the in-game component is unset, unlike
		// SetActiveSkipPanel below.
		if( m_in_game_com == null ) return null ;

		return m_in_game_com.GetSkipButtonComponent() ;
	}
	
	public static void SetActiveSkipPanel( bool bActive )
	{
		aeGameObject.SetActive( m_in_game_com.GetSkipButtonComponent().gameObject, bActive ) ;
	}
	//==============================================================

	//==============================================================
	// Panel
	//==============================================================
	public static GameObject GetPanelObject()
	{
		return m_in_game_com.GetPanelObject() ;
	}
	public static AppBattleSSViewComponent GetPanelSSComponent()
	{
		// The component is looked up lazily and cached. While the in-game component or its panel
		// object is missing, the field stays null and the next call tries again.
		if( null == m_panel_ss_component && null != m_in_game_com && null != m_in_game_com.GetPanelObject() ) {
			m_panel_ss_component = aeGameObject.GetComponent<AppBattleSSViewComponent>( m_in_game_com.GetPanelObject() ) ;
		}
		return m_panel_ss_component ;
	}
	public static void ReleasePanelSSComponent()
	{
		// Only the cache is cleared; the component stays on the panel object and is found again on
		// the next GetPanelSSComponent call.
		if( null != m_panel_ss_component ) {
			m_panel_ss_component = null ;
		}
	}
	//==============================================================

	// 背景Panel
	public static GameObject GetBgPanelObject()
	{
		return m_in_game_com.GetBgPanelObject() ;
	}

	//==============================================================
	// ロードリソース
	//==============================================================
	public static void CreateBattleResource()
	{
		// Only constructs the holder. BattleResourceLoad must follow, and it does nothing if this
		// has not run.
		if( null == m_battle_resource ) {
			m_battle_resource = new AppBattleResource() ;
		}
	}
	public static void BattleResourceLoad( AppBattleResumeDataContainer.eResumeLocation location )
	{
		if( null != m_battle_resource ) {
			m_battle_resource.Load( location ) ;
		}
	}
	/// <summary>
	/// Both progress counts come from the holder and are 0 when none exists. Example: a holder that
	/// has loaded 3 of 10 resources reports 3 here and 10 from GetResouceLoadMax.
	/// </summary>
	public static int GetResouceLoadNum()
	{
		if( null != m_battle_resource ) {
			return m_battle_resource.GetLoadNum() ;
		}
		return 0 ;
	}
	public static int GetResouceLoadMax()
	{
		if( null != m_battle_resource ) {
			return m_battle_resource.GetLoadMax() ;
		}
		return 0 ;
	}
	public static void BattleResultResourceLoad()
	{
		if( null != m_battle_resource ) {
			m_battle_resource.ResultLoad() ;
		}
	}
	public static bool IsBattleResourceLoadEnd()
	{
		// A missing holder reports finished, matching the other IsLoadEnd methods in this class.
		if( null == m_battle_resource ) return true ;
		return m_battle_resource.IsLoadEnd() ;
	}
	/// <summary>
	/// Forwards to the holder's LoadEnd, and does nothing without a holder.
	/// </summary>
	public static void BattleResourceLoadEnd()
	{
		if( null != m_battle_resource ) {
			m_battle_resource.LoadEnd() ;
		}
	}
	private static void ReleaseBattleResource()
	{
		if( null != m_battle_resource ) {
			m_battle_resource.Dispose() ;
			m_battle_resource = null ;
		}
	}
	public static AppBattleResource GetBattleResource()
	{
		return m_battle_resource ;
	}
	//==============================================================
	// バトルシーンGetter
	//=======================
	public static AppBattleScene GetBattleScene()
	{
		// Needs SetSceneSetting first, because the setting is dereferenced without a null check.
		return m_scene_setting.GetBattleScene() ;
	}
}
