/*
 * Plays a gasha reveal animation, then shows the pulled units or equipment items one at a time. A
 * single instance is created on demand on its own GameObject. Prepare copies the input, builds an
 * AppModuleSSController on the given gasha object and starts the opening clip. From then on Update
 * drives a small state machine: a tap skips a playing clip, or advances to the next item once the
 * clip has ended. After the last item, Finish stops the animation and calls the end callback.
 * ShowUnit also plays each unit's voice, while equipment items are shown without voice.
 */
using UnityEngine;

/// <summary>
/// ガシャ演出：渡されたガシャのSSを再生し、引いたユニットを一体ずつ表示する.
/// 一体ごとにボイスを再生し、タップで次へ進む。最後のユニットの後に終了コールバックを呼ぶ.
/// </summary>
public class AppModuleGimmickGashaComponent : aeMonoBehaviourBase
{
	public delegate void OnEnd();

	private const int SS_KEY = 0;
	private const int SS_DEPTH = 100;

	/// <summary>
	/// 一体分の情報.
	/// </summary>
	public struct stUnitInfo
	{
		public UIAtlas					atlas;
		public AppUnitUserData			unit_data;
		public aeSound.aeSoundData		voice_data;
		public void Clear()
		{
			atlas		= null;
			unit_data	= null;
			voice_data	= null;
		}
	}

	/// <summary>
	/// Prepare の入力.
	/// mode : 1 通常, 2 アリーナ.
	/// </summary>
	public struct stUnitGashaInfo
	{
		public int				mode;
		public stUnitInfo[]		list;
		public OnEnd			func_end;
		public void Clear()
		{
			if( list != null )
			{
				for( int i = 0;i < list.Length;i++ )
				{ list[i].Clear(); }
				list = null;
			}
			func_end = null;
		}
	}

	/// <summary>
	/// 装備(アビリティ)一つ分の情報.
	/// </summary>
	public struct stAbilityInfo
	{
		public UIAtlas					atlas;
		public AppAbilityUserData		ability_data;
	}

	/// <summary>
	/// 装備ガシャ用 Prepare の入力 (mode は stUnitGashaInfo と同じ).
	/// </summary>
	public struct stAbilityGashaInfo
	{
		public int				mode;
		public stAbilityInfo[]	list;
		public OnEnd			func_end;
	}

	private enum eState
	{
		Wait = 0,
		Open,
		Unit,
		End,
	}

	/// <summary>
	/// Shared by GetInstance; cleared by OnDestroy and Release.
	/// </summary>
	private static AppModuleGimmickGashaComponent m_instance;

	private stUnitGashaInfo m_info;
	/// <summary>
	/// Non-null only in equipment mode; ShowUnit checks it to hand the display over to ShowAbility.
	/// </summary>
	private stAbilityInfo[] m_ability_list;
	private AppModuleSSController m_ss;
	private eState m_state;
	/// <summary>
	/// Position of the item being shown; in both modes the item count is m_info.list.Length.
	/// </summary>
	private int m_index;

	public static bool IsExistInstance()
	{
		return m_instance != null;
	}

	public static AppModuleGimmickGashaComponent GetInstance()
	{
		if( m_instance == null )
		{
			GameObject obj = new GameObject( "AppModuleGimmickGashaComponent" );
			m_instance = aeGameObject.AddComponent<AppModuleGimmickGashaComponent>(obj);
		}
		return m_instance;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Only the registered instance releases the shared state, so destroying a second stray
		// component leaves the singleton's data untouched.
		if( m_instance == this )
		{
			m_instance = null;
			ReleaseSS();
			m_info.Clear();
		}
	}

	///	終了処理
	public void Release()
	{
		ReleaseSS();
		m_info.Clear();
		if( m_instance != null )
		{
			aeGameObject.Delete(m_instance.GetGameObject());
			m_instance = null;
		}
	}

	private void ReleaseSS()
	{
		if( m_ss != null )
		{
			m_ss.Dispose();
			m_ss = null;
		}
	}

	/// <summary>
	/// ガシャのSSを作り、開封演出から再生する.
	/// </summary>
	public void Prepare( stUnitGashaInfo info, GameObject gasha_obj )
	{
		ReleaseSS();
		m_info.Clear();
		m_ability_list = null;

		m_info.mode		= info.mode;
		m_info.func_end	= info.func_end;
		// A null list becomes an empty array, which Update handles by finishing right after the
		// opening clip. The struct elements are copied, but the atlas, unit and voice references
		// inside them are shared with the caller.
		m_info.list		= new stUnitInfo[ info.list == null ? 0 : info.list.Length ];
		for( int i = 0;i < m_info.list.Length;i++ )
		{ m_info.list[i] = info.list[i]; }

		m_ss = new AppModuleSSController();
		m_ss.Create( SS_KEY, gasha_obj, GetGameObject() );

		m_index = 0;
		m_state = eState.Open;
		// Clip names are built from the mode. For example, mode 2 plays "open_type2" here and
		// "unit_type2" for each item.
		m_ss.Play( SS_KEY, SS_DEPTH, "open_type" + m_info.mode.ToString() );
	}

