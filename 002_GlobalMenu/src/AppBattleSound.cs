/*
 * Loads the battle's BGM and voice clips through the asset bundle manager and hands them out as
 * sound data. AppBattleSound picks a BGM set by whether any wave is a boss wave, adds unit start
 * voices, the first unit's end voice and each wave examiner's piece drop voice, and creates one
 * AppBattleSoundData per distinct file name. Each entry stores its clip when its load callback
 * fires, and IsLoadEnd polls all entries. BGM entries are keyed by file name with the directory
 * stripped, voice entries by the name GetVoiceFileName returns, and the getters look entries up
 * the same way.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アプリのサウンド関係
/// </summary>
public class AppBattleSound : aeBase
{
	/// <summary>
	/// One entry per distinct file name; BGM keys are stripped by GetFileName, voice keys are kept
	/// as returned.
	/// </summary>
	private aeList< AppBattleSoundData >		m_data;

	/**
	 * Constructor
	 */
	public AppBattleSound()
	{
	}

	/**
	 * Dispose
	 */
	public override void Dispose()
	{
		// 破棄通知
		base.Dispose();

		// 破棄
		Cleanup();
	}

	private void Cleanup()
	{
		// データ
		if( m_data != null )
		{
			for( int i = 0; i < m_data.GetCount(); i ++ )
			{
				m_data[ i ].Dispose();
				m_data[ i ] = null;
			}
			m_data.Dispose();
			m_data = null;
		}
	}

	/// <summary>
	/// Returns the text after the last slash of the registered path: a path a/b/c gives c, and a
	/// path without a slash comes back whole since LastIndexOf gives -1.
	/// </summary>
	private string GetFileName( string file_name )
	{
		aeSound.aeSoundFileData	file_data = aeSound.aeSoundFile.GetFileData( file_name );
		return file_data.GetPath().Substring( file_data.GetPath().LastIndexOf( "/" ) + 1 );
	}

	/**
	 * ロード
	 */
	public void Load( AppBattleResumeDataContainer.eResumeLocation location )
	{
		m_data = new aeList< AppBattleSoundData >( 32 );
		
		// ボスチェック
		bool	is_boss = false;
		// Example: boss flags 0, 0, 1 across three waves stop the loop at the third wave and
		// select the boss BGM set.
		for( int i = 0; i < AppBattleData.GetWaveMasterData().Count; i ++ )
		{
			if( AppBattleData.GetWaveMasterData()[ i ].GetIsBoss() == 1 )
			{
				is_boss = true;
				break;
			}
		}

		Request( location, is_boss );
	}

	/**
	 * ロード
	 */
	public void Load()
	{
		// 破棄
		Cleanup();

		m_data = new aeList< AppBattleSoundData >( 32 );
		
		// ボスチェック
		bool	is_boss = false;
		for( int i = 0; i < AppBattleData.GetWaveMasterData().Count; i ++ )
		{
			if( AppBattleData.GetWaveMasterData()[ i ].GetIsBoss() == 1 )
			{
				is_boss = true;
				break;
			}
		}

		Request( AppBattleResumeDataContainer.eResumeLocation.None, is_boss );
	}
	/**
	 * リクエスト
	 */
	private void Request( AppBattleResumeDataContainer.eResumeLocation location, bool is_boss )
	{
		aeList< string >		bgm_list = new aeList< string >( 32 );
		// In-game locations request three BGM variants of one set, battle-result locations take
		// the list from SetBattleResult, and any other location requests no BGM but still runs
		// VoiceRequest.
		if( AppBattleResumeDataContainer.IsInGame( location ) == true )
		{
			if( is_boss == true )
			{
				bgm_list.Add( "BGMBossNomal" );
				bgm_list.Add( "BGMBossLow" );
				bgm_list.Add( "BGMBossHigh" );
			}
			else
			{
				bgm_list.Add( "BGMVsNomal" );
				bgm_list.Add( "BGMVsLow" );
				bgm_list.Add( "BGMVsHigh" );
			}
		}
		else if( AppBattleResumeDataContainer.IsBattleResult( location ) == true )
		{
			SetBattleResult( ref bgm_list );
		}

		for( int i = 0; i < bgm_list.GetCount(); i ++ )
		{
			string file_name = GetFileName( bgm_list[ i ] );
			// Matched by stripped file name, so a BGM already in m_data is not requested again.
			if( IsRequestRegist( file_name ) == true )
			{
				continue;
			}
			AppBattleSoundData data = new AppBattleSoundData();
			data.BGMLoad( file_name );
			m_data.Add( data );
		}

		// Voices are requested for every location, after the BGM entries are in place.
		VoiceRequest();
	}

	/// <summary>バトルリザルトのLoad</summary>
	public void BattleResultLoad()
	{
		// Cleanup runs first so the result entries replace, rather than add to, the battle
		// entries.
		Cleanup();
		m_data = new aeList< AppBattleSoundData >( 32 );		
		BattleResultRequest();
	}

	/// <summary>Requestのバトルリザルト版</summary>
	private void BattleResultRequest()
	{
		aeList< string >		bgm_list = new aeList< string >( 32 );
		// The list holds only what SetBattleResult adds; when it is empty no entry is created and
		// IsLoadEnd returns true right away.
		SetBattleResult( ref bgm_list );
		for( int i = 0; i < bgm_list.GetCount(); i ++ )
		{
			string file_name = GetFileName( bgm_list[ i ] );
			if( IsRequestRegist( file_name ) == true )
			{
				continue;
			}
			AppBattleSoundData data = new AppBattleSoundData();
			data.BGMLoad( file_name );
			m_data.Add( data );
		}
	}

	/// <summary>バトルリザルト用のサウンド選定</summary>
	private void SetBattleResult( ref aeList<string> bgm_list )
	{
	}

	/**
	 * ボイスリクエスト
	 */
	public void VoiceRequest()
	{
		// Needs m_data to exist, since IsRequestRegist scans it; with no unit controller the
		// method returns before adding anything.
		if( AppBattleObject.GetUnitController() == null )
		{
			return;
		}

		for( int i = 0; i < AppBattleObject.GetUnitController().GetUnitCount(); i ++ )
		{
			// サポートキャラは対象外
			if( i == 3 )
			{
				continue;
			}

			// Example: with units 0 to 4, units 0, 1, 2 and 4 get a start voice and only unit 0
			// also gets an end voice.
			AppUnitMasterData master = AppBattleObject.GetUnitController().GetUnit( i ).GetUnitUserData().GetMasterData();
			if( master != null )
			{
				// 戦闘開始ボイス
				string file_name = AppAssetBundleManager.GetVoiceFileName( AppAssetBundleManager.eVoiceType.ProcessStart, master );
				if( file_name == null ||
					file_name == string.Empty )
				{
					continue;
				}
				// For unit 0 these continue statements also skip the end voice, so a missing or
				// already requested start voice means no end voice request.
				if( IsRequestRegist( file_name ) == true )
				{
					continue;
				}
				AppBattleSoundData data = new AppBattleSoundData();
				data.VoiceLoad( file_name );
				m_data.Add( data );

				if( i == 0 )
				{
					// 戦闘終了ボイス
					string file_name_end = AppAssetBundleManager.GetVoiceFileName( AppAssetBundleManager.eVoiceType.WaveEnd, master );
					if( file_name_end == null ||
						file_name_end == string.Empty ||
						IsRequestRegist( file_name_end ) == true )
					{
						// The end voice file name is checked for null or empty, like the
						// start voice.
						continue;
					}
					AppBattleSoundData data_end = new AppBattleSoundData();
					data_end.VoiceLoad( file_name_end );
					m_data.Add( data_end );
				}
			}
		}

		// 審査員のボイスデータ登録
		List< AppWaveMasterData > wave_data = AppBattleData.GetWaveMasterData();
		if( wave_data != null )
		{
			for( int i = 0; i < wave_data.Count; i ++ )
			{
				// Examiners are looked up per wave index; the same examiner in several waves
				// yields the same file name and is requested once.
				AppExaminerMasterData	master_examiner = AppBattleData.GetExaminerMasterData( i );
				if( master_examiner == null )
				{
					continue;
				}
				
				string file_name = AppAssetBundleManager.GetVoiceFileName( AppAssetBundleManager.eExaminerVoiceType.PieceDrop, master_examiner );
				if( file_name == null ||
					file_name == string.Empty )
				{
					continue;
				}
				if( IsRequestRegist( file_name ) == true )
				{
					continue;
				}
				
				AppBattleSoundData data = new AppBattleSoundData();
				data.VoiceLoad( file_name );
				m_data.Add( data );
			}
		}
	}

	/**
	 * 既にリクエストしているか
	 */
	private bool IsRequestRegist( string file_name )
	{
		// Linear scan by exact name; callers must pass the same form, stripped or not, that was
		// used when the entry was made.
		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsRequest( file_name ) == true )
			{
				return true;
			}
		}
		return false;
	}
	
	/**
	 * ロード終了チェック
	 */
	public bool IsLoadEnd()
	{
		// データがなければＯＫ
		if( m_data == null )
		{
			return true;
		}

		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsLoadEnd() == false )
			{
				return false;
			}
		}
		return true;
	}

	/**
	 * SoundDataの取得
	 */
	public aeSound.aeSoundData GetSoundData( string file_name )
	{
		if( m_data == null )
		{
			return null;
		}
		
		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			// The caller passes the registered sound key: it is stripped to find the BGM entry,
			// while the full key goes to the entry to read its file settings.
			if( m_data[ i ].IsRequest( GetFileName( file_name ) ) == true )
			{
				return m_data[ i ].GetSoundData( file_name );
			}
		}
		
		return null;
	}

	/**
	 * Voide の取得
	 */
	public aeSound.aeSoundData GetVoiceData( AppAssetBundleManager.eVoiceType type, AppUnitMasterData unit_master )
	{
		if( m_data == null )
		{
			return null;
		}
		// Voice entries are keyed by this unstripped name, matching how VoiceRequest stored them.
		string file_name = AppAssetBundleManager.GetVoiceFileName( type, unit_master );
		if( file_name == null ||
		    file_name == string.Empty )
		{
			return null;
		}
		
		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsRequest( file_name ) == true )
			{
				// Passes the entry's clip as is, which is null until that entry's callback has
				// run.
				return aeSoundManager.GetVoice().GetSoundData( m_data[ i ].GetAudioClip(), 100.0f );
			}
		}
		
		return null;
	}

	/**
	 * Voide の取得
	 */
	public aeSound.aeSoundData GetVoiceData( AppAssetBundleManager.eExaminerVoiceType type )
	{
		if( m_data == null )
		{
			return null;
		}
		
		// Only the current wave's examiner is considered, matching the per-wave piece drop voices
		// requested in VoiceRequest.
		AppExaminerMasterData	examiner_master = AppBattleData.GetExaminerMasterDataOfCurrentWave();
		if( examiner_master == null )
		{
			return null;
		}
		
		string file_name = AppAssetBundleManager.GetVoiceFileName( type, examiner_master );
		if( file_name == null ||
			file_name == string.Empty )
		{
			return null;
		}
		
		for( int i = 0; i < m_data.GetCount(); i ++ )
		{
			if( m_data[ i ].IsRequest( file_name ) == true )
			{
				return aeSoundManager.GetVoice().GetSoundData( m_data[ i ].GetAudioClip(), 100.0f );
			}
		}
		
		return null;
	}
}

