/// <summary>
/// サウンド グループ ベース.
/// 
/// 2012/07/06.
/// </summary>
using UnityEngine;

using aeUnityEngine;

namespace aeSound {
	/// <summary>
	/// Runs a fixed pool of sound channels for one group: each channel is an aeSoundObject on its
	/// own child object, and every started sound gets a new handle ID that later calls use to find
	/// its channel. Generate builds the pool, and m_sounds exists only after it has run.
	/// GetSoundDataSet turns a file-table name into playback settings, and the Play, Fade and
	/// ChangePlay bases pick a channel and hand the data to it. Exection has to be called
	/// repeatedly, since that is where channels detect the end of a sound, fire callbacks and
	/// follow transforms.
	/// </summary>
	public class aeSoundGroupBase : aeBase {
		private GameObject			m_group_object;								// グループゲームオブジェクト参照
		protected aeSoundObject[]	m_sounds;									// UnityException:モノビヘイビア継承の為NEWしちゃ駄目
		/// <summary>
		/// Static, so IDs keep rising across every group instance and never repeat between groups;
		/// -1 is the failure value.
		/// </summary>
		private static long			m_handle_id;								// ハンドルID.
		/// <summary>
		/// Shared by all groups; seeded once by whichever group runs Generate first.
		/// </summary>
		private static aeRandom.aeMTRandGenerator m_rand;

		/// <summary> グループ ボリューム割合値 </summary>
		protected float				m_group_volume_rate	= 1f;					// 100%.

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public aeSoundGroupBase() {
		}

		/// <summary>
		/// サウンド解放.
		/// </summary>
		public override void Dispose() {
			base.Dispose();

			// サウンド情報削除.
			if( m_sounds != null ) {
				for( int i = 0; i < m_sounds.Length; i++ ) {
					aeGameObject.Delete( m_sounds[i].GetGameObject() );
					m_sounds[i] = null;
				}
				m_sounds = null;
			}

			// グループ ゲームオブジェクトを削除.
			if( m_group_object != null ) {
				aeGameObject.Delete( m_group_object );
			}
		}

		/// <summary>
		/// サウンドデータ 初期化.
		/// </summary>
		protected aeSoundData GetInitializeSoundData() {
			return new aeSoundData();
		}

		/// <summary>
		/// サウンドデータ 設定.
		/// </summary>
		protected aeSoundData GetSoundDataSet( string				name,
											   float				master_group_voulme_rate,
											   float				group_voulme_rate,
											   Vector3				position,
											   Transform			transform,
											   aeSoundData.CallBack	call_back ) {
			// A name missing from the table gives null, and each setter below falls back: null
			// clip, volume 0, pitch 1, no loop.
			aeSoundFileData file_data			= GetAudioFileData( name );
			aeSoundData sound_data				= new aeSoundData();
			sound_data.SetClip					( file_data == null ? null : aeResource.Load<AudioClip>( file_data.GetCacheType(), file_data.GetPath() ) );
			sound_data.SetVolume				( file_data == null ? 0f : file_data.GetVolume() );
			sound_data.SetMasterGroupVolumeRate	( master_group_voulme_rate );
			sound_data.SetGroupVolumeRate		( group_voulme_rate );
			sound_data.SetPriority				( file_data == null ? 0 : file_data.GetPriority() );
			sound_data.SetLoop					( file_data != null && file_data.IsLoop() == true );
			// A new pitch is drawn between the entry's min and max on every call, so repeated
			// plays of one name can differ.
			sound_data.SetPitch					( file_data == null ? 1f : m_rand.Range( file_data.GetMinPitch(), file_data.GetMaxPitch() ) );
			sound_data.SetPan					( file_data == null ? 0f : file_data.GetPan() );
			sound_data.SetPauseTime				( file_data == null ? 0f : file_data.GetPauseTime() );
			sound_data.SetRePlayTime			( file_data == null ? 0f : file_data.GetRePlayTime() );
			sound_data.SetPosition				( position );
			sound_data.SetTransform				( transform );
			sound_data.SetCallBack				( call_back );
			return sound_data;
		}

		/// <summary>
		/// サウンドデータ 設定.
		/// </summary>
		protected aeSoundData GetSoundDataSet( aeSoundData			data,
											   float				master_group_voulme_rate,
											   float				group_voulme_rate,
											   Vector3				position,
											   Transform			transform,
											   aeSoundData.CallBack	call_back ) {
			// Changes the caller's instance in place and returns it; clip, volume, pitch and loop
			// stay as they were.
			data.SetMasterGroupVolumeRate	( master_group_voulme_rate );
			data.SetGroupVolumeRate			( group_voulme_rate );
			data.SetPosition				( position );
			data.SetTransform				( transform );
			data.SetCallBack				( call_back );
			return data;
		}

