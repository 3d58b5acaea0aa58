/*
 * Shows a newly obtained unit or ability card with a start animation, then waits for taps to
 * finish. Prepare hides the object, stores the info and rewinds the recorded child poses. It then
 * either fills the card at once when an atlas is given, or loads the atlas from an asset bundle
 * and fills the card from the load callback. Filling ends in Play, which shows the object and
 * starts the matching clip. Update then moves Get to Idling to End on clip end or tap, and
 * IsPlayEnd tells the caller when to move on. Each Prepare clears the other kind of info, so only
 * one is set.
 */
using UnityEngine;
using System.Collections.Generic;
using aeAnimationEngine;

/**
 *@file	AppModuleGimmickNewItemComponent.cs
 *@brief 新アビリティ用コンポーネント
 * 
 */
public class AppModuleGimmickNewItemComponent : aeMonoBehaviourBase
{
	/// <summary>
	/// Input for a unit card. A null atlas makes Prepare load it from the unit's asset bundle.
	/// </summary>
	public struct stUnitInfo
	{
		public AppUnitMasterData	unit_master;
		public UIAtlas				atlas;

		///////////////////////////////////
		///<summary>
		///コピー
		///</summary>
		///////////////////////////////////
		public void Copy( stUnitInfo info )
		{
			unit_master	= info.unit_master;
			atlas		= info.atlas;
		}

		///////////////////////////////////
		///<summary>
		///クリア
		///</summary>
		///////////////////////////////////
		public void Clear()
		{
			unit_master	= null;
			atlas		= null;
		}
	}

	/// <summary>
	/// Input for an ability card. A null atlas makes Prepare call RequestAbilityAssets.
	/// </summary>
	public struct stAbilityInfo
	{
		public AppAbilityMasterData	ability_master;
		public UIAtlas				atlas;

		///////////////////////////////////
		///<summary>
		///コピー
		///</summary>
		///////////////////////////////////
		public void Copy( stAbilityInfo info )
		{
			ability_master	= info.ability_master;
			atlas			= info.atlas;
		}

		///////////////////////////////////
		///<summary>
		///クリア
		///</summary>
		///////////////////////////////////
		public void Clear()
		{
			ability_master	= null;
			atlas			= null;
		}
	}

	/// <summary>
	/// Snapshot of one child's local position, scale, Euler rotation and active flag. It is taken
	/// once in Awake so Prepare can put the hierarchy back to its starting pose before each replay.
	/// </summary>
	public struct stRecord
	{
		public Transform			trm;
		public GameObject			obj;
		public Vector3				position;
		public Vector3				scale;
		public Vector3				rot;
		public bool					active;

		public void Clear()
		{
			trm	= null;
			obj	= null;
		}
	}

	public const string			PREFAB_PATH	= "Prefabs/UI/NewItemGet";

	[SerializeField]
	private ae2DAnimatorComponent	ANIMATOR				= null;		// アニメーター
	[SerializeField]
	private aeNGUISpriteExtend		FRONT_FRAME				= null;		// フロント
	[SerializeField]
	private aeNGUISpriteExtend		CARD					= null;		// カード
	[SerializeField]
	private aeNGUISpriteExtend		ATTRIBUTE				= null;		// 属性
	[SerializeField]
	private GameObject				RECORD_OBJECT			= null;	

	[SerializeField]
	private aeNGUILabelExtend	ABILITY_NAME				= null;		// 名前
	[SerializeField]
	private aeNGUILabelExtend	ABILITY_NICK_NAME			= null;		//　愛称
	[SerializeField]
	private aeNGUILabelExtend	SKILL_NAME					= null;		// スキル名
	[SerializeField]
	private aeNGUILabelExtend	ABILITY_DETAIL				= null;		// 説明

	[SerializeField]
	private aeNGUILabelExtend	UNIT_NAME					= null;		// 名前
	[SerializeField]
	private aeNGUILabelExtend	UNIT_NICK_NAME				= null;		//　愛称
	[SerializeField]
	private aeNGUILabelExtend	UNIT_ABILITY_NAME			= null;		// アビリティ名
	[SerializeField]
	private aeNGUILabelExtend	UNIT_ABILITY_DETAIL			= null;		// アビリティの解説
	[SerializeField]
	private aeNGUILabelExtend	UNIT_ATTACK_NUM				= null;		// 攻撃力


