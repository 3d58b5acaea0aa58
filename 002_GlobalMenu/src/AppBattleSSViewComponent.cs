/*
 * Plays the battle screen's SpriteStudio cut-in effects through a fixed set of
 * AppModuleSSController instances: ready-go, examiner and enemy entrances, VS, match-up, skill,
 * judge, win/lose, fever, piece drop and game over. Awake builds one controller per eController
 * slot and one "view" child object per eObject slot under a shared "SSRoot" object. Each effect
 * goes through three steps. A Create call instantiates its prefab under a view slot, a Play call
 * fills sprite, label and hide lists and starts a named animation, and a Release call frees the
 * instance. Play calls record their eKey in m_regist_list and Release calls remove it, and Update
 * walks that list every frame to pause or resume the registered animations while the pause menu is
 * open. Most public methods return early when Awake has not run or OnDestroy has already cleared
 * the fields.
 */
using UnityEngine;

public class AppBattleSSViewComponent : aeMonoBehaviourBase {

	// スタジオパス
	public const string READY_GO_PATH				= "Prefabs/SS/Battle/readygo/Prefab/readygo";
	/// <summary>
	/// Most of these paths are used twice: Create copies the cached prefab for the path from the
	/// battle resource store, and the matching Release passes the same path to ClearPrefabInstance.
	/// A path therefore has to stay identical between its Create and Release methods. The
	/// compCooking, judgeStart, winLose and gameover paths are handed as strings to the
	/// controller's own Create overload instead, and their Release methods do not call
	/// ClearPrefabInstance.
	/// </summary>
	public const string EXAMINER_APPEAR_PATH_1		= "Prefabs/SS/Battle/judge/Prefab/judgeAppears_1";
	public const string EXAMINER_APPEAR_PATH_2		= "Prefabs/SS/Battle/judge/Prefab/judgeAppears_2";
	public const string EXAMINER_APPEAR_PATH_3		= "Prefabs/SS/Battle/judge/Prefab/judgeAppears_3";
	public const string COOKTHEME_VIEW_PATH_1		= "Prefabs/SS/Battle/judge/Prefab/challenge_1";
	public const string COOKTHEME_VIEW_PATH_2		= "Prefabs/SS/Battle/judge/Prefab/challenge_2";
	public const string COOKTHEME_VIEW_PATH_3		= "Prefabs/SS/Battle/judge/Prefab/challenge_3";
	public const string COOKTHEME_VIEW_PATH_4		= "Prefabs/SS/Battle/judge/Prefab/challenge_4";
	public const string ENEMY_APPEAR_PATH			= "Prefabs/SS/Battle/enemyAppears/Prefab/enemyAppears";
	public const string VS_PATH_1					= "Prefabs/SS/Battle/vs/Prefab/vs_1";
	public const string VS_PATH_2					= "Prefabs/SS/Battle/vs/Prefab/vs_2";
	public const string VS_PATH_3					= "Prefabs/SS/Battle/vs/Prefab/vs_3";
	public const string VS_PATH_4					= "Prefabs/SS/Battle/vs/Prefab/vs_4";
	public const string MATCHUP_PATH				= "Prefabs/SS/Battle/matchup/Prefab/matchup";
	public const string PROCESS_START_PATH			= "Prefabs/SS/Battle/process/Prefab/process";
	public const string PE_MATCHUP_PATH_1			= "Prefabs/SS/Battle/matchupChara/Prefab/matchupChara_1";
	public const string PE_MATCHUP_PATH_2			= "Prefabs/SS/Battle/matchupChara/Prefab/matchupChara_2";
	public const string PE_MATCHUP_PATH_3			= "Prefabs/SS/Battle/matchupChara/Prefab/matchupChara_3";
	public const string SKILL_PATH_1				= "Prefabs/SS/Battle/skill/Prefab/skill_1";
	public const string SKILL_PATH_2				= "Prefabs/SS/Battle/skill/Prefab/skill_2";
	public const string COMP_DISH_PATH				= "Prefabs/SS/Battle/compCooking/Prefab/compCooking";
	public const string JUDGE_START_PATH_1			= "Prefabs/SS/Battle/judge/Prefab/judgeStart_1";
	public const string JUDGE_START_PATH_2			= "Prefabs/SS/Battle/judge/Prefab/judgeStart_2";
	public const string WIN_LOSE_PATH_1				= "Prefabs/SS/Battle/winLose/Prefab/winLose_1";
	public const string WIN_LOSE_PATH_2				= "Prefabs/SS/Battle/winLose/Prefab/winLose_2";
	public const string FEVER_PATH					= "Prefabs/SS/Battle/fever/Prefab/fever";
	public const string FEVERING_PATH				= "Prefabs/SS/Battle/fevering/Prefab/fevering";
	public const string PIECE_DROP_PATH_1			= "Prefabs/SS/Battle/pieceDrop/Prefab/pieceDrop_1";
	public const string PIECE_DROP_PATH_2			= "Prefabs/SS/Battle/pieceDrop/Prefab/pieceDrop_2";
	public const string PIECE_DROP_PRE_PATH_1		= "Prefabs/SS/Battle/pieceDropPre/Prefab/pieceDropPre_1";
	public const string PIECE_DROP_PRE_PATH_2		= "Prefabs/SS/Battle/pieceDropPre/Prefab/pieceDropPre_2";
	public const string GAME_OVER_PATH				= "Prefabs/SS/Battle/gameover/Prefab/gameover";

	/// <summary>
	/// Indexes m_controllers, and Awake adds exactly Max (11) controllers in this order.
	/// Parent1–Parent7 and GameOver share their values with eObject. Fever has no view slot because
	/// its effects are parented to the battle background panel. As a result PieceDrop1 and
	/// PieceDrop2 are 9 and 10 here but 8 and 9 in eObject, so always cast with the enum that
	/// belongs to the list being indexed.
	/// </summary>
	private enum eController : int
	{
		Parent1 = 0,
		Parent2,
		Parent3,
		Parent4,
		Parent5,
		Parent6,
		Parent7,
		GameOver,
		Fever,
		PieceDrop1,
		PieceDrop2,

		Max,
	}

	/// <summary>
	/// One controller per eController value, created in Awake and disposed in OnDestroy. Each
	/// controller can hold several keyed effect instances, so one slot serves several effects over
	/// a battle.
	/// </summary>
	private aeList<AppModuleSSController>	m_controllers = null;

	/// <summary>
	/// Container created in Awake under this component's GameObject. Every view slot object is its
	/// child, so deleting it in OnDestroy happens after the slots themselves are deleted.
	/// </summary>
	private GameObject						m_root_obj = null;
	/// <summary>
	/// View slot objects, indexed by eObject, used as the parent transform for each controller's
	/// instances. All of them share the name "view", so they are told apart only by list position.
	/// </summary>
	private aeList<GameObject>				m_parent_objs = null;
	/// <summary>
	/// eKey values of effects started by a Play method, read by Update to pause or resume them.
	/// Play appends the key on every call, so playing an effect twice without a Release lists it
	/// twice. Update checks IsPause before each Pause call, so a repeated entry causes no extra
	/// toggling.
	/// </summary>
	private aeList<int>						m_regist_list = null;

	/// <summary>
	/// Indexes m_parent_objs. Awake creates Max (10) view objects in this order, and each Create
	/// call picks the parent slot for its instance by this enum.
	/// </summary>
	private enum eObject : int
	{
		Parent1 = 0,
		Parent2,
		Parent3,
		Parent4,
		Parent5,
		Parent6,
		Parent7,
		GameOver,
		PieceDrop1,
		PieceDrop2,

		Max,
	}

	/// <summary>
	/// Identifies each effect instance, both as the key within a controller and as the entry in
	/// m_regist_list. One controller slot holds many keys; Parent1 alone holds ReadyGo,
	/// CookThemeView1, VS1, MatchUp, Process, PEMatchUp1, Skill1, DishFinish, ExaminerJudge1 and
	/// WinLose1. A key is therefore only meaningful together with the controller slot used in the
	/// matching Create call.
	/// </summary>
	private enum eKey : int
	{
		ReadyGo = 0,
		ExaminerAppear1,
		ExaminerAppear2,
		ExaminerAppear3,
		CookThemeView1,
		CookThemeView2,
		CookThemeView3,
		CookThemeView4,
		EnemyAppear,
		VS1,
		VS2,
		VS3,
		VS4,
		MatchUp,
		Process,
		PEMatchUp1,
		PEMatchUp2,
		PEMatchUp3,
		Skill1,
		Skill2,
		DishFinish,
		ExaminerJudge1,
		ExaminerJudge2,
		Winner,
		WinLose1,
		WinLose2,
		Fever,
		Fevering,
		PieceDrop1,
		PieceDrop2,
		PieceDropPre1,
		PieceDropPre2,
		GameOver,

		Max,
	}

	/// <summary>
	/// Each small enum below gives the list position of one sprite, label or hide flag for one
	/// prefab part. Max sizes the list, and the Play loops walk 0 to Max-1 with a switch per
	/// position. A new entry therefore needs a matching case, or its slot is passed on as a
	/// default-constructed struct.
	/// </summary>
	private enum eCookThemeViewLabel3 : int
	{
		CookeTheme = 0,

		Max,
	}

	private enum eCookThemeViewSprite1 : int
	{
		Examiner = 0,

		Max,
	}

	private enum eCookThemeViewSprite2 : int
	{
		Examiner = 0,

		Max,
	}

	private enum eDishFinishSprite : int
	{
		Unit = 0,

		Max,
	}
	
	private enum eEnemyAppearSprite : int
	{
		Enemy = 0,

		Max,
	}

	private enum eExaminerAppearLabel3 : int
	{
		CookeTheme = 0,

		Max,
	}

	private enum eExaminerAppearSprite1 : int
	{
		Examiner = 0,

		Max,
	}

	private enum eExaminerAppearSprite2 : int
	{
		Examiner = 0,

		Max,
	}

	/// <summary>
	/// Four sprite slots for the first judge part: the examiner cut-in, two copies of the large
	/// examiner image, and the dish picture of the player's main unit for the current cook theme.
	/// </summary>
	private enum eExaminerJudgeSprite1 : int
	{
		Examiner1 = 0,
		Examiner2,
		Examiner3,
		Dish,

		Max,
	}

	/// <summary>
	/// One hide flag per speaker for the third PE match-up part, enemy first. True hides that
	/// side's message, which PlayPEMatchUp sets when the trimmed message text is empty.
	/// </summary>
	private enum ePEMatchUpHide3 : int
	{
		EM = 0,
		PL,

		Max,
	}

