/*
 * Shows a two-stage reveal: first a card built from before_data's master data, then one built from
 * after_data's ability and skill data, stepped through by a small state machine in Update. Callers
 * take the shared instance from GetInstance, which loads the prefab once and hides it. They pass
 * an stModifyAbilityInfo to Prepare, then poll IsPlayEnd or wait for func_end. Prepare restores
 * the child poses recorded in Awake and fills sprites, first fetching the atlas from an asset
 * bundle when none was supplied. Update moves Before → After → Idling → End as clips finish or the
 * player taps.
 */
using System.Collections.Generic;
using UnityEngine;


public class AppModuleGimmickModifyAbilityComponent : aeMonoBehaviourBase
{
	public delegate void OnEnd();

	/// <summary>
	/// Inputs for one playback; mode picks the After clip and func_end runs on the final tap.
	/// </summary>
	public struct stModifyAbilityInfo
	{
		public AppUnitUserData		before_data;
		public AppAbilityUserData	after_data;
		public UIAtlas				atlas;
		public int					use_diamond_num;
		public int                  mode;
		public OnEnd				func_end;
		/// <summary>
		/// Field-by-field copy into m_info, so reassigning the caller's struct fields later does
		/// not change what plays.
		/// </summary>
		public void Copy( stModifyAbilityInfo info )
		{
			before_data		= info.before_data;
			after_data		= info.after_data;
			atlas			= info.atlas;
			use_diamond_num	= info.use_diamond_num;
			mode			= info.mode;
			func_end		= info.func_end;
		}
		/// <summary>
		/// Nulls only the reference fields; use_diamond_num and mode keep their values.
		/// </summary>
		public void Clear()
		{
			before_data		= null;
			after_data		= null;
			atlas			= null;
			func_end		= null;
		}
	}


	[SerializeField] aeAnimationEngine.ae2DAnimatorComponent ANIMATOR;
	[SerializeField] GameObject RECORD_OBJECT;

	[SerializeField] aeNGUISpriteExtend UNIT;
	[SerializeField] aeNGUISpriteExtend UNIT_CARD_FRONT_FRAME;
	[SerializeField] aeNGUISpriteExtend ATTRIBUTE;

	[SerializeField] aeNGUISpriteExtend ABILITY;
	[SerializeField] aeNGUISpriteExtend ABILITY_CARD_FRAME;
	[SerializeField] aeNGUISpriteExtend ABILITY_CARD_FRONT_FRAME;
	[SerializeField] aeNGUILabelExtend	ABILITY_NAME;
	[SerializeField] aeNGUILabelExtend  ABILITY_NICK_NAME;
	[SerializeField] aeNGUILabelExtend  SKILL_NAME;
	[SerializeField] aeNGUILabelExtend  ABILITY_DETAIL;
	[SerializeField] GameObject RARITY;

	private stModifyAbilityInfo m_info;

	private eState m_state;

	/// <summary>
	/// Shared instance made by GetInstance; OnDestroy and Release set it back to null, so the next
	/// GetInstance loads the prefab again.
	/// </summary>
	private static AppModuleGimmickModifyAbilityComponent m_instance;

	/// <summary>
	/// One entry per child of RECORD_OBJECT, holding its starting pose; Prepare uses these to reset
	/// the layout before each playback.
	/// </summary>
	private aeList< stRecord > m_record;

	/// <summary>
	/// Starting width of ABILITY_DETAIL, taken in Awake and restored by Prepare before the text is
	/// fitted again.
	/// </summary>
	private int m_label_width;

