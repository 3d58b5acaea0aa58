/*
 * Scene component that holds the battle's inspector-set references and tuning values and wires
 * them in at start-up. Initialize hands this setting and the IN_GAME and MENU references to
 * AppBattleObject, then creates an AppBattleScene and registers it with the scene manager. The
 * getters return fields of the serialized BattleSettingData, so values edited in the Unity
 * inspector replace the defaults written below.
 */
using System;
using UnityEngine;

/**
 *  ゲーム画面のセッティング.
 */
public class AppBattleSceneSetting : AppSceneSetting
{
	/// <summary>
	/// Serializable so that Unity stores it inside this component; the field initializers are only
	/// the values a newly added component starts with.
	/// </summary>
	[Serializable]
	private class BattleSettingData
	{
		public float BASE_LINE_SPEED = 400.00f;
		public float BASE_INPUT_TIME = 0.250f;
		public float BASE_INPUT_POST_TIME = 0.250f;
		public float BASE_FLYING_TIME	= 0.150f;

		public float EXCELLENT_VALUE = 0.65f;			///< バトル中におけるEXCELLENT判定の閾値.

		public float MAX_TENSION = 100.0f;				///< テンションボルテージの最大値.

		public float BASE_ADD_POINT = 300.00f;						///<基礎点.

		public float BASE_FAV_GENRE_POINT_RATE = 0.1f;				///< 基礎点に乗る、得意区分の割合.
		public float BASE_FAV_DISH_POINT_RATE = 0.1f;				///< 基礎点に乗る、得意料理の割合.
		public float BASE_FAV_FOOD_POINT_RATE = 0.1f;				///< 基礎点に乗る、好みの食材の割合.

		public float BGM_TENSION_DOWN = 0.3f;
		public float BGM_TENSION_UP = 0.7f;

		/// <summary>
		/// The five POINT_RATE defaults rise from 0.2 through 0.5, 1 and 1.5 to 2, with 1 for the
		/// normal state.
		/// </summary>
		public float POINT_RATE_CONFUSE = 0.2f;						///状態異常:気絶.
		public float POINT_RATE_DEFENSIVE = 0.5f;					///状態異常:混乱.
		public float POINT_RATE_NORMAL = 1.00f;						///状態異常:無し.
		public float POINT_RATE_AGGRESSIVE = 1.5f;					///状態異常:高揚.
		public float POINT_RATE_CONFIDENCE = 2f;					///状態異常:スーパー高揚.

		public float FEVER_POINT_RATE = 10f;
		/// <summary>
		/// This is the only int setting; every other value is a float.
		/// </summary>
		public int FEVER_DURATION_COUNT = 5;						///フィーバー持続カウント数.

		public float CUT_IN_PL_COMPLETE_RATE = 0.6f;				///カットイン採点基準：料理人完成度
		public float CUT_IN_EM_COMLETE_RATE = 0.5f;					///カットイン採点基準：敵料理人完成度
		public float CUT_IN_PLEX_RATE = 0.8f;						///カットイン採点基準：料理人Excellent度

		public float CUT_IN_EXAMINER_COMPLETE_RATE = 0.8f;			///カットイン採点基準：審査員完成度
		public float CUT_IN_PLEX_EXAMINER_RATE = 0.8f;				///カットイン採点基準：審査員Excellent度

		public float UNIT_LEVEL_BONUS_RATE = 100.0f;				///ユニットレベル差によるボーナス乗算

		public float MESH_PATH_WIDTH = 70f;							///レーンメッシュの完成時の幅.
		public float MESH_PATH_BG_WIDTH = 90f;						///レーンメッシュ背景の完成時の幅.
		/// <summary>
		/// Defaults to 4.8, that is 1.6 times 3.
		/// </summary>
		public float MESH_PATH_UV_SPEED = 1.6f * 3;					///レーンメッシュのUVスクロールスピード.
	}

