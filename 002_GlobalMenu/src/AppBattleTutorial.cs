/*
 * Makes a battle tutorial phrase repeat until its last judged section succeeds. SetCurrentSuccess
 * records each result, and on a failure it sets a revert flag. The next Execution call acts on
 * that flag: it restores the controller's saved suspend data and, if that works, resets the
 * tutorial result count.
 */
using UnityEngine;

/// <summary>
/// バトル操作チュートリアル.
/// 区間の判定に失敗すると、操作開始時に保存した一時中断データへフレーズを戻してやり直させる.
/// 最後に判定された区間が成功するまでフレーズは完了しない.
/// </summary>
public class AppBattleTutorial : AppBattleTutorialBase
{
	private bool	m_success;			// 最後に判定された区間が成功したか
	private bool	m_revert;			// やり直し要求

	/**
	 * コンストラクタ
	 */
	public AppBattleTutorial()
	{
	}

	/**
	 * 初期化
	 */
	public override void initialize( AppBattleRackPhraseController controller )
	{
		base.initialize( controller );
		m_success = true;
		m_revert = false;
	}

	/**
	 * 更新
	 */
	public override void Execution()
	{
		if( m_revert == false || m_controller == null )
		{
			return;
		}
		m_revert = false;

		// 操作開始時の状態に戻し、成功数を数え直す
		if( m_controller.ResumeTmpSuspendData() == true )
		{
			m_controller.ResetTutorialResult();
		}
	}

	/**
	 * 現在の区間の判定結果（1:成功 0:失敗）
	 */
	public override void SetCurrentSuccess( int success )
	{
		// Any nonzero value counts as success, so 2 is treated like 1 and only 0 triggers a
		// revert.
		m_success = ( success != 0 );
		if( m_success == false )
		{
			m_revert = true;
		}
	}

	/**
	 * フレーズを完了してよいか
	 */
	public override bool IsEnableCompletePhrase()
	{
		return m_success;
	}
}