	/// <summary>
	/// Null means no snapshot has been taken yet. Prepare checks this because it may run before
	/// Unity has called Awake.
	/// </summary>
	private aeList<stRecord>	m_record					= null;		// レコードリスト


	/// <summary>
	/// Wait lasts until Play, Get during the start clip, Idling after it, and End after the closing
	/// tap.
	/// </summary>
	private enum eState
	{
		Wait		= 0,
		Get,
		Idling,
		End
	}

	private eState				m_state		= eState.Wait;

	private stUnitInfo			m_unit_info;
	private stAbilityInfo		m_ability_info;


	///////////////////////////////////
	///<summary>
	///破棄
	///</summary>
	///////////////////////////////////
	public override void OnDestroy()
	{
		base.OnDestroy();

		// Drops the pose snapshots and the stored unit and ability references.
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

	///////////////////////////////////
	///<summary>
	///AWAKE
	///</summary>
	///////////////////////////////////
	private void Awake()
	{
		// Awake can be reached twice, once from Unity and once from Prepare; this guard keeps the
		// first snapshot.
		if( m_record != null )
		{
			return;
		}

		m_record	= new aeList<stRecord>( 32 );

		List<GameObject>	record	= aeGameObject.GetAllChildObjects( RECORD_OBJECT );
		
		for( int i = 0; i < record.Count; i++ )
		{
			stRecord	rec = new stRecord();
			rec.trm			= record[i].transform;
			rec.position	= aeGameObject.GetLocalPosition( rec.trm );
			rec.scale		= aeGameObject.GetLocalScale( rec.trm );
			rec.rot			= aeGameObject.GetLocalEulerAngles( rec.trm );
			rec.active		= record[i].activeSelf;
			rec.obj			= record[i];

			m_record.Add( rec );
		}
	}

	///////////////////////////////////
	///<summary>
	///準備
	///</summary>
	///////////////////////////////////
	public void Prepare( stUnitInfo unit_info )
	{
		// The object stays hidden until the card is filled, so no half-set card shows while an
		// asset bundle loads.
		aeGameObject.SetActive( GetGameObject(), false );

		m_ability_info.Clear();
		m_unit_info.Copy( unit_info );

		if( m_record == null )
		{
			Awake();
		}

		// Restores every recorded child, including objects that the previous run's clips moved or
		// toggled.
		for( int i = 0; i < m_record.GetCount(); i++ )
		{
			aeGameObject.SetLocalPosition( m_record[i].trm, m_record[i].position );
			aeGameObject.SetLocalScale( m_record[i].trm, m_record[i].scale );
			aeGameObject.SetLocalEulerAngles( m_record[i].trm, m_record[i].rot );
			aeGameObject.SetActive( m_record[i].obj, m_record[i].active );
		}

		m_state	= eState.Wait;

		// With an atlas the card fills now; without one, filling waits for OnUnitAssetsLoadEnd.
		if( m_unit_info.atlas == null )
		{
			RequestUnitAssets();
		}
		else
		{
			CompleteUnitAssetsRequest();
		}
	}

	private void CompleteUnitAssetsRequest()
	{
		//　カード
		CARD.atlas		= m_unit_info.atlas;
		CARD.spriteName	= AppModuleUnitHelper.GetUnitBGSpriteName( m_unit_info.unit_master );
		//　フロント
		UIAtlas			atlas			= aeResource.Load<UIAtlas>( (int)aeResource.eTag.UIAtlas, "NGUI/UI/CardFrame/CardFremeCharacter2" );
		FRONT_FRAME.atlas				= atlas;
		FRONT_FRAME.spriteName	= AppModuleUnitHelper.GetFrontFrameSpriteName( m_unit_info.unit_master );
		//　属性
		ATTRIBUTE.atlas					= atlas;
		ATTRIBUTE.spriteName		= AppModuleUnitHelper.GetAttrSpriteName( m_unit_info.unit_master );

		string[]	str		= AppModuleUnitHelper.GetNameSplit( m_unit_info.unit_master );

		// In GetNameSplit's result, index 1 is the name and index 0 the nickname. With fewer than
		// two parts both labels are blanked. UNIT_NICK_NAME is skipped when it is not assigned.
		if( str != null &&
			str.Length > 1 )
		{
			UNIT_NAME.text = str[1];

			UNIT_NAME.SetDimensions();

			if( UNIT_NICK_NAME != null )
			{
				UNIT_NICK_NAME.text = str[0];

				UNIT_NICK_NAME.SetDimensions();
			}
		}
		else
		{
			UNIT_NAME.text = string.Empty;

			UNIT_NAME.SetDimensions();

			if( UNIT_NICK_NAME != null )
			{
				UNIT_NICK_NAME.text = string.Empty;

				UNIT_NICK_NAME.SetDimensions();
			}
		}

		UNIT_ATTACK_NUM.text	= m_unit_info.unit_master.GetBaseAtk().ToString();


		// Only the first skill id is shown. An empty list gives 0, which is treated as having no
		// skill.
		int				id	= m_unit_info.unit_master.GetSkillIds().Count <= 0 ? 0 : m_unit_info.unit_master.GetSkillIds()[0];
		AppSkillMasterData	skm;

		if( id != 0 )
		{
			skm	= AppDataUtil.QuerySkillMasterData( id );

			if( skm != null )
			{
				UNIT_ABILITY_NAME.text		= skm.GetName();

				UNIT_ABILITY_NAME.SetDimensions();

				UNIT_ABILITY_DETAIL.text	= AppModuleSkillHelper.GetDescription( skm );

				// The queried skill data is released right after its name and description are
				// copied into the labels.
				AppDataUtil.DisposeData( skm );	
			}
			else
			{
				// An id that finds no skill data shows the same localized no-setting text as
				// having no skill.
				UNIT_ABILITY_NAME.text		= AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.NO_SETTING );
				UNIT_ABILITY_DETAIL.text	= string.Empty;
			}
		}
		else
		{
			UNIT_ABILITY_NAME.text		= AppLocalize.GetInstance().GetMsg( (int)eLocalizeID.NO_SETTING );
			UNIT_ABILITY_DETAIL.text	= string.Empty;
		}

		// The attribute icon is shown for units; the ability path hides it.
		aeGameObject.SetActive( ATTRIBUTE.gameObject, true );

		Play();
	}

