/// <summary>
/// サウンド オブジェクト.
/// 
/// 2012/07/06.
/// </summary>
using UnityEngine;
using System.Collections;

using aeUnityEngine;

namespace aeSound {
	/// <summary>
	/// A single channel that wraps one AudioSource. It is driven by its group, which calls Exection
	/// each frame, and by fade coroutines that write the AudioSource volume directly.
	/// </summary>
	public class aeSoundObject : aeMonoBehaviourBase {
		private enum eFade {
			In,
			Out,
		}

		/// <summary> Fader 用時間 .</summary>
		private struct stFader {
			public float			in_time;
			public float			out_time;
		};

		public enum eState {
			None		= 0,
			Play		= 1,
			Pause		= 2,
			Stop		= 3,
			Fader		= 4,
		}

		private long				m_handle_id;
		private Transform			m_target_tf;		// ターゲットの参照 .
		private AudioSource			m_audio_source;		// オーディオソース .
		private float				m_play_time;
		private aeSoundData			m_data;
		private eState				m_state;			// 状態.
		private stFader				m_fader;			// 時間設定.
		private IEnumerator			m_pause_fade;		// ポーズ用フェード.

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public aeSoundObject() {
		}
		
		/// <summary>
		/// 生成.
		/// </summary>
		public void Create() {
			// Create must run before any other member, because nearly every method reads
			// m_audio_source.
			m_audio_source			= aeGameObject.AddComponent<AudioSource>( GetGameObject() );
			m_play_time				= 0f;
			m_state					= eState.None;
		}
		
		/// <summary>
		/// ボリューム取得.
		/// </summary>
		public float GetVolume() {
			return m_data.GetVolume();
		}
		
		/// <summary>
		/// 再生ボリューム取得.
		/// </summary>
		private float GetPlayVolume() {
			// Play volume is the product of the per-sound volume, the master group rate and the
			// group rate, divided by 100. For example, volume 80 with both rates at 1 gives 0.8 on
			// the AudioSource.
			return( m_data.GetVolume() * 1f * m_data.GetMasterGroupVolumeRate() * m_data.GetGroupVolumeRate() / 100f );
		}
		
		/// <summary>
		/// 再生ボリューム設定.
		/// </summary>
		private void SetPlayVolume() {
			SetPlayVolume( GetPlayVolume() );
		}
		
		/// <summary>
		/// 再生ボリューム設定.
		/// </summary>
		private void SetPlayVolume( float volume ) {
			m_audio_source.volume = volume;
		}
		
		/// <summary>
		/// ボリューム設定.
		/// </summary>
		/// <param name="volume">volume .</param>
		public void SetVolume( float volume ) {
			if( m_data != null ) {
				m_data.SetVolume( volume );
				SetPlayVolume();
			}
		}
		
		/// <summary>
		/// グループ ボリューム割合値 設定.
		/// </summary>
		public void SetGroupVolumeRate( float rate ) {
			if( m_data != null ) {
				m_data.SetGroupVolumeRate( rate );
				SetPlayVolume();
			}
		}
		
		/// <summary>
		/// ハンドル ID 設定.
		/// </summary>
		private void SetHandleID( long handle_id ) {
			m_handle_id = handle_id;
		}

		/// <summary>
		/// ハンドル ID 取得.
		/// </summary>
		public long GetHandleID() {
			return m_handle_id;
		}

		/// <summary>
		/// ハンドル IDよりサウンドデータを設定.
		/// </summary>
		private void SetSoundData( aeSoundData data ) {
			m_data					= data;
		}
		
		/// <summary>
		/// 先頭なめた時のコール back 設定.
		/// </summary>
		public void SetCallBackOfTerminate( aeSoundData.CallBack call_back ) {
			// This reads m_data without a null check, so it needs a prior Play, FadeIn, FadeOut or
			// Fader to have set the data.
			m_data.SetCallBack( call_back );
		}
		
		/// <summary>
		/// オーディオソース 取得.
		/// </summary>
		public AudioSource GetAudio() {
			return m_audio_source;
		}
		
		/// <summary>
		/// 再生時間 取得.
		/// </summary>
		public float GetPlayTime() {
			return m_play_time;
		}
		
		/// <summary>
		/// 再生.
		/// </summary>
		public long Play( long		handle_id,
						  aeSoundData data ) {
			SetHandleID( handle_id );
			SetSoundData( data );

			m_audio_source.clip		= data.GetClip();
			m_audio_source.loop		= data.IsLoop();
			m_audio_source.pitch	= data.GetPitch();
			m_audio_source.pan		= data.GetPan();

			SetPlayVolume();

			// This timestamp is what the group compares to pick the oldest channel to take over,
			// and to skip a repeat of the same clip.
			m_play_time				= aeUnityEngine.aeTime.GetTime();

			// 座標 設定 .
			m_target_tf				= data.GetTransform();
			// With no target transform, the fixed position is used. With one, the channel starts
			// at the target and Exection keeps following it.
			if( m_target_tf == null ) {
				SetWorldPosition( data.GetPosition() );
			} else {
				SetWorldPosition( m_target_tf.position );
			}

			m_audio_source.Play();
			m_state					= eState.Play;
			return( handle_id );
		}

