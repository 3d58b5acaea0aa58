/*
 * Default battle tutorial behaviour. It keeps the phrase controller passed to initialize for
 * subclasses to use, ignores updates and section results, and always lets the phrase complete.
 * Dispose drops the controller reference.
 */
using UnityEngine;

/// <summary>
/// バトル操作チュートリアルの基底クラス.
/// フレーズコントローラから区間ごとの判定結果を受け取り、フレーズを完了してよいかを返す.
/// </summary>
public class AppBattleTutorialBase : aeBase
{
	protected AppBattleRackPhraseController	m_controller;		// 対象のフレーズコントローラ

	/**
	 * コンストラクタ
	 */
	public AppBattleTutorialBase()
	{
	}

	/**
	 * 破棄
	 */
	public override void Dispose()
	{
		base.Dispose();
		m_controller = null;
	}

	/**
	 * 初期化
	 */
	public virtual void initialize( AppBattleRackPhraseController controller )
	{
		m_controller = controller;
	}

	/**
	 * 更新
	 */
	public virtual void Execution()
	{
	}

	/**
	 * 現在の区間の判定結果（1:成功 0:失敗）
	 */
	public virtual void SetCurrentSuccess( int success )
	{
	}

	/**
	 * フレーズを完了してよいか
	 */
	public virtual bool IsEnableCompletePhrase()
	{
		return true;
	}
}
