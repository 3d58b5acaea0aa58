/*
 * Plays one background animator's clips in step with battle input. DATA lists its entries in the
 * same order as the animator's clip names, and each entry is one of three kinds: it starts on a
 * reel stop (StartTrigger), it waits for a given input count (WaitTrigger), or it simply follows
 * on (OnTrigger). The controller unpacks this component's cursor and indices from a shared record
 * in AppBattleData, then calls StartAnimator or ChangeAnimator to pick an entry and build a clip
 * name from process, group and index. AnimatorPlay plays that clip at once, or, when the clip
 * after it in the list carries another process digit, keeps its name in m_buf_animator_name. Play,
 * called each frame by the controller, starts the kept clip once the current one has ended.
 */
using UnityEngine;

//背景アニメ
public class AppBattleBGAnimationComponent : aeMonoBehaviourBase
{
	[System.Serializable]
	public class Info 
	{
		//トリガー種別
		public eTrigger TRIGGER;

		//アニメ反応語数
		public int INDEX;
	}
	/// <summary>
	/// DATA[i] is paired by position with the animator's i-th clip name, because ChangeAnimator
	/// reads GetAnimatorName(i). For WaitTrigger entries, INDEX is compared with the input count.
	/// </summary>
	[SerializeField]
	public Info[] DATA;

	//アニメーター配列
	private aeAnimationEngine.ae2DAnimatorComponent m_animator = null;

	//再生待ちのアニメーター名
	private string m_buf_animator_name;

	//トリガー種別
	public enum eTrigger
	{
		//トリガーアニメは無し
		OnTrigger,
		//待機トリガーアニメ
		WaitTrigger,
		//起動トリガーアニメ
		StartTrigger
	}
	void Awake( )
	{
		AppAnimatorComponent anim_com = base.GetComponent<AppAnimatorComponent>();
		anim_com.SetData(null);

		// The animator is looked up only once and is given the battle speed type.
		if( m_animator == null )
		{
			m_animator = base.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
			m_animator.SetSpeedType( aeSpeedRate.eType.BATTLE );
		}
		m_buf_animator_name = string.Empty;

		// 全部表示非表示をきめる
		for( int i=0;i<anim_com.ANIMATORS.Length;i++ )
		{
			for( int j=0;j<anim_com.ANIMATORS[i].data.Length;j++ )
			{
				aeGameObject.SetActive( anim_com.ANIMATORS[i].data[j].obj, true );//OnAwake発生のために
			}
		}
	}

	public override void OnDestroy( )
	{
		if( m_animator != null )
		{
			m_animator.OnDestroy();
			m_animator = null;
		}
	}

	public void Play()
	{
		// アニメーション情報がなければ入力を行えない。
		AppBattleBGAnimationCtrlComponent.stInfo info = AppBattleData.GetBGAnimationInfo();
		// Both values are -1 after the controller's Awake or ChangeProcess and before any start,
		// so nothing advances in that state.
		if ( info.current_group_index == -1 || info.current_index == -1)
		{
			return;
		}
		// エネルギー減少によるアニメ時間速度変化のポーズ
		AppBattleObject.ExecuteAnimatorWithPhrasePause( m_animator );

		// A kept clip starts only after the current one has finished. Clearing the buffer
		// afterwards lets IsPlayEnd report the end.
		if( m_animator.IsPlayEnd( ) && m_buf_animator_name != string.Empty )
		{
			m_animator.RePlay( m_buf_animator_name, false );
			m_buf_animator_name = string.Empty;
		}
	}

	// アニメーター名の取得
	private string GetAnimatorName( AppBattleBGAnimationCtrlComponent.stInfo info )
	{
		// Example: process index 0, group 2 and index 1 give "P1" + "2" + "1" = "P121". The second
		// character is the process digit that ChangeAnimator and AnimatorPlay read back.
		return "P" + ( AppBattleData.GetProcessIndex() + 1 ).ToString() + info.current_group_index.ToString() + info.current_index.ToString( );
	}

	// 次の起動トリガーのアニメ番号を取得
	public int NextStartAnimatorIndex( int next_index )
	{
		if( next_index >= DATA.Length )
		{
			return -1;
		}

		// Returns the first StartTrigger entry at or after next_index, or -1 if there is none.
		for( int i = next_index; i < DATA.Length; i++ )
		{
			if( DATA[ i ].TRIGGER == eTrigger.StartTrigger )
			{
				return i;
			}
		}
		return -1;
	}

