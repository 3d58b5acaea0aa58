/*
 * Preloads the battle's atlases, prefabs and audio clips in a time-sliced coroutine, and keeps
 * them in caches keyed by path or sound id that GetResource and GetAudioClip serve from. Load or
 * ResultLoad builds path lists and runs a coroutine that asks AppBattleObject.GetBattleResource()
 * for each entry, counting progress in m_load_num against m_load_max. Callers poll IsLoadEnd, then
 * call LoadEnd to drop the coroutine. Each pass starts with Cleanup, so both dictionaries exist
 * only once a pass has begun. GetSoundData builds playback settings from the sound file table plus
 * the cached clip.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using aeUnityEngine;

/**
 * バトルリザーブ.
 */
public class AppBattleResource : aeBase
{
	//============================================================================
	// public method.
	//============================================================================
	//! @name public method.
	//! @{

	/**
	 * デストラクタ.
	 */
	public override void Dispose()
	{
		// Cleanup runs before the coroutine is deleted, so cached clips are unloaded even if a
		// pass is still under way. The reset counters make GetLoadNum and GetLoadMax read 0
		// afterwards.
		base.Dispose();

		// コルーチンを実行しているなら中断しておく.
		Cleanup();
		if( m_coroutine != null ) {
			m_coroutine.Delete();
			m_coroutine = null;
		}

		m_load_num = 0;
		m_load_max = 0;
	}

	/**
	 * ロード.
	 */
	public void Load( AppBattleResumeDataContainer.eResumeLocation location )
	{
		// The iterator body, including Cleanup and the new dictionaries, does not run during this
		// call; it starts only when aeCoroutine first steps it.
		m_coroutine = aeCoroutine.Execution( InitializeLoad( location ), false );
	}

	/**
	 * ロードの完了.
	 */
	public bool IsLoadEnd()
	{
		// Ending and aborting both count as finished. With no coroutine (before Load, or after
		// LoadEnd) there is nothing to wait for, so the result is true.
		if( m_coroutine != null ) {
			return m_coroutine.IsEnd() || m_coroutine.IsAbort();
		} else {
			return true;
		}
	}

	public void LoadEnd()
	{
		// Only the coroutine is released; the caches stay filled for later GetResource and
		// GetAudioClip calls.
		if( m_coroutine != null ) {
			m_coroutine.Delete();
			m_coroutine = null;
		}
	}

	public int GetLoadNum()
	{
		return m_load_num;
	}

	public int GetLoadMax()
	{
		return m_load_max;
	}

	//! @}


	//============================================================================
	// private method.
	//============================================================================
	//! @name private method.
	//! @{