    /// <summary>
    /// 闘志状態
    /// </summary>
    public enum eFeverType : int
    {
        /// <summary>
        /// PlayFevering maps Aggressive to "anime_3" and Confidence to "anime_2". Fever, like any
        /// other value, keeps the default "anime_1".
        /// </summary>
        Aggressive = 0,     // 積極
        Confidence,         // 自信
        Fever,              // 絶頂
    }

	private enum ePEMatchUpLabel3 : int
	{
		EM = 0,
		PL,

		Max,
	}

	private enum ePEMatchUpSprite1 : int
	{
		EM = 0,
		PL,

		Max,
	}

	private enum ePieceDropPreSprite : int
	{
		Cut = 0,

		Max,
	}

	private enum ePieceDropSprite1 : int
	{
		All  = 0,
		Up,
		Cut,

		Max,
	}

	/// <summary>
	/// SetHide flags for the second skill part. The main and sub rows hide when no skill fills
	/// them. Num2 and Num3 show only when the main skill list holds exactly two or three entries
	/// and the battle is not a tutorial.
	/// </summary>
	private enum eSkilHide2 : int
	{
		MainName  = 0,
		MainDetail,
		Sub1,
		Sub2,
		Num2,
		Num3,

		Max,
	}

	/// <summary>
	/// Six text slots on the second skill part: name and description for the main skill, then for
	/// up to two support skills. Description slots enable hyphenation and name slots do not.
	/// </summary>
	private enum eSkillLabel2 : int
	{
		MainName  = 0,
		MainDetail,
		SubName1,
		SubDetail1,
		SubName2,
		SubDetail2,

		Max,
	}

	/// <summary>
	/// Single sprite slot on the first skill part, filled with the acting unit's detail sprite.
	/// </summary>
	private enum eSkillSprite1 : int
	{
		MainUnit = 0,

		Max,
	}
	
	/// <summary>
	/// Icon slots for the first two support skills on the second skill part. A slot whose skill is
	/// missing keeps a null atlas.
	/// </summary>
	private enum eSkillSprite2 : int
	{
		SubUnit1 = 0,
		SubUnit2,

		Max,
	}

	/// <summary>
	/// Chooses the animation PlaySkill starts: In plays "sceneIn", Change plays "sceneNext" and Out
	/// plays "sceneNext_End".
	/// </summary>
	public enum eSkillType : int
	{
		In = 0,
		Change,
		Out,
	}

	private enum eVSSprite2 : int
	{
		Enemy = 0,

		Max,
	}

	/// <summary>
	/// Player detail sprites for the third VS part. PL1, PL2 and PL3 are filled from the Front,
	/// Center and Back strategy positions, in that order.
	/// </summary>
	private enum eVSSprite3 : int
	{
		PL1 = 0,
		PL2,
		PL3,

		Max,
	}

	/// <summary>
	/// Nameplate sprites for the fourth VS part: the enemy main unit first, then the Front, Center
	/// and Back player units.
	/// </summary>
	private enum eVSSprite4 : int
	{
		EnemyName = 0,
		PLName1,
		PLName2,
		PLName3,

		Max,
	}

	/// <summary>
	/// Sprite slots for the first win/lose part. EMUnit sits at position 0 even though the switch
	/// in PlayWinLose lists it last, because the list order follows the enum values and not the
	/// order of the cases.
	/// </summary>
	private enum eWinLoseSprite1 : int
	{
		EMUnit = 0,
		PLUnit1,
		PLUnit2,
		PLUnit3,

		Max,
	}

	// Awake
	void Awake()
	{
		// The capacity of 32 is only an initial size. The loop below adds exactly eController.Max
		// controllers, so every eController index is valid afterwards.
		m_controllers = new aeList<AppModuleSSController>( 32 );
		for( int i = 0; i < ( int )eController.Max; ++ i )
		{
			m_controllers.Add( new AppModuleSSController() );
		}

		m_parent_objs = new aeList<GameObject>( ( int )eObject.Max );

		// All view slots hang under this root, and the root is parented to this component's object
		// with unit local scale. Moving or deleting the root therefore carries every view slot
		// with it.
		m_root_obj = aeGameObject.Create( "SSRoot" );
		aeGameObject.AddChild( GetGameObject(), m_root_obj );
		aeGameObject.SetLocalScale( m_root_obj, Vector3.one );
		
		// Creates one view object per eObject value, each with unit scale, and appends it so that
		// list index equals the eObject value.
		for( int i = 0; i < ( int )eObject.Max; ++ i )
		{
			GameObject obj = aeGameObject.Create( "view" );
			aeGameObject.AddChild( m_root_obj, obj );
			aeGameObject.SetLocalScale( obj, Vector3.one );

			m_parent_objs.Add( obj );
		}

		// Starts empty. Keys are added only when a Play method runs, not when an effect is
		// created.
		m_regist_list = new aeList<int>( 32 ); 
	}

	/// <summary>
	/// PlayWinLose maps WinIn, WinIdling and WinOut to "winIn", "winInIdle" and "winEnd", and
	/// LoseIn, LoseIdling and LoseOut to "loseIn", "loseIdle" and "loseEnd". The two idling values
	/// also switch the BGM and pass a loop count of -1 instead of 1.
	/// </summary>
	public	enum	eWinLoseType : int
	{
		WinIn        = 0,
		WinIdling	,
		WinOut		,
		LoseIn		,
		LoseIdling	,
		LoseOut		,
	}

	/// <summary>
	/// Tears down in a fixed order. The registry goes first, because Update touches the controllers
	/// only while m_regist_list is non-null. Next come the view slots, then the root that contained
	/// them, and finally the controllers. Every field ends up null, so the guards make any later
	/// public call a no-op.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		if( m_regist_list != null )
		{
			m_regist_list.Dispose();
			m_regist_list = null;
		}

		if( m_parent_objs != null )
		{
			// Deletes each view object and clears its slot before disposing the list, so no list
			// entry points at a deleted object.
			for( int i = 0; i < m_parent_objs.GetCount(); ++ i )
			{
				aeGameObject.Delete( m_parent_objs[ i ] );
				m_parent_objs[ i ] = null;
			}
			m_parent_objs.Dispose();
			m_parent_objs = null;
		}

		if( m_root_obj != null )
		{
			aeGameObject.Delete( m_root_obj );
			m_root_obj = null;
		}