		/// <summary>
		/// 生成.
		/// </summary>
		virtual public void Create( GameObject master_object ) {
		}

		// ----------------------------------------

		/// <summary>
		/// 生成.
		/// </summary>
		protected void Generate( GameObject master_object, int channel, string group_name ) {
			// グループゲームオブジェクトを生成.
			if( m_group_object == null ) {
				// The null check makes a second Generate on the same group keep its existing
				// channels and ignore the new channel count.
				m_group_object		= aeGameObject.Create( group_name );
				aeGameObject.DontDeleteOnLoad( m_group_object );
				aeGameObject.AddChild( master_object, m_group_object );

				// サウンド情報生成.
				m_sounds			= new aeSoundObject[channel];
				for( int i = 0; i < channel; i++ ) {
					// Channel objects are named group name plus index, e.g. a group named
					// "__aeBGM" with 2 channels gets "__aeBGM0" and "__aeBGM1".
					GameObject object_obj		= aeGameObject.Create( group_name + i.ToString() );
					m_sounds[i]					= aeGameObject.AddComponent<aeSoundObject>( object_obj );
					m_sounds[i].Create();
					aeGameObject.AddChild( m_group_object, object_obj );
					aeGameObject.DontDeleteOnLoad( object_obj );
				}
			}

			// 疑似乱数生成初期化.
			if( m_rand == null ) {
				// The casts drop fractions, e.g. 2.7 seconds since startup seeds with 2.
				m_rand = new aeRandom.aeMTRandGenerator( new ulong[3] { (ulong)aeTime.GetRealtimeSinceStartup(),
																		(ulong)aeTime.GetDeltaTime(),
																		(ulong)aeTime.GetFixedTime() } );
			}
		}

		// ----------------------------------------

		/// <summary>
		/// FileName名よりファイル情報取得.
		/// </summary>
		public aeSoundFileData GetAudioFileData( aeSoundFileName.eList name ) {
			// The enum member name is the lookup key, so it has to match the table entry exactly.
			return( GetAudioFileData( name.ToString() ) );
		}

		/// <summary>
		/// FileName名よりファイル情報取得.
		/// </summary>
		private aeSoundFileData GetAudioFileData( string name ) {
			return( aeSoundFile.GetFileData( name ) );
		}

		// ----------------------------------------

		/// <summary>
		/// NEXTハンドル取得.
		/// </summary>
		protected static long GetNextHandleID() {
			// モノビヘイビア削除用ID取得.
			m_handle_id++;
			// Pre-increment, so the first handle handed out is 1.
			return( m_handle_id );
		}

		/// <summary>
		/// 使用ハンドルIDが何か取得.
		/// </summary>
		protected long GetUseHandleId() {
			// Returns the handle of the lowest-index channel that is playing, or -1; BGM
			// ChangePlay uses it as the sound to fade out.
			for( int i = 0; i < m_sounds.Length; i++ ) {
				if( m_sounds[i].IsPlaying() == true ) {
					return( m_sounds[i].GetHandleID() );
				}
			}
			return( -1 );
		}

		/// <summary>
		/// 空いているチャンネルを取得.
		/// </summary>
		private int GetEmptyChannel() {
			// A channel paused through Pause still counts as busy, because its source keeps
			// playing at zero volume.
			for( int i = 0; i < m_sounds.Length; i++ ) {
				if( m_sounds[i].IsPlaying() == false ) {
					return i;
				}
			}
			return( -1 );
		}

