/*
 * Coordinates several background animation components through one stInfo record kept in
 * AppBattleData, in which every int field holds one byte per animator, with animator i using bits
 * 8i to 8i+7. Each entry point reads the record, unpacks each animator's byte, lets that component
 * update it, repacks the bytes and stores the record back. Update and IsPlayEnd only forward to
 * the components.
 */
using UnityEngine;

//背景アニメ
public class AppBattleBGAnimationCtrlComponent : aeMonoBehaviourBase
{
	public AppBattleBGAnimationComponent[] ANIMATORS = null;	//アニメーターの配列

	/// <summary>
	/// Example: next_index 0x0302 means animator 0's cursor is 2 and animator 1's is 3. Each value
	/// must fit 0 to 255, and only four animators get separate bytes because the shift is taken
	/// modulo 32.
	/// </summary>
	public struct stInfo
	{
		public int current_group_index;			//リピート用:グループ番号
		public int current_index;				//リピート用:配置内番号
		public int next_index;					//リピート用:次に設置する場所
		public int input_count;					//リピート用:入力受付回数
	}
	void Awake( )
	{
		// -1 in both indices marks that nothing has started yet, which makes each component's Play
		// return early.
		AppBattleBGAnimationCtrlComponent.stInfo info = AppBattleData.GetBGAnimationInfo( );
		info.current_group_index = -1;
		info.current_index = -1;
		info.next_index = 0;
		info.input_count = 0;
		AppBattleData.SetBGAnimationInfo( info );

	}
	public override void OnDestroy( )
	{
		if( ANIMATORS != null )
		{
			for( int i = 0; i< ANIMATORS.Length; i++ )
			{
				ANIMATORS[ i ].OnDestroy( );
			}
			ANIMATORS = null;
		}
	}
	// プロセスの変更
	public void ChangeProcess( )
	{
		AppBattleBGAnimationCtrlComponent.stInfo info = AppBattleData.GetBGAnimationInfo( );
		info.current_group_index = -1;
		info.current_index = -1;
		info.input_count = 0;

		// An animator with no further StartTrigger gets byte 0, since next_index starts at 0 and
		// only found positions are ORed in.
		int next_index = 0;
		for( int i = 0; i < ANIMATORS.Length; i++ )
		{
			int index = ( info.next_index >> ( 8 * i ) ) & 0xFF;
			int start_index = ANIMATORS[ i ].NextStartAnimatorIndex( index );

			if( start_index != -1 )
			{
				next_index |= ( start_index << ( ( 8 * i ) & 31 ) );
			}
		}

		info.next_index = next_index;
		AppBattleData.SetBGAnimationInfo( info );
	}

	// リール停止時のアニメ開始アニメ再生
	public void StartAnimator( )
	{
		if( ANIMATORS == null )
			return;

		bool this_play = false;
		AppBattleBGAnimationCtrlComponent.stInfo info = AppBattleData.GetBGAnimationInfo( );

		int next_index = 0;
		for( int i = 0; i < ANIMATORS.Length; i++ )
		{
			// ビット列から配置を取り出す
			int index = ( info.next_index >> ( 8 * i ) ) & 0xFF;

			if( ANIMATORS[ i ].StartAnimator( ref index ) )
			{
				this_play = true;
			}
			// The component may have moved index one past a started entry, and that new value is
			// what gets repacked.
			next_index |= ( index << ( ( 8 * i ) & 31 ) );
		}

		info.next_index = next_index;

		// Example: after ChangeProcess both fields are -1, so one successful start makes them 0.
		if( this_play )
		{
			info.current_group_index++;
			info.current_index++;
		}
		AppBattleData.SetBGAnimationInfo( info );
	}
	// 次アニメーションの決定
	public void ChangeAnimator( bool success )
	{
		if( ANIMATORS == null )
			return;

		AppBattleBGAnimationCtrlComponent.stInfo info = AppBattleData.GetBGAnimationInfo( );
		int next_index = 0;
		int current_index = 0;
		int current_group = 0;
		// The count is incremented before the loop, so the first call after a reset passes 1 to be
		// compared with each entry's INDEX.
		info.input_count++;

		int is_this_play = 0;
		for( int i = 0; i < ANIMATORS.Length; i++ )
		{
			int n_index = ( info.next_index >> ( 8 * i ) ) & 0xFF;
			int c_index = ( info.current_index >> ( 8 * i ) ) & 0xFF;
			int cg_index = ( info.current_group_index >> ( 8 * i ) ) & 0xFF;
			is_this_play |= ANIMATORS[ i ].ChangeAnimator( success, info.input_count, ref n_index, ref c_index, ref cg_index );

			next_index |= ( n_index << ( ( 8 * i ) & 31 ) );
			current_index |= ( c_index << ( ( 8 * i ) & 31 ) );
			current_group |= ( cg_index << ( ( 8 * i ) & 31 ) );
		}

		info.next_index = next_index;
		info.current_index = current_index;
		info.current_group_index = current_group;
		AppBattleData.SetBGAnimationInfo( info );
	}

	// 更新
	public void Update( )
	{
		if( ANIMATORS == null )
			return;

		for( int i = 0; i < ANIMATORS.Length; i++ )
		{
			ANIMATORS[ i ].Play( );
		}
	}

	// 再生終了
	public bool IsPlayEnd( )
	{
		// With no animators, it reports finished.
		if( ANIMATORS == null )
			return true;

		for( int i = 0; i < ANIMATORS.Length; i++ )
		{
			if( !ANIMATORS[ i ].IsPlayEnd( ) )
			{
				return false;
			}
		}
		return true;
	}
}
