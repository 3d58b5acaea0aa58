/*
 * Plays the piece-collection sequence for a six-slot board. It runs an appear clip, one
 * "Peace{n}Set" clip per newly obtained piece, then a complete or normal finish clip, then an idle
 * loop until the player taps. GetInstance loads a single shared instance from PREFAB_PATH and
 * keeps it inactive. Prepare fills it from an stGimmickInfo and starts the appear clip, and Update
 * advances the states each time the animator's clip ends. On the closing tap the object is hidden
 * and func_end runs, when set. Release deletes the instance's GameObject and disposes the piece
 * list it was handed.
 */
using UnityEngine;
using System.Collections.Generic;
using aeAnimationEngine;

/**
 *@file	AppModuleGimmickPieceComponent.cs
 *@brief	ピース取得用コンポーネント
 *
 */
public class AppModuleGimmickPieceComponent : aeMonoBehaviourBase
{
	public delegate void OnEnd();

	/// <summary>
	/// Copy shares get_pieces rather than duplicating it, and Clear disposes it. After Prepare the
	/// component controls the list the caller passed, so the caller must not use it after Release.
	/// </summary>
	public struct stGimmickInfo
	{
		public int[]				before_view;				// 以前見えたか
		public aeList<AppPieceMasterData>	get_pieces;			// 獲得ピース
		public UIAtlas				atlas;						// Atlas
		public OnEnd				func_end;					// 終了時コールバック

		///////////////////////////////////
		///<summary>
		///コピー
		///</summary>
		///////////////////////////////////
		public void Copy( stGimmickInfo info )
		{
			before_view	= info.before_view;
			get_pieces	= info.get_pieces;
			atlas		= info.atlas;
			func_end	= info.func_end;
		}

		///////////////////////////////////
		///<summary>
		///クリア
		///</summary>
		///////////////////////////////////
		public void Clear()
		{
			before_view		= null;

			if( get_pieces != null )
			{
				get_pieces.Dispose();
				get_pieces	= null;
			}
			atlas			= null;
			func_end		= null;
		}
	}

	/// <summary>
	/// Starting local transform of each child under RECORD_OBJECT. Prepare restores it so a rerun
	/// begins from the first pose.
	/// </summary>
	public struct stRecord
	{
		public Transform			trm;
		public Vector3				position;
		public Vector3				scale;
		public Vector3				rot;

		public void Clear()
		{
			trm	= null;
		}
	}

	public const int			PIECE_COUNT	= 6;		// 枚数
	public const string			PREFAB_PATH	= "Prefabs/Menu/Gimmick/Piece";

	private const string		ANIMATOR_APPEAR				= "PeaceFullAppear";
	private const string		ANIMATOR_DISAPPEAR			= "PeaceFullFinish";
	private const string		ANIMATOR_COMPLETE_APPEAR	= "PeaceCompleteAppear";
	private const string		ANIMATOR_COMPLETE_DISAPPEAR	= "PeaceCompleteFinish";
	private const string		ANIMATOR_IDLING				= "ReaceFullIdling";
	private const string		ANIMATOR_COMPLETE_IDLING	= "PeaceCompleteIdling";
	/// <summary>
	/// Formatted with the slot index plus one, so slot 2 plays "Peace3Set".
	/// </summary>
	private const string		ANIMATOR_GET				= "Peace{0}Set";


	[SerializeField]
	private aeNGUISpriteExtend		[]PIECES			= new aeNGUISpriteExtend[PIECE_COUNT];
	[SerializeField]
	private GameObject				[]LOCK_OBJECTS		= new GameObject[PIECE_COUNT];
	[SerializeField]
	private aeNGUISpriteExtend		EXAMINER			= null;
	[SerializeField]
	private ae2DAnimatorComponent	ANIMATOR			= null;						// アニメーター
	[SerializeField]
	private GameObject				RECORD_OBJECT		= null;


	private static AppModuleGimmickPieceComponent m_instance = null;				// インスタンス
	private enum eState
	{
		None		= 0,
		Appear,
		Get,
		Complete,
		Finish,
		CompleteFinish,
		Idling,
		End,
	}

	private stGimmickInfo	m_info;
	private eState			m_state		= eState.None;
	/// <summary>
	/// Counts the Set clips started so far; GetIndex uses it to pick the next piece.
	/// </summary>
	private int				m_view_count= 0;									// ビュー枚数