	/**
	 * ロード.
	 */
	private IEnumerator InitializeLoad( AppBattleResumeDataContainer.eResumeLocation location )
	{
		// Clearing first unloads clips cached by an earlier pass, and the new dictionaries make
		// the cache lookups usable from here on.
		Cleanup();

		m_load_num = 0;
		m_load_max = 0;
		m_resource_list = new Dictionary<string, Object>();
		m_audio_list = new Dictionary<string, AudioClip>();

		//-------------------------------------------------------
		// ゲーム.
		//-------------------------------------------------------

		// 一回の処理時間を見ながら.
		float limit_time = ( 1.00f / aeApplication.GetTargetFrameRate() ) * 0.50f;

		// limit_time is half a frame at the target rate. At 60 fps it is (1/60)*0.5, about 8.3 ms,
		// so each step loads items until that much real time has passed and then yields. A target
		// rate of 0 makes the float division infinite, and the loops then never yield.
		aeList<string> atlas_list = new aeList<string>( 32 );
		aeList<string> prefab_list = new aeList<string>( 32 );
		aeList<string> sound_list = new aeList<string>( 32 );

		// Only the in-game and result locations fill the lists. Any other location leaves all
		// three empty, so m_load_max stays 0 and the coroutine ends at once.
		if( AppBattleResumeDataContainer.IsInGame( location ) ) {
			//----------------------------
			// コンソール.
			//----------------------------
			atlas_list.Add( "NGUI/Battle/Console/Mark" );
			atlas_list.Add( "NGUI/Battle/Console/GaugeSpecial" );
			atlas_list.Add( "NGUI/Battle/Console/CookItem" );
			atlas_list.Add( "NGUI/SpecialtyIcon/FoodGenreIcon" );
			atlas_list.Add( "NGUI/SpecialtyIcon/FoodstuffIcon" );

			prefab_list.Add( "Prefabs/Battle/Input/InputResult" );
			prefab_list.Add( "Prefabs/Battle/MarkerSpine" );
			prefab_list.Add( "Prefabs/Battle/EffectAnim" );

			//----------------------------
			// カットイン.
			//----------------------------
			prefab_list.Add( "Prefabs/SS/Battle/readygo/Prefab/readygo" );

			prefab_list.Add( "Prefabs/SS/Battle/judge/Prefab/judgeAppears_1" );
			prefab_list.Add( "Prefabs/SS/Battle/judge/Prefab/judgeAppears_2" );
			prefab_list.Add( "Prefabs/SS/Battle/judge/Prefab/judgeAppears_3" );
			prefab_list.Add( "Prefabs/SS/Battle/judge/Prefab/challenge_1" );
			prefab_list.Add( "Prefabs/SS/Battle/judge/Prefab/challenge_2" );
			prefab_list.Add( "Prefabs/SS/Battle/judge/Prefab/challenge_3" );
			prefab_list.Add( "Prefabs/SS/Battle/judge/Prefab/challenge_4" );
			prefab_list.Add( "Prefabs/SS/Battle/enemyAppears/Prefab/enemyAppears" );
			prefab_list.Add( "Prefabs/SS/Battle/process/Prefab/process" );
			prefab_list.Add( "Prefabs/SS/Battle/vs/Prefab/vs_1" );
			prefab_list.Add( "Prefabs/SS/Battle/vs/Prefab/vs_2" );
			prefab_list.Add( "Prefabs/SS/Battle/vs/Prefab/vs_3" );
			prefab_list.Add( "Prefabs/SS/Battle/vs/Prefab/vs_4" );
			prefab_list.Add( "Prefabs/SS/Battle/matchup/Prefab/matchup" );
			prefab_list.Add( "Prefabs/SS/Battle/matchupChara/Prefab/matchupChara_1" );
			prefab_list.Add( "Prefabs/SS/Battle/matchupChara/Prefab/matchupChara_2" );
			prefab_list.Add( "Prefabs/SS/Battle/matchupChara/Prefab/matchupChara_3" );
			prefab_list.Add( "Prefabs/SS/Battle/skill/Prefab/skill_1" );
			prefab_list.Add( "Prefabs/SS/Battle/skill/Prefab/skill_2" );
			prefab_list.Add( "Prefabs/SS/Battle/fever/Prefab/fever" );
			prefab_list.Add( "Prefabs/SS/Battle/fevering/Prefab/fevering" );
			prefab_list.Add( "Prefabs/SS/Battle/compCooking/Prefab/compCooking" );
			prefab_list.Add( "Prefabs/SS/Battle/judge/Prefab/judgeStart_1" );
			prefab_list.Add( "Prefabs/SS/Battle/judge/Prefab/judgeStart_2" );
			prefab_list.Add( "Prefabs/SS/Battle/pieceDropPre/Prefab/pieceDropPre_1" );
			prefab_list.Add( "Prefabs/SS/Battle/pieceDropPre/Prefab/pieceDropPre_2" );
			prefab_list.Add( "Prefabs/SS/Battle/winLose/Prefab/winLose_1" );
			prefab_list.Add( "Prefabs/SS/Battle/winLose/Prefab/winLose_2" );
			prefab_list.Add( "Prefabs/SS/Battle/pieceDrop/Prefab/pieceDrop_1" );
			prefab_list.Add( "Prefabs/SS/Battle/pieceDrop/Prefab/pieceDrop_2" );

			//----------------------------
			// サウンド.
			//----------------------------
			sound_list.Add( "BGMThemeShow" );
			sound_list.Add( "SeSkillAct" );
			sound_list.Add( "SeSkillMainOn" );
			sound_list.Add( "SeSkillSupportOn" );
			sound_list.Add( "SeTnsDown" );
			sound_list.Add( "SeTnsUp" );
			sound_list.Add( "SeCntDown" );
			sound_list.Add( "SeEffEx" );
			sound_list.Add( "SeEffGood" );
			sound_list.Add( "SeEffMiss" );
			sound_list.Add( "SeMkrConttact" );
			sound_list.Add( "SeItemGet" );
		} else if( AppBattleResumeDataContainer.IsBattleResult( location ) ) {
			//-------------------------------------------------------
			// リザルト.
			//-------------------------------------------------------
			SetBattleResult( ref sound_list, ref atlas_list, ref prefab_list );
		}

		//-------------------

		// 総数.
		m_load_max += atlas_list.GetCount() + prefab_list.GetCount() + sound_list.GetCount();

		// 処理開始時刻を取得.
		float time = aeTime.GetRealtimeSinceStartup();

		// ロード処理.
		for( int i = 0; i < atlas_list.GetCount(); i++ ) {
			// The returned object is not kept here; what remains is the cache entry GetResource
			// adds for a non-null result. For the in-game lists, m_load_max is 5 atlases + 34
			// prefabs + 12 sounds = 51.
			AppBattleObject.GetBattleResource().GetResource<UIAtlas>( atlas_list[ i ] );
			// The counter goes up whether or not an asset was found, so it reaches m_load_max once
			// all three loops finish.
			m_load_num++;

			// 現在時刻を見る.
			if( ( aeTime.GetRealtimeSinceStartup() - time ) > limit_time ) {
				// The timer restarts after the yield, so the time spent waiting is not charged to
				// the next slice.
				yield return 0;

				// 処理開始時刻を取得.
				time = aeTime.GetRealtimeSinceStartup();
			}
		}
		for( int i = 0; i < prefab_list.GetCount(); i++ ) {
			AppBattleObject.GetBattleResource().GetResource<GameObject>( prefab_list[ i ] );
			m_load_num++;

			// 現在時刻を見る.
			if( ( aeTime.GetRealtimeSinceStartup() - time ) > limit_time ) {
				yield return 0;

				// 処理開始時刻を取得.
				time = aeTime.GetRealtimeSinceStartup();
			}
		}
		for( int i = 0; i < sound_list.GetCount(); i++ ) {
			AppBattleObject.GetBattleResource().GetAudioClip( sound_list[ i ] );
			m_load_num++;

			// 現在時刻を見る.
			if( ( aeTime.GetRealtimeSinceStartup() - time ) > limit_time ) {
				yield return 0;

				// 処理開始時刻を取得.
				time = aeTime.GetRealtimeSinceStartup();
			}
		}
	}