		/// <summary>
		/// 再開.
		/// </summary>
		public void RePlay() {
			m_state					= eState.Play;
			// The state is set to Play before the fade starts. A fade-out that is still running
			// from Pause is halted first, so it neither writes the volume nor stops the sound.
			if( m_pause_fade != null ) {
				StopCoroutine( m_pause_fade );
				m_pause_fade		= null;
			}
			StartCoroutine( FadeExecution( GetHandleID(), eFade.In, m_data, m_data.GetRePlayTime() ) );
		}

		/// <summary>
		/// ポーズ.
		/// </summary>
		public void Pause() {
			m_state					= eState.Pause;
			// Pause only fades the volume down. The state stays Pause, so the fade-out coroutine
			// leaves the AudioSource playing at zero volume.
			m_pause_fade			= FadeExecution( GetHandleID(), eFade.Out, m_data, m_data.GetPauseTime() );
			StartCoroutine( m_pause_fade );
		}

		/// <summary>
		/// 停止.
		/// </summary>
		public void Stop() {
			if( m_audio_source != null ) {
				m_audio_source.Stop();
			}
			Terminate();
		}
		
		/// <summary>
		/// オーディオソースが再生しているか取得.
		/// </summary>
		public bool IsPlaying() {
			// 元オーディオソースがなかったら再生中じゃない.
			if( m_audio_source == null ) {
				return( false );
			}
			// 再生中じゃなかったら再生中じゃない.
			if( m_audio_source.isPlaying == false ) {
				return( false );
			}
			return( true );
		}

		/// <summary>
		/// オーディオソースのピッチ取得.
		/// </summary>
		public float GetPitch() {
			// オーディオソースがなかったら.
			if( m_audio_source == null ) {
				return 1f;
			}
			// オーディオソースのピッチ値取得.
			return m_audio_source.pitch;
		}

		/// <summary>
		/// オーディオソースのパン取得.
		/// </summary>
		public float GetPan() {
			// オーディオソースがなかったら.
			if( m_audio_source == null ) {
				return 0f;
			}
			// オーディオソースのパン値取得.
			return m_audio_source.pan;
		}

		/// <summary>
		/// オーディオソースのループフラグ取得.
		/// </summary>
		public bool IsLoop() {
			// オーディオソースがなかったら.
			if( m_audio_source == null ) {
				return false;
			}
			// オーディオソースのループフラグ取得.
			return m_audio_source.loop;
		}
		
		/// <summary>
		/// オーディオクリップ 取得.
		/// </summary>
		public AudioClip GetAudioClip() {
			// オーディオソースがなかったら.
			if( m_audio_source == null ) {
				return null;
			}
			// オーディオソースのクリップ取得.
			return m_audio_source.clip;
		}

		/// <summary>
		/// 再生時間 取得.
		/// </summary>
		public float GetAudioLength() {
			// The clip test uses Unity's object bool conversion, so a destroyed clip also counts
			// as missing and gives a length of 0.
			if( m_data == null || m_data.GetClip() == false ) {
				return 0f;
			}
			return m_data.GetClip().length;
		}

		/// <summary>
		/// 優先度取得.
		/// </summary>
		public int GetPriority() {
			if( m_data == null ) {
				return 0;
			}
			return m_data.GetPriority();
		}
		
		/// <summary>
		/// フェード再生.
		/// </summary>
		public void FadeIn( long		handle_id,
							aeSoundData data,
							float		time ) {
			SetHandleID( handle_id );
			SetSoundData( data );
			StartCoroutine( FadeExecution( handle_id, eFade.In, data, time ) );
		}

		/// <summary>
		/// ループフェードアウト.
		/// </summary>
		public void FadeOut( long		handle_id,
							 aeSoundData data,
							 float		time ) {
			SetHandleID( handle_id );
			SetSoundData( data );
			StartCoroutine( FadeExecution( handle_id, eFade.Out, data, time ) );
		}
		
		/// <summary>
		/// ループフェードアウト.
		/// </summary>
		public void FadeOut( long		handle_id,
							 float		time ) {
			StartCoroutine( FadeExecution( handle_id, eFade.Out, m_data, time ) );
		}
		