	//============================================================================
	// public method.
	//============================================================================
	//! @name public method.
	//! @{
	/**
	 *	初期化.
	 */
	protected override void Initialize()
	{
		// AppBattleObject receives IN_GAME and MENU as they stand, so both must be assigned in the
		// inspector before the scene starts.
		base.Initialize();

		AppBattleObject.SetSceneSetting( this );
		AppBattleObject.SetInGameComponent( IN_GAME );
		AppBattleObject.SetMenuComponent( MENU );

		// GetBattleScene returns this same instance until OnDestroy clears the reference.
		m_battle_scene = new AppBattleScene();
		aeSceneManager.GetInstance().RegistSceneClass( m_battle_scene );
	}

	/**
	 *	破棄.
	 */
	public override void OnDestroy()
	{
		base.OnDestroy();

		// Only the reference is dropped, so GetBattleScene returns null after destroy.
		if( m_battle_scene != null ) {
			m_battle_scene = null;
		}
	}
	//! @}

	/**
	 * 基礎レーンスピードを得る.
	 */
	public float GetBaseLineSpeed()
	{
		// Each getter returns its BATTLE_SETTING field as stored, with no clamping or conversion;
		// for example, GetMeshPathUvSpeed gives 4.8 unless the inspector value differs.
		return BATTLE_SETTING.BASE_LINE_SPEED;
	}

	/**
	 * 基礎入力時を得る.
	 */
	public float GetBaseInputTime()
	{
		return BATTLE_SETTING.BASE_INPUT_TIME;
	}
	/**
	 * 入力後基礎待機秒数を得る.
	 */
	public float GetBaseInputPostTime()
	{
		return BATTLE_SETTING.BASE_INPUT_POST_TIME;
	}

	/**
	 * 基礎飛行時間を得る.
	 */
	public float GetBaseFlyingTime()
	{
		return BATTLE_SETTING.BASE_FLYING_TIME;
	}

	/**
	 * EXCELLENT判定の閾値を得る.
	*/
	public float GetExcellentValue()
	{
		return BATTLE_SETTING.EXCELLENT_VALUE;
	}

	/**
	 * テンションボルテージの最大値を得る.
	 */
	public float GetMaxTension()
	{
		return BATTLE_SETTING.MAX_TENSION;
	}

	/**
	 * 基礎点を得る.
	 */
	public float GetBaseAddPoint()
	{
		return BATTLE_SETTING.BASE_ADD_POINT;
	}

	/**
	 * 得意ジャンル基礎加点の得点増加割合を得る.
	 */
	public float GetBaseFavGenrePointRate()
	{
		return BATTLE_SETTING.BASE_FAV_GENRE_POINT_RATE;
	}

	/**
	 * 得意料理基礎加点の得点増加割合を得る.
	 */
	public float GetBaseFavDishPointRate()
	{
		return BATTLE_SETTING.BASE_FAV_DISH_POINT_RATE;
	}

	/**
	 * 好みの食材基礎加点の得点増加割合を得る.
	 */
	public float GetBaseFavFoodPointRate()
	{
		return BATTLE_SETTING.BASE_FAV_FOOD_POINT_RATE;
	}

	/**
	 * 混乱の得点倍率を得る.
	 */
	public float GetPointRateConfuse()
	{
		return BATTLE_SETTING.POINT_RATE_CONFUSE;		
	}

	/**
	 * 萎縮の得点倍率を得る.
	 */	
	public float GetPointRateDefensive()
	{
		return BATTLE_SETTING.POINT_RATE_DEFENSIVE;		
	}

	/// <summary>
	/// With the two getters above, these return the remaining state rates, by default 1, 1.5 and 2.
	/// </summary>
	public float GetPointRateNormal()
	{
		return BATTLE_SETTING.POINT_RATE_NORMAL;		
	}

	public float GetPointRateAggressive()
	{
		return BATTLE_SETTING.POINT_RATE_AGGRESSIVE;		
	}

	public float GetPointRateConfidence()
	{
		return BATTLE_SETTING.POINT_RATE_CONFIDENCE;		
	}
	/**
	 * BGM:テンション低い時の再生秒数を得る.
	 */
	public float GetBgmTensionDown()
	{
		return BATTLE_SETTING.BGM_TENSION_DOWN;
	}