	/**
	 * リザルト用ロード.
	 */
	public void ResultLoad()
	{
		// Works like Load, but the pass always takes its lists from SetBattleResult, whatever the
		// location.
		m_coroutine = aeCoroutine.Execution( InitializeResultLoad(), false );
	}

	/**
	 * リザルト用ロード.
	 */
	private IEnumerator InitializeResultLoad()
	{
		Cleanup();

		m_resource_list = new Dictionary<string, Object>();
		m_audio_list = new Dictionary<string, AudioClip>();
		m_load_num = 0;
		m_load_max = 0;

		// 一回の処理時間を見ながら.
		float limit_time = ( 1.00f / aeApplication.GetTargetFrameRate() ) * 0.50f;

		aeList<string> atlas_list = new aeList<string>( 32 );
		aeList<string> prefab_list = new aeList<string>( 32 );
		aeList<string> sound_list = new aeList<string>( 32 );
		SetBattleResult( ref sound_list, ref atlas_list, ref prefab_list );

		//-------------------

		// 総数.
		m_load_max += prefab_list.GetCount();

		// 処理開始時刻を取得.
		float time = aeTime.GetRealtimeSinceStartup();

		// ロード処理.
		for( int i = 0; i < prefab_list.GetCount(); i++ ) {
			AppBattleObject.GetBattleResource().GetResource<GameObject>( prefab_list[ i ] );
			m_load_num++;

			// 現在時刻を見る.
			if( ( aeTime.GetRealtimeSinceStartup() - time ) > limit_time ) {
				yield return 0;

				// 処理開始時刻を取得.
				time = aeTime.GetRealtimeSinceStartup();
			}
		}
		for( int i = 0; i < sound_list.GetCount(); i++ ) {
			AppBattleObject.GetBattleResource().GetAudioClip( sound_list[ i ] );
			m_load_num++;

			// 現在時刻を見る.
			if( ( aeTime.GetRealtimeSinceStartup() - time ) > limit_time ) {
				yield return 0;

				// 処理開始時刻を取得.
				time = aeTime.GetRealtimeSinceStartup();
			}
		}
	}

