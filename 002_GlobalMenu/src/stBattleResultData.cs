/*
 * Value type that carries a battle's result: nested structs for input tallies, player gains,
 * units, pre-set units and abilities, items and pieces, plus lists of them. Dispose clears and
 * drops all six lists and the slot lists inside pre-set units. Because lists are reference types,
 * clearing empties them for every copy of the struct, while only this copy's fields become null.
 */
using System.Collections.Generic;

/**
 * バトルの結果データ.
 */
public struct stBattleResultData
{
	public struct stInputData
	{
		public int total_score;	///< 合計スコア.
		public int excellent;	///< たくみの数.
		public int good;		///< よしの数.
		public int miss;		///< しっぱいの数.
		public int rank;		///< 合否ランク.
	}

	public struct stPlayerData
	{
		public int level;			///< レベル.
		public int exp;				///< 経験値.
		public int add_exp;			///< 加算経験値.
		public int coin;			///< コイン.
		public int add_coin;		///< 加算コイン.
		public int add_friend_point;///< 加算フレンドポイント.
	}

	public struct stUnit
	{
		public int unit_id;		///< ユニットID.
		public int level;		///< レベル.
		public int limit_break;	///< 限界突破回数.
		public int add_num;		///< 加算数.
		public int exp;			///< 獲得経験値.
		public int add_exp;		///< 獲得数.
		public bool is_mvp;		///< もっとも多く活躍したやつ.
	}

	public struct stPreUnit
	{
		public int unit_id;		///< ユニットID.
		public int level;		///< レベル.
		public int add_num;		///< 加算数.

		/// <summary>
		/// slot is a list held in a struct, so copies of one stPreUnit share the same list.
		/// </summary>
		public List<stBattleResultData.stPreAbility> slot;	///< スロット.
	}

	public struct stPreAbility
	{
		public int ability_id;	///< 食材ID.
		public int add_num;		///< 加算数.
	}

	/**
	 * 食材.
	 */
	public struct stItem
	{
		public stWaveDropItem.eItemType type;	///< アイテムタイプ.
		public int item_id;						///< アイテムID.
		public bool is_new;						///< 初.
	}

	public struct stPiece
	{
		public int item_id;						///< アイテムID.
		public int life;						///< 寿命.
	}

	//============================================================================
	// member variable.
	//============================================================================
	//! @name member variable.
	//! @{
	public int pre_quest_clear_rank;	///< 前回のクエストのランク.
	public List<int> add_cond_id;		///< 帰ってきた達成済みクエストID.

	public List<stPiece> piece_data;	///< ピースのデータ.
	public List<stPreUnit> pre_unit_data;	///< 事前セットしていたユニットのデータ.

	public List<stPreAbility> pre_ability_data;	///< 事前セットしていた食材.

	/// <summary>
	/// input_data and player_data are plain structs with no lists, so Dispose leaves them as they
	/// are.
	/// </summary>
	public stInputData input_data;			///< 入力のデータ.
	public List<stUnit> unit_data;			///< 使っていたユニットのデータ.
	public stPlayerData player_data;		///< 経験値コインのデータ.
	public List<stItem> item_data;			///< 食材のデータ.
	//! @}

	/**
	 * 片付け.
	 */
	public void Dispose()
	{
		if( add_cond_id != null ) {
			add_cond_id.Clear();
			add_cond_id = null;
		}

		if( piece_data != null ) {
			piece_data.Clear();
			piece_data = null;
		}

		if( pre_unit_data != null ) {
			for( int i = 0; i < pre_unit_data.Count; i++ ) {
				// pre_unit is a copy, but its slot refers to the same list, so clearing through
				// the indexer empties the shared list; the entries themselves go when the outer
				// list is cleared.
				stBattleResultData.stPreUnit pre_unit = pre_unit_data[ i ];
				if( pre_unit.slot != null ) {
					pre_unit_data[ i ].slot.Clear();
				}
			}
			pre_unit_data.Clear();
			pre_unit_data = null;
		}

		if( pre_ability_data != null ) {
			pre_ability_data.Clear();
			pre_ability_data = null;
		}

		if( unit_data != null ) {
			unit_data.Clear();
			unit_data = null;
		}

		if( item_data != null ) {
			item_data.Clear();
			item_data = null;
		}
	}
};
