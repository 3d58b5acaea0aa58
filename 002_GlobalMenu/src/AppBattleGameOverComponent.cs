/*
 * Shows its object and plays "GameOver"; the caller advances it with Execution and polls
 * IsPlayEnd.
 */
using UnityEngine;
using aeAnimationEngine;

//ゲームオーバー
public class AppBattleGameOverComponent : aeMonoBehaviourBaseExtend
{
	[SerializeField]
	private ae2DAnimatorComponent ANIMATOR = null;

	public void Play()
	{
		SetActive( true );
		ANIMATOR.Play( "GameOver" );
	}
	public void Execution()
	{
		ANIMATOR.Execution( );
	}
	//再生終了
	public bool IsPlayEnd( )
	{
		return ANIMATOR.IsPlayEnd( );
	}
}