		if( m_controllers != null )
		{
			// Disposes each controller and nulls its slot before disposing the list itself.
			for( int i = 0; i < m_controllers.GetCount(); ++ i )
			{
				m_controllers[ i ].Dispose();
				m_controllers[ i ] = null;
			}

			m_controllers.Dispose();
			m_controllers = null;
		} 
	}

	// CreateReadyGo
	public void CreateReadyGo()
	{
		// This three-field guard opens most methods. All three fields are assigned in Awake and
		// cleared in OnDestroy, so a call made before Awake or after destruction simply returns.
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Copies the cached ready-go prefab and gives the copy to the Parent1 controller under key
		// ReadyGo, parented to view slot Parent1. Nothing animates until PlayReadyGo runs.
		m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.ReadyGo, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( READY_GO_PATH ) ), m_parent_objs[ ( int )eObject.Parent1 ] );
	}

	// PlayReadyGo
	public void PlayReadyGo( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// The arguments are the key, a number that differs per effect part, the animation name,
		// the end callback, a user-data callback (null here), a loop count of 1 and the speed-rate
		// type. Animation name strings are passed as written, and their spellings vary between
		// effects.
		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.ReadyGo, 50, "scenIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		// Registering the key lets Update pause this animation while the pause menu is open.
		m_regist_list.Add( ( int )eKey.ReadyGo );
	}

	// ReleaseReadyGo
	public void ReleaseReadyGo()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// This sequence is repeated by most Release methods: the controller drops its instance,
		// the resource store clears the prefab instance kept for the path, and the key leaves the
		// pause registry.
		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.ReadyGo );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( READY_GO_PATH );
		m_regist_list.Remove( ( int )eKey.ReadyGo );
	}

	// CreateExaminerAppear
	public void CreateExaminerAppear()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// The three examiner-entrance parts occupy controller and view slots Parent5, Parent6 and
		// Parent7. EnemyAppear reuses Parent5 under a different key.
		m_controllers[ ( int )eController.Parent5 ].Create( ( int )eKey.ExaminerAppear1, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( EXAMINER_APPEAR_PATH_1 ) ), m_parent_objs[ ( int )eObject.Parent5 ] );
		m_controllers[ ( int )eController.Parent6 ].Create( ( int )eKey.ExaminerAppear2, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( EXAMINER_APPEAR_PATH_2 ) ), m_parent_objs[ ( int )eObject.Parent6 ] );
		m_controllers[ ( int )eController.Parent7 ].Create( ( int )eKey.ExaminerAppear3, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( EXAMINER_APPEAR_PATH_3 ) ), m_parent_objs[ ( int )eObject.Parent7 ] );
	}

	// PlayExaminerAppear
	public void PlayExaminerAppear( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// 生成するパーツを作る
		aeList<AppModuleSSController.stSprite>	create_sprites1 = new aeList<AppModuleSSController.stSprite>( ( int )eExaminerAppearSprite1.Max );
		aeList<AppModuleSSController.stSprite>	create_sprites2 = new aeList<AppModuleSSController.stSprite>( ( int )eExaminerAppearSprite2.Max );
		aeList<AppModuleSSController.stLabel>	create_labels3 = new aeList<AppModuleSSController.stLabel>( ( int )eExaminerAppearLabel3.Max );

		// The same current-wave examiner record feeds both sprite names and the label text below.
		AppExaminerMasterData					examiner_data = AppBattleData.GetExaminerMasterDataOfCurrentWave();

		for( int i = 0; i < ( int )eExaminerAppearSprite1.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();

			switch( i )
			{
			case ( int )eExaminerAppearSprite1.Examiner:
				// Both examiner sprites come from the examiner's current atlas. Part 1 uses the
				// cut-in sprite name and part 2 the large sprite name.
				sprite.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
				sprite.sprite_name = AppModuleExaminerHelper.GetCutInSpriteName( examiner_data );
				break;
			}

			create_sprites1.Add( sprite );
		}

		for( int i = 0; i < ( int )eExaminerAppearSprite2.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();
			
			switch( i )
			{
			case ( int )eExaminerAppearSprite2.Examiner:
				sprite.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
				sprite.sprite_name = AppModuleExaminerHelper.GetLargeSpriteName( examiner_data );
				break;
			}
			
			create_sprites2.Add( sprite );
		}

		{
			for( int i = 0; i < ( int )eExaminerAppearLabel3.Max; ++ i )
			{
				AppModuleSSController.stLabel label = new AppModuleSSController.stLabel();
				
				switch( i )
				{
				case ( int )eExaminerAppearLabel3.CookeTheme:
					// The third part shows the examiner's name, with use_dimensions set, as the
					// only label slot.
					label.text = examiner_data.GetName();
					label.use_dimensions = true;
					break;
				}
				
				create_labels3.Add( label );
			}
		}

		// Each part receives only its own list: the cut-in sprite goes to part 1, the large sprite
		// to part 2 and the name label to part 3. The contents are set before any part starts
		// playing.
		m_controllers[ ( int )eController.Parent5 ].SetSprite( ( int )eKey.ExaminerAppear1, create_sprites1 );
		m_controllers[ ( int )eController.Parent6 ].SetSprite( ( int )eKey.ExaminerAppear2, create_sprites2 );
		m_controllers[ ( int )eController.Parent7 ].SetLabel( ( int )eKey.ExaminerAppear3, create_labels3 );

		// The same call_back is handed to all three Play calls, so a caller that counts
		// completions has to account for three parts.
		m_controllers[ ( int )eController.Parent5 ].Play( ( int )eKey.ExaminerAppear1, 61, "senceIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_controllers[ ( int )eController.Parent6 ].Play( ( int )eKey.ExaminerAppear2, 64, "senceIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_controllers[ ( int )eController.Parent7 ].Play( ( int )eKey.ExaminerAppear3, 66, "senceIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		
		m_regist_list.Add( ( int )eKey.ExaminerAppear1 );
		m_regist_list.Add( ( int )eKey.ExaminerAppear2 );
		m_regist_list.Add( ( int )eKey.ExaminerAppear3 );
	}

	// ReleaseExaminerAppear
	public void ReleaseExaminerAppear()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.Parent5 ].Release( ( int )eKey.ExaminerAppear1 );
		m_controllers[ ( int )eController.Parent6 ].Release( ( int )eKey.ExaminerAppear2 );
		m_controllers[ ( int )eController.Parent7 ].Release( ( int )eKey.ExaminerAppear3 );

		AppBattleObject.GetBattleResource().ClearPrefabInstance( EXAMINER_APPEAR_PATH_1 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( EXAMINER_APPEAR_PATH_2 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( EXAMINER_APPEAR_PATH_3 );

		m_regist_list.Remove( ( int )eKey.ExaminerAppear1 );
		m_regist_list.Remove( ( int )eKey.ExaminerAppear2 );
		m_regist_list.Remove( ( int )eKey.ExaminerAppear3 );
	}

	// CreateCookThemeView
	public void CreateCookThemeView()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// The cook-theme view uses four parts on controller and view slots Parent1 to Parent4. Its
		// Release clears all four prefab instances.
		m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.CookThemeView1, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( COOKTHEME_VIEW_PATH_1 ) ), m_parent_objs[ ( int )eObject.Parent1 ] );
		m_controllers[ ( int )eController.Parent2 ].Create( ( int )eKey.CookThemeView2, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( COOKTHEME_VIEW_PATH_2 ) ), m_parent_objs[ ( int )eObject.Parent2 ] );
		m_controllers[ ( int )eController.Parent3 ].Create( ( int )eKey.CookThemeView3, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( COOKTHEME_VIEW_PATH_3 ) ), m_parent_objs[ ( int )eObject.Parent3 ] );
		m_controllers[ ( int )eController.Parent4 ].Create( ( int )eKey.CookThemeView4, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( COOKTHEME_VIEW_PATH_4 ) ), m_parent_objs[ ( int )eObject.Parent4 ] );
	}

	// PlayCookThemeView
	public void PlayCookThemeView( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// 生成するパーツを作る
		aeList<AppModuleSSController.stSprite>	create_sprites1 = new aeList<AppModuleSSController.stSprite>( ( int )eCookThemeViewSprite1.Max );
		aeList<AppModuleSSController.stSprite>	create_sprites2 = new aeList<AppModuleSSController.stSprite>( ( int )eCookThemeViewSprite2.Max );
		aeList<AppModuleSSController.stLabel>	create_labels3 = new aeList<AppModuleSSController.stLabel>( ( int )eCookThemeViewLabel3.Max );

		AppExaminerMasterData					examiner_data = AppBattleData.GetExaminerMasterDataOfCurrentWave();

		for( int i = 0; i < ( int )eCookThemeViewSprite1.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();

			switch( i )
			{
			case ( int )eCookThemeViewSprite1.Examiner:
				// The first two parts repeat the examiner-entrance images: the cut-in name goes to
				// part 1 and the large image name to part 2.
				sprite.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
				sprite.sprite_name = AppModuleExaminerHelper.GetCutInSpriteName( examiner_data );
				break;
			}

			create_sprites1.Add( sprite );
		}

		for( int i = 0; i < ( int )eCookThemeViewSprite2.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();
			
			switch( i )
			{
			case ( int )eCookThemeViewSprite2.Examiner:
				sprite.atlas = AppBattleObject.GetExaminer().GetCurrentAtlas();
				sprite.sprite_name = AppModuleExaminerHelper.GetLargeSpriteName( examiner_data );
				break;
			}
			
			create_sprites2.Add( sprite );
		}

		{
			for( int i = 0; i < ( int )eCookThemeViewLabel3.Max; ++ i )
			{
				AppModuleSSController.stLabel label = new AppModuleSSController.stLabel();
				
				switch( i )
				{
				case ( int )eCookThemeViewLabel3.CookeTheme:
					// The third part's only label is the cook-theme message of the wave at the
					// current wave index.
					label.text = AppBattleData.GetWaveMasterData( AppBattleData.GetWaveIndex() ).GetCookthemeMsg();
					label.use_dimensions = true;
					break;
				}
				
				create_labels3.Add( label );
			}
		}

		// Only parts 1 to 3 receive content. Part 4 plays as its prefab is built.
		m_controllers[ ( int )eController.Parent1 ].SetSprite( ( int )eKey.CookThemeView1, create_sprites1 );
		m_controllers[ ( int )eController.Parent2 ].SetSprite( ( int )eKey.CookThemeView2, create_sprites2 );
		m_controllers[ ( int )eController.Parent3 ].SetLabel( ( int )eKey.CookThemeView3, create_labels3 );

		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.CookThemeView1, 51, "sceneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_controllers[ ( int )eController.Parent2 ].Play( ( int )eKey.CookThemeView2, 52, "sceneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_controllers[ ( int )eController.Parent3 ].Play( ( int )eKey.CookThemeView3, 54, "sceneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_controllers[ ( int )eController.Parent4 ].Play( ( int )eKey.CookThemeView4, 56, "sceneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		
		m_regist_list.Add( ( int )eKey.CookThemeView1 );
		m_regist_list.Add( ( int )eKey.CookThemeView2 );
		m_regist_list.Add( ( int )eKey.CookThemeView3 );
		m_regist_list.Add( ( int )eKey.CookThemeView4 );
	}

	// ReleaseCookThemeView
	public void ReleaseCookThemeView()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.CookThemeView1 );
		m_controllers[ ( int )eController.Parent2 ].Release( ( int )eKey.CookThemeView2 );
		m_controllers[ ( int )eController.Parent3 ].Release( ( int )eKey.CookThemeView3 );
		m_controllers[ ( int )eController.Parent4 ].Release( ( int )eKey.CookThemeView4 );

		AppBattleObject.GetBattleResource().ClearPrefabInstance( COOKTHEME_VIEW_PATH_1 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( COOKTHEME_VIEW_PATH_2 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( COOKTHEME_VIEW_PATH_3 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( COOKTHEME_VIEW_PATH_4 );

		m_regist_list.Remove( ( int )eKey.CookThemeView1 );
		m_regist_list.Remove( ( int )eKey.CookThemeView2 );
		m_regist_list.Remove( ( int )eKey.CookThemeView3 );
		m_regist_list.Remove( ( int )eKey.CookThemeView4 );
	}

	// CreateEnemyAppear
	public void CreateEnemyAppear()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Uses controller and view slot Parent5, which also hosts ExaminerAppear1. The two keys
		// are independent, so both instances can exist at once.
		m_controllers[ ( int )eController.Parent5 ].Create( ( int )eKey.EnemyAppear, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( ENEMY_APPEAR_PATH ) ), m_parent_objs[ ( int )eObject.Parent5 ] );
	}
	
	// PlayEnemyAppear
	public void PlayEnemyAppear( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// 生成するパーツを作る
		aeList<AppModuleSSController.stSprite> create_sprites = new aeList<AppModuleSSController.stSprite>( ( int )eEnemyAppearSprite.Max );

		for( int i = 0; i < ( int )eEnemyAppearSprite.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();

			switch( i )
			{
			case ( int )eEnemyAppearSprite.Enemy:
				// The enemy main unit supplies both the atlas and, through its master data, the
				// detail sprite name.
				sprite.atlas		= AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
				sprite.sprite_name	= AppModuleUnitHelper.GetDetailSpriteName( AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData() );
				break;
			}

			create_sprites.Add( sprite );
		}

		// Turns fade off on every controller before the enemy entrance plays.
		SetFadeActive( false );
		m_controllers[ ( int )eController.Parent5 ].SetSprite( ( int )eKey.EnemyAppear, create_sprites );
		m_controllers[ ( int )eController.Parent5 ].Play( ( int )eKey.EnemyAppear, 100, "sceneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );

		m_regist_list.Add( ( int )eKey.EnemyAppear );
	}

	// ReleaseEnemyAppear
	public void ReleaseEnemyAppear()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.Parent5 ].Release( ( int )eKey.EnemyAppear );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( ENEMY_APPEAR_PATH );
		m_regist_list.Remove( ( int )eKey.EnemyAppear );
        // After release, fade is switched off again, but only on the Parent5 controller that held
        // the effect.
        m_controllers[(int)eController.Parent5].SetFadeActive(false);
	}

	// CreateVs
	public void CreateVs()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// The four VS parts map one to one onto controller and view slots Parent1 to Parent4.
		m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.VS1, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( VS_PATH_1 ) ), m_parent_objs[ ( int )eObject.Parent1 ] );
		m_controllers[ ( int )eController.Parent2 ].Create( ( int )eKey.VS2, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( VS_PATH_2 ) ), m_parent_objs[ ( int )eObject.Parent2 ] );
		m_controllers[ ( int )eController.Parent3 ].Create( ( int )eKey.VS3, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( VS_PATH_3 ) ), m_parent_objs[ ( int )eObject.Parent3 ] );
		m_controllers[ ( int )eController.Parent4 ].Create( ( int )eKey.VS4, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( VS_PATH_4 ) ), m_parent_objs[ ( int )eObject.Parent4 ] );
	}

	// PlayVs
	public void PlayVs( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// 生成するパーツを作る
		aeList<AppModuleSSController.stSprite>	create_sprites1 = new aeList<AppModuleSSController.stSprite>( ( int )eEnemyAppearSprite.Max );
		aeList<AppModuleSSController.stSprite>	create_sprites2 = new aeList<AppModuleSSController.stSprite>( ( int )eVSSprite3.Max );
		aeList<AppModuleSSController.stSprite>	create_sprites4 = new aeList<AppModuleSSController.stSprite>( ( int )eVSSprite4.Max );

		for( int i = 0; i < ( int )eEnemyAppearSprite.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();
			
			switch( i )
			{
			case ( int )eEnemyAppearSprite.Enemy:
				sprite.atlas		= AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
				sprite.sprite_name	= AppModuleUnitHelper.GetDetailSpriteName( AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData() );
				break;
			}
			
			create_sprites1.Add( sprite );
		}

		for( int i = 0; i < ( int )eVSSprite3.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();
			
			switch( i )
			{
			case ( int )eVSSprite3.PL1:
			{
				// StrategyAI2No turns a strategy position into the index passed to GetUnit. Front,
				// Center and Back fill PL1, PL2 and PL3 with each unit's detail sprite.
				int ai_no = AppModuleUnitHelper.StrategyAI2No( AppModuleUnitHelper.eStrategyAI.Front );
				sprite.atlas		= AppBattleObject.GetUnitController().GetUnit( ai_no ).GetAtlas();
				sprite.sprite_name	= AppModuleUnitHelper.GetDetailSpriteName( AppBattleObject.GetUnitController().GetUnit( ai_no ).GetUnitUserData().GetMasterData() );
				} break;
			case ( int )eVSSprite3.PL2:
			{
				int ai_no = AppModuleUnitHelper.StrategyAI2No( AppModuleUnitHelper.eStrategyAI.Center );
				sprite.atlas		= AppBattleObject.GetUnitController().GetUnit( ai_no ).GetAtlas();
				sprite.sprite_name	= AppModuleUnitHelper.GetDetailSpriteName( AppBattleObject.GetUnitController().GetUnit( ai_no ).GetUnitUserData().GetMasterData() );
				} break;
			case ( int )eVSSprite3.PL3:
			{
				int ai_no = AppModuleUnitHelper.StrategyAI2No( AppModuleUnitHelper.eStrategyAI.Back );
				sprite.atlas		= AppBattleObject.GetUnitController().GetUnit( ai_no ).GetAtlas();
				sprite.sprite_name	= AppModuleUnitHelper.GetDetailSpriteName( AppBattleObject.GetUnitController().GetUnit( ai_no ).GetUnitUserData().GetMasterData() );
				} break;
			}
			
			create_sprites2.Add( sprite );
		}

		for( int i = 0; i < ( int )eVSSprite4.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();

			switch( i )
			{
			// The fourth part takes nameplate sprites instead of detail sprites: the enemy main
			// unit first, then the three player positions in the same Front, Center, Back order.
			case ( int )eVSSprite4.EnemyName:
				sprite.atlas		= AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
				sprite.sprite_name	= AppModuleUnitHelper.GetNamePlateSpriteName( AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData() );
				break;
			case ( int )eVSSprite4.PLName1:
			{
				int ai_no = AppModuleUnitHelper.StrategyAI2No( AppModuleUnitHelper.eStrategyAI.Front );
				sprite.atlas		= AppBattleObject.GetUnitController().GetUnit( ai_no ).GetAtlas();
				sprite.sprite_name	= AppModuleUnitHelper.GetNamePlateSpriteName( AppBattleObject.GetUnitController().GetUnit( ai_no ).GetUnitUserData().GetMasterData() );
				} break;
			case ( int )eVSSprite4.PLName2:
			{
				int ai_no = AppModuleUnitHelper.StrategyAI2No( AppModuleUnitHelper.eStrategyAI.Center );
				sprite.atlas		= AppBattleObject.GetUnitController().GetUnit( ai_no ).GetAtlas();
				sprite.sprite_name	= AppModuleUnitHelper.GetNamePlateSpriteName( AppBattleObject.GetUnitController().GetUnit( ai_no ).GetUnitUserData().GetMasterData() );
				} break;
			case ( int )eVSSprite4.PLName3:
			{
				int ai_no = AppModuleUnitHelper.StrategyAI2No( AppModuleUnitHelper.eStrategyAI.Back );
				sprite.atlas		= AppBattleObject.GetUnitController().GetUnit( ai_no ).GetAtlas();
				sprite.sprite_name	= AppModuleUnitHelper.GetNamePlateSpriteName( AppBattleObject.GetUnitController().GetUnit( ai_no ).GetUnitUserData().GetMasterData() );
				} break;
			}

			create_sprites4.Add( sprite );
		}

		// VS1 plays without any sprite list. Each later part gets its list immediately before its
		// own Play call and is registered right after it.
		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.VS1, 50, "seneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.VS1 );

		m_controllers[ ( int )eController.Parent2 ].SetSprite( ( int )eKey.VS2, create_sprites1 );
		m_controllers[ ( int )eController.Parent2 ].Play( ( int )eKey.VS2, 52, "seneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.VS2 );

		m_controllers[ ( int )eController.Parent3 ].SetSprite( ( int )eKey.VS3, create_sprites2 );
		m_controllers[ ( int )eController.Parent3 ].Play( ( int )eKey.VS3, 56, "seneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.VS3 );

		m_controllers[ ( int )eController.Parent4 ].SetSprite( ( int )eKey.VS4, create_sprites4 );
		m_controllers[ ( int )eController.Parent4 ].Play( ( int )eKey.VS4, 57, "seneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.VS4 );
	}

	// ReleaseVs
	public void ReleaseVs()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.VS1 );
		m_controllers[ ( int )eController.Parent2 ].Release( ( int )eKey.VS2 );
		m_controllers[ ( int )eController.Parent3 ].Release( ( int )eKey.VS3 );
		m_controllers[ ( int )eController.Parent4 ].Release( ( int )eKey.VS4 );

		AppBattleObject.GetBattleResource().ClearPrefabInstance( VS_PATH_1 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( VS_PATH_2 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( VS_PATH_3 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( VS_PATH_4 );

		m_regist_list.Remove( ( int )eKey.VS1 );
		m_regist_list.Remove( ( int )eKey.VS2 );
		m_regist_list.Remove( ( int )eKey.VS3 );
		m_regist_list.Remove( ( int )eKey.VS4 );
	}

	// CreateMatchUp
	public void CreateMatchUp()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.MatchUp, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( MATCHUP_PATH ) ), m_parent_objs[ ( int )eObject.Parent1 ] );
	}

	// PlayMatchUp
	public void PlayMatchUp( AppModuleSSComponent.OnEnd call_back = null )
	{
		SetFadeActive( false );
		// The wave's boss flag picks the animation. For example, GetIsBoss() returning 1 plays
		// "scenIn2", and 0 or any other value plays "scenIn1".
		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.MatchUp, 50, ( AppBattleData.GetCurrentWaveMasterData().GetIsBoss() != 1 ) ? "scenIn1" : "scenIn2", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.MatchUp );
	}

	// ReleaseMatchUp
	public void ReleaseMatchUp()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.MatchUp );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( MATCHUP_PATH );
		m_regist_list.Remove( ( int )eKey.MatchUp );
	}

	// CreateProcessStart
	public void CreateProcessStart()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Creates the process instance only when Parent1 does not already hold one. Repeated
		// CreateProcessStart calls therefore reuse the existing copy, which SetActiveProcessStart
		// can hide and show between plays.
		if( m_controllers[ ( int )eController.Parent1 ].IsExist( ( int )eKey.Process ) == false )
		{
			m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.Process, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( PROCESS_START_PATH ) ), m_parent_objs[ ( int )eObject.Parent1 ] );
		}
	}

	// PlayProcessStart
	public void PlayProcessStart( AppModuleSSComponent.OnEnd call_back = null )
	{
		SetFadeActive( false );
		// The animation name is built from the one-based process number. For example, a process
		// index of 0 plays "process1" and an index of 2 plays "process3".
		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.Process, 50, string.Format( "process{0}", AppBattleData.GetProcessIndex() + 1 ), call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.Process );
	}
	
	// SetActiveProcessStart
	public void SetActiveProcessStart( bool active )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Only toggles the instance's active state. The key stays registered and the prefab stays
		// loaded until ReleaseProcessStart.
		m_controllers[ ( int )eController.Parent1 ].SetActive( ( int )eKey.Process, active );
	}

	// ReleaseProcessStart
	public void ReleaseProcessStart()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.Process );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( PROCESS_START_PATH );
		m_regist_list.Remove( ( int )eKey.Process );
	}

	// CreatePEMatchUp
	public void CreatePEMatchUp()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Each of the three parts is created only if its controller does not already hold the key.
		// Parts hidden by DisablePEMatchUp are therefore reused by the next PlayPEMatchUp.
		if( m_controllers[ ( int )eController.Parent1 ].IsExist( ( int )eKey.PEMatchUp1 ) == false )
		{
			m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.PEMatchUp1, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( PE_MATCHUP_PATH_1 ) ), m_parent_objs[ ( int )eObject.Parent1 ] );
		}

		if( m_controllers[ ( int )eController.Parent2 ].IsExist( ( int )eKey.PEMatchUp2 ) == false )
		{
			m_controllers[ ( int )eController.Parent2 ].Create( ( int )eKey.PEMatchUp2, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( PE_MATCHUP_PATH_2 ) ), m_parent_objs[ ( int )eObject.Parent2 ] );
		}

		if( m_controllers[ ( int )eController.Parent3 ].IsExist( ( int )eKey.PEMatchUp3 ) == false )
		{
			m_controllers[ ( int )eController.Parent3 ].Create( ( int )eKey.PEMatchUp3, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( PE_MATCHUP_PATH_3 ) ), m_parent_objs[ ( int )eObject.Parent3 ] );
		}
	}
	
	// PlayPEMatchUp
	public void PlayPEMatchUp( AppModuleSSComponent.OnEnd call_back = null )
	{
		aeList<AppModuleSSController.stSprite>	sprites1 = new aeList<AppModuleSSController.stSprite>( ( int )ePEMatchUpSprite1.Max );
		aeList<AppModuleSSController.stLabel>	labels3 = new aeList<AppModuleSSController.stLabel>( ( int )ePEMatchUpLabel3.Max );
		aeList<bool>							hides3 = new aeList<bool>( ( int )ePEMatchUpHide3.Max );

		// The two main units supply the cut-in sprites. Their unit IDs look up wave messages, and
		// a lookup may return null.
		AppBattleUnit							pl_unit = AppBattleObject.GetUnitController().GetMainUnit();
		AppBattleUnit							em_unit = AppBattleObject.GetEnemyUnitController().GetMainUnit();

		AppWavemsgMasterData					pl_wavemsg = AppBattleData.GetUnitWavemsgMasterData( pl_unit.GetUnitID() );
		AppWavemsgMasterData					em_wavemsg = AppBattleData.GetUnitWavemsgMasterData( em_unit.GetUnitID() );

		for( int i = 0; i < ( int )ePEMatchUpSprite1.Max; ++ i )
		{
			AppModuleSSController.stSprite		sprite = new AppModuleSSController.stSprite();
		
			switch( i )
			{
			case ( int )ePEMatchUpSprite1.EM:
				sprite.atlas = em_unit.GetAtlas();
				sprite.sprite_name = AppModuleUnitHelper.GetCutInSpriteName( em_unit.GetUnitUserData().GetMasterData() );
				break;
			case ( int )ePEMatchUpSprite1.PL:
				sprite.atlas = pl_unit.GetAtlas();
				sprite.sprite_name = AppModuleUnitHelper.GetCutInSpriteName( pl_unit.GetUnitUserData().GetMasterData() );
				break;
			}
			
			sprites1.Add( sprite );
		}
		
		for( int i = 0; i < ( int )ePEMatchUpLabel3.Max; ++ i )
		{
			AppModuleSSController.stLabel label = new AppModuleSSController.stLabel();

			switch( i )
			{
			case ( int )ePEMatchUpLabel3.EM:
				// With no wave message the label text is null. Neither side's label uses
				// dimensions.
				label.text = ( em_wavemsg != null ) ? em_wavemsg.GetGenmsgStart1() : null;
				label.use_dimensions = false;
				break;
			case ( int )ePEMatchUpLabel3.PL:
				label.text = ( pl_wavemsg != null ) ? pl_wavemsg.GetGenmsgStart1() : null;
				label.use_dimensions = false;
				break;
			}

			labels3.Add( label );
		}

		for( int i = 0; i < ( int )ePEMatchUpHide3.Max; ++ i )
		{
			string msg = string.Empty;

			switch( i )
			{
			case ( int )ePEMatchUpHide3.EM:
				msg = ( em_wavemsg != null ) ? em_wavemsg.GetGenmsgStart1() : string.Empty;
				break;
			case ( int )ePEMatchUpHide3.PL:
				msg = ( pl_wavemsg != null ) ? pl_wavemsg.GetGenmsgStart1() : string.Empty;
				break;
			}

			// The message is stripped of half-width and full-width spaces before testing for
			// emptiness. For example, a message made only of spaces, or a missing message (read as
			// empty), gives a hide flag of true for that side.
			msg = msg.Replace( " ", string.Empty ).Replace( "　", string.Empty );
			hides3.Add( ( msg == string.Empty || msg == null ) );
		}

		// The first part gets both cut-in sprites and part 2 plays with no content. Part 3 gets
		// the labels and hide flags, and all three play with the PvpSlow speed-rate type instead
		// of HpReduceLarge.
		m_controllers[ ( int )eController.Parent1 ].SetSprite( ( int )eKey.PEMatchUp1, sprites1 );
		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.PEMatchUp1, 50, "seneIn", call_back, null, 1, aeSpeedRate.eType.PvpSlow );
		m_regist_list.Add( ( int )eKey.PEMatchUp1 );

		m_controllers[ ( int )eController.Parent2 ].Play( ( int )eKey.PEMatchUp2, 53, "seneIn", call_back, null, 1, aeSpeedRate.eType.PvpSlow );
		m_regist_list.Add( ( int )eKey.PEMatchUp2 );

		m_controllers[ ( int )eController.Parent3 ].SetLabel( ( int )eKey.PEMatchUp3, labels3 );
		m_controllers[ ( int )eController.Parent3 ].SetHide( ( int )eKey.PEMatchUp3, hides3 );
		m_controllers[ ( int )eController.Parent3 ].Play( ( int )eKey.PEMatchUp3, 54, "seneIn", call_back, null, 1, aeSpeedRate.eType.PvpSlow );
		m_regist_list.Add( ( int )eKey.PEMatchUp3 );
	}

	// DisablePEMatchUp
	public void DisablePEMatchUp()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// Deactivates the three parts without releasing them or removing their keys, so Update
		// still walks them and CreatePEMatchUp will find them existing.
		m_controllers[ ( int )eController.Parent1 ].SetActive( ( int )eKey.PEMatchUp1, false );
		m_controllers[ ( int )eController.Parent2 ].SetActive( ( int )eKey.PEMatchUp2, false );
		m_controllers[ ( int )eController.Parent3 ].SetActive( ( int )eKey.PEMatchUp3, false );
	}

	// ReleasePEMatchUp
	public void ReleasePEMatchUp()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// Each part is released, cleared from the resource store and unregistered before the next
		// part is handled.
		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.PEMatchUp1 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( PE_MATCHUP_PATH_1 );
		m_regist_list.Remove( ( int )eKey.PEMatchUp1 );

		m_controllers[ ( int )eController.Parent2 ].Release( ( int )eKey.PEMatchUp2 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( PE_MATCHUP_PATH_2 );
		m_regist_list.Remove( ( int )eKey.PEMatchUp2 );

		m_controllers[ ( int )eController.Parent3 ].Release( ( int )eKey.PEMatchUp3 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( PE_MATCHUP_PATH_3 );
		m_regist_list.Remove( ( int )eKey.PEMatchUp3 );
	}

	// CreateSkill
	public void CreateSkill()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Skill parts are created once and then reused. PlaySkill with Change or Out replays the
		// same instances, and the public SetSkill rewrites their content.
		if( m_controllers[ ( int )eController.Parent1 ].IsExist( ( int )eKey.Skill1 ) == false )
		{
			m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.Skill1, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( SKILL_PATH_1 ) ), m_parent_objs[ ( int )eObject.Parent1 ] );
		}

		if( m_controllers[ ( int )eController.Parent2 ].IsExist( ( int )eKey.Skill2 ) == false )
		{
			m_controllers[ ( int )eController.Parent2 ].Create( ( int )eKey.Skill2, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( SKILL_PATH_2 ) ), m_parent_objs[ ( int )eObject.Parent2 ] );
		}
	}
	
	// PlaySkill
	public void PlaySkill( AppBattleSSViewComponent.eSkillType type, AppBattleUnit unit, aeList<AppSkillBehaviorBase> main_skills, aeList<AppSkillBehaviorBase> support_skills, AppModuleSSComponent.OnEnd call_back = null, Library_SpriteStudio.FunctionCallBackUserData user_data_call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// The private SetSkill only appends to these lists through ref. They must start empty so
		// that list positions match the eSkillSprite, eSkillLabel2 and eSkilHide2 values.
		aeList<AppModuleSSController.stSprite>	sprites1 = new aeList<AppModuleSSController.stSprite>( ( int )eSkillSprite1.Max );
		aeList<AppModuleSSController.stSprite>	sprites2 = new aeList<AppModuleSSController.stSprite>( ( int )eSkillSprite2.Max );
		aeList<AppModuleSSController.stLabel>	labels2 = new aeList<AppModuleSSController.stLabel>( ( int )eSkillLabel2.Max );
		aeList<bool>							hides2 = new aeList<bool>( ( int )eSkilHide2.Max );

		SetSkill( unit, main_skills, support_skills, ref sprites1, ref sprites2, ref labels2, ref hides2 );

		// A type outside the three handled cases leaves the animation name empty.
		string									anime_name = string.Empty;
		switch( type )
		{
		case eSkillType.In:
			anime_name = "sceneIn";
			break;
		case eSkillType.Change:
			anime_name = "sceneNext";
			break;
		case eSkillType.Out:
			anime_name = "sceneNext_End";
			break;
		}

		// Skill1 takes only the unit sprite. Skill2 takes the icons, texts and hide flags and is
		// the only part given the user-data callback.
		m_controllers[ ( int )eController.Parent1 ].SetSprite( ( int )eKey.Skill1, sprites1 );
		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.Skill1, 610, anime_name, call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.Skill1 );

		m_controllers[ ( int )eController.Parent2 ].SetSprite( ( int )eKey.Skill2, sprites2 );
		m_controllers[ ( int )eController.Parent2 ].SetLabel( ( int )eKey.Skill2, labels2 );
		m_controllers[ ( int )eController.Parent2 ].SetHide( ( int )eKey.Skill2, hides2 );
		m_controllers[ ( int )eController.Parent2 ].Play( ( int )eKey.Skill2, 612, anime_name, call_back, user_data_call_back, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.Skill2 );
	}

	// SetSkill
	public void SetSkill( AppBattleUnit unit, aeList<AppSkillBehaviorBase> main_skills, aeList<AppSkillBehaviorBase> support_skills, AppModuleSSComponent.OnEnd call_back = null, Library_SpriteStudio.FunctionCallBackUserData user_data_call_back = null )
	{
		// Builds the same content as PlaySkill and pushes it to both existing skill parts, but
		// neither plays an animation nor registers keys. The animation already running keeps going
		// with the new sprites and text.
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		aeList<AppModuleSSController.stSprite>	sprites1 = new aeList<AppModuleSSController.stSprite>( ( int )eSkillSprite1.Max );
		aeList<AppModuleSSController.stSprite>	sprites2 = new aeList<AppModuleSSController.stSprite>( ( int )eSkillSprite2.Max );
		aeList<AppModuleSSController.stLabel>	labels2 = new aeList<AppModuleSSController.stLabel>( ( int )eSkillLabel2.Max );
		aeList<bool>							hides2 = new aeList<bool>( ( int )eSkilHide2.Max );

		SetSkill( unit, main_skills, support_skills, ref sprites1, ref sprites2, ref labels2, ref hides2 );

		m_controllers[ ( int )eController.Parent1 ].SetSprite( ( int )eKey.Skill1, sprites1 );
		m_controllers[ ( int )eController.Parent2 ].SetSprite( ( int )eKey.Skill2, sprites2 );
		m_controllers[ ( int )eController.Parent2 ].SetLabel( ( int )eKey.Skill2, labels2 );
		m_controllers[ ( int )eController.Parent2 ].SetHide( ( int )eKey.Skill2, hides2 );
	}
	
	// SetSkill
	private void SetSkill( AppBattleUnit unit, aeList<AppSkillBehaviorBase> main_skills, aeList<AppSkillBehaviorBase> support_skills, ref aeList<AppModuleSSController.stSprite> sprites_1, ref aeList<AppModuleSSController.stSprite> sprites_2, ref aeList<AppModuleSSController.stLabel> labels_2, ref aeList<bool> hides )
	{
		// Fills the four caller-owned lists in enum order, so each list position is the part slot
		// SetSprite, SetLabel or SetHide applies it to. A missing main or support skill yields an
		// empty text, a null icon atlas or a true hide flag for that slot, rather than skipping
		// the slot.
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		for( int i = 0; i < ( int )eSkillSprite1.Max; ++ i )
		{
			AppModuleSSController.stSprite	sprite1 = new AppModuleSSController.stSprite();
			
			switch( i )
			{
			case ( int )eSkillSprite1.MainUnit:
				// The acting unit, not necessarily the main unit, supplies the detail sprite.
				// PlaySkill and SetSkill can therefore show any unit passed in.
				sprite1.atlas = unit.GetAtlas();
				sprite1.sprite_name = AppModuleUnitHelper.GetDetailSpriteName( unit.GetUnitUserData().GetMasterData() );
				break;
			}
			
			sprites_1.Add( sprite1 );
		}

		for( int i = 0; i < ( int )eSkillSprite2.Max; ++ i )
		{
			AppModuleSSController.stSprite	sprite2 = new AppModuleSSController.stSprite();
			
			switch( i )
			{
			case ( int )eSkillSprite2.SubUnit1:
				{
					if( support_skills != null && support_skills.GetCount() > 0 )
					{
						AppAbilityMasterData master;
						// The unit resolves its ability master for the first support skill, and
						// that master picks both the icon atlas and the sprite name.
						master = unit.GetAbilityMaster( support_skills[ 0 ] );
						sprite2.atlas = AppBattleObject.GetIconAtlas( master );
						sprite2.sprite_name = AppModuleAbilityHelper.GetIconSpriteName( master );
					}
					else
					{
						// With no first support skill the atlas is null and the sprite name keeps
						// its default value.
						sprite2.atlas = null;
					}
				}
				break;
			case ( int )eSkillSprite2.SubUnit2:
				{
					if( support_skills != null && support_skills.GetCount() > 1 )
					{
						AppAbilityMasterData master;
						master = unit.GetAbilityMaster( support_skills[ 1 ] );
						sprite2.atlas = AppBattleObject.GetIconAtlas( master );
						sprite2.sprite_name = AppModuleAbilityHelper.GetIconSpriteName( master );
					}
					else
					{
						sprite2.atlas = null;
					}
				}
				break;
			}
			
			sprites_2.Add( sprite2 );
		}

		for( int i = 0; i < ( int )eSkillLabel2.Max; ++ i )
		{
			AppModuleSSController.stLabel label = new AppModuleSSController.stLabel();
			
			switch( i )
			{
			case ( int )eSkillLabel2.MainName:
				if( main_skills != null && main_skills.GetCount() > 0 )
				{
					// Only the first main skill is shown, even when main_skills holds several. The
					// count instead drives the Num2 and Num3 flags below.
					label.text = main_skills[ 0 ].GetSkillUserData().GetMasterData().GetName();
				}
				else
				{
					label.text = string.Empty;
				}
				label.use_dimensions = false;
				label.use_hyphenation = false;
				break;
			case ( int )eSkillLabel2.MainDetail:
				if( main_skills != null && main_skills.GetCount() > 0 )
				{
					// Descriptions come from the skill helper using the skill's user data, and
					// hyphenation is enabled for them. Names come straight from the master data
					// with hyphenation off.
					label.text = AppModuleSkillHelper.GetDescription( main_skills[ 0 ].GetSkillUserData() );
				}
				else
				{
					label.text = string.Empty;
				}
				label.use_dimensions = false;
				label.use_hyphenation = true;
				break;
			case ( int )eSkillLabel2.SubName1:
				if( support_skills != null && support_skills.GetCount() > 0 )
				{
					label.text = support_skills[ 0 ].GetSkillUserData().GetMasterData().GetName();		
				}
				else
				{
					label.text = string.Empty;
				}
				label.use_dimensions = false;
				label.use_hyphenation = false;
				break;
			case ( int )eSkillLabel2.SubDetail1:
				if( support_skills != null && support_skills.GetCount() > 0 )
				{
					label.text = AppModuleSkillHelper.GetDescription( support_skills[ 0 ].GetSkillUserData() );
				}
				else
				{
					label.text = string.Empty;
				}
				label.use_dimensions = false;
				label.use_hyphenation = true;
				break;
			case ( int )eSkillLabel2.SubName2:
				if( support_skills != null && support_skills.GetCount() > 1 )
				{
					label.text = support_skills[ 1 ].GetSkillUserData().GetMasterData().GetName();				
				}
				else
				{
					label.text = string.Empty;
				}
				label.use_dimensions = false;
				label.use_hyphenation = false;
				break;
			case ( int )eSkillLabel2.SubDetail2:
				if( support_skills != null && support_skills.GetCount() > 1 )
				{
					label.text = AppModuleSkillHelper.GetDescription( support_skills[ 1 ].GetSkillUserData() );
				}
				else
				{
					label.text = string.Empty;
				}
				label.use_dimensions = false;
				label.use_hyphenation = true;
				break;
			}
			
			labels_2.Add( label );
		}

		// Worked example with three main skills and one support skill outside a tutorial.
		// MainName, MainDetail and Sub1 are false, Sub2 is true, Num2 is true and Num3 is false,
		// so only the first support row and the count-3 marker appear beside the main rows.
		for( int i = 0; i < ( int )eSkilHide2.Max; ++ i )
		{
			switch( i )
			{
			case ( int )eSkilHide2.MainName:
			case ( int )eSkilHide2.MainDetail:
				if( main_skills != null && main_skills.GetCount() > 0 )
				{
					hides.Add( false );
				}
				else
				{
					hides.Add( true );
				}
				break;
			case ( int )eSkilHide2.Sub1:
				if( support_skills != null && support_skills.GetCount() > 0 )
				{
					hides.Add( false );
				}
				else
				{
					hides.Add( true );
				}
				break;
			case ( int )eSkilHide2.Sub2:
				if( support_skills != null && support_skills.GetCount() > 1 )
				{
					hides.Add( false );
				}
				else
				{
					hides.Add( true );
				}
				break;
			case ( int )eSkilHide2.Num2:
				// Shown only for an exact count of two, so a count of three hides Num2 and shows
				// Num3. In a tutorial both stay hidden whatever the count.
				if( main_skills != null && main_skills.GetCount() == 2 && !AppBattleData.IsTutorial() )
				{
					hides.Add( false );
				}
				else
				{
					hides.Add( true );
				}
				break;
			case ( int )eSkilHide2.Num3:
				if( main_skills != null && main_skills.GetCount() == 3 && !AppBattleData.IsTutorial() )
				{
					hides.Add( false );
				}
				else
				{
					hides.Add( true );
				}
				break;
			}
		}
	}

	// SkipSkill
	public void SkipSkill()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Skips both skill parts together, so the icon and text part does not outlive the unit
		// part.
		m_controllers[ ( int )eController.Parent1 ].Skip( ( int )eKey.Skill1 );
		m_controllers[ ( int )eController.Parent2 ].Skip( ( int )eKey.Skill2 );
	}

	// SetActiveSkill
	public void SetActiveSkill( bool active )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.Parent1 ].SetActive( ( int )eKey.Skill1, active );
		m_controllers[ ( int )eController.Parent2 ].SetActive( ( int )eKey.Skill2, active );

		// Deactivating also turns fade off on every controller, not just the two skill
		// controllers.
		if( active == false )
		{
			SetFadeActive( false );
		}
	}

	// ReleaseSkill
	public void ReleaseSkill()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.Skill1 );
		m_controllers[ ( int )eController.Parent2 ].Release( ( int )eKey.Skill2 );
		// Both the skill parts and their cached prefab instances are freed. The next CreateSkill
		// will copy fresh instances because IsExist will no longer find the keys.
		AppBattleObject.GetBattleResource().ClearPrefabInstance( SKILL_PATH_1 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( SKILL_PATH_2 );

		m_regist_list.Remove( ( int )eKey.Skill1 );
		m_regist_list.Remove( ( int )eKey.Skill2 );
	}
	
	// CreateDishFinish
	public void CreateDishFinish()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// Gives the controller the path itself instead of a copied prefab. ReleaseDishFinish
		// matches this by calling only the controller's Release.
		m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.DishFinish, COMP_DISH_PATH, m_parent_objs[ ( int )eObject.Parent1 ] );
	}
	
	// PlayDishFinish
	public void PlayDishFinish( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.DishFinish, 70, "sceneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
	}
	
	// ReleaseDishFinish
	public void ReleaseDishFinish()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.DishFinish );
	}

	// CreateExaminerJudge
	public void CreateExaminerJudge()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Both judge parts are created from paths by the controller, on slots Parent1 and Parent2.
		m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.ExaminerJudge1, JUDGE_START_PATH_1, m_parent_objs[ ( int )eObject.Parent1 ] );
		m_controllers[ ( int )eController.Parent2 ].Create( ( int )eKey.ExaminerJudge2, JUDGE_START_PATH_2, m_parent_objs[ ( int )eObject.Parent2 ] );
	}

	// PlayExaminerJudge
	public void PlayExaminerJudge( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// 生成するパーツを作る
		aeList<AppModuleSSController.stSprite>	create_sprites = new aeList<AppModuleSSController.stSprite>( ( int )eExaminerJudgeSprite1.Max );

		// Read once and reused for the three examiner sprite slots.
		AppExaminerMasterData					examiner_data = AppBattleData.GetExaminerMasterDataOfCurrentWave();

		for( int i = 0; i < ( int )eExaminerJudgeSprite1.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();
			
			switch( i )
			{
			case ( int )eExaminerJudgeSprite1.Examiner1:
				sprite.atlas		= AppBattleObject.GetExaminer().GetCurrentAtlas();
				sprite.sprite_name	= AppModuleExaminerHelper.GetCutInSpriteName( examiner_data );
				break;
			case ( int )eExaminerJudgeSprite1.Examiner2:
				sprite.atlas		= AppBattleObject.GetExaminer().GetCurrentAtlas();
				sprite.sprite_name	= AppModuleExaminerHelper.GetLargeSpriteName( examiner_data );
				break;
			case ( int )eExaminerJudgeSprite1.Examiner3:
				sprite.atlas		= AppBattleObject.GetExaminer().GetCurrentAtlas();
				sprite.sprite_name	= AppModuleExaminerHelper.GetLargeSpriteName( examiner_data );
				break;
			case ( int )eExaminerJudgeSprite1.Dish:
				{
					sprite.atlas = AppBattleObject.GetDish().GetCurrentAtlas();
					// The dish comes from the player's main unit for the current wave's cook
					// theme. When the unit has no dish for that theme, unit_dish is null and
					// GetSpriteName receives a null dish.
					AppUnitDishMasterData	unit_dish = AppBattleObject.GetUnitController().GetMainUnit().GetUnitDishMasterData( AppBattleData.GetCookThemeMasterDataOfCurrentWave().GetId() );
					AppDishMasterData		dish = null;
					if( unit_dish != null )
					{
						dish = AppBattleData.GetDishMasterData( unit_dish.GetDishId() );
					}
					sprite.sprite_name = AppModuleDishHelper.GetSpriteName( dish );
				}
				break;
			}
			
			create_sprites.Add( sprite );
		}
		
		// Only the first judge part receives sprites. The second plays as its prefab is built, and
		// both share call_back.
		m_controllers[ ( int )eController.Parent1 ].SetSprite( ( int )eKey.ExaminerJudge1, create_sprites );
		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.ExaminerJudge1, 60, "sceneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );		
		m_controllers[ ( int )eController.Parent2 ].Play( ( int )eKey.ExaminerJudge2, 66, "sceneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );

		m_regist_list.Add( ( int )eKey.ExaminerJudge1 );
		m_regist_list.Add( ( int )eKey.ExaminerJudge2 );
	}

	// ReleaseExaminerJudge
	public void ReleaseExaminerJudge()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.ExaminerJudge1 );
		m_controllers[ ( int )eController.Parent2 ].Release( ( int )eKey.ExaminerJudge2 );		

		m_regist_list.Remove( ( int )eKey.ExaminerJudge1 );
		m_regist_list.Remove( ( int )eKey.ExaminerJudge2 );
	}

	// CreateWinLose
	public void CreateWinLose()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Both win/lose parts are created from paths by the controller, on slots Parent1 and
		// Parent2.
		m_controllers[ ( int )eController.Parent1 ].Create( ( int )eKey.WinLose1, WIN_LOSE_PATH_1, m_parent_objs[ ( int )eObject.Parent1 ] );
		m_controllers[ ( int )eController.Parent2 ].Create( ( int )eKey.WinLose2, WIN_LOSE_PATH_2, m_parent_objs[ ( int )eObject.Parent2 ] );
	}

	// PlayWinLose
	public void PlayWinLose( AppBattleSSViewComponent.eWinLoseType type, AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		aeList<AppModuleSSController.stSprite>	sprites1 = new aeList<AppModuleSSController.stSprite>( ( int )eWinLoseSprite1.Max );

		for( int i = 0; i < ( int )eWinLoseSprite1.Max; ++ i )
		{
			AppModuleSSController.stSprite		sprite = new AppModuleSSController.stSprite();
		
			switch( i )
			{
			// The three player sprites follow the Front, Center and Back strategy positions,
			// matching the order used by the VS effect.
			case ( int )eWinLoseSprite1.PLUnit1:
				{
					int ai_no = AppModuleUnitHelper.StrategyAI2No( AppModuleUnitHelper.eStrategyAI.Front );
					sprite.atlas = AppBattleObject.GetUnitController().GetUnit( ai_no ).GetAtlas();
					sprite.sprite_name = AppModuleUnitHelper.GetDetailSpriteName( AppBattleObject.GetUnitController().GetUnit( ai_no ).GetUnitUserData().GetMasterData() );
				}
				break;
			case ( int )eWinLoseSprite1.PLUnit2:
				{
					int ai_no = AppModuleUnitHelper.StrategyAI2No( AppModuleUnitHelper.eStrategyAI.Center );
					sprite.atlas = AppBattleObject.GetUnitController().GetUnit( ai_no ).GetAtlas();
					sprite.sprite_name = AppModuleUnitHelper.GetDetailSpriteName( AppBattleObject.GetUnitController().GetUnit( ai_no ).GetUnitUserData().GetMasterData() );
				}
				break;
			case ( int )eWinLoseSprite1.PLUnit3:
				{
					int ai_no = AppModuleUnitHelper.StrategyAI2No( AppModuleUnitHelper.eStrategyAI.Back );
					sprite.atlas = AppBattleObject.GetUnitController().GetUnit( ai_no ).GetAtlas();
					sprite.sprite_name = AppModuleUnitHelper.GetDetailSpriteName( AppBattleObject.GetUnitController().GetUnit( ai_no ).GetUnitUserData().GetMasterData() );
				}
				break;
			case ( int )eWinLoseSprite1.EMUnit:
				sprite.atlas = AppBattleObject.GetEnemyUnitController().GetMainUnit().GetAtlas();
				sprite.sprite_name = AppModuleUnitHelper.GetDetailSpriteName( AppBattleObject.GetEnemyUnitController().GetMainUnit().GetUnitUserData().GetMasterData() );
				break;
			}
			
			sprites1.Add( sprite );
		}

		// Defaults to a single play. Only the idling variants change it, and a type outside the
		// six cases leaves the animation name empty.
		string anime_name = string.Empty;
		int loop_num = 1;
		switch( type )
		{
		case eWinLoseType.WinIn:
			anime_name = "winIn";
			break;
		case eWinLoseType.WinIdling:
			anime_name = "winInIdle";
			// Entering the win idle switches the BGM to the versus-win track, and the lose idle
			// switches it to the versus-lose track.
			aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMVsWin, 0.1f);
			loop_num = -1;
			break;
		case eWinLoseType.WinOut:
			anime_name = "winEnd";
			break;
		case eWinLoseType.LoseIn:
			anime_name = "loseIn";
			break;
		case eWinLoseType.LoseIdling:
			anime_name = "loseIdle";
			aeSoundManager.GetBGM().ChangePlay(aeSoundFileName.eList.BGMVsLose, 0.1f);
			loop_num = -1;
			break;
		case eWinLoseType.LoseOut:
			anime_name = "loseEnd";
			break;
		}

		m_controllers[ ( int )eController.Parent1 ].SetSprite( ( int )eKey.WinLose1, sprites1 );
		m_controllers[ ( int )eController.Parent1 ].Play( ( int )eKey.WinLose1, 60, anime_name, call_back, null, loop_num, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.WinLose1 );

		// The second part plays the same animation name and loop count as the first but receives
		// no sprites.
		m_controllers[ ( int )eController.Parent2 ].Play( ( int )eKey.WinLose2, 651, anime_name, call_back, null, loop_num, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.WinLose2 );
	}
	
	// SetActiveWinLose
	public void SetActiveWinLose( bool active )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		m_controllers[ ( int )eController.Parent1 ].SetActive( ( int )eKey.WinLose1, active );
		m_controllers[ ( int )eController.Parent2 ].SetActive( ( int )eKey.WinLose2, active );
	}

	// ReleaseWinLose
	public void ReleaseWinLose()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// Each part is released and unregistered in turn. The resource store is not cleared
		// because these parts were created from paths.
		m_controllers[ ( int )eController.Parent1 ].Release( ( int )eKey.WinLose1 );
		m_regist_list.Remove( ( int )eKey.WinLose1 );

		m_controllers[ ( int )eController.Parent2 ].Release( ( int )eKey.WinLose2 );
		m_regist_list.Remove( ( int )eKey.WinLose2 );
	}

	// CreateFever
	public void CreateFever()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Parented to the battle background panel object rather than a view slot, so the fever
		// effects are not under SSRoot. Fever and Fevering share the Fever controller under
		// separate keys.
		m_controllers[ ( int )eController.Fever ].Create( ( int )eKey.Fever, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( FEVER_PATH ) ), AppBattleObject.GetBgPanelObject() );
	}

	// PlayFever
	public void PlayFever( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// PlayFever resets the instance to the local origin before playing. This undoes the offset
		// applied by StopFever, so the same instance can be replayed without being re-created.
		m_controllers[ ( int )eController.Fever ].SetLocalPosition( ( int )eKey.Fever, Vector3.zero );
		m_controllers[ ( int )eController.Fever ].Play( ( int )eKey.Fever, 601, "anime_1", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
	}

	// StopFever
	public void StopFever()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// Only moves the instance to a local x of 5000; the instance and its key are kept.
		// ReleaseFever is the call that frees it.
		m_controllers[ ( int )eController.Fever ].SetLocalPosition( ( int )eKey.Fever, new Vector3( 5000.0f, 0.0f, 0.0f ) );
	}

	// ReleaseFever
	public void ReleaseFever()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// Frees the fever instance and its cached prefab. The fevering instance held by the same
		// controller is untouched.
		m_controllers[ ( int )eController.Fever ].Release( ( int )eKey.Fever );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( FEVER_PATH );
		m_regist_list.Remove( ( int )eKey.Fever );
	}

	// CreateFevering
	public void CreateFevering()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// Created under the background panel with the Fever controller, alongside the Fever key.
		m_controllers[ ( int )eController.Fever ].Create( ( int )eKey.Fevering, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( FEVERING_PATH ) ), AppBattleObject.GetBgPanelObject() );
	}

	// PlayFevering
	public void PlayFevering( AppBattleSSViewComponent.eFeverType state, AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// "anime_1" is the fallback, used for eFeverType.Fever and any unlisted value.
		string anime_name = "anime_1";
		switch( state )
		{
		case eFeverType.Aggressive:
			anime_name = "anime_3";
			break;
		case eFeverType.Confidence:
			anime_name = "anime_2";
			break;
		}
		
		m_controllers[ ( int )eController.Fever ].SetLocalPosition( ( int )eKey.Fevering, Vector3.zero );
		// Moved back to the origin first because StopFevering parks it at x 5000. It uses a loop
		// count of -1 where the one-shot fever effect uses 1.
		m_controllers[ ( int )eController.Fever ].Play( ( int )eKey.Fevering, 601, anime_name, call_back, null, -1, aeSpeedRate.eType.HpReduceLarge );
	}

	// StopFevering
	public void StopFevering()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		m_controllers[ ( int )eController.Fever ].SetLocalPosition( ( int )eKey.Fevering, new Vector3( 5000.0f, 0.0f, 0.0f ) );
		// Unlike StopFever, this both parks the instance at x 5000 and stops its animation.
		m_controllers[ ( int )eController.Fever ].Stop( ( int )eKey.Fevering );
	}

	// SetOpacityFevering
	public void SetOpacityFevering( float opacity )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// Passes the opacity straight to the controller for the fevering instance only.
		m_controllers[ ( int )eController.Fever ].SetOpacity( ( int )eKey.Fevering, opacity );
	}

	// GetOpacityFevering
	public float GetOpacityFevering()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return 0.0f;
		}
		
		// Returns 0 when the fields are not set up, so a caller fading by this value sees 0 before
		// Awake and after destruction.
		return m_controllers[ ( int )eController.Fever ].GetOpacity( ( int )eKey.Fevering );
	}

	// ReleaseFevering
	public void ReleaseFevering()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.Fever ].Release( ( int )eKey.Fevering );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( FEVERING_PATH );
		m_regist_list.Remove( ( int )eKey.Fevering );
	}

	// CreatePieceDrop
	public void CreatePieceDrop()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Piece-drop parts live on the PieceDrop1 and PieceDrop2 controllers and view slots, each
		// created only when missing. The PieceDropPre keys share these same controllers.
		if( m_controllers[ ( int )eController.PieceDrop1 ].IsExist( ( int )eKey.PieceDrop1 ) == false )
		{
			m_controllers[ ( int )eController.PieceDrop1 ].Create( ( int )eKey.PieceDrop1, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( PIECE_DROP_PATH_1 ) ), m_parent_objs[ ( int )eObject.PieceDrop1 ] );

		}
		if( m_controllers[ ( int )eController.PieceDrop2 ].IsExist( ( int )eKey.PieceDrop2 ) == false )
		{
			m_controllers[ ( int )eController.PieceDrop2 ].Create( ( int )eKey.PieceDrop2, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( PIECE_DROP_PATH_2 ) ), m_parent_objs[ ( int )eObject.PieceDrop2 ] );
		}
	}

	// PlayPieceDrop
	public void PlayPieceDrop( AppPieceMasterData piece_master, AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// 生成するパーツを作る
		aeList<AppModuleSSController.stSprite>	create_sprites = new aeList<AppModuleSSController.stSprite>( ( int )ePieceDropSprite1.Max );

		for( int i = 0; i < ( int )ePieceDropSprite1.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();
			
			switch( i )
			{
			case ( int )ePieceDropSprite1.All:
				// A null piece master leaves all three sprite slots as default structs. The list
				// still has three entries, so the positions stay aligned.
				if( piece_master != null )
				{
					sprite.atlas		= AppBattleObject.GetPieceAtlas( piece_master );
					sprite.sprite_name	= AppModulePieceHelper.GetLargeName( piece_master );
				}
				break;
			case ( int )ePieceDropSprite1.Up:
				if( piece_master != null )
				{
					sprite.atlas		= AppBattleObject.GetPieceAtlas( piece_master );
					sprite.sprite_name	= AppModulePieceHelper.GetSpriteName( piece_master );
				}
				break;
			case ( int )ePieceDropSprite1.Cut:
				if( piece_master != null )
				{
					sprite.atlas		= AppBattleObject.GetPieceAtlas( piece_master );
					sprite.sprite_name	= AppModulePieceHelper.GetCutInName( piece_master );
				}
				break;
			}
			
			create_sprites.Add( sprite );
		}

		// Part 1 takes the large, normal and cut-in piece sprites. Part 2 plays without content,
		// and the two are registered separately.
		m_controllers[ ( int )eController.PieceDrop1 ].SetSprite( ( int )eKey.PieceDrop1, create_sprites );
		m_controllers[ ( int )eController.PieceDrop1 ].Play( ( int )eKey.PieceDrop1, 750, "seneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.PieceDrop1 );

		m_controllers[ ( int )eController.PieceDrop2 ].Play( ( int )eKey.PieceDrop2, 756, "seneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.PieceDrop2 );
	}

	// SkipPieceDrop
	public void SkipPieceDrop()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		m_controllers[ ( int )eController.PieceDrop1 ].Skip( ( int )eKey.PieceDrop1 );
		m_controllers[ ( int )eController.PieceDrop2 ].Skip( ( int )eKey.PieceDrop2 );
	}

	// ReleasePieceDrop
	public void ReleasePieceDrop()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.PieceDrop1 ].Release( ( int )eKey.PieceDrop1 );
		m_controllers[ ( int )eController.PieceDrop2 ].Release( ( int )eKey.PieceDrop2 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( PIECE_DROP_PATH_1 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( PIECE_DROP_PATH_2 );

		m_regist_list.Remove( ( int )eKey.PieceDrop1 );
		m_regist_list.Remove( ( int )eKey.PieceDrop2 );
	}

	// CreatePieceDropPre
	public void CreatePieceDropPre()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// Shares the PieceDrop1 and PieceDrop2 controllers and view slots with the piece-drop
		// effect, under the PieceDropPre keys, and is created only when missing.
		if( m_controllers[ ( int )eController.PieceDrop1 ].IsExist( ( int )eKey.PieceDropPre1 ) == false )
		{
			m_controllers[ ( int )eController.PieceDrop1 ].Create( ( int )eKey.PieceDropPre1, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( PIECE_DROP_PRE_PATH_1 ) ), m_parent_objs[ ( int )eObject.PieceDrop1 ] );

		}
		if( m_controllers[ ( int )eController.PieceDrop2 ].IsExist( ( int )eKey.PieceDropPre2 ) == false )
		{
			m_controllers[ ( int )eController.PieceDrop2 ].Create( ( int )eKey.PieceDropPre2, aeGameObject.Copy<GameObject>( AppBattleObject.GetBattleResource().GetResource<GameObject>( PIECE_DROP_PRE_PATH_2 ) ), m_parent_objs[ ( int )eObject.PieceDrop2 ] );
		}
	}

	// PlayPieceDropPre
	public void PlayPieceDropPre( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		// 生成するパーツを作る
		aeList<AppModuleSSController.stSprite>	create_sprites = new aeList<AppModuleSSController.stSprite>( ( int )ePieceDropPreSprite.Max );
		
		AppExaminerMasterData					examiner_data = AppBattleData.GetExaminerMasterDataOfCurrentWave();
		
		for( int i = 0; i < ( int )ePieceDropPreSprite.Max; ++ i )
		{
			AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();
			
			switch( i )
			{
			case ( int )ePieceDropPreSprite.Cut:
				// With no examiner record for the wave, the single slot stays a default struct.
				if( examiner_data != null )
				{
					sprite.atlas		= AppBattleObject.GetExaminer().GetCurrentAtlas();
					sprite.sprite_name	= AppModuleExaminerHelper.GetEatingSpriteName( examiner_data );					
				}
				break;
			}
			
			create_sprites.Add( sprite );
		}

		m_controllers[ ( int )eController.PieceDrop1 ].Play( ( int )eKey.PieceDropPre1, 199, "seneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_controllers[ ( int )eController.PieceDrop1 ].SetSprite( ( int )eKey.PieceDropPre1, create_sprites );
		m_regist_list.Add( ( int )eKey.PieceDropPre1 );

		// The second pre-drop part plays without any sprite list.
		m_controllers[ ( int )eController.PieceDrop2 ].Play( ( int )eKey.PieceDropPre2, 201, "seneIn", call_back, null, 1, aeSpeedRate.eType.HpReduceLarge );
		m_regist_list.Add( ( int )eKey.PieceDropPre2 );
	}

	// ReleasePieceDropPre
	public void ReleasePieceDropPre()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}

		m_controllers[ ( int )eController.PieceDrop1 ].Release( ( int )eKey.PieceDropPre1 );
		m_controllers[ ( int )eController.PieceDrop2 ].Release( ( int )eKey.PieceDropPre2 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( PIECE_DROP_PRE_PATH_1 );
		AppBattleObject.GetBattleResource().ClearPrefabInstance( PIECE_DROP_PRE_PATH_2 );

		m_regist_list.Remove( ( int )eKey.PieceDropPre1 );
		m_regist_list.Remove( ( int )eKey.PieceDropPre2 );
	}

	// CreateGameOver
	public void CreateGameOver()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// The game-over instance uses its own controller and view slot, created by path. The three
		// play methods below reuse the same key with different animations.
		m_controllers[ ( int )eController.GameOver ].Create( ( int )eKey.GameOver, GAME_OVER_PATH, m_parent_objs[ ( int )eObject.GameOver ] );
	}

	// PlayGameOverIn
	public void PlayGameOverIn( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// All three game-over animations use the PvpSlow speed-rate type. The in and out
		// animations play once, and the idle one passes -1.
		m_controllers[ ( int )eController.GameOver ].Play( ( int )eKey.GameOver, 801, "seneIn", call_back, null, 1, aeSpeedRate.eType.PvpSlow );
	}

	// PlayGameOverIdling
	public void PlayGameOverIdling( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		m_controllers[ ( int )eController.GameOver ].Play( ( int )eKey.GameOver, 801, "seneIdle", call_back, null, -1, aeSpeedRate.eType.PvpSlow );
	}
	
	// PlayGameOverOut
	public void PlayGameOverOut( AppModuleSSComponent.OnEnd call_back = null )
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		m_controllers[ ( int )eController.GameOver ].Play( ( int )eKey.GameOver, 801, "seneEnd", call_back, null, 1, aeSpeedRate.eType.PvpSlow );
	}

	// ReleaseGameOver
	public void ReleaseGameOver()
	{
		if( m_controllers == null || m_regist_list == null || m_parent_objs == null )
		{
			return;
		}
		
		// Releases only the controller instance. The game-over Play methods do not register a key,
		// so there is none to remove.
		m_controllers[ ( int )eController.GameOver ].Release( ( int )eKey.GameOver );
	}
	private void Update()
	{
		// m_regist_list is checked alone because Awake sets it together with m_controllers and
		// OnDestroy clears it first. A non-null registry therefore implies live controllers.
		if( m_regist_list != null )
		{
			// Every frame each controller is matched against each registered key, so the pause
			// state follows the pause menu without the battle code calling Pause directly.
			if( AppBattleObject.IsPauseMenu() )
			{
				for( int i = 0; i < m_controllers.GetCount(); ++ i )
				{
					for( int k = 0; k < m_regist_list.GetCount(); ++ k )
					{
						// A key belongs to the controller it was created on, so the other
						// controllers report it missing and are skipped.
						if( m_controllers[ i ].IsExist( m_regist_list[ k ] ) == false )
						{
							continue;
						}

						// Pause is called only when the state actually differs, so an animation
						// already paused, or a key listed twice, is not toggled again.
						if( m_controllers[ i ].IsPause( m_regist_list[ k ] ) == false )
						{
							m_controllers[ i ].Pause( m_regist_list[ k ], true );
						}
					}
				}

			}else{
				for( int i = 0; i < m_controllers.GetCount(); ++ i )
				{
					for( int k = 0; k < m_regist_list.GetCount(); ++ k )
					{
						if( m_controllers[ i ].IsExist( m_regist_list[ k ] ) == false )
						{
							continue;
						}
						
						// Resumes only animations that are currently paused, leaving running ones
						// untouched once the menu closes.
						if( m_controllers[ i ].IsPause( m_regist_list[ k ] ) == true )
						{
							m_controllers[ i ].Pause( m_regist_list[ k ], false );
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Applies the fade state to every controller, including the Fever controller whose instances
    /// live under the background panel. Only m_controllers is checked, so this works even if the
    /// other fields are null.
    /// </summary>
    public void SetFadeActive(bool active)
    {
        if (m_controllers == null)
        {
            return;
        }

        for (int i = 0; i < m_controllers.GetCount(); ++i)
        {
            m_controllers[i].SetFadeActive(active);
        }
    }
}