		/// <summary>
		/// 空いている or LOOPでないものを取得.
		/// </summary>
		private int GetOnceChannel( aeSoundData data ) {
			// 進める判定時間 1/30フレーム分の時間(秒).
			float play_judge_time		= 1f / 60f * 2f;
			// すでに優先している音が鳴っていたら早期リターン.
			for( int i = 0; i < m_sounds.Length; i++ ) {
				// Blocks stacking the same clip: 2/60 is about 0.033 s, so a clip started at 10.00
				// and requested again at 10.02 gives -1.
				if( m_sounds[i].IsPlaying() == true
				 && m_sounds[i].GetAudio().clip == data.GetClip()// 同じ物であり.
				 && m_sounds[i].GetPlayTime() >= aeTime.GetTime() - play_judge_time ) {// 進める判定時間を過ぎていたら.
					return -1;
				}
			}

			// Victim search: only non-looping, playing channels whose priority value is at least
			// the request's are candidates; the largest value wins and ties go to the earliest
			// start. E.g. request 2, A (3, started 5.0), B (3, started 4.0) gives B.
			int channel				= -1;
			int priority			= data.GetPriority();
			float play_time			= 999999999f;
			for( int i = 0; i < m_sounds.Length; i++ ) {
				// ループでない時.
				if( m_sounds[i].GetAudio().loop == false
				 && m_sounds[i].IsPlaying() == true ) {
					// 小さい値をセット.
					if( priority < m_sounds[i].GetPriority() ) {
						priority		= m_sounds[i].GetPriority();
						channel			= i;
						play_time		= m_sounds[i].GetPlayTime();
					}
					// 優先度が同じ時.
					else if( priority == m_sounds[i].GetPriority() ) {
						// 古い方を潰す.
						if( play_time > m_sounds[i].GetPlayTime() ) {
							channel		= i;
							play_time	= m_sounds[i].GetPlayTime();
						}
					}
				}
				// ソレ以外.
				if( m_sounds[i].IsPlaying() == false ) {
					// Any idle channel wins at once, even after a victim was noted.
					return i;
				}
			}
			// ループが見つかって、再生時間が古いもの.
			return( channel );
		}

		/// <summary>
		/// ハンドルからチャンネル取得.
		/// </summary>
		private int GetChannel( long handle_id ) {
			// A channel keeps its handle after its sound ends, so an old handle still finds it
			// until another sound takes that channel.
			for( int i = 0; i < m_sounds.Length; i++ ) {
				if( m_sounds[i].GetHandleID() == handle_id ) {
					return i;
				}
			}
			return( -1 );
		}

		/// <summary>
		/// サウンドデータより同じサウンドがなっているチャンネルを取得.
		/// </summary>
		protected int GetSameSoundChannel( aeSoundData data ) {
			for( int i = 0; i < m_sounds.Length; i++ ) {
				// Compares the clip still held by each source, so idle channels that last played
				// this clip match too.
				if( m_sounds[i].GetAudioClip() == data.GetClip() ) {
					return i;
				}
			}
			return( -1 );
		}

		// ----------------------------------------

		/// <summary>
		/// ハンドルから再生中か取得.
		/// </summary>
		public bool IsPlaying( long handle_id ) {
			int channel				= GetChannel( handle_id );
			if( channel == -1 ) {
				return false;
			}
			return m_sounds[channel].IsPlaying();
		}

		/// <summary>
		/// 再生.
		/// </summary>
		protected long PlayBase( aeSoundData data ) {
			// Looping sounds only take an idle channel and never replace another sound; one-shots
			// may replace one.
			int channel				= ( data.IsLoop() == false ) ? GetOnceChannel( data ) : GetEmptyChannel();
			if( channel != -1 ) {
				// 再生.
				return m_sounds[channel].Play( GetNextHandleID(), data );
			}
			// No handle is consumed when no channel is available.
			return( -1 );
		}

		/// <summary>
		/// 再開.
		/// </summary>
		public bool RePlay( long handle_id ) {
			int channel				= GetChannel( handle_id );
			if( channel != -1 ) {
				// Fades back in over the data's replay time.
				m_sounds[channel].RePlay();
				return true;
			}
			return false;
		}

		/// <summary>
		/// ポーズ.
		/// </summary>
		public bool Pause( long handle_id ) {
			int channel				= GetChannel( handle_id );
			if( channel != -1 ) {
				// Fades to silence over the data's pause time without stopping the source.
				m_sounds[channel].Pause();
				return true;
			}
			return false;
		}

		/// <summary>
		/// 停止.
		/// </summary>
		public void Stop() {
			for( int i = 0; i < m_sounds.Length; i++ ) {
				if( m_sounds[i].IsPlaying() == true ) {
					m_sounds[i].Stop();
				}
			}
		}

		/// <summary>
		/// 停止.
		/// </summary>
		public bool Stop( long handle_id ) {
			int channel				= GetChannel( handle_id );
			if( channel != -1 ) {
				m_sounds[channel].Stop();
				return true;
			}
			return false;
		}

		/// <summary>
		/// ボリューム設定.
		/// </summary>
		/// <param name="volume">volume .</param>
		public void SetValume( float volume ) {
			for( int i = 0; i < m_sounds.Length; i++ ) {
				if( m_sounds[i].IsPlaying() == true ) {
					// Sets the base volume, which the channel still multiplies by the master and
					// group rates.
					m_sounds[i].SetVolume( volume );
				}
			}
		}