/// <summary>
/// Holds one requested clip: the file name used as its match key, the AudioClip set by the
/// callback, and a completion flag.
/// </summary>
public class AppBattleSoundData : aeBase
{
	private	string		m_file_name;
	private AudioClip	m_audio;
	private	bool		m_load_end;

	/**
	 * コンストラクタ
	 */
	public AppBattleSoundData()
	{
	}

	/**
	 * 破棄
	 */
	public override void Dispose()
	{
		// 破棄通知
		base.Dispose();

		// 破棄
		if( m_audio != null )
		{
			m_audio = null;
		}
	}

	/**
	 * リクエストチェック
	 */
	public bool IsRequest( string file_name )
	{
		return m_file_name == file_name;
	}

	/**
	 * ロード終了チェック
	 */
	public bool IsLoadEnd()
	{
		// Loading ends once the request has reported back, whether or not an AudioClip came.
		return m_load_end;
	}

	/**
	 * BGMの読み込み
	 */
	public void BGMLoad( string file_name )
	{
		// All three loaders share OnLoadEnd and differ only in the manager method; the file name
		// is stored first as the match key.
		m_file_name = file_name;
		AppAssetBundleManager.RequestBGM< AudioClip >( file_name, OnLoadEnd< AudioClip >, false );
	}