	/// <summary>
	/// Appends the result sound, five result prefabs, and one atlas name for each distinct dropped
	/// item. The caller's lists are added to, not replaced.
	/// </summary>
	private void SetBattleResult( ref aeList<string> sound_list, ref aeList<string> atlas_list, ref aeList<string> prefab_list )
	{
		//----------------------------
		// サウンド.
		//----------------------------
		sound_list.Add( "BGMBtlResult" );

		//----------------------------
		// プレハブ.
		//----------------------------
		prefab_list.Add( "Prefabs/Battle/Result/LvUP" );
		prefab_list.Add( "Prefabs/Battle/Result/RankUP" );
		prefab_list.Add( "Prefabs/Menu/Gimmick/AutoEnhance" );
		prefab_list.Add( "Prefabs/UI/NewItemGet" );
		prefab_list.Add( "Prefabs/Menu/Gimmick/Piece" );

		//----------------------------
		// ドロップ分.
		//----------------------------
		System.Collections.Generic.List<AppWaveMasterData> wmd_list = AppBattleData.GetWaveMasterData();
		for( int i = 0; i < wmd_list.Count; i++ ) {
			// Ids of 0, and ids with no item master, are skipped.
			for( int j = 0 ; j < wmd_list[ i ].GetDropItemIds().Length ; ++j ) {
				int item_id = wmd_list[ i ].GetDropItemIds()[ j ];
				if( item_id == 0 ) {
					continue;
				}
				AppItemMasterData imd = AppBattleData.GetItemMasterData( item_id );
				if( null == imd ) {
					continue;
				}
				string url = AppModuleItemHelper.GetAtlasName( imd );
				// Names are deduplicated, so if two waves drop items from the same atlas, that
				// atlas is listed once.
				if( !atlas_list.Contains( url ) ) {
					atlas_list.Add( url );
				}
			}
		}
	}

	/**
	 * 片付け.
	 */
	private void Cleanup()
	{
		// アセットバンドルマネージャ分.
		if( m_resource_list != null ) {
			// Cached prefabs and atlases are only forgotten, not unloaded; the audio clips below
			// are unloaded one by one before their dictionary is dropped.
			m_resource_list.Clear();
			m_resource_list = null;
		}

		// 実体生成してたやつ.
		if( m_audio_list != null ) {
			foreach( KeyValuePair<string, AudioClip> data in m_audio_list ) {
				if( data.Value != null ) {
					aeResource.UnloadAsset( data.Value );
				}
			}
			m_audio_list.Clear();
			m_audio_list = null;
		}
	}

	/**
	 * プレファブ実体を削除.
	 */
	public void ClearPrefabInstance( string key )
	{
		// Requires a started load pass. Before any pass, or after Cleanup, m_resource_list is null
		// and this throws NullReferenceException; HasLoad and HasAudio share that precondition.
		if( m_resource_list.ContainsKey( key ) ) {
			m_resource_list.Remove( key );
		}
	}

	/**
	 * このリソースをロード済みか判定.
	 */
	private bool HasLoad( string key )
	{
		return m_resource_list.ContainsKey( key );
	}

	/**
	 * このサウンドをロード済みか判定.
	 */
	private bool HasAudio( string key )
	{
		return m_audio_list.ContainsKey( key );
	}
	//! @}


	//============================================================================
	// resource public function.
	//============================================================================
	//! @name public method.
	//! @{
	/**
	 * ゲーム用リソースを取得.
	 */
	public Type GetResource<Type>(  string file_path  ) where Type : UnityEngine.Object
	{
		// A hit returns the cached object cast to Type, so a path cached as one type must be
		// requested as that type or the cast throws. A miss loads by path and caches only a
		// non-null result, so a missing asset is looked up again on every call.
		Type result = ( Type )null;

		// すでに展開済みか判定.
		if( HasLoad( file_path ) ) {
			result = ( Type )m_resource_list[ file_path ];
		} else {

			result = aeResource.Load<Type>( file_path );

			// 登録.
			if( result != null ) {
				m_resource_list.Add( file_path, result );
			}
		}

		return result;
	}

