/*
 * Shows a before-and-after card screen for an automatic enhancement of either a unit or an
 * ability, and then reports back through a callback once the user dismisses it. A single static
 * instance is loaded from a prefab by GetInstance, and Prepare then fills one info struct and
 * clears the other. If no atlas was given, Prepare requests one from the asset bundle manager, and
 * the load callback stores it before filling the labels and sprites. Play starts the intro
 * animation and sets the state to Show. Update moves from Show to Idling when the animation
 * finishes or the user taps. A tap in Idling sets End, hides the screen and calls the end
 * callback. Child transforms and label widths captured in Awake are restored by each Prepare, so
 * the screen can be shown again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ギミック操作中の自動強化を表示するクラス
/// </summary>
public class AppModuleGimmickAutoEnhanceComponent : aeMonoBehaviourBase
{
	/// <summary>
	/// Called when the screen is closed by a tap in Idling or when an asset load fails; in both
	/// cases the object is hidden before the call.
	/// </summary>
	public delegate void OnEnd();

	/// <summary>
	/// ユニットの情報
	/// </summary>
	public struct stUnitInfo
	{
		public AppUnitUserData		base_before_data;
		public AppUnitUserData		base_after_data;
		public AppUnitUserData[]	material_data;
		public UIAtlas				atlas;

		public OnEnd				func_end;

		/// <summary>
		/// Assigns each field from the given struct, so the array and delegate references are
		/// shared with the caller's copy.
		/// </summary>
		public void Copy( stUnitInfo info )
		{
			base_before_data	= info.base_before_data;
			base_after_data		= info.base_after_data;
			material_data		= info.material_data;
			atlas				= info.atlas;
			func_end			= info.func_end;
		}

		public void Clear()
		{
			base_before_data	= null;
			base_after_data		= null;
			material_data		= null;
			atlas				= null;
			func_end			= null;
		}
	}

	/// <summary>
	/// アビリティの情報
	/// </summary>
	public struct stAbilityInfo
	{
		public AppAbilityUserData	base_before_data;
		public AppAbilityUserData	base_after_data;
		public AppAbilityUserData[]	material_data;
		public UIAtlas				atlas;

		public OnEnd				func_end;

		public void Copy( stAbilityInfo info )
		{
			base_before_data	= info.base_before_data;
			base_after_data		= info.base_after_data;
			material_data		= info.material_data;
			atlas				= info.atlas;
			func_end			= info.func_end;
		}

		public void Clear()
		{
			base_before_data	= null;
			base_after_data		= null;
			material_data		= null;
			atlas				= null;
			func_end			= null;
		}
	}

	/// <summary>
	/// A snapshot of one child object's local position, scale, Euler rotation and active flag,
	/// taken in Awake and written back by Prepare.
	/// </summary>
	public struct stRecord
	{
		public Transform		trm;
		public GameObject		obj;
		public Vector3			position;
		public Vector3			scale;
		public Vector3			rot;
		public bool				active;

		/// <summary>
		/// Only the two references are dropped; the vectors and the active flag keep their values.
		/// </summary>
		public void Clear()
		{
			trm	= null;
			obj	= null;
		}
	}

	/// <summary>
	/// Loaded with the UIList resource tag in GetInstance.
	/// </summary>
	public const string PREFAB_PATH = "Prefabs/Menu/Gimmick/AutoEnhance";

	/// <summary>
	/// Indexes into m_label_width; Max is 4, so that array holds four widths at indices 0 to 3.
	/// </summary>
	private enum eLabel
	{
		MainSkillDetail = 0,
		MainSkillDetail_After,

		SkillDetail,
		SkillDetail_After,

		Max,
	};

	/// <summary>
	/// Wait lasts until Play runs, Show covers the intro clip, Idling covers the looping clip until
	/// a tap, and End is kept so IsPlayEnd can report completion.
	/// </summary>
	private enum eState
	{
		Wait = 0,
		Show,
		Idling,

		End,
	};

	[SerializeField]
	private aeAnimationEngine.ae2DAnimatorComponent	ANIMATOR= null;

	/// <summary>
	/// Root object whose children are found with GetAllChildObjects and snapshotted into m_record.
	/// </summary>
	[SerializeField]
	private GameObject								RECORD_OBJECT				= null;

	// ここからユニット
	[SerializeField]
	private aeNGUISpriteExtend						BEFORE_PESIONARITY_SPRITE	= null;
	[SerializeField]
	private aeNGUISpriteExtend						BEFORE_CARD_SPRITE			= null;
	[SerializeField]
	private aeNGUISpriteExtend						BEFORE_CARD_FRONT_FRAME_SPRITE	= null;

	[SerializeField]
	private aeNGUILabelExtend						ATTACK						= null;
	[SerializeField]
	private aeNGUILabelExtend						AFTER_ATTACK				= null;
	[SerializeField]
	private aeNGUILabelExtend						UNIT_NAME					= null;
	[SerializeField]
	private aeNGUILabelExtend						UNIT_NICK_NAME				= null;
	[SerializeField]
	private AppLabelLineConnectComponent			CHARACTER_ADD_NUM			= null;
	[SerializeField]
	private GameObject								BEFORE_OBJ					= null;

	[SerializeField]
	private aeNGUILabelExtend						MAIN_SKILL_NAME				= null;
	[SerializeField]
	private aeNGUILabelExtend						MAIN_SKILL_DETAIL			= null;
	[SerializeField]
	private aeNGUILabelExtend						AFTER_MAIN_SKILL_DETAIL		= null;
	// ここまで



	// ここからアビリティ
	[SerializeField]
	private aeNGUISpriteExtend						BEFORE_ABI_CARD_SPRITE		= null;
	[SerializeField]
	private aeNGUISpriteExtend						BEFORE_ABI_CARD_FRONT_FRAME_SPRITE	= null;
	[SerializeField]
	private GameObject								BEFORE_ABI_OBJ				= null;

	[SerializeField]
	private aeNGUILabelExtend						ABILITY_NAME				= null;
	[SerializeField]
	private aeNGUILabelExtend						ABILITY_NICK_NAME			= null;
	[SerializeField]
	private AppLabelLineConnectComponent			ABILITY_ADD_NUM				= null;

	[SerializeField]
	private aeNGUILabelExtend						SKILL_NAME					= null;
	[SerializeField]
	private aeNGUILabelExtend						SKILL_DETAIL				= null;
	[SerializeField]
	private aeNGUILabelExtend						AFTER_SKILL_DETAIL			= null;
	// ここまで



	private stUnitInfo								m_unit_info					= default(stUnitInfo);
	private stAbilityInfo							m_ability_info				= default(stAbilityInfo);

	private eState									m_state						= eState.Wait;

	/// <summary>
	/// Static, so every caller shares the single object created by GetInstance until Release or
	/// OnDestroy sets it back to null.
	/// </summary>
	private static	AppModuleGimmickAutoEnhanceComponent	m_instance			= null;

	private aeList<stRecord>						m_record					= null;
	/// <summary>
	/// The widths the four detail labels had in Awake, written back by Prepare so each showing
	/// starts from those widths.
	/// </summary>
	private int[]									m_label_width				= null;

	/// <summary>
	/// 破棄
	/// </summary>
	public override void OnDestroy()
	{
		// The record list and both info structs are cleared only while the static instance is
		// still set.
		base.OnDestroy();

		m_label_width	= null;

		if( m_instance != null )
		{
			m_instance	= null;

			if( m_record != null )
			{
				for( int i = 0; i < m_record.GetCount(); i++ )
				{
					m_record[i].Clear();
				}

				m_record.Dispose();
				m_record	= null;
			}

			m_unit_info.Clear();
			m_ability_info.Clear();
		}
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void Release()
	{
		// Deletes the shared object and clears all cached state, so the next GetInstance call
		// loads the prefab again.
		if( m_instance != null )
		{
			aeGameObject.Delete( m_instance.GetGameObject() );

			m_instance	= null;
		}

		if( m_record != null )
		{
			for( int i = 0; i < m_record.GetCount(); i++ )
			{
				m_record[i].Clear();
			}

			m_record.Dispose();
			m_record	= null;
		}

		m_label_width	= null;

		m_unit_info.Clear();
		m_ability_info.Clear();
	}

	/// <summary>
	/// 起動
	/// </summary>
	private void Awake()
	{
		// The null checks let Prepare call Awake again after Release without building a duplicate
		// snapshot.
		if( m_record == null )
		{
			m_record	= new aeList<stRecord>( 32 );

			// Each child's current transform values are taken as the values to restore on later
			// showings.
			List<GameObject>	object_list	= aeGameObject.GetAllChildObjects( RECORD_OBJECT );

			for( int i = 0; i < object_list.Count; i++ )
			{
				stRecord	record	= default( stRecord );
				
				record.trm		= object_list[i].transform;
				record.position	= aeGameObject.GetLocalPosition( record.trm );
				record.scale	= aeGameObject.GetLocalScale( record.trm );
				record.rot		= aeGameObject.GetLocalEulerAngles( record.trm );
				record.active	= object_list[i].activeSelf;
				record.obj		= object_list[i];

				m_record.Add( record );
			}
		}

		if( m_label_width == null )
		{
			m_label_width	= new int[( int )eLabel.Max];
			// Reads the serialized label widths, so these four label references must be assigned
			// in the prefab before Awake runs.
			m_label_width[( int )eLabel.MainSkillDetail]		= MAIN_SKILL_DETAIL.width;
			m_label_width[( int )eLabel.MainSkillDetail_After]	= AFTER_MAIN_SKILL_DETAIL.width;
			m_label_width[( int )eLabel.SkillDetail]			= SKILL_DETAIL.width;
			m_label_width[( int )eLabel.SkillDetail_After]		= AFTER_SKILL_DETAIL.width;
		}
	}

	/// <summary>
	/// インスタンスの取得
	/// </summary>
	public static AppModuleGimmickAutoEnhanceComponent GetInstance()
	{
		if( m_instance == null )
		{
			// Gets the component from the object returned by the resource load of PREFAB_PATH.
			m_instance	= aeGameObject.GetComponent<AppModuleGimmickAutoEnhanceComponent>
							( aeResource.Load<GameObject>( (int)Environment.eResourceTag.UIList, PREFAB_PATH, true ) );

			// Kept hidden until a Prepare leads to Play.
			m_instance.ActiveOff();
		}

		return m_instance;
	}

	/// <summary>
	/// インスタンスが存在するか
	/// </summary>
	public static bool IsExistInstance()
	{
		return m_instance != null;
	}

	/// <summary>
	/// 準備
	/// </summary>
	public void Prepare( stUnitInfo unit_info )
	{
		// Hidden first so the restored layout and new text are not seen before Play turns the
		// object back on.
		aeGameObject.SetActive( this.GetGameObject(), false );

		m_unit_info.Copy( unit_info );
		// Clearing the ability info makes the unit atlas the only one Play and Update can find
		// set, and makes the unit callback the only one that runs.
		m_ability_info.Clear();

		// When the snapshot is missing, Awake takes the current layout as the original and nothing
		// is restored on this call.
		if( m_record == null || m_label_width == null )
		{
			Awake();
		}
		else
		{
			for( int i = 0; i < m_record.GetCount(); i++ )
			{
				aeGameObject.SetLocalPosition		( m_record[i].trm, m_record[i].position );
				aeGameObject.SetLocalScale			( m_record[i].trm, m_record[i].scale	);
				aeGameObject.SetLocalEulerAngles	( m_record[i].trm, m_record[i].rot		);
				aeGameObject.SetActive				( m_record[i].obj, m_record[i].active	);
			}

			// This overload restores only the two main-skill detail widths, because the unit view
			// fills those labels.
			MAIN_SKILL_DETAIL.width		= m_label_width[( int )eLabel.MainSkillDetail];
			AFTER_MAIN_SKILL_DETAIL.width	= m_label_width[( int )eLabel.MainSkillDetail_After];
		}

		m_state	= eState.Wait;

		// An atlas supplied by the caller means the screen is filled and played right away;
		// otherwise it is filled once the asynchronous load returns.
		if( m_unit_info.atlas == null )
		{
			RequestUnitAssets();
		}
		else 
		{
			CompleteUnitAssetsRequest();
		}
	}

	/// <summary>
	/// 準備
	/// </summary>
	public void Prepare( stAbilityInfo ability_info )
	{
		aeGameObject.SetActive( this.GetGameObject(), false );

		m_ability_info.Copy( ability_info );
		m_unit_info.Clear();

		if( m_record == null || m_label_width == null )
		{
			Awake();
		}
		else
		{
			for( int i = 0; i < m_record.GetCount(); i++ )
			{
				aeGameObject.SetLocalPosition		( m_record[i].trm, m_record[i].position );
				aeGameObject.SetLocalScale			( m_record[i].trm, m_record[i].scale	);
				aeGameObject.SetLocalEulerAngles	( m_record[i].trm, m_record[i].rot		);
				aeGameObject.SetActive				( m_record[i].obj, m_record[i].active	);
			}

			SKILL_DETAIL.width		= m_label_width[( int )eLabel.SkillDetail];
			AFTER_SKILL_DETAIL.width	= m_label_width[( int )eLabel.SkillDetail_After];
		}

		m_state	= eState.Wait;

		if( m_ability_info.atlas == null )
		{
			RequestAbilityAssets();
		}
		else 
		{
			CompleteAbilityAssetsRequest();
		}
	}

	/// <summary>
	/// ユニットのアセット取得完了
	/// </summary>
	private void CompleteUnitAssetsRequest()
	{
		// The frame, attribute and card background sprites come from the before data's master
		// data, and the background uses the supplied or loaded atlas.
		BEFORE_CARD_FRONT_FRAME_SPRITE.spriteName	= AppModuleUnitHelper.GetFrontFrameSpriteName( m_unit_info.base_before_data.GetMasterData() );

		BEFORE_PESIONARITY_SPRITE.spriteName		= AppModuleUnitHelper.GetAttrSpriteName( m_unit_info.base_before_data.GetMasterData() );

		BEFORE_CARD_SPRITE.atlas					= m_unit_info.atlas;
		BEFORE_CARD_SPRITE.spriteName				= AppModuleUnitHelper.GetUnitBGSpriteName( m_unit_info.base_before_data.GetMasterData() );

		// Attack labels are optional and are filled only when they are assigned.
		if( ATTACK != null )
		{
			ATTACK.text		= m_unit_info.base_before_data.GetAtk().ToString();
			ATTACK.SetDimensions();



		}

		if( AFTER_ATTACK != null )
		{
			AFTER_ATTACK.text		= m_unit_info.base_after_data.GetAtk().ToString();
			AFTER_ATTACK.SetDimensions();			



		}

		CHARACTER_ADD_NUM.SetText( m_unit_info.base_after_data.GetAddNum().ToString() );

		// For a split result of two elements, element 1 becomes the unit name and element 0 the
		// nickname; a null result or one with fewer than two elements blanks both labels.
		string[]	name	= AppModuleUnitHelper.GetNameSplit( m_unit_info.base_after_data.GetMasterData() );

		if( name != null && name.Length > 1 )
		{
			UNIT_NAME.text		= name[1];
			UNIT_NAME.SetDimensions();



			UNIT_NICK_NAME.text	= name[0];
			UNIT_NICK_NAME.SetDimensions();
		}
		else
		{
			UNIT_NAME.text		= string.Empty;
			UNIT_NAME.SetDimensions();



			UNIT_NICK_NAME.text	= string.Empty;
			UNIT_NICK_NAME.SetDimensions();
		}

		// The skill name and the first detail come from the before data's main skill, and the
		// second detail comes from the after data's main skill.
		AppSkillUserData	main_skill_user_data	= m_unit_info.base_before_data.GetMainSkillUserData();

		if( main_skill_user_data != null )
		{
			MAIN_SKILL_NAME.text	= main_skill_user_data.GetName();
			MAIN_SKILL_NAME.SetDimensions();



			MAIN_SKILL_DETAIL.text	= MAIN_SKILL_DETAIL.GetComponent<AppModuleTextAdjustHelper>().TextAdjust( MAIN_SKILL_DETAIL, AppModuleSkillHelper.GetDescription( main_skill_user_data ) );


			AFTER_MAIN_SKILL_DETAIL.text	= AFTER_MAIN_SKILL_DETAIL.GetComponent<AppModuleTextAdjustHelper>().TextAdjust( AFTER_MAIN_SKILL_DETAIL, AppModuleSkillHelper.GetDescription( m_unit_info.base_after_data.GetMainSkillUserData() ) );
		}
		else
		{
			// With no main skill, the localized "no setting" message is shown as the name and both
			// detail texts are emptied.
			MAIN_SKILL_NAME.text	= AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.NO_SETTING );
			MAIN_SKILL_NAME.SetDimensions();



			MAIN_SKILL_DETAIL.text	= string.Empty;
			AFTER_MAIN_SKILL_DETAIL.text	= string.Empty;


		}

		// Only the unit group is shown; the ability handler turns the same two groups the other
		// way.
		aeGameObject.SetActive( BEFORE_OBJ, true );
		aeGameObject.SetActive( BEFORE_ABI_OBJ, false );

		Play();
	}

	/// <summary>
	/// アビリティのアセット取得完了
	/// </summary>
	private void CompleteAbilityAssetsRequest()
	{
		BEFORE_ABI_CARD_FRONT_FRAME_SPRITE.spriteName	= AppModuleAbilityHelper.GetFrontFrameSpriteName( m_ability_info.base_before_data.GetMasterData() );

		BEFORE_ABI_CARD_SPRITE.atlas					= m_ability_info.atlas;
		BEFORE_ABI_CARD_SPRITE.spriteName				= AppModuleAbilityHelper.GetUnitBGSpriteName( m_ability_info.base_before_data.GetMasterData() );

		ABILITY_ADD_NUM.SetText( m_ability_info.base_after_data.GetAddNum().ToString() );

		string[]	name	= AppModuleAbilityHelper.GetNameSplit( m_ability_info.base_after_data.GetMasterData() );

		if( name != null && name.Length > 1 )
		{
			ABILITY_NAME.text		= name[1];
			ABILITY_NAME.SetDimensions();



			ABILITY_NICK_NAME.text	= name[0];
			ABILITY_NICK_NAME.SetDimensions();
		}
		else
		{
			ABILITY_NAME.text		= string.Empty;
			ABILITY_NAME.SetDimensions();



			ABILITY_NICK_NAME.text	= string.Empty;
			ABILITY_NICK_NAME.SetDimensions();
		}

		// The skill name comes from the after data, and the two detail labels show the before and
		// after skill descriptions.
		SKILL_NAME.text	= m_ability_info.base_after_data.GetSkillUserData().GetName();
		SKILL_NAME.SetDimensions();



		SKILL_DETAIL.text	= SKILL_DETAIL.GetComponent<AppModuleTextAdjustHelper>().TextAdjust( SKILL_DETAIL, AppModuleSkillHelper.GetDescription( m_ability_info.base_before_data.GetSkillUserData() ) );


		AFTER_SKILL_DETAIL.text	= AFTER_SKILL_DETAIL.GetComponent<AppModuleTextAdjustHelper>().TextAdjust( AFTER_SKILL_DETAIL, AppModuleSkillHelper.GetDescription( m_ability_info.base_after_data.GetSkillUserData() ) );


		aeGameObject.SetActive( BEFORE_OBJ, false );
		aeGameObject.SetActive( BEFORE_ABI_OBJ, true );

		Play();
	}

	/// <summary>
	/// 再生
	/// </summary>
	public void Play()
	{
		// Does nothing until one of the atlases is set, so calling Play before the asset load has
		// finished does not show the screen.
		if( m_unit_info.atlas == null && m_ability_info.atlas == null )
		{
			return;
		}

		if( m_unit_info.atlas != null )
		{
			ANIMATOR.RePlay( "AutomaticCardIn_Before" );


		}
		else
		{
			ANIMATOR.RePlay( "AutomaticCardAbilityIn_Before" );


		}

		// Samples the clip at time zero before the object is made active.
		ANIMATOR.Sampling( 0.0f );

		// Loads the skill-activation and appear sound clips ahead of use.
		aeSound.aeSoundFileData	file_data	= aeSound.aeSoundFile.GetFileData( aeSoundFileName.eList.SeSkillAct.ToString() );
		aeResource.Load<AudioClip>( file_data.GetPath() );

		file_data	= aeSound.aeSoundFile.GetFileData( aeSoundFileName.eList.SePceAppear.ToString() );
		aeResource.Load<AudioClip>( file_data.GetPath() );

		m_state	= eState.Show;

		aeGameObject.SetActive( this.GetGameObject(), true );
	}

	/// <summary>
	/// 待機の再生
	/// </summary>
	public void PlayIdling()
	{
		// Uses the same atlas check as Play to choose between the unit and ability idle clips.
		if( m_unit_info.atlas == null && m_ability_info.atlas == null )
		{
			return;
		}

		if( m_unit_info.atlas != null )
		{
			ANIMATOR.RePlay( "AutomaticCardIn_Idling" );


		}
		else
		{
			ANIMATOR.RePlay( "AutomaticCardAbilityIn_Idling" );


		}

		ANIMATOR.Sampling( 0.0f );

		m_state	= eState.Idling;
	}

	/// <summary>
	/// 再生終了
	/// </summary>
	public bool IsPlayEnd()
	{
		// Both the End state and a finished animator are needed, so this stays false during Show
		// and Idling even between clips.
		return m_state == eState.End && ANIMATOR.IsPlayEnd();
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void ActiveOff()
	{
		aeGameObject.SetActive( this.GetGameObject(), false );
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// The animator is advanced every frame in all states, including Wait and End.
		ANIMATOR.Execution();

		switch( m_state )
		{
			case eState.Show:
				// A tap during the intro skips it straight to the idle clip; without a tap, the
				// idle clip starts when the intro finishes.
				if( AppInputHelper.IsTapUp( true ) == true )
				{
					ANIMATOR.Skip();
					PlayIdling();
				}
				else
				{
					if( ANIMATOR.IsPlayEnd() == true )
					{
						PlayIdling();
					}
				}
				break;

			case eState.Idling:
				{
					// The state is set to End before the callback runs, so a callback that checks
					// IsPlayEnd sees the End state.
					if( AppInputHelper.IsTapUp( true ) == true )
					{
						m_state	= eState.End;

						ANIMATOR.Skip();

						// The unit callback is checked first, but Prepare clears the other struct,
						// so at most one of the two callbacks is set.
						if( m_unit_info.func_end != null )
						{
							ActiveOff();
							m_unit_info.func_end();
						}
						else if( m_ability_info.func_end != null )
						{
							ActiveOff();
							m_ability_info.func_end();
						}
					}
				}
				break;

			case eState.End:
				// 終了したことを知らせる必要があるため終了処理はしない
				break;
		}
	}

	/// <summary>
	/// A failed asset load ends the screen at once: it is hidden and the given end callback runs.
	/// </summary>
	private void EndOnLoadError( OnEnd func_end )
	{
		m_state	= eState.End;
		ANIMATOR.Skip();
		ActiveOff();
		if( func_end != null )
		{
			func_end();
		}
	}

	/// <summary>
	/// アセットの取得
	/// </summary>
	private void RequestAbilityAssets()
	{
		// The atlas is requested by the after data's master data, and the result comes back in
		// OnAbilityAssetsLoadEnd.
		AppAssetBundleManager.RequestAbility< GameObject >( m_ability_info.base_after_data.GetMasterData(), new aeAssetBundleManager.CallBackDownload< GameObject >( OnAbilityAssetsLoadEnd< GameObject > ), false );
	}

	/// <summary>
	/// アビリティのアセット取得完了
	/// </summary>
	private void OnAbilityAssetsLoadEnd< T >( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// On failure the error is logged and the ability callback runs without the screen being
		// shown.
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			EndOnLoadError( m_ability_info.func_end );
			return;
		}

		// Reads the atlas component from the loaded object and stores it, which also makes Play
		// choose the ability clips.
		m_ability_info.atlas	= ( data as GameObject ).GetComponent< UIAtlas >();
		CompleteAbilityAssetsRequest();
	}

	/// <summary>
	/// アセットの取得
	/// </summary>
	private void RequestUnitAssets()
	{
		// Same flow as the ability request, keyed by the unit's after data, with its result
		// handled by OnUnitAssetsLoadEnd.
		AppAssetBundleManager.RequestUnit< GameObject >( m_unit_info.base_after_data.GetMasterData(), new aeAssetBundleManager.CallBackDownload< GameObject >( OnUnitAssetsLoadEnd< GameObject > ), false, false );
	}

	/// <summary>
	/// ユニットのアセット取得完了
	/// </summary>
	private void OnUnitAssetsLoadEnd< T >( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// On failure the error is logged, the screen is never shown and the end callback runs
		// right away.
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			EndOnLoadError( m_unit_info.func_end );
			return;
		}

		// Stores the atlas so Play finds the unit mode, then fills the screen and starts the
		// intro.
		m_unit_info.atlas	= ( data as GameObject ).GetComponent< UIAtlas >();
		CompleteUnitAssetsRequest();
	}
}