	/**
	 * SEの読み込み
	 */
	public void SELoad( string file_name )
	{
		m_file_name = file_name;
		AppAssetBundleManager.RequestSE< AudioClip >( file_name, OnLoadEnd< AudioClip >, false );
	}

	/**
	 * ボイスの読み込み
	 */
	public void VoiceLoad( string file_name )
	{
		m_file_name = file_name;
		AppAssetBundleManager.RequestVoice< AudioClip >( file_name, OnLoadEnd< AudioClip >, false );
	}
	
	/**
	 * ロード終了
	 */
	private void OnLoadEnd< T >( T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error )
	{
		m_load_end = true;
		// The as cast gives null for anything but an AudioClip, so a load that delivers something
		// else still ends with m_audio null.
		m_audio = data as AudioClip;
	}

	/**
	 * オーディオクリップの取得
	 */
	public AudioClip GetAudioClip()
	{
		return m_audio;
	}

	/**
	 * ボイスデータの取得
	 */
	public aeSound.aeSoundData GetSoundData( string file_name )
	{
		// Settings come from the file data registered under file_name; with none, volume,
		// priority, pan and timing fall back to zero and looping is off.
		aeSound.aeSoundFileData file_data = aeSound.aeSoundFile.GetFileData( file_name );

		// aeSoundData の作成
		aeSound.aeSoundData data = new aeSound.aeSoundData();
		data.SetClip( m_audio );
		data.SetVolume( ( file_data == null ) ? 0.0f : file_data.GetVolume() );
		data.SetMasterGroupVolumeRate( 1.0f );	// FileData側に同情報があるためデフォルト値:1.0f
		data.SetGroupVolumeRate( 1.0f );		// FileData側に同情報があるためデフォルト値:1.0f
		data.SetPriority( ( file_data == null ) ? 0 : file_data.GetPriority() );
		data.SetLoop( ( file_data != null ) && ( file_data.IsLoop() == true ) );
		data.SetPitch( 1.0f );					// 上位層の都合上デフォルト値:1.0f
		data.SetPan( ( file_data == null ) ? 0.0f : file_data.GetPan() );
		data.SetPauseTime( ( file_data == null ) ? 0.0f : file_data.GetPauseTime() );
		data.SetRePlayTime( ( file_data == null ) ? 0.0f : file_data.GetRePlayTime() );
		data.SetPosition( Vector3.zero );		// 上位層の都合上デフォルト値:Vector3.zero
		data.SetTransform( null );				// 上位層の都合上デフォルト値:null
		data.SetCallBack( null );				// 上位層の都合上デフォルト値:null
		
		return data;
	}
}