	public Type GetResource<Type>( AppItemMasterData item_master ) where Type : UnityEngine.Object
	{
		if( null == item_master ) {
			return ( Type )null;
		}
		// Item icons resolve to "NGUI/Item/" plus GetDlrIdstr and go through the same cache; a
		// null master gives null.
		return GetResource<Type>( string.Format( "NGUI/Item/{0}", item_master.GetDlrIdstr() ) );
	}

	/// <summary>
	/// The cache key is the sound id, not the file path. A miss resolves the path through
	/// aeSoundFile; an unknown id or an empty path returns null without caching.
	/// </summary>
	public AudioClip GetAudioClip( string id  )
	{
		AudioClip result = null;

		// すでに展開済みか判定.
		if( HasAudio( id ) ) {
			result = m_audio_list[ id ];
		} else {
			// サウンドデータ取得.
			aeSound.aeSoundFileData sound_file = aeSound.aeSoundFile.GetFileData( id );
			if( sound_file == null ) {
				return result;
			}

			string path = sound_file.GetPath();
			if( string.IsNullOrEmpty( path ) ) {
				return result;
			}

			result = aeResource.Load<AudioClip>( path );

			// 登録.
			if( result != null ) {
				m_audio_list.Add( id, result );
			}
		}

		return result;
	}

	/// <summary>
	/// Reads the clip from the battle's resource object. When the name has no file data, the
	/// volume, priority, pan, pause and replay times are 0 and looping is off; an id missing from
	/// the table therefore yields silent settings with a null clip.
	/// </summary>
	public static aeSound.aeSoundData GetSoundData( string name )
	{
		// サウンドデータ.
		aeSound.aeSoundFileData file_data = aeSound.aeSoundFile.GetFileData( name );

		// 再生データ作成.
		aeSound.aeSoundData sound_data = new aeSound.aeSoundData();
		sound_data.SetClip( AppBattleObject.GetBattleResource().GetAudioClip( name ) );			// 音ごと.
		sound_data.SetVolume( ( file_data == null ) ? 0.00f : file_data.GetVolume() );			// 音量倍率. ボイスを大きくしたり表現用.
		sound_data.SetMasterGroupVolumeRate( 1.00f );											// グローバル音量倍率.
		sound_data.SetGroupVolumeRate( 1.00f );													// グループ音量倍率.
		sound_data.SetPriority( ( file_data == null ) ? 0 : file_data.GetPriority() );			// 優先度.
		sound_data.SetLoop( ( file_data != null ) ? file_data.IsLoop() : false );				// ループ再生.
		sound_data.SetPitch( 1.00f );															// ピッチ.
		sound_data.SetPan( ( file_data == null ) ? 0f : file_data.GetPan() );					// 左右調整.
		sound_data.SetPauseTime( ( file_data == null ) ? 0f : file_data.GetPauseTime() );		// 再生の遅延.
		sound_data.SetRePlayTime( ( file_data == null ) ? 0f : file_data.GetRePlayTime() );		// 何秒間は優先.
		sound_data.SetPosition( Vector3.zero );													// 3Dサウンドの時の位置.
		sound_data.SetTransform( null );														// 指定したいだ場合トランスフォーム.
		sound_data.SetCallBack( null );															// コールバック.

		return sound_data;
	}
	//! @}

	//============================================================================
	// member variable.
	//============================================================================
	//! @name member variable.
	//! @{
	private aeCoroutine m_coroutine = null;										///< コルーチン.

	/// <summary>
	/// Values are stored as Object and cast back by GetResource.
	/// </summary>
	Dictionary<string, Object> m_resource_list = null;							///< リソースリスト.
	Dictionary<string, AudioClip> m_audio_list = null;							///< オーディオクリップリスト.
	private int m_load_num = 0;													///< ロード数.
	private int m_load_max = 0;													///< ロード数最大.
	//! @}
};
