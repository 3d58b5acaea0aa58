using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Full-screen result for a level-cap break: plays "Before", then "After_New", then "Idling", and
/// each stage can be advanced by a tap.
/// </summary>
public class AppModuleGimmickLimitOverComponent : aeMonoBehaviourBase
{
	public delegate void OnEnd();

	/// <summary>
	/// Input for Prepare. Copy gives this component its own items array, so the caller's array can
	/// be reused afterwards.
	/// </summary>
	public struct stLimitOverInfo
	{
		public stUnitInfo unit;
		public stItemInfo[] items;
		public OnEnd func_end;
		public void Copy( stLimitOverInfo info )
		{
			unit.Copy(info.unit);
			// A null items array becomes an empty one, so the loop below runs zero times.
			items = new stItemInfo[info.items == null ? 0 : info.items.Length ];
			for( int i = 0;i < items.Length;i++ )
			{ items[i].Copy(info.items[i]); }

			func_end = info.func_end;
		}
		public void Clear()
		{
			unit.Clear();

			if( items != null )
			{
				for( int i = 0;i < items.Length;i++ )
				{ items[i].Clear(); }
				items = null;
			}

			func_end = null;
		}
	}


	public struct stItemInfo
	{
		public AppItemMasterData item_master;
		public int				 count;
		public UIAtlas			 atlas;
		public void Copy( stItemInfo info )
		{
			item_master = info.item_master;
			count		= info.count;
			atlas		= info.atlas;
		}
		public void Clear()
		{
			item_master = null;
			atlas		= null;
		}
	}


	public struct stUnitInfo
	{
		public AppUnitUserData before_data;
		public AppUnitUserData after_data;
		public UIAtlas  atlas;
		public void Copy( stUnitInfo info )
		{
			before_data = info.before_data;
			after_data	= info.after_data;
			atlas		= info.atlas;
		}
		public void Clear()
		{
			before_data = null;
			after_data	= null;
			atlas		= null;
		}
	}


	[Serializable]
	public struct stItemObject
	{
		public GameObject		parent;
		public aeNGUISpriteExtend	main_icon;
		public aeNGUISpriteExtend	sub_icon;
	}


	[SerializeField] aeAnimationEngine.ae2DAnimatorComponent ANIMATOR;
	[SerializeField] GameObject RECORD_OBJECT;


	[SerializeField] AppLabelLineConnectComponent UNIT_ADD_NUM;
	[SerializeField] aeNGUISpriteExtend UNIT;
	[SerializeField] aeNGUISpriteExtend UNIT_CARD_FRONT_FRAME;
	[SerializeField] aeNGUISpriteExtend ATTRIBUTE;
	[SerializeField] aeNGUILabelExtend	LEVEL;
	[SerializeField] aeNGUILabelExtend  AFTER_LEVEL;
	[SerializeField] aeNGUILabelExtend	MAX_LEVEL;
	[SerializeField] aeNGUILabelExtend  AFTER_MAX_LEVEL;
	[SerializeField] GameObject ABILITY_PARENT;
	[SerializeField] GameObject AFTER_ABILITY_PARENT;
	[SerializeField] aeNGUILabelExtend  NAME;
	[SerializeField] aeNGUILabelExtend  NICK_NAME;

	private stLimitOverInfo m_info;

	private eState m_state;

	private static AppModuleGimmickLimitOverComponent m_instance;

	/// <summary>
	/// Starting transform and active state of every object under RECORD_OBJECT, used to reset the
	/// prefab before each play.
	/// </summary>
	private aeList< stRecord > m_record;

	/// <summary>
	/// Runs only while a singleton is registered, so a copy that was never registered leaves the
	/// shared static alone.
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
		// Prepare may call Awake directly, so this guard stops the records being captured twice.
		if( m_record != null )
		{
			return;
		}
		// Captured before any animation runs, so the values are the prefab's authored pose.
		m_record = new aeList<AppModuleGimmickLimitOverComponent.stRecord>(32);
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

	public static bool IsExistInstance()
	{
		return m_instance != null;
	}

	public static AppModuleGimmickLimitOverComponent GetInstance()
	{
		if( m_instance == null )
		{
			// The prefab is loaded once and kept as a singleton, and it stays hidden until Prepare
			// is called.
			GameObject resource = aeResource.Load<GameObject>( (int)aeResource.eTag.None , "Prefabs/Menu/Gimmick/LimitOver", true );
			m_instance = aeGameObject.GetComponent<AppModuleGimmickLimitOverComponent>(resource);
			m_instance.ActiveOff();
		}

		return m_instance;
	}