	/// <summary>
	/// Cleanup runs only while m_instance is set, so a destroy that follows Release does no second
	/// disposal.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		if( m_instance != null )
		{
			m_instance = null;
			if( m_record != null )
			{
				for( int i = 0;i < m_record.GetCount();i++ )
				{
					m_record[i].Clear();
				}
				m_record.Dispose();
				m_record = null;
			}
			m_info.Clear();
		}
	}

	///	終了処理
	public void Release()
	{
		if( m_instance != null )
		{
			// Deletes the object behind the static instance, which may be this component's own
			// object.
			aeGameObject.Delete(m_instance.GetGameObject());
			m_instance = null;
		}

		if( m_record != null )
		{
			for( int i = 0;i < m_record.GetCount();i++ )
			{
				m_record[i].Clear();
			}
			m_record.Dispose();
			m_record = null;
		}
		m_info.Clear();
	}

	private void Awake()
	{
		if( m_record == null )
		{
			// Starting capacity is 32. Each child adds its local position, scale, euler angles and
			// active flag.
			m_record = new aeList<AppModuleGimmickModifyAbilityComponent.stRecord>(32);
			List<GameObject> objs = aeGameObject.GetAllChildObjects(RECORD_OBJECT);
			for( int i = 0;i < objs.Count;i++ )
			{
				stRecord tmp = new stRecord();
				tmp.trm			= objs[i].transform;
				tmp.position	= aeGameObject.GetLocalPosition(tmp.trm);
				tmp.scale		= aeGameObject.GetLocalScale(tmp.trm);
				tmp.rot			= aeGameObject.GetLocalEulerAngles(tmp.trm);
				tmp.active		= objs[i].activeSelf;
				tmp.obj			= objs[i];
				m_record.Add(tmp);
			}
		}
		m_label_width = ABILITY_DETAIL.width;
	}

	public static AppModuleGimmickModifyAbilityComponent GetInstance()
	{
		if( m_instance == null )
		{
			// Runs only when no instance exists. The component is taken from the loaded object and
			// hidden until Play activates it.
			GameObject resource = aeResource.Load<GameObject>( (int)aeResource.eTag.None , "Prefabs/Menu/Gimmick/ModifyAbility", true );
			m_instance = aeGameObject.GetComponent<AppModuleGimmickModifyAbilityComponent>(resource);
			m_instance.ActiveOff();
		}

		return m_instance;
	}

	public static bool IsExistInstance()
	{
		return m_instance != null;
	}

	public void Prepare( stModifyAbilityInfo info )
	{
		aeGameObject.SetActive( GetGameObject(), false );

		m_info.Copy(info);

		// Release leaves m_record null, so the records are captured again here instead of
		// restored.
		if( m_record == null )
		{
			Awake();
		}
		else
		{
			// Returns each recorded child to its captured pose and active state, undoing changes
			// left by the previous playback's animation.
			for( int i = 0;i < m_record.GetCount();i++ )
			{
				aeGameObject.SetLocalPosition(     m_record[i].trm , m_record[i].position );
				aeGameObject.SetLocalScale(        m_record[i].trm , m_record[i].scale    );
				aeGameObject.SetLocalEulerAngles(  m_record[i].trm , m_record[i].rot      );
				aeGameObject.SetActive( m_record[i].obj , m_record[i].active );
				ABILITY_DETAIL.width = m_label_width;
			}
		}
		// Wait keeps Update from stepping the sequence while the atlas may still be loading.
		m_state = eState.Wait;

		// Without an atlas, the unit bundle is requested and CompleteUnitAssetsRequest runs from
		// the load callback; with one, it runs at once.
		if( m_info.atlas == null )
		{	RequestUnitAssets();	}
		else
		{	CompleteUnitAssetsRequest();	}
	}


	private void CompleteUnitAssetsRequest()
	{
		UNIT.atlas = m_info.atlas;
		UNIT.spriteName = AppModuleUnitHelper.GetUnitBGSpriteName( m_info.before_data.GetMasterData() );
		ATTRIBUTE.spriteName = AppModuleUnitHelper.GetAttrSpriteName( m_info.before_data.GetMasterData() );
		UNIT_CARD_FRONT_FRAME.spriteName = AppModuleUnitHelper.GetFrontFrameSpriteName( m_info.before_data.GetMasterData() );

		string[] name_split = AppModuleAbilityHelper.GetNameSplit( m_info.after_data.GetMasterData() );
		// Element 0 becomes the nick name and element 1 the name; a result with fewer than two
		// parts clears both labels.
		if( name_split != null && name_split.Length > 1 )
		{
			ABILITY_NAME.text = name_split[1];
			ABILITY_NAME.SetDimensions();
			ABILITY_NICK_NAME.text = name_split[0];
			ABILITY_NICK_NAME.SetDimensions();
		}
		else
		{
			ABILITY_NAME.text = string.Empty;
			ABILITY_NAME.SetDimensions();
			ABILITY_NICK_NAME.text = string.Empty;
			ABILITY_NICK_NAME.SetDimensions();
		}

		SKILL_NAME.text = m_info.after_data.GetSkillUserData().GetName();
		SKILL_NAME.SetDimensions();


		AppModuleTextAdjustHelper textAdjust = ABILITY_DETAIL.GetComponent<AppModuleTextAdjustHelper>();
		ABILITY_DETAIL.text = textAdjust.TextAdjust(ABILITY_DETAIL, AppModuleSkillHelper.GetDescription( m_info.after_data.GetSkillUserData() ) );

		ABILITY.atlas 				= m_info.atlas;
		ABILITY.spriteName 			= AppModuleAbilityHelper.GetUnitBGSpriteName( m_info.after_data.GetMasterData() );
		ABILITY_CARD_FRAME.spriteName 		= AppModuleAbilityHelper.GetFrameSpriteName( m_info.after_data.GetMasterData() );
		ABILITY_CARD_FRONT_FRAME.spriteName = AppModuleAbilityHelper.GetFrontFrameSpriteName( m_info.after_data.GetMasterData() );

		Play();
	}

	public void Play()
	{
		string file_name = ((aeSoundFileName.eList.SeGashEnd)).ToString();
		aeSound.aeSoundFileData fileData = aeSound.aeSoundFile.GetFileData(file_name);
		AudioClip clip = aeResource.Load<AudioClip>( fileData.GetPath() );

		file_name = ((aeSoundFileName.eList.SeFirstScore)).ToString();
		fileData = aeSound.aeSoundFile.GetFileData(file_name);
		clip = aeResource.Load<AudioClip>( fileData.GetPath() );


		// Restarts the "Before" clip at time zero, then sets the matching state and shows the
		// object so Update starts driving it.
		ANIMATOR.RePlay("Before");
		ANIMATOR.Sampling(0.0f);
		m_state = eState.Before;
		aeGameObject.SetActive( GetGameObject(), true );
	}

	public bool IsPlayEnd()
	{
		// True only after the Idling tap has set End and the animator also reports it is done.
		return m_state == eState.End && ANIMATOR.IsPlayEnd() == true;
	}

	public void ActiveOff()
	{
		aeGameObject.SetActive( GetGameObject(), false );
	}

	private void PlayAfter()
	{
		// mode 1, 2 and 3 select the R, SR and SSR clips; any other value, such as 0, falls back
		// to the R clip.
		switch( m_info.mode )
		{
		case 1	: ANIMATOR.RePlay("AfterR_After");		break;
		case 2	: ANIMATOR.RePlay("AfterSR_After");		break;
		case 3	: ANIMATOR.RePlay("AfterSSR_After");	break;
		default	:	ANIMATOR.RePlay("AfterR_After");	break;
		}
	}

	void Update()
	{
		// The animator is advanced by hand each frame before the state checks, so IsPlayEnd
		// reflects this frame.
		ANIMATOR.Execution();

		switch( m_state )
		{
		// Before moves to After either when its clip ends or on a tap; the tap path skips the rest
		// of the clip first.
		case eState.Before:
			if( ANIMATOR.IsPlayEnd() == true)
			{
				m_state = eState.After;
				PlayAfter();
				ANIMATOR.Sampling(0.0f);
			}
			else if( AppInputHelper.IsTapUp(true) == true )
			{
				ANIMATOR.Skip();
				m_state = eState.After;
				PlayAfter();
				ANIMATOR.Sampling(0.0f);
			}
			break;
		case eState.After:
			if( AppInputHelper.IsTapUp(true) == true )
			{
				ANIMATOR.Skip();
				m_state = eState.Idling;
				// RARITY is turned off and on again only on the tap path, not when the After clip
				// ends by itself.
				RARITY.SetActive(false);
				RARITY.SetActive(true);
				ANIMATOR.RePlay("Idling");
				ANIMATOR.Sampling(0.0f);
			}
			else if( ANIMATOR.IsPlayEnd() == true)
			{
				m_state = eState.Idling;
				ANIMATOR.RePlay("Idling");
				ANIMATOR.Sampling(0.0f);
			}
			break;
		// Idling waits for a tap with no time limit. The object is hidden only when func_end is
		// set, right after calling it.
		case eState.Idling:
			if( AppInputHelper.IsTapUp(true) == true )
			{
				m_state = eState.End;
				ANIMATOR.Skip();
				if( m_info.func_end != null )
				{
					m_info.func_end();
					ActiveOff();
				}
			}
			break;
		case eState.End:
			break;
		}
	}

	private void RequestUnitAssets()
	{
		AppAssetBundleManager.RequestUnit<GameObject>( m_info.before_data.GetMasterData() ,	OnUnitAssetsLoadEnd<GameObject> );
	}

	private void OnUnitAssetsLoadEnd<T>( T data , long handle_id , aeAssetBundleManager.eDownLoadState state ,string error )
	{
		// On a failed download the error is logged and the state stays Wait, so nothing plays.
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			return;
		}

		m_info.atlas = ( data as GameObject ).GetComponent<UIAtlas>();
		CompleteUnitAssetsRequest();
	}

	/// <summary>
	/// Values follow playback order; Update does nothing in Wait or End.
	/// </summary>
	private enum eState
	{
		Wait = 0,
		Before,
		After,
		Idling,
		End,
	}

	public struct stRecord
	{
		public Transform	trm;
		public GameObject	obj;
		public Vector3		position;
		public Vector3		scale;
		public Vector3		rot;
		public bool			active;
		/// <summary>
		/// Drops only the object references; the stored vectors and active flag keep their values.
		/// </summary>
		public void Clear()
		{
			trm = null;
			obj = null;
		}
	}
}
