/// <summary>
/// BGM用サウンド グループ.
/// 
/// 2012/08/24.
/// </summary>
using UnityEngine;

using aeUnityEngine;

namespace aeSound {
	/// <summary>
	/// Background music group with two channels, so an outgoing track can fade out while another
	/// one plays.
	/// </summary>
	public class aeSoundGroupBGM : aeSoundGroupBase {
		private const int CHANNEL_MAX = 2;							// チャンネル数.
		private const string GROUP_OBJECT_NAME = "__aeBGM";			// オブジェクト名 .
		public const float MASTER_VOLUME_RATE = 1f;					// BGM グループマスター ボリューム割合値 .

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public aeSoundGroupBGM() {
		}

		/// <summary>
		/// サウンド解放.
		/// </summary>
		public override void Dispose() {
			base.Dispose();
		}

		/// <summary>
		/// 生成.
		/// </summary>
		public override void Create( GameObject master_object ) {
			Generate( master_object, CHANNEL_MAX, GROUP_OBJECT_NAME );
		}

		/// <summary>
		/// 再生.
		/// 更にフェード中だったらフェードを止めます.
		/// </summary>
		public long Play( aeSoundFileName.eList name ) {
			return( Play( name.ToString() ) );
		}

		/// <summary>
		/// 再生.
		/// 更にフェード中だったらフェードを止めます.
		/// </summary>
		public long Play( string name ) {
			return( PlayBase( GetSoundDataSet( name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ) ) );
		}

		/// <summary>
		/// 再生.
		/// 更にフェード中だったらフェードを止めます.
		/// </summary>
		public long Play( aeSoundData data ) {
			return( PlayBase( GetSoundDataSet( data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ) ) );
		}

		/// <summary>
		/// フェード再生.
		/// フェード中だったらフェードを止めます..
		/// </summary>
		public long FadeIn( aeSoundFileName.eList name, float time ) {
			return( FadeIn( name.ToString(), time ) );
		}

		/// <summary>
		/// フェード再生.
		/// フェード中だったらフェードを止めます..
		/// </summary>
		public long FadeIn( string name, float time ) {
			return( FadeInBase( GetSoundDataSet( name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
		}

		/// <summary>
		/// フェード再生.
		/// フェード中だったらフェードを止めます..
		/// </summary>
		public long FadeIn( aeSoundData data, float time ) {
			return( FadeInBase( GetSoundDataSet( data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
		}
		
		/// <summary>
		/// フェード停止.
		/// </summary>
		public long FadeOut( aeSoundFileName.eList name, float time ) {
			return( FadeOut( name.ToString(), time ) );
		}

		/// <summary>
		/// フェード停止.
		/// </summary>
		public long FadeOut( string name, float time ) {
			return( FadeOut( GetSoundDataSet( name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
		}

		/// <summary>
		/// フェード停止.
		/// </summary>
		public long FadeOut( aeSoundData data, float time ) {
			return( FadeOutBase( GetSoundDataSet( data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
		}

		/// <summary>
		/// 次に再生するまで削除できないようにして鳴らす.
		/// フェード中だったらフェードを止めます.
		/// </summary>
		public long ChangePlay( aeSoundFileName.eList name, float time ) {
			return( ChangePlay( name.ToString(), time ) );
		}

		/// <summary>
		/// 次に再生するまで削除できないようにして鳴らす.
		/// フェード中だったらフェードを止めます..
		/// </summary>
		public long ChangePlay( string name, float time ) {
			// GetUseHandleId returns the first playing channel's handle, or -1 when nothing plays.
			// With -1, ChangePlayBase falls back to a plain PlayBase.
			return( ChangePlay( GetUseHandleId(), GetSoundDataSet( name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
		}

		/// <summary>
		/// 次に再生するまで削除できないようにして鳴らす.
		/// フェード中だったらフェードを止めます..
		/// </summary>
		public long ChangePlay( aeSoundData data, float time ) {
			return( ChangePlay( GetUseHandleId(), GetSoundDataSet( data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
		}
		
		/// <summary>
		/// 次に再生するまで削除できないようにして鳴らす.
		/// フェード中だったらフェードを止めます.
		/// </summary>
		public long ChangePlay( long handle_id, aeSoundFileName.eList name, float time ) {
			return( ChangePlay( handle_id, name.ToString(), time ) );
		}

		/// <summary>
		/// 次に再生するまで削除できないようにして鳴らす.
		/// フェード中だったらフェードを止めます..
		/// </summary>
		public long ChangePlay( long handle_id, string name, float time ) {
			return( ChangePlayBase( handle_id, GetSoundDataSet( name, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
		}

		/// <summary>
		/// 次に再生するまで削除できないようにして鳴らす.
		/// フェード中だったらフェードを止めます..
		/// </summary>
		public long ChangePlay( long handle_id, aeSoundData data, float time ) {
			int channel		= GetSameSoundChannel( data );
			if( channel != -1 ) {
				// The same clip is already playing and not paused, so no new sound starts and the
				// existing handle is returned.
				if( m_sounds[channel].IsPlaying() == true
				 && m_sounds[channel].GetState() != aeSoundObject.eState.Pause ) {
					return( m_sounds[channel].GetHandleID() );
				}
				// The clip was found on a channel that is idle, paused or stopped. Idle or paused
				// replays it fresh, fading out the given handle. Anything else crossfades on that
				// channel with its own handle.
				switch( m_sounds[channel].GetState() ) {
				case aeSoundObject.eState.None:
					return( ChangePlayBase( handle_id, GetSoundDataSet( data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
				case aeSoundObject.eState.Pause:
					// 同じものが再生中の場合は、ストップさせてから再度再生開始.
					m_sounds[channel].Stop();
					return( ChangePlayBase( handle_id, GetSoundDataSet( data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
				default:
					// フェード.
					return( ChangePlayBase( m_sounds[channel].GetHandleID(), GetSoundDataSet( data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
				}
			}
			// フェード.
			return( ChangePlayBase( handle_id, GetSoundDataSet( data, MASTER_VOLUME_RATE, m_group_volume_rate, Vector3.zero, null, null ), time ) );
		}
	} // public class aeSoundGroupBGM : aeSoundGroupBase .
} // namespace aeSound .