	///////////////////////////////////
	///<summary>
	///準備
	///</summary>
	///////////////////////////////////
	public void Prepare( stAbilityInfo ability_info )
	{
		aeGameObject.SetActive( GetGameObject(), false );

		m_unit_info.Clear();
		m_ability_info.Copy( ability_info );

		m_state	= eState.Wait;

		// When no snapshot exists, Awake records the pose as it is now, so only the other branch
		// needs to restore it.
		if( m_record == null )
		{
			Awake();
		}
		else
		{
			for( int i = 0; i < m_record.GetCount(); i++ )
			{
				aeGameObject.SetLocalPosition( m_record[i].trm, m_record[i].position );
				aeGameObject.SetLocalScale( m_record[i].trm, m_record[i].scale );
				aeGameObject.SetLocalEulerAngles( m_record[i].trm, m_record[i].rot );
				aeGameObject.SetActive( m_record[i].obj, m_record[i].active );
			}
		}

		if( m_ability_info.atlas == null )
		{
			RequestAbilityAssets();
		}
		else
		{
			CompleteAbilityAssetsRequest();
		}
	}

	private void CompleteAbilityAssetsRequest()
	{
		//　カード
		CARD.atlas		= m_ability_info.atlas;
		CARD.spriteName	= AppModuleAbilityHelper.GetUnitBGSpriteName( m_ability_info.ability_master );
		//　フロント
		UIAtlas			atlas			= aeResource.Load<UIAtlas>( (int)aeResource.eTag.UIAtlas, "NGUI/UI/CardFrame/CardFremeAbility2" );
		FRONT_FRAME.atlas				= atlas;
		FRONT_FRAME.spriteName	= AppModuleAbilityHelper.GetFrontFrameSpriteName( m_ability_info.ability_master );

		string[]	str		= AppModuleAbilityHelper.GetNameSplit( m_ability_info.ability_master );

		if( str != null &&
			str.Length > 1 )
		{
			ABILITY_NAME.text = str[1];

			ABILITY_NAME.SetDimensions();

			ABILITY_NICK_NAME.text = str[0];

			ABILITY_NICK_NAME.SetDimensions();
		}
		else
		{
			ABILITY_NAME.text = string.Empty;

			ABILITY_NAME.SetDimensions();

			ABILITY_NICK_NAME.text = string.Empty;

			ABILITY_NICK_NAME.SetDimensions();
		}

		// The ability has a single skill id. Its name and description go into the labels, and the
		// data is released right after.
		AppSkillMasterData	skm	= AppDataUtil.QuerySkillMasterData( m_ability_info.ability_master.GetSkillId() );
		SKILL_NAME.text			= skm.GetName();
		SKILL_NAME.SetDimensions();
		ABILITY_DETAIL.text		= AppModuleSkillHelper.GetDescription( skm );
		AppDataUtil.DisposeData( skm );
		
		aeGameObject.SetActive( ATTRIBUTE.gameObject, false );

		Play();
	}