	private aeList<stRecord>	m_record	= null;

	///////////////////////////////////
	///<summary>
	///AWAKE
	///</summary>
	///////////////////////////////////
	private void Awake()
	{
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

			m_record.Add( rec );
		}
	}

	///////////////////////////////////
	///<summary>
	///破棄時
	///</summary>
	///////////////////////////////////
	public override void OnDestroy()
	{
		base.OnDestroy();

		// Cleanup runs only while m_instance is set. After Release has nulled it, destroying the
		// object skips this block, because Release has already cleared everything.
		if( m_instance != null )
		{
			m_instance	= null;
			m_info.Clear();

			if( m_record != null )
			{
				for( int i = 0; i < m_record.GetCount(); i++ )
				{
					m_record[i].Clear();
				}

				m_record.Dispose();
				m_record	= null;
			}
		}
	}

	///////////////////////////////////
	///<summary>
	///解放
	///</summary>
	///////////////////////////////////
	public void Release()
	{
		if( m_instance != null )
		{
			aeGameObject.Delete( m_instance.GetGameObject() );
			m_instance	= null;
		}

		m_info.Clear();

		if( m_record != null )
		{
			for( int i = 0; i < m_record.GetCount(); i++ )
			{
				m_record[i].Clear();
			}

			m_record.Dispose();
			m_record	= null;
		}
	}

	///////////////////////////////////
	///<summary>
	///インスタンス取得
	///</summary>
	///////////////////////////////////
	public static AppModuleGimmickPieceComponent GetInstance()
	{
		if( m_instance == null )
		{
			// The first call loads the prefab and hides it with ActiveOff; the caller then uses
			// Prepare and Play.
			GameObject	obj	= aeResource.Load<GameObject>( (int)aeResource.eTag.None, PREFAB_PATH, true );
			m_instance		= aeGameObject.GetComponent<AppModuleGimmickPieceComponent>( obj );
			m_instance.ActiveOff();
		}

		return m_instance;
	}

	///////////////////////////////////
	///<summary>
	///インスタンス取得有無
	///</summary>
	///////////////////////////////////
	public static bool IsExistInstance()
	{
		return (m_instance != null);
	}

	///////////////////////////////////
	///<summary>
	///準備
	///</summary>
	///////////////////////////////////
	public void Prepare( stGimmickInfo info )
	{
		// Prepare may run before Unity's Awake, so the snapshot is taken here if it is missing.
		if( m_record == null )
		{
			Awake();
		}

		for( int i = 0; i < m_record.GetCount(); i++ )
		{
			aeGameObject.SetLocalPosition( m_record[i].trm, m_record[i].position );
			aeGameObject.SetLocalScale( m_record[i].trm, m_record[i].scale );
			aeGameObject.SetLocalEulerAngles( m_record[i].trm, m_record[i].rot );
		}

		m_info.Copy( info );

		//　Lockを隠す
		for( int i = 0; i < m_info.before_view.Length; i++ )
		{
			// A lock stays visible where before_view is 0 or less. Only the first
			// before_view.Length locks are touched, so that array must not be longer than
			// LOCK_OBJECTS.
			aeGameObject.SetActive( LOCK_OBJECTS[i], (m_info.before_view[i] <= 0) );
		}
		//　ピース表示をクリア
		for( int i = 0; i < PIECES.Length; i++ )
		{
			PIECES[i].atlas			= null;
			PIECES[i].spriteName	= null;
		}
		//　今回獲得したピース情報を表示
		for( int i = 0; i < m_info.get_pieces.GetCount(); i++ )
		{
			//　取得したピース番号
			int	piece_seq	= m_info.get_pieces[i].GetRelItemSeq();
			// GetRelItemSeq is used as a 0-based slot in PIECES, so it must be below PIECE_COUNT.
			PIECES[piece_seq].atlas			= m_info.atlas;
			PIECES[piece_seq].spriteName	= AppModulePieceHelper.GetSpriteName( m_info.get_pieces[i] );
		}
		//　番人を表示
		EXAMINER.atlas			= m_info.atlas;
		// Uses the first obtained piece, so get_pieces must hold at least one entry.
		EXAMINER.spriteName		= AppModulePieceHelper.GetLargeName( m_info.get_pieces[0] );

		aeGameObject.SetActive( RECORD_OBJECT, true );

		m_view_count		= 0;

		// Prepare already starts the appear clip; Play only shows the object and keeps the Appear
		// state.
		m_state				= eState.Appear;
		ANIMATOR.Play( ANIMATOR_APPEAR );
	}

	///////////////////////////////////
	///<summary>
	///再生
	///</summary>
	///////////////////////////////////
	public void Play()
	{
		aeGameObject.SetActive( GetGameObject(), true );
		m_state = eState.Appear;
	}

	///////////////////////////////////
	///<summary>
	///再生終了か
	///</summary>
	///////////////////////////////////
	public bool IsPlayEnd()
	{
		return (m_state == eState.End && ANIMATOR.IsPlayEnd());
	}

	///////////////////////////////////
	///<summary>
	///アクティブを下げる
	///</summary>
	///////////////////////////////////
	public void ActiveOff()
	{
		aeGameObject.SetActive( RECORD_OBJECT, false );
		aeGameObject.SetActive( GetGameObject(), false );
	}

	//　======================================================================

	void Update()
	{
		ANIMATOR.Execution();
		switch( m_state )
		{
		case eState.Appear:
			if( ANIMATOR.IsPlayEnd() )
			{
				ANIMATOR.RePlay( string.Format( ANIMATOR_GET, GetIndex() ) );
				ANIMATOR.Sampling( 0.0f );
				m_view_count++;
				m_state = eState.Get;
			}
			break;
		case eState.Get:
			if( ANIMATOR.IsPlayEnd() )
			{
				int		index	= GetIndex();

				// Example with pieces in slots 2 and 4: after Appear the count is 1 and Peace3Set
				// has played. Here GetIndex gives 5, so Peace5Set plays and the count becomes 2.
				// The next clip end gives -1, which leads to the complete or normal finish.
				if( index != -1 )
				{
					ANIMATOR.RePlay( string.Format( ANIMATOR_GET, GetIndex() ) );
					m_view_count++;
				ANIMATOR.Sampling( 0.0f );
				}
				else
				{
					// Reads the lock objects' current active state, including any change the Set
					// clips made, not the before_view flags.
					if( IsComplete() )
					{
						ANIMATOR.Play( ANIMATOR_COMPLETE_APPEAR );
						m_state = eState.Complete;
					}
					else
					{
						ANIMATOR.Play( ANIMATOR_DISAPPEAR );
						m_state = eState.Finish;
					}
				}
			}
			break;
		case eState.Complete:
			if( ANIMATOR.IsPlayEnd() )
			{
				ANIMATOR.Play( ANIMATOR_COMPLETE_DISAPPEAR );
				m_state = eState.CompleteFinish;
			}
			break;
		case eState.Finish:
			if( ANIMATOR.IsPlayEnd() )
			{
				ANIMATOR.Play( ANIMATOR_IDLING );
				m_state = eState.Idling;
			}
			break;
		case eState.CompleteFinish:
			if( ANIMATOR.IsPlayEnd() )
			{
				ANIMATOR.Play( ANIMATOR_COMPLETE_IDLING );
				m_state = eState.Idling;
			}
			break;
		case eState.Idling:
			if( AppInputHelper.IsTapUp( true ) )
			{
				// The object is hidden and the callback run only when func_end is set; otherwise
				// the object stays visible and callers poll IsPlayEnd.
				m_state = eState.End;

				if( m_info.func_end != null )
				{
					ActiveOff();
					m_info.func_end();
				}
			}
			break;
		case eState.End:
			break;
		}
	}

	///////////////////////////////////
	///<summary>
	///コンプリートか
	///</summary>
	///////////////////////////////////
	private bool IsComplete()
	{
		for( int i = 0; i < LOCK_OBJECTS.Length; i++ )
		{
			if( aeGameObject.IsActive( LOCK_OBJECTS[i] ) )
			{
				return false;
			}
		}
		return true;
	}

	///////////////////////////////////
	///<summary>
	///ピースインデックス取得
	///</summary>
	///////////////////////////////////
	private int GetIndex()
	{
		// count always equals i, so this returns the slot plus one of the m_view_count-th piece,
		// or -1 once every piece has had its clip.
		int		count	= 0;
		for( int i = 0; i < m_info.get_pieces.GetCount(); i++ )
		{
			if( m_view_count == count )
			{
				return m_info.get_pieces[i].GetRelItemSeq() + 1;
			}
			count++;
		}
		return -1;
	}
}