	/// <summary>
	/// Resets every recorded object to its captured pose, then shows the result once the unit atlas
	/// is available. If no atlas is passed in, it is loaded first.
	/// </summary>
	public void Prepare( stLimitOverInfo info )
	{
		// Kept hidden while the reset runs and until Play, so a half-built screen never shows.
		aeGameObject.SetActive( GetGameObject(), false );

		m_info.Copy(info);
		// Wait keeps Update from reacting to taps until Play sets Before.
		m_state = eState.Wait;

		if( m_record == null )
		{
			Awake();
		}

		for( int i = 0;i < m_record.GetCount();i++ )
		{
			aeGameObject.SetLocalPosition(     m_record[i].trm , m_record[i].position );
			aeGameObject.SetLocalScale(        m_record[i].trm , m_record[i].scale    );
			aeGameObject.SetLocalEulerAngles(  m_record[i].trm , m_record[i].rot      );
			aeGameObject.SetActive( m_record[i].obj , m_record[i].active );
		}


		// If the load fails, the callback only logs, so the screen stays hidden in Wait and
		// func_end is never called.
		if( m_info.unit.atlas == null )
		{	RequestUnitAssets();	}
		else
		{	CompleteUnitAssetsRequest();	}
	}


	private void CompleteUnitAssetsRequest()
	{
		// The counter is shown only when the pre-upgrade add count is above zero.
		UNIT_ADD_NUM.SetActive(m_info.unit.before_data.GetAddNum() > 0);
		UNIT_ADD_NUM.SetText(m_info.unit.before_data.GetAddNum().ToString());

		UNIT.atlas = m_info.unit.atlas;
		// Card art uses the pre-upgrade unit, while the name below comes from the post-upgrade
		// data.
		UNIT.spriteName = AppModuleUnitHelper.GetUnitBGSpriteName( m_info.unit.before_data.GetMasterData() );
		UNIT_CARD_FRONT_FRAME.spriteName = AppModuleUnitHelper.GetFrontFrameSpriteName( m_info.unit.before_data.GetMasterData() );
		ATTRIBUTE.spriteName = AppModuleUnitHelper.GetAttrSpriteName( m_info.unit.before_data.GetMasterData() );

		LEVEL.text = m_info.unit.before_data.GetLevel().ToString();
		LEVEL.SetDimensions();
		MAX_LEVEL.text = AppLocalize.GetInstance().GetMsg(213) + m_info.unit.before_data.GetLevelMaxWithCap().ToString();
		MAX_LEVEL.SetDimensions();

		AFTER_LEVEL.text = m_info.unit.after_data.GetLevel().ToString();
		AFTER_LEVEL.SetDimensions();
		AFTER_MAX_LEVEL.text = AppLocalize.GetInstance().GetMsg(213) + m_info.unit.after_data.GetLevelMaxWithCap().ToString();
		AFTER_MAX_LEVEL.SetDimensions();

		string[] name_split = AppModuleUnitHelper.GetNameSplit( m_info.unit.after_data.GetMasterData() );
		// The split name must have at least two parts: index 1 is the name and index 0 is the
		// nickname. Otherwise both labels are cleared.
		if( name_split != null && name_split.Length > 1 )
		{
			NAME.text = name_split[1];
			NAME.SetDimensions();
			NICK_NAME.text = name_split[0];
			NICK_NAME.SetDimensions();
		}
		else
		{
			NAME.text = string.Empty;
			NAME.SetDimensions();
			NICK_NAME.text = string.Empty;
			NICK_NAME.SetDimensions();
		}

		GameObject[] objs = aeGameObject.GetChildObejcts(ABILITY_PARENT);
		for( int i = 0;i < objs.Length;i++ )
		{
			// Slots past the unit's maximum are hidden. The first N visible slots use the filled
			// sprite, where N is the number of set abilities. For example, with a maximum of 3 and
			// 1 set, slot 0 is filled, slots 1 and 2 are empty, and slot 3 and above are hidden.
			objs[i].SetActive(i < m_info.unit.before_data.GetAbilityNumMax());
			aeNGUISpriteExtend spriteObj = objs[i].GetComponent<aeNGUISpriteExtend>();
			if( spriteObj != null )
			{
				if( i < m_info.unit.before_data.GetSetAbilityList().Count )
				{ spriteObj.spriteName = "uic_abi1";	}
				else
				{ spriteObj.spriteName = "uic_abi0";	}
			}
		}

		objs = aeGameObject.GetChildObejcts(AFTER_ABILITY_PARENT);
		for( int i = 0;i < objs.Length;i++ )
		{
			objs[i].SetActive(i < m_info.unit.after_data.GetAbilityNumMax());
			aeNGUISpriteExtend spriteObj = objs[i].GetComponent<aeNGUISpriteExtend>();
			if( spriteObj != null )
			{
				if( i < m_info.unit.after_data.GetSetAbilityList().Count )
				{ spriteObj.spriteName = "uic_abi1";	}
				else
				{ spriteObj.spriteName = "uic_abi0";	}
			}
		}

		Play();
	}