	/// <summary>
	/// 装備ガシャのSSを作り、開封演出から再生する. 一つずつ表示する(ボイスなし).
	/// </summary>
	public void Prepare( stAbilityGashaInfo info, GameObject gasha_obj )
	{
		stUnitGashaInfo unit_info = new stUnitGashaInfo();
		unit_info.mode		= info.mode;
		unit_info.func_end	= info.func_end;
		// Only the length of this list matters: its default entries let Update count the equipment
		// items.
		unit_info.list		= new stUnitInfo[ info.list == null ? 0 : info.list.Length ];
		Prepare( unit_info, gasha_obj );

		// Must come after Prepare, which resets m_ability_list to null.
		m_ability_list = new stAbilityInfo[ m_info.list.Length ];
		for( int i = 0;i < m_ability_list.Length;i++ )
		{ m_ability_list[i] = info.list[i]; }
	}

	/// <summary>
	/// m_index のユニットを表示してボイスを鳴らす.
	/// </summary>
	private void ShowUnit()
	{
		if( m_ability_list != null )
		{
			ShowAbility();
			return;
		}
		// m_index is in range here because Update calls this only while the index is below the
		// list length.
		stUnitInfo unit = m_info.list[m_index];

		aeList<AppModuleSSController.stSprite> sprites = new aeList<AppModuleSSController.stSprite>(1);
		AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();
		sprite.atlas		= unit.atlas;
		sprite.sprite_name	= AppModuleUnitHelper.GetUnitBGSpriteName( unit.unit_data.GetMasterData() );
		sprites.Add( sprite );
		m_ss.SetSprite( SS_KEY, sprites );

		m_ss.Play( SS_KEY, SS_DEPTH, "unit_type" + m_info.mode.ToString() );

		// Units without voice data are shown silently.
		if( unit.voice_data != null )
		{
			aeSoundManager.GetVoice().Play( unit.voice_data );
		}
	}

	/// <summary>
	/// m_index の装備を表示する.
	/// </summary>
	private void ShowAbility()
	{
		stAbilityInfo ability = m_ability_list[m_index];

		aeList<AppModuleSSController.stSprite> sprites = new aeList<AppModuleSSController.stSprite>(1);
		AppModuleSSController.stSprite sprite = new AppModuleSSController.stSprite();
		sprite.atlas		= ability.atlas;
		// A null ability_data passes null to GetIconSpriteName.
		sprite.sprite_name	= AppModuleAbilityHelper.GetIconSpriteName( ability.ability_data == null ? null : ability.ability_data.GetMasterData() );
		sprites.Add( sprite );
		m_ss.SetSprite( SS_KEY, sprites );

		m_ss.Play( SS_KEY, SS_DEPTH, "unit_type" + m_info.mode.ToString() );
	}

	void Update()
	{
		switch( m_state )
		{
		case eState.Open:
			// In Open, a tap skips the opening clip; the state moves on only once the clip reports
			// it has ended.
			if( AppInputHelper.IsTapUp(true) == true )
			{ m_ss.Skip( SS_KEY ); }
			if( m_ss.IsPlayEnd( SS_KEY ) == false )
			{ break; }
			if( m_info.list.Length == 0 )
			{
				Finish();
				break;
			}
			m_state = eState.Unit;
			ShowUnit();
			break;
		case eState.Unit:
			// In Unit, nothing happens without a tap. A tap on a playing clip only skips it, so
			// advancing takes a further tap after the clip ends.
			if( AppInputHelper.IsTapUp(true) == false )
			{ break; }
			if( m_ss.IsPlayEnd( SS_KEY ) == false )
			{
				m_ss.Skip( SS_KEY );
				break;
			}
			m_index++;
			if( m_index < m_info.list.Length )
			{ ShowUnit(); }
			else
			{ Finish(); }
			break;
		}
	}

	private void Finish()
	{
		// Only Open and Unit are handled in Update, so entering End stops all reaction to taps.
		m_state = eState.End;
		m_ss.Stop( SS_KEY );
		if( m_info.func_end != null )
		{ m_info.func_end(); }
	}
}
