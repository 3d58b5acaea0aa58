using UnityEngine;

/**
 * テロップの基準クラス
 */
public class AppCaptionSpeedBase : aeMonoBehaviourBase
{	
	// ***********************************************************************************
	// メンバ変数
	
	/// <summary>
	/// パネル
	/// </summary>
	[SerializeField] protected UIPanel PANEL;

	/// <summary>
	/// テキスト
	/// </summary>
	[SerializeField] protected aeNGUILabelExtend TEXT;

	/// <summary>
	/// Seconds since the caption text was shown; subclasses handle scrolling timing.
	/// </summary>
	protected float m_timer = 0.0f;								// テキストが表示されてからの時間
	/// <summary>
	/// Subclasses use this to tell their first pass apart from later ones.
	/// </summary>
	protected bool m_is_first;									// 1回目の処理かどうかのフラグ
	
	// ***********************************************************************************
	// オーバーライドメソッド

	/// <summary>
	/// テキスト登録
	/// </summary>
	/// <param name="message"></param>
	public virtual void SetText( string message )
	{
	}

	// ***********************************************************************************
	// プロテクテットメソッド

	/// <summary>
	/// テキスト位置登録
	/// </summary>
	protected virtual void setTextPos()
	{
	}

	/// <summary>
	/// テキスト移動
	/// </summary>
	protected virtual void setMoveTextPos()
	{
	}
}