	public void Play()
	{
		// The clips are only loaded here, not played.
		string file_name = ((aeSoundFileName.eList.SeGashPremiumEnd)).ToString();
		aeSound.aeSoundFileData fileData = aeSound.aeSoundFile.GetFileData(file_name);
		AudioClip clip = aeResource.Load<AudioClip>( fileData.GetPath() );

		file_name = ((aeSoundFileName.eList.SeUnionStepWait)).ToString();
		fileData = aeSound.aeSoundFile.GetFileData(file_name);
		clip = aeResource.Load<AudioClip>( fileData.GetPath() );

		aeGameObject.SetActive( GetGameObject(), true );

		ANIMATOR.RePlay("Before");
		// Sampling at 0 shows the first frame at once, instead of waiting for the next Update.
		ANIMATOR.Sampling(0.0f);
		m_state = eState.Before;
	}

	public bool IsPlayEnd()
	{
		return m_state == eState.End && ANIMATOR.IsPlayEnd() == true;
	}

	public void ActiveOff()
	{
		aeGameObject.SetActive( GetGameObject(), false );
	}

	void Update()
	{
		ANIMATOR.Execution();

		switch( m_state )
		{
		case eState.Before:
			if( ANIMATOR.IsPlayEnd() == true)
			{
				m_state = eState.After;
				ANIMATOR.RePlay("After_New");
				ANIMATOR.Sampling(0.0f);
			}
			else if( AppInputHelper.IsTapUp(true) == true )
			{
				// A tap finishes "Before", then starts "After_New" and skips it too, so a single
				// tap jumps straight to the end of the after pose.
				ANIMATOR.Skip();
				m_state = eState.After;
				ANIMATOR.RePlay("After_New");
				ANIMATOR.Skip();
			}
			break;
		case eState.After:
			if( AppInputHelper.IsTapUp(true) == true )
			{
				ANIMATOR.Skip();
				m_state = eState.Idling;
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
		case eState.Idling:
			if( AppInputHelper.IsTapUp(true) == true )
			{
				m_state = eState.End;
				ANIMATOR.Skip();
				// The screen hides itself only when a callback is set. Without one it stays
				// visible in End, and IsPlayEnd is the only way to tell it has finished.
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
		// The atlas is requested for the post-upgrade unit's master data.
		AppAssetBundleManager.RequestUnit<GameObject>( m_info.unit.after_data.GetMasterData() ,	OnUnitAssetsLoadEnd<GameObject> );
	}

	private void OnUnitAssetsLoadEnd<T>( T data , long handle_id , aeAssetBundleManager.eDownLoadState state ,string error )
	{
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			return;
		}

		// This assumes the loaded asset is a GameObject that carries a UIAtlas.
		m_info.unit.atlas = ( data as GameObject ).GetComponent<UIAtlas>();
		CompleteUnitAssetsRequest();
	}

	private enum eState
	{
		Wait = 0,
		Before,
		After,
		Idling,
		End,
	}

	/// <summary>
	/// The snapshot is a struct, so Clear works on the element that the aeList indexer returns.
	/// </summary>
	public struct stRecord
	{
		public Transform	trm;
		public GameObject	obj;
		public Vector3		position;
		public Vector3		scale;
		public Vector3		rot;
		public bool			active;
		public void Clear()
		{
			trm = null;
			obj = null;
		}
	}
}
