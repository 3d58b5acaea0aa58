/*
 * Plays a unit enhancement effect. Prepare restores every recorded child of RECORD_OBJECT to the
 * pose captured in Awake. It then fills the labels and sprites once the unit atlas is available,
 * loading the atlas through the asset bundle manager when none was supplied, and starts the Before
 * animation. Update steps through Before, the mode-specific Result animation and Idling, with taps
 * skipping ahead; a tap in Idling calls func_end. One prefab-loaded instance is shared through a
 * static field that Release and OnDestroy clear.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 強化演出：強化前のユニットを表示し、強化結果の演出（通常／大成功／超成功）の後に強化後の値を表示する.
/// 各段階はタップで進められる.
/// </summary>
public class AppModuleGimmickEnhanceComponent : aeMonoBehaviourBase
{
	public delegate void OnEnd();

	public const string PREFAB_PATH = "Prefabs/Menu/Gimmick/Enhance";

	/// <summary>
	/// Prepare の入力.
	/// mode : 0 演出種別なし, 1 通常, 2 大成功, 3 超成功.
	/// </summary>
	public struct stEnhanceInfo
	{
		public int				mode;
		public int				add_exp;
		public OnEnd			func_end;
		public UIAtlas			atlas;
		public AppUnitUserData	before_data;
		public AppUnitUserData	after_data;

		public void Copy( stEnhanceInfo info )
		{
			mode		= info.mode;
			add_exp		= info.add_exp;
			func_end	= info.func_end;
			atlas		= info.atlas;
			before_data	= info.before_data;
			after_data	= info.after_data;
		}
		/// <summary>
		/// Only the reference fields are dropped; mode and add_exp keep their last values.
		/// </summary>
		public void Clear()
		{
			func_end	= null;
			atlas		= null;
			before_data	= null;
			after_data	= null;
		}
	}

	/// <summary>
	/// 演出前の状態に戻すための記録.
	/// </summary>
	public struct stRecord
	{
		public Transform	trm;
		public GameObject	obj;
		public Vector3		position;
		public Vector3		scale;
		public Vector3		rot;
		public bool			active;
		/// <summary>
		/// Drops the references; the stored position, scale, rotation and active flag stay.
		/// </summary>
		public void Clear()
		{
			trm = null;
			obj = null;
		}
	}

	private enum eState
	{
		Wait = 0,
		Before,
		Result,
		Idling,
		End,
	}

	/// mode ごとの結果アニメーション名.
	private static readonly string[] RESULT_ANIMATION = { "Result_Normal", "Result_Normal", "Result_Super", "Result_Super2" };

	[SerializeField] aeAnimationEngine.ae2DAnimatorComponent ANIMATOR;
	[SerializeField] GameObject RECORD_OBJECT;

	[SerializeField] AppLabelLineConnectComponent UNIT_ADD_NUM;
	[SerializeField] aeNGUISpriteExtend UNIT;
	[SerializeField] aeNGUISpriteExtend UNIT_CARD_FRONT_FRAME;
	[SerializeField] aeNGUISpriteExtend ATTRIBUTE;
	[SerializeField] aeNGUILabelExtend	LEVEL;
	[SerializeField] aeNGUILabelExtend	AFTER_LEVEL;
	[SerializeField] aeNGUILabelExtend	ADD_EXP;
	[SerializeField] aeNGUILabelExtend	NAME;
	[SerializeField] aeNGUILabelExtend	NICK_NAME;

	private stEnhanceInfo m_info;

	private eState m_state;

	private static AppModuleGimmickEnhanceComponent m_instance;

	/// <summary>
	/// Snapshot of the pose of RECORD_OBJECT's children, taken once and replayed by every Prepare
	/// so each run starts from the same layout.
	/// </summary>
	private aeList< stRecord > m_record;

	public override void OnDestroy()
	{
		base.OnDestroy();
		if( m_instance != null )
		{
			m_instance = null;
			ClearRecord();
			m_info.Clear();
		}
	}

	///	終了処理
	public void Release()
	{
		if( m_instance != null )
		{
			// This deletes the shared instance's GameObject, while ClearRecord and m_info.Clear
			// below act on the object Release was called on.
			aeGameObject.Delete(m_instance.GetGameObject());
			m_instance = null;
		}
		ClearRecord();
		m_info.Clear();
	}

	private void ClearRecord()
	{
		if( m_record != null )
		{
			for( int i = 0;i < m_record.GetCount();i++ )
			{
				m_record[i].Clear();
			}
			m_record.Dispose();
			m_record = null;
		}
	}

	private void Awake()
	{
		// Returns early when Prepare has already run Awake itself, so the pose is captured only
		// once.
		if( m_record != null )
		{
			return;
		}
		m_record = new aeList<stRecord>(32);
		List<GameObject> objs = aeGameObject.GetAllChildObjects(RECORD_OBJECT);
		for( int i = 0;i < objs.Count;i++ )
		{
			stRecord tmp = new stRecord();
			tmp.trm			= objs[i].transform;
			tmp.position	= aeGameObject.GetLocalPosition(tmp.trm);
			tmp.scale		= aeGameObject.GetLocalScale(tmp.trm);
			tmp.rot			= aeGameObject.GetLocalEulerAngles(tmp.trm);
			// activeSelf is stored rather than the hierarchy state, so SetActive later restores
			// each object's own flag.
			tmp.active		= objs[i].activeSelf;
			tmp.obj			= objs[i];
			m_record.Add(tmp);
		}
	}

	public static bool IsExistInstance()
	{
		return m_instance != null;
	}

	public static AppModuleGimmickEnhanceComponent GetInstance()
	{
		if( m_instance == null )
		{
			GameObject resource = aeResource.Load<GameObject>( (int)aeResource.eTag.None , PREFAB_PATH, true );
			m_instance = aeGameObject.GetComponent<AppModuleGimmickEnhanceComponent>(resource);
			// A freshly loaded instance starts hidden until Prepare and Play turn it on.
			m_instance.ActiveOff();
		}

		return m_instance;
	}

	/// <summary>
	/// 記録した姿勢に戻し、ユニットのアトラスが揃ったら演出を開始する.
	/// </summary>
	public void Prepare( stEnhanceInfo info )
	{
		// Hidden while the pose is reset and the atlas may still be loading, so nothing half-set
		// is shown.
		aeGameObject.SetActive( GetGameObject(), false );

		m_info.Copy(info);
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

		// Without an atlas, the unit's assets are requested and setup continues in
		// OnUnitAssetsLoadEnd. If that load fails, the effect is never played.
		if( m_info.atlas == null )
		{	RequestUnitAssets();	}
		else
		{	CompleteUnitAssetsRequest();	}
	}

	private void CompleteUnitAssetsRequest()
	{
		// The add-number label appears only when the value is above 0.
		UNIT_ADD_NUM.SetActive(m_info.before_data.GetAddNum() > 0);
		UNIT_ADD_NUM.SetText(m_info.before_data.GetAddNum().ToString());

		UNIT.atlas = m_info.atlas;
		UNIT.spriteName = AppModuleUnitHelper.GetUnitBGSpriteName( m_info.before_data.GetMasterData() );
		UNIT_CARD_FRONT_FRAME.spriteName = AppModuleUnitHelper.GetFrontFrameSpriteName( m_info.before_data.GetMasterData() );
		ATTRIBUTE.spriteName = AppModuleUnitHelper.GetAttrSpriteName( m_info.before_data.GetMasterData() );

		LEVEL.text = m_info.before_data.GetLevel().ToString();
		LEVEL.SetDimensions();
		AFTER_LEVEL.text = m_info.after_data.GetLevel().ToString();
		AFTER_LEVEL.SetDimensions();
		ADD_EXP.text = m_info.add_exp.ToString();
		ADD_EXP.SetDimensions();

		// Index 1 of the split name goes to NAME and index 0 to NICK_NAME. With fewer than two
		// parts, both labels are emptied.
		string[] name_split = AppModuleUnitHelper.GetNameSplit( m_info.after_data.GetMasterData() );
		if( name_split != null && name_split.Length > 1 )
		{
			NAME.text = name_split[1];
			NICK_NAME.text = name_split[0];
		}
		else
		{
			NAME.text = string.Empty;
			NICK_NAME.text = string.Empty;
		}
		NAME.SetDimensions();
		NICK_NAME.SetDimensions();

		Play();
	}

	public void Play()
	{
		aeGameObject.SetActive( GetGameObject(), true );

		ANIMATOR.RePlay("Before");
		ANIMATOR.Sampling(0.0f);
		m_state = eState.Before;
	}

	public void ActiveOff()
	{
		aeGameObject.SetActive( GetGameObject(), false );
	}

	private string GetResultAnimationName()
	{
		// Out-of-range modes fall back to index 0; for example, mode 5 plays Result_Normal, the
		// same animation as modes 0 and 1.
		int mode = (m_info.mode >= 0 && m_info.mode < RESULT_ANIMATION.Length) ? m_info.mode : 0;
		return RESULT_ANIMATION[mode];
	}

	void Update()
	{
		ANIMATOR.Execution();

		switch( m_state )
		{
		case eState.Before:
			if( ANIMATOR.IsPlayEnd() == true )
			{
				m_state = eState.Result;
				ANIMATOR.RePlay(GetResultAnimationName());
				ANIMATOR.Sampling(0.0f);
			}
			else if( AppInputHelper.IsTapUp(true) == true )
			{
				// A tap during Before skips it, then skips the result animation too, so the state
				// lands in Result with that animation already at its end.
				ANIMATOR.Skip();
				m_state = eState.Result;
				ANIMATOR.RePlay(GetResultAnimationName());
				ANIMATOR.Skip();
			}
			break;
		case eState.Result:
			// Here the tap is checked before the end of play, the reverse of the order in Before.
			// Either way, Idling starts from frame 0.
			if( AppInputHelper.IsTapUp(true) == true )
			{
				ANIMATOR.Skip();
				m_state = eState.Idling;
				ANIMATOR.RePlay("Idling");
				ANIMATOR.Sampling(0.0f);
			}
			else if( ANIMATOR.IsPlayEnd() == true )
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
				// ActiveOff runs only together with func_end. Once in End, further taps are
				// ignored.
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
		AppAssetBundleManager.RequestUnit<GameObject>( m_info.after_data.GetMasterData() , OnUnitAssetsLoadEnd<GameObject> );
	}

	private void OnUnitAssetsLoadEnd<T>( T data , long handle_id , aeAssetBundleManager.eDownLoadState state ,string error )
	{
		// A failed download logs the error and leaves the effect hidden, with its state left at
		// Wait.
		if( state != aeAssetBundleManager.eDownLoadState.Success )
		{
			aeDebug.Log( error );
			return;
		}

		// The atlas is stored in m_info, so CompleteUnitAssetsRequest reads it just like an atlas
		// passed into Prepare.
		m_info.atlas = ( data as GameObject ).GetComponent<UIAtlas>();
		CompleteUnitAssetsRequest();
	}
}