	// 次アニメーションを再生
	public bool StartAnimator( ref int next_index )
	{
		AppBattleBGAnimationCtrlComponent.stInfo info = AppBattleData.GetBGAnimationInfo();


		if( next_index >= DATA.Length )
		{
			// アニメなし
			return false;
		}

		// Only an entry that is itself a StartTrigger plays, and the cursor then moves one past
		// it. Because stInfo is a struct, the increments change only this local copy. After Awake
		// or ChangeProcess both fields are -1, so the clip name ends in "00".
		if( DATA[ next_index ].TRIGGER == eTrigger.StartTrigger )
		{
			next_index++;
			info.current_group_index++;
			info.current_index++;

			AnimatorPlay( info );
			return true;
		}
		return false;
	}

	// 次アニメーションの決定
	public int ChangeAnimator( bool success, int input_count, ref int next_index, ref int current_index, ref int current_group_index )
	{
		if( next_index >= DATA.Length )
		{
			// アニメなし
			return 0;
		}

		// A WaitTrigger entry whose INDEX equals input_count and whose clip name carries the
		// current process digit opens a new group: group goes up by one, index becomes 0 and the
		// cursor moves one past it. It returns 1 even when success is false, and in that case
		// nothing plays.
		for( int i = next_index; i < DATA.Length; i++ )
		{
			if( DATA[ i ].TRIGGER == eTrigger.WaitTrigger && DATA[ i ].INDEX == input_count )
			{
				// プロセスの番号が違うものはスルー
				if( m_animator.GetAnimatorName( i ).Substring( 1, 1 ) == ( AppBattleData.GetProcessIndex( ) + 1 ).ToString( ) )
				{
					current_group_index++;
					current_index = 0;
					next_index = i + 1;

					AppBattleBGAnimationCtrlComponent.stInfo info = new AppBattleBGAnimationCtrlComponent.stInfo( );
					info.input_count = input_count;
					info.next_index = next_index;
					info.current_index = current_index;
					info.current_group_index = current_group_index;

					if( success )
					{
						AnimatorPlay( info );
					}
					return 1;
				}
			}
		}

		// Otherwise, only an OnTrigger entry at the cursor with success true advances cursor and
		// index by one, plays and returns 2. Every other case returns 0 and leaves the refs
		// unchanged.
		if( DATA[ next_index ].TRIGGER == eTrigger.OnTrigger )
		{
			// スルーしていいならスルー
			if( success )
			{
				next_index += 1;
				current_index += 1;

				AppBattleBGAnimationCtrlComponent.stInfo info = new AppBattleBGAnimationCtrlComponent.stInfo( );
				info.input_count = input_count;
				info.next_index = next_index;
				info.current_index = current_index;
				info.current_group_index = current_group_index;

				AnimatorPlay( info );

				return 2;
			}
		}
		return 0;
	}

	// アニメーションの再生
	private void AnimatorPlay( AppBattleBGAnimationCtrlComponent.stInfo info )
	{
		string animator_name = GetAnimatorName( info );

		string[] names = m_animator.GetAnimatorNames();
		for( int i = 0; i < names.Length; i++ )
		{
			if( names[ i ] == animator_name )
			{
				int process_no = 0;
				// process_no is read from the second character of the clip that follows the match.
				// If the match is the last clip, TryParse is skipped and process_no stays 0. If
				// the following digit does not parse, neither branch runs.
				if( names.Length == i + 1 || int.TryParse( names[ i + 1 ].Substring( 1, 1 ), out process_no ) )
				{
					// プロセスの番号が違うものはバッファへ格納
					if( process_no != AppBattleData.GetProcessIndex( ) + 1 )
					{
						m_buf_animator_name = animator_name;
					}
					else
					{
						m_animator.MultiPlay( animator_name, false );
					}
				}

				// 処理はおわり
				break;
			}
		}
	}
	// 再生終了
	public bool IsPlayEnd( )
	{
		// Reports finished only when the clip has ended and no name is still waiting in the
		// buffer.
		return m_animator.IsPlayEnd( ) && m_buf_animator_name == string.Empty;
	}
}
