//========================================================
/**
 *	@file	AppGashaSSComponent.cs
 *	@brief	スタックガシャ用SS音声コンポーネント.
 */
//========================================================
using UnityEngine;

//========================================================
/**
 * スタックガシャ用SS音声コンポーネント.
 */
//========================================================
public class AppGashaSSComponent : AppModuleSSComponent
{
    //! 何回転したかで変化させるボイスのインデックス.
    private int m_voice_index = 0;

    /**
     *  回転させるのを音声キーでなくインデックスに変える場合のボイスアセットリスト.
     */
    private aeSound.aeSoundData[] m_voice_list = null;

    //=========================================================================
	/*!		終了関数.
    */
	//=========================================================================
	public override void OnDestroy()
	{
		// Base teardown runs first. SetVoiceList stores the caller's array itself, not a copy, so
		// nulling the entries here also empties that caller's array.
		base.OnDestroy();

        if( m_voice_list != null )
        {
            for( int i = 0; i < m_voice_list.Length; i++ )
            {
                m_voice_list[i] = null;
            }
            m_voice_list = null;
        }
	}

	//! 指定のボイスを鳴らす.
	protected override void VoicePlay(string key_name)
	{
        // key_name is ignored; the voice played is the list entry at m_voice_index. Nothing plays
        // when no list is set, when the index is at or past the end, or when that slot is null.
        // For example, with three entries and an index of 3, nothing is played.
        if( m_voice_list != null && m_voice_list.Length > m_voice_index && m_voice_list[m_voice_index] != null )
        {
            aeSoundManager.GetVoice().Play( m_voice_list[m_voice_index] );
        }
	}

    /// <summary>
    /// 再生するボイスのインデックスを決める.
    /// </summary>
    /// <param name="index">Index.</param>
    public void SetVoiceIndex( int index )
    {
        // No range check is done here; VoicePlay checks the index against the list length each
        // time it plays.
        m_voice_index = index;
    }

    /// <summary>
    /// 再生するリストを決める.
    /// </summary>
    /// <param name="list">List.</param>
    public void SetVoiceList( aeSound.aeSoundData[] list )
    {
        m_voice_list = list;
    }
}