	/**
	 * BGM:テンション高い時の再生秒数を得る.
	 */
	public float GetBgmTensionUp()
	{
		return BATTLE_SETTING.BGM_TENSION_UP;
	}

	/// <summary>
	/// Defaults are 10 for the fever point rate and 5 for the duration count.
	/// </summary>
	public float GetFeverPointRate()
	{
		return BATTLE_SETTING.FEVER_POINT_RATE;
	}

	public int GetFeverDurationCount()
	{
		return BATTLE_SETTING.FEVER_DURATION_COUNT;
	}
	
	/**
	 * カットイン採点基準：料理人完成度を得る.
	 */
	public float GetCutInPlayerCompleteRate()
	{
		return BATTLE_SETTING.CUT_IN_PL_COMPLETE_RATE;
	}

	/**
	 * カットイン採点基準：敵料理人完成度を得る.
	 */
	public float GetCutInEnemyCompleteRate()
	{
		return BATTLE_SETTING.CUT_IN_EM_COMLETE_RATE;
	}

	/**
	 * カットイン採点基準：料理人Excellent度を得る.
	 */	
	public float GetCutInPlayerExcellentRate()
	{
		return BATTLE_SETTING.CUT_IN_PLEX_RATE;
	}

	/**
	 * カットイン採点基準：審査員完成度を得る.
	 */
	public float GetCutInExaminerCompleteRate()
	{
		return BATTLE_SETTING.CUT_IN_EXAMINER_COMPLETE_RATE;
	}

	/**
	 * カットイン採点基準：審査員Excellent度を得る.
	 */	
	public float GetCutInPlayerExcellentRateForExaminer()
	{
		return BATTLE_SETTING.CUT_IN_PLEX_EXAMINER_RATE;
	}

	/**
	 * ユニットレベル差によるレア倍率を得る.
	 */	
	public float GetUnitLevelBonusRate()
	{
		return BATTLE_SETTING.UNIT_LEVEL_BONUS_RATE;
	}

	/**
	 * レーンメッシュの完成時の幅を得る
	 */
	public float GetMeshPathWidth()
	{
		return BATTLE_SETTING.MESH_PATH_WIDTH;
	}
	/**
	 * レーンメッシュ背景の完成時の幅を得る
	 */
	public float GetMeshPathBgWidth()
	{
		return BATTLE_SETTING.MESH_PATH_BG_WIDTH;
	}
	/**
	 * レーンメッシュのUVスクロールスピードを得る.
	 */
	public float GetMeshPathUvSpeed()
	{
		return BATTLE_SETTING.MESH_PATH_UV_SPEED;
	}


	/**
	 * ゲームで使用するカメラを取得.
	 */
	public Camera GetBattleCamera()
	{
		// The camera, demo panel and in-game component come straight from inspector fields and are
		// null if unassigned.
		return BATTLE_CAMERA;
	}

	/**
	 * デモパネルを取得.
	 */
	public GameObject DemoPanelObject()
	{
		return DEMO_PANEL;
	}

	/**
	 * バトルシーンを取得.
	 */
	public AppBattleScene GetBattleScene()
	{
		return m_battle_scene;
	}

	/**
	 * インゲームコンポーネントを取得.
	 */
	public AppBattleInGameComponent GetInGameComponent()
	{
		return IN_GAME;
	}
	//! @}

	//============================================================================
	// member variable.
	//============================================================================
	//! @name member variable.
	//! @{

	[SerializeField] private AppBattleInGameComponent   IN_GAME;            ///< ゲーム中メニューシーン.
	[SerializeField] private GameObject                 DEMO_PANEL;         ///< デモ部隊用パネル.
	[SerializeField] private AppBattleMenuComponent		MENU;				///< メニュー.
	/// <summary>
	/// Backs every tuning getter in this class.
	/// </summary>
	[SerializeField] private BattleSettingData			BATTLE_SETTING;		///<バトル設定.

	[SerializeField] private Camera BATTLE_CAMERA = null;                   ///< カメラ.

	/// <summary>
	/// Set only by Initialize and cleared by OnDestroy.
	/// </summary>
	private AppBattleScene m_battle_scene = null;
	//! @}
};