		/// <summary>
		/// ボリューム設定.
		/// </summary>
		/// <param name="handle_id">ハンドルID.</param>
		/// <param name="volume">volume .</param>
		public bool SetVolume( long handle_id, float volume ) {
			int channel				= GetChannel( handle_id );
			if( channel != -1 ) {
				m_sounds[channel].SetVolume( volume );
				return true;
			}
			return false;
		}

		/// <summary>
		/// ミュートフラグ設定.
		/// </summary>
		public void SetMuteFlag( bool flag ) {
			for( int i = 0; i < m_sounds.Length; i++ ) {
				// Applies to idle channels as well and stays on their sources for later plays.
				m_sounds[i].GetAudio().mute = flag;
			}
		}

		/// <summary>
		/// グループ ボリューム割合値 設定.
		/// </summary>
		public void SetGroupVolumeRate( float group_rate ) {
			// The stored rate feeds later GetSoundDataSet calls; channels that have no data are
			// skipped.
			m_group_volume_rate = group_rate;
			for( int i = 0; i < m_sounds.Length; i++ ) {
				m_sounds[i].SetGroupVolumeRate( group_rate );
			}
		}

		/// <summary>
		/// グループ ボリューム割合値 取得.
		/// </summary>
		public float GetGroupVolumeRate() {
			return m_group_volume_rate;
		}

		/// <summary>
		/// フェード再生.
		/// </summary>
		protected long FadeInBase( aeSoundData data, float time ) {
			int channel				= GetEmptyChannel();
			if( channel != -1 ) {
				long handle_id		= GetNextHandleID();
				m_sounds[channel].FadeIn( handle_id, data, time );
				return handle_id;
			}
			return( -1 );
		}

		/// <summary>
		/// フェードアウト再生.
		/// </summary>
		protected long FadeOutBase( aeSoundData data, float time ) {
			// Starts a new sound on an idle channel at full play volume, fades it to zero and then
			// stops it.
			int channel				= GetEmptyChannel();
			if( channel != -1 ) {
				long handle_id		= GetNextHandleID();
				m_sounds[channel].FadeOut( handle_id, data, time );
				return handle_id;
			}
			return( -1 );
		}

		/// <summary>
		/// フェード停止
		/// </summary>
		public bool FadeOut( long handle_id, float time ) {
			int channel				= GetChannel( handle_id );
			if( channel != -1 ) {
				// The channel's existing data is reused; only the volume is faded and then the
				// sound stops.
				m_sounds[channel].FadeOut( handle_id, time );
				return true;
			}
			return false;
		}

		/// <summary>
		/// フェーダー.
		/// </summary>
		protected long FaderBase( aeSoundData data, float in_time, float out_time ) {
			int channel				= GetEmptyChannel();
			if( channel != -1 ) {
				long handle_id		= GetNextHandleID();
				// Fades in over in_time and out over the last out_time seconds, both clamped to
				// the clip, e.g. a 10 s clip with 4 and 8 becomes 2 and 8.
				m_sounds[channel].Fader( handle_id, data, in_time, out_time );
				return handle_id;
			}
			return( -1 );
		}

		/// <summary>
		/// 次に再生するまで削除できないようにして鳴らす.
		/// </summary>
		protected long ChangePlayBase( long handle_id, aeSoundData data, float time ) {
			// If the handle is found, that channel first fades out what it is playing and then
			// plays the new data on the same channel; the new ID is returned at once, before the
			// fade has finished.
			int channel				= GetChannel( handle_id );
			if( channel != -1 ) {
				long new_handle_id	= GetNextHandleID();
				m_sounds[channel].ChangePlay( handle_id, new_handle_id, data, time );
				return new_handle_id;
			}
			// An unknown handle, such as -1 from GetUseHandleId, falls back to a normal play,
			// which can also return -1.
			return PlayBase( data );
		}

		/// <summary>
		/// 先頭なめた時のコール back 設定.
		/// </summary>
		public bool SetCallBackOfTerminate( long handle_id, aeSoundData.CallBack call_back ) {
			int channel				= GetChannel( handle_id );
			if( channel != -1 ) {
				// The callback runs once when the channel stops or is found idle in Exection, and
				// is then cleared.
				m_sounds[channel].SetCallBackOfTerminate( call_back );
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// 実行.
		/// </summary>
		public void Exection() {
			for( int i = 0; i < m_sounds.Length; i++ ) {
				// Each channel fires its end callback, follows its transform and starts a Fader
				// fade-out when one is due.
				m_sounds[i].Exection();
			}
		}

	} // public class aeSoundGroupBase : aeBase {
} // namespace aeSound .