		/// <summary>
		/// フェーダー.
		/// </summary>
		public void Fader( long			handle_id,
						   aeSoundData	data,
						   float		in_time,
						   float		out_time ) {
			SetSoundData( data );

			m_fader.in_time			= in_time;
			m_fader.out_time		= out_time;

			// 再生時間を取得.
			float audio_len			= GetAudioLength();

			// 出す時間が曲より長かったら補正する.
			if( out_time > audio_len ) {
				out_time			= audio_len;
			}
			// 出すIN時間と出すOUT時間が曲より長かったらINを補正する.
			if( in_time + out_time > audio_len ) {
				in_time				= audio_len - out_time;
			}

			// 出す時間が0秒なら.
			if( in_time <= 0f ) {
				SetHandleID( handle_id );
				StartCoroutine( FadeExecution( handle_id, eFade.Out, m_data, out_time ) );
				return;
			}

			Play( handle_id, data );		// 鳴らす.

			// Play sets the state to Play, so the Fader state has to be set after it. Exection
			// only watches for the timed fade-out while the state is Fader.
			m_state					= eState.Fader;	// 状態を切替え.

			// フェード.
			StartCoroutine( FadeExecution( handle_id, eFade.In, m_data, in_time ) );
		}

		/// <summary>
		/// フェードイン アウト 実行.
		/// </summary>
		private IEnumerator FadeExecution( long			handle_id,
										   eFade		type,
										   aeSoundData	data,
										   float		time ) {
			// The current play volume is applied first, so a fade-in starts from the target level
			// rather than a leftover faded value. The next Lerp step then brings it down to near
			// 0.
			SetPlayVolume();

			// スタートエンド ボリューム設定.
			float start				= ( type == eFade.In ? 0f : GetPlayVolume() );
			float end				= ( type == eFade.In ? GetPlayVolume() : 0f );

			// カウント値設定.
			float count				= ( time > 0f ? 0f : 1f );
			// フェード用加算値設定.
			float step				= ( time > 0f ? (1f / time / data.GetPitch() ) : 1f );

			// 初期状態か停止中だったらサウンドを再生をさせる.
			if( m_state == eState.None || m_state == eState.Stop ) {
				Play( handle_id, data );
			}

			while( count <= 1f ) {
				// 再生中じゃなかったら無理矢理ループを止める(コールチンなので).
				if( IsPlaying() == false ) {
					break;
				}

				count				+= step * aeTime.GetDeltaTime();
				SetPlayVolume( Mathf.Lerp( start, end, count ) );

				yield return null;
			}

			// フェードOUT の場合.
			if( type == eFade.Out ) {
				// ポーズしてる時にStop() が来ないために ポーズじゃない時に停止する.
				if( m_state != eState.Pause ) {
					Stop();
				}
			}
		}
		
		/// <summary>
		/// 次に再生するまで削除できないようにして鳴らす.
		/// </summary>
		public void ChangePlay( long		old_handle_id,
								long		new_handle_id,
								aeSoundData	data,
								float		time ) {
			StartCoroutine( ChangePlayExecution( old_handle_id, new_handle_id, data, time ) );
		}
		
		/// <summary>
		/// 次に再生するまで削除できないようにして鳴らす 実行.
		/// </summary>
		private IEnumerator ChangePlayExecution( long		old_handle_id,
												 long		new_handle_id,
												 aeSoundData data,
												 float		time ) {
			// 鳴っていたら.
			if( IsPlaying() == true ) {
				// フェードアウトを実行させる.
				yield return StartCoroutine( FadeExecution( old_handle_id, eFade.Out, m_data, time ) );
			}
			
			// 鳴らします.
			Play( new_handle_id, data );
		}

		/// <summary>
		/// 実行.
		/// </summary>
		public void Exection() {
			// サウンドデータがない時.
			if( m_data == null ) {
				return;
			}

			// 鳴っていなかったら.
			if( IsPlaying() == false ) {
				Terminate();
				return;
			}

			// 追従先が登録されていたら追従させる.
			if( m_data.GetTransform() != null ) {
				SetWorldPosition( m_data.GetTransform().position );
			}

			// フェーダー処理の場合.
			if( m_state == eState.Fader ) {
				// 段々不明確の為タイムチェック.
				if( m_fader.out_time > 0f ) {
					// オーディオ再生時間からどれだけ経っているか.
					if( GetAudioLength() - m_audio_source.time <= m_fader.out_time ) {
						StartCoroutine( FadeExecution( GetHandleID(), eFade.Out, m_data, m_fader.out_time ) );
						m_fader.out_time = 0f;
					}
				}
			}
		}

		/// <summary>
		/// 先頭なめた時のためのコールバック.
		/// </summary>
		private void Terminate() {
			if( m_data != null ) {
				if( m_data.GetCallBack() != null ) {
					// The callback is cleared after being called, so it fires at most once per
					// sound, even though both Stop and Exection reach this point.
					m_data.GetCallBack().Invoke();
					m_data.SetCallBack( null );
				}
			}
			m_state					= eState.Stop;
		}

		/// <summary>
		/// 再生状態取得.
		/// </summary>
		public eState GetState() {
			return m_state;
		}
		
	} // public class aeSoundObject .
} // namespace aeSound .
