using UnityEngine;

/*
 * @file	BattleChain.cs
 * @brief
 * @date	2014/08/20
 */
public class
AppBattleChain
	:	AppBattleScore
{
	/// <summary>
	/// The counter hides only after this many seconds with no add, miss or forced show, and only
	/// when the count and the effect count are both zero.
	/// </summary>
	private const float		LIMIT_TIME = 0.8f;		// 表示制限時間[秒]

	private GameObject		m_parent_obj;			// 親オブジェクト
	private Transform		m_parent_trm;			// 親トランスフォーム
	private float			m_limit_time;			// 表示制限残り時間
	private int				m_effect_count;			// エフェクト数
	private int				m_chain_index;			// 連鎖インデックス

	//------------------------------------
	//! @brief	コンストラクタ
	//! @param	none
	/**
	  */
	//------------------------------------
	public
	AppBattleChain(
	)
	{
	}

	//------------------------------------
	//! @brief	生成
	//! @param	disp_obj				: 表示オブジェクト配列
	//! @param	time					: カウントアニメーション時間[秒]
	//! @param	use_comma				: カンマを使用するか
	//! @param	sprite_name				: スプライトの名前
	//! @param	speed_type				: 速度タイプ
	//! @return	なし
	/**
      */
	//------------------------------------
	public override
	void
	Create(
		GameObject[] objs, float time,
		bool use_comma, string sprite_name,
        aeSpeedRate.eType spped_type
	)
	{
		base.Create( objs, time, use_comma, sprite_name, spped_type );

		// A parent is looked up only when there is at least one display object; with none, every
		// show or hide call below does nothing.
		if( objs != null && objs.Length > 0 ) {
			m_parent_obj = aeGameObject.GetParentObject( objs[0] );
			m_parent_trm = m_parent_obj.transform;
		}

		m_se_play = false;

		m_limit_time = 0.0f;

		m_effect_count = 0;

		m_chain_index = 0;
	}

	//------------------------------------
	//! @brief	表示オブジェクトの解放関数
	//! @param	none
	/**
	  */
	//------------------------------------
	public override
	void
	Dispose(
	)
	{
		base.Dispose();

		if( m_parent_trm != null ) {
			m_parent_trm = null;
		}

		if( m_parent_obj != null ) {
			m_parent_obj = null;
		}
	}

	//------------------------------------
	//! @brief	アクティブ設定関数
	//! @param	active					: アクティブフラグ
	//! @return	なし
	/**
      */
	//------------------------------------
	public
	void
	SetForceActive(
		bool			active
	)
	{
		if( m_parent_obj == null ) {
			return;
		}

        // The idle timer restarts even when the visibility is not changed, which delays the
        // auto-hide.
        m_limit_time = LIMIT_TIME;
		if( aeGameObject.IsActive( m_parent_obj ) == active ) {
			return;
		}

        // A forced hide is ignored while the count is zero or less; Execution does the hiding
        // after the idle time instead.
        if (!active && m_current_score <= 0) {
            return;
        }

		aeGameObject.SetActive( m_parent_obj, active );
	}

	//------------------------------------
	//! @brief	アクティブ設定関数
	//! @param	active					: アクティブフラグ
	//! @return	なし
	/**
      */
	//------------------------------------
	public
	void
	SetActive(
		bool			active
	)
	{
		if( m_parent_obj == null ) {
			return;
		}

		if( aeGameObject.IsActive( m_parent_obj ) == active ) {
			return;
		}

		if( active == false ) {
			aeGameObject.SetActive( m_parent_obj, active );
			return;
		}

		// スコアが0のときは非表示
		if( m_current_score <= 0 ) {
			return;
		}

		aeGameObject.SetActive( m_parent_obj, active );
	}

	//------------------------------------
	//! @brief	リセット関数
	//! @param	none
	//! @return	なし
	/**
      */
	//------------------------------------
	public
	void
	Reset(
	)
	{
		// The chain index also returns to zero, so adds tagged with an index from before the reset
		// are accepted again.
		m_current_score = 0;
		m_before_score = 0;
		m_after_score = 0;
		m_timer = 0.0f;

		m_effect_count = 0;
		m_chain_index = 0;
	}

	//------------------------------------
	//! @brief	座標取得関数
	//! @param	none
	//! @return	座標
	/**
      */
	//------------------------------------
	public
	Vector3
	GetPosion(
	)
	{
		// Throws if Create found no parent object.
		return m_parent_trm.localPosition;
	}

	//------------------------------------
	//! @brief	連鎖インデックス取得関数
	//! @param	none
	//! @return	連鎖インデックス
	/**
      */
	//------------------------------------
	public
	int
	GetChainIndex(
	)
	{
		return m_chain_index;
	}

	//------------------------------------
	//! @brief	エフェクト加算関数
	//! @param	none
	//! @return	なし
	/**
	  */
	//------------------------------------
	public
	void
	AddEffect(
	)
	{
		m_effect_count++;
	}

	//------------------------------------
	//! @brief	エフェクト減算関数
	//! @param	none
	//! @return	なし
	/**
	  */
	//------------------------------------
	public
	void
	SubEffect(
	)
	{
		// Not clamped; each SubEffect must pair with an AddEffect, or a negative count will let
		// Execution hide the counter while effects are still running.
		m_effect_count--;
	}

	//------------------------------------
	//! @brief	加算関数
	//! @param	chain_index				: 連鎖インデックス
	//! @param	val						: 加算する値
	//! @return	なし
	/**
	  */
	//------------------------------------
	public
	void
	AddVal(
		int		chain_index,
		int		val = 1
	)
	{
		if( val <= 0 ) {
			return;
		}

		// Adds tagged with an older chain index are dropped, so counts still arriving after a miss
		// cannot raise the new chain.
		if( chain_index != m_chain_index ) {
			return;
		}

		m_limit_time = LIMIT_TIME;
		SetVal( this.GetVal() + val, true );
	}

	//------------------------------------
	//! @brief	ミス設定
	//! @param	none
	//! @return	なし
	/**
	  */
	//------------------------------------
	public
	void
	SetMiss(
	)
	{
		m_limit_time = LIMIT_TIME;
		// The current score is left unchanged here, so the display keeps its value while the next
		// chain index starts fresh.
		m_before_score = 0;
		m_after_score = 0;

		// Increments the index so late AddVal calls for the missed chain are rejected.
		m_chain_index++;
	}

	//------------------------------------
	//! @brief	値設定関数
	//! @param	val						: 値
	//! @return	なし
	/**
      */
	//------------------------------------
	public override
	void
	SetVal(
		int			val
	)
	{
        // Negative values are ignored; zero clears the count and, when a count was shown, restarts
        // the hide timer.
        if (val < 0)
            return;

		if( val > 0 && m_parent_obj != null && aeGameObject.IsActive( m_parent_obj ) == false ) {
			aeGameObject.SetActive( m_parent_obj, true );
		} else if( val <= 0 && m_after_score > 0 ) {
			m_limit_time = LIMIT_TIME;
		}

		// This calls the two-argument base overload, not itself, so there is no recursion.
		SetVal( val, true );
	}

	//------------------------------------
	//! @brief	何連鎖まで数えるかの取得
	//! @param	none
	//! @return	連鎖数
	/**
      */
	//------------------------------------
	protected virtual
	int
	GetChainCount(
	)
	{
		// Without a phrase controller the count limit is zero.
		if( AppBattleObject.GetRackPhraseController() == null ) {
			return 0;
		}

        return AppBattleObject.GetRackPhraseController().GetChainInfo().GetGoodChainCount();
	}

	//------------------------------------
	//! @brief	処理
	//! @param	none
	//! @return	なし
	/**
      */
	//------------------------------------
	public override
	void
	Execution(
	)
	{
		base.Execution();

		// The timer keeps going below zero; any add, miss or forced show sets it back to
		// LIMIT_TIME.
		m_limit_time -= aeSpeedRate.GetDeltaTime( m_speed_type );

		if( m_limit_time <= 0.0f ) {
			if( m_effect_count <= 0 && m_current_score <= 0 && m_parent_obj != null ) {
				if( aeGameObject.IsActive( m_parent_obj ) ) {
					aeGameObject.SetActive( m_parent_obj, false );
				}
			}
		}
	}
};