	public void Play()
	{
		aeGameObject.SetActive( GetGameObject(), true );

		// Unit info wins when both are set, though each Prepare clears the other side.
		if( m_unit_info.unit_master != null )
		{
			ANIMATOR.RePlay( "NewCharacter_Start" );
		}
		else
		if( m_ability_info.ability_master != null )
		{
			ANIMATOR.RePlay( "NewAbility_Start" );
		}
		
		ANIMATOR.Sampling( 0.0f );
		m_state = eState.Get;
	}

	public void PlayIdling()
	{
		ANIMATOR.RePlay( "Idling" );
		ANIMATOR.Sampling( 0.0f );

		m_state = eState.Idling;
	}

	/// <summary>
	/// True only after the tap that ends Idling, and only once the animator also reports its clip
	/// done.
	/// </summary>
	public bool IsPlayEnd()
	{
		return (m_state == eState.End && ANIMATOR.IsPlayEnd());
	}

	// Update is called once per frame
	void Update()
	{
		// The animator advances every frame before the state is read, so the end checks below see
		// this frame's progress.
		ANIMATOR.Execution();

		switch( m_state )
		{
		case eState.Get:
			// In Get, either the start clip ending or a tap moves to Idling; a tap first skips the
			// rest of the start clip.
			if( ANIMATOR.IsPlayEnd() )
			{
				PlayIdling();
			}
			if( AppInputHelper.IsTapUp( true ) )
			{
				ANIMATOR.Skip();
				PlayIdling();
			}
			break;

		case eState.Idling:
			// A tap here ends the sequence. The object stays active and the caller polls
			// IsPlayEnd.
			if( AppInputHelper.IsTapUp( true ) )
			{
				m_state = eState.End;
				ANIMATOR.Skip();
			}
			break;

		case eState.End:
			break;
		}
	}

	private void RequestAbilityAssets()
	{
		AppAssetBundleManager.RequestAbility<GameObject>( m_ability_info.ability_master, OnAbilityAssetsLoadEnd<GameObject>, false );
	}
	private void OnAbilityAssetsLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		// A failed download only logs the error. The card stays hidden in Wait, so IsPlayEnd stays
		// false until another Prepare.
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			return;
		}
		// The bundle's GameObject carries the UIAtlas. It is kept in the info before the card is
		// filled.
		m_ability_info.atlas	= (data as GameObject).GetComponent<UIAtlas>();

		CompleteAbilityAssetsRequest();
	}




	private void RequestUnitAssets()
	{
		AppAssetBundleManager.RequestUnit<GameObject>( m_unit_info.unit_master, OnUnitAssetsLoadEnd<GameObject>, false, false );
	}
	private void OnUnitAssetsLoadEnd<T>( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			return;
		}
		m_unit_info.atlas	= (data as GameObject).GetComponent<UIAtlas>();

		CompleteUnitAssetsRequest();
	}
}
