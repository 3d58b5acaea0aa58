/*
 * Experience and gold arithmetic for unit enhancement, plus the costs of ability lottery rows.
 * Each level loop copies the unit into a scratch AppUnitUserData and steps its level. It then
 * calls ReflectFromMasterData to load that level's GetExpNext and GetGoldNext, sums them, and
 * disposes the copy, so SetLevel is never called on base_unit itself. Running sums start at minus
 * the unit's current exp, which credits exp already earned toward the next level. The ability cost
 * methods query lottery parameter rows by the unit's limit break count and dispose every row
 * before returning.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppModuleCalcExpAndGoldHelper
{
	/// <summary>
	/// 合成素材消費の返答情報を格納する構造
	/// </summary>
	public struct stUpgradeInfo
	{
		/// <summary>
		/// Starts at the unit's current level and gains one per fully paid level, so it holds the
		/// resulting level rather than a count of level-ups.
		/// </summary>
		public int	able_level;				///< レベルアップ可能数(+1されている)
		public int	able_consume_exp;		///< 消費経験値
		public int	able_consume_gold;		///< 消費ゴールド
		public int	max_consume_gold;		///< すべて消費した時のゴールド
		public float remain_exp_rate;		///< 消費しきれなかった経験値の余り（１を超えることはない）
	}

	/// <summary>
	/// 指定した経験値を食わせて強化を行った時のレベルアップ数を計算する関数
	/// ゴールドが足りない時はできるまでレベルリミットを変更して返す
	/// ゴールドを満たしていて経験値がまだ余る場合は端数をゴールドを超えない範囲で返す
	/// </summary>
	/// <returns>構造体の中に設定消費経験値、消費ゴールド、レベル上限を格納して返す</returns>
	/// <param name="consume_exp">消費経験値</param>
	/// <param name="base_unit">強化するユニット</param>
	public static stUpgradeInfo GetUpgradeInfoByExp( int consume_exp, AppUnitUserData base_unit )
	{
		// These early returns give the default struct, so able_level is 0 here rather than the
		// unit's level.
		stUpgradeInfo result_info = new stUpgradeInfo();
		
		// 選択した消費素材がない場合は返す
		if( consume_exp == 0 )
			return result_info;

		if( base_unit == null )
			return result_info;
		
		// ゴールド取得
		int gold = AppApplicationManager.GetUserDataInstance().GetGold();
		int consume_total_exp = - base_unit.GetExp();
		// Gold already paid is estimated pro rata. With GetGoldNext() 50 and 40 of 100 exp held,
		// the starting total is -(int)(50 * 0.4) = -20.
		int consume_total_gold = -(int)( base_unit.GetGoldNext() * ( (float)base_unit.GetExp() / (float)base_unit.GetExpNext() ) );
		
		// 経験値で判定するかゴールドで判定するか dest_level_recalcがtrueの時は経験値で判定する
		bool dest_level_recalc = true;
		
		// ユニットデータのレベルと必要経験値を上書きしながらループさせるユニットデータ
		AppUnitUserData recalc_unit_data = new AppUnitUserData();
		recalc_unit_data.CopyFrom( base_unit );
		
		// 上限レベルが指定されていた場合はそこまでループを回す
		result_info.able_level = base_unit.GetLevel();
		// If the unit is already at GetLevelMaxWithCap(), the loop does not run and only
		// able_level is filled in.
		for( int loop_level = base_unit.GetLevel(); loop_level < base_unit.GetLevelMaxWithCap(); ++loop_level )
		{
			recalc_unit_data.SetLevel( loop_level );
			recalc_unit_data.ReflectFromMasterData();
			
			consume_total_exp  += recalc_unit_data.GetExpNext();
			consume_total_gold += recalc_unit_data.GetGoldNext();
			
			if( consume_exp >= consume_total_exp && gold >= consume_total_gold )
			{
				// 両方必要値以上ならそのまま加算する
				result_info.able_level += 1;
				result_info.able_consume_exp = consume_total_exp;
				result_info.able_consume_gold = consume_total_gold;
				result_info.max_consume_gold = consume_total_gold;
				continue;
			}
			
			// lvUpする必要経験値の割合（0.0f-）
			// 消費素材の経験値をこのLvをMaxにするための経験値で割る
			float exp_rate  = ( (float)( consume_exp - ( consume_total_exp - recalc_unit_data.GetExpNext() ) ) ) / recalc_unit_data.GetExpNext();
			// lvUpする時の必要ゴールドの割合（0.0f-）
			float gold_rate = ( (float)( gold - ( consume_total_gold - recalc_unit_data.GetGoldNext() ) ) ) / recalc_unit_data.GetGoldNext();
			
			if( dest_level_recalc )
			{
				// 始めの処理
				if( gold_rate < 1.0f && exp_rate < 1.0f )
				{
					// 両方とも足りない
					if( gold_rate < exp_rate )
					{
						result_info.able_consume_exp = consume_total_exp - recalc_unit_data.GetExpNext() + (int)( recalc_unit_data.GetExpNext() * gold_rate );
						result_info.able_consume_gold = gold;
						result_info.max_consume_gold = consume_total_gold;
						result_info.remain_exp_rate = gold_rate;
					}
					else
					{
						result_info.able_consume_exp = consume_exp;
						result_info.able_consume_gold = consume_total_gold - recalc_unit_data.GetGoldNext() + (int)Mathf.Ceil( recalc_unit_data.GetGoldNext() * exp_rate );
						result_info.max_consume_gold = result_info.able_consume_gold;
						result_info.remain_exp_rate = exp_rate;
					}
					dest_level_recalc = false;
					break;
				}
				
				// Worked case: level 1 needs 100 exp and 50 gold, level 2 needs 200 exp and 80
				// gold, and the player has 150 exp and 1000 gold. The first level is paid in full
				// (able_level 2), then exp_rate 0.25 gives able_consume_gold = 50 + ceil(80 *
				// 0.25) = 70 and able_consume_exp 150.
				if( exp_rate < 1.0f )
				{					
					// expだけ足りない
					result_info.able_consume_exp = consume_exp;
					result_info.able_consume_gold = consume_total_gold - recalc_unit_data.GetGoldNext() + (int)Mathf.Ceil( recalc_unit_data.GetGoldNext() * exp_rate );
					result_info.max_consume_gold = result_info.able_consume_gold;
					result_info.remain_exp_rate = exp_rate;
					dest_level_recalc = false;
					break;
				}
				
				// Only gold is short here. There is no break, so the loop continues in the else
				// branch to work out max_consume_gold, the gold that consuming all the exp would
				// need.
				if( gold_rate < 1.0f )
				{
					result_info.able_consume_exp = consume_total_exp - recalc_unit_data.GetExpNext() + (int)( recalc_unit_data.GetExpNext() * gold_rate );
					result_info.able_consume_gold = gold;
					result_info.max_consume_gold = consume_total_gold;
					result_info.remain_exp_rate = gold_rate;
					dest_level_recalc = false;
				}
			}
			else
			{
				// After a gold shortage, max_consume_gold keeps adding whole levels while exp
				// lasts. It ends with the ceiling-rounded share of the level where exp runs out,
				// or with the full total at the level cap.
				if( exp_rate < 1.0f )
				{
					result_info.max_consume_gold = consume_total_gold - recalc_unit_data.GetGoldNext() + (int)Mathf.Ceil( recalc_unit_data.GetGoldNext() * exp_rate );
					break;
				}
				result_info.max_consume_gold = consume_total_gold;
			}
		}
		recalc_unit_data.Dispose();
		
		// 計算して求めた値がおかしい場合は強制的に0にする
		result_info.able_consume_exp   = ( result_info.able_consume_exp <= 0 ) ? 0 : result_info.able_consume_exp;
		result_info.able_consume_gold  = ( result_info.able_consume_gold <= 0 ) ? 0 : result_info.able_consume_gold;
		
		return result_info;
	}
	
	/// <summary>
	/// 指定したレベルに到達するのに必要な経験値を取得
	/// </summary>
	/// <returns>必要な経験値</returns>
	/// <param name="prev_level">開始レベル</param>
	public static int CalcNeedExpToCertainLevel( int prev_level, int follow_level, AppUnitUserData base_unit )
	{
		if( base_unit == null )
			return 0;
		// 逆方向はNG
		if( prev_level >= follow_level )
			return 0;
		// 完全強化済み素材はNG
		if( prev_level >= base_unit.GetLevelMaxWithCap() )
			return 0;
		
		// 現在のレベルと同じだったら持っている経験値分多くする
		int consume_total_exp = 0;
		// Held exp is subtracted only when counting starts at the unit's current level. Example: a
		// unit at level 3 with 40 exp, where levels 3 and 4 cost 100 and 150. With prev 3 and
		// follow 5 the result is -40 + 100 + 150 = 210.
		if( prev_level == base_unit.GetLevel() )
		{
			consume_total_exp = - base_unit.GetExp();
		}
		
		AppUnitUserData recalc_unit_data = new AppUnitUserData();
		recalc_unit_data.CopyFrom( base_unit );
		for( int level = prev_level; level < follow_level; ++level )
		{
			recalc_unit_data.SetLevel( level );
			recalc_unit_data.ReflectFromMasterData();			
			consume_total_exp  += recalc_unit_data.GetExpNext();
		}
		
		recalc_unit_data.Dispose();

		return consume_total_exp;
	}
	
	/// <summary>
	/// 指定した経験値に到達するのに必要なレベルアップ回数を取得
	/// </summary>
	/// <returns>レベルアップ回数</returns>
	/// <param name="consume_exp">基準となる経験値</param>
	public static int CalcAddLevelFromCertainExp( int consume_exp, AppUnitUserData base_unit )
	{
		int remain_exp = 0;
		return CalcAddLevelFromCertainExp( consume_exp, out remain_exp, base_unit );
	}
	
	/// <summary>
	/// 指定した経験値に到達するのに必要な強化回数を取得
	/// </summary>
	/// <returns>強化回数</returns>
	/// <param name="consume_exp">Consume exp.</param>
	/// <param name="remain_exp">消費しきれない経験値</param>
	public static int CalcAddLevelFromCertainExp( int consume_exp, out int remain_exp, AppUnitUserData base_unit )
	{
		// remain_exp is assigned before the null and negative checks. When -1 is returned, it
		// therefore holds the current exp, or 0 for a null unit.
		remain_exp = ( base_unit == null ) ? 0 : base_unit.GetExp();
		if( base_unit == null )
			return -1;
		
		// パラメータ異常
		if( consume_exp < 0 )
			return -1;
		
		int need_exp = - base_unit.GetExp();
		
		AppUnitUserData recalc_unit_data = new AppUnitUserData();
		recalc_unit_data.CopyFrom( base_unit );
		
		int add_level = 0;
		for( int level = base_unit.GetLevel(); level < base_unit.GetLevelMaxWithCap(); ++level )
		{
			recalc_unit_data.SetLevel( level );
			recalc_unit_data.ReflectFromMasterData();			
			need_exp  += recalc_unit_data.GetExpNext();
			
			// Worked case: the unit holds 20 exp, the next two levels cost 100 then 200, and
			// consume_exp is 130. After the first level need_exp is 80, so add_level becomes 1.
			// The next level makes it 280 > 130, giving remain_exp 130 - 80 = 50 and a return of
			// 1.
			if( need_exp > consume_exp )
			{
				remain_exp = consume_exp - ( need_exp - recalc_unit_data.GetExpNext() );
				recalc_unit_data.Dispose();
				return add_level;
			}
			++add_level;
		}
		
		recalc_unit_data.Dispose();
		
		remain_exp = 0;
		// MAXになってしまったらMax-現在で入れて返す
		return base_unit.GetLevelMaxWithCap() - base_unit.GetLevel();
	}
	
	/// <summary>
	/// 指定したレベルになるまでの必要な経験値を計算 SvDataと比較するため
	/// </summary>
	/// <returns>次のレベルまでにかかる経験値</returns>
	/// <param name="base_unit">基準にしたいユニットデータ</param>
	public static int CalcNextExp( AppUnitUserData base_unit )
	{
		if( base_unit == null )
			return -1;
		
		// Returns -1 for a null unit; otherwise returns the exp still missing for the next level.
		return base_unit.GetExpNext() - base_unit.GetExp();
	}
	
	/// <summary>
	/// 指定した経験値で指定されたレベルアップをできるかを返す
	/// true  = できる
	/// false = できない
	/// </summary>
	/// <returns><c>true</c> if this instance is able to level up by exp the specified certain_exp add_level base_unit; otherwise, <c>false</c>.</returns>
	/// <param name="certain_exp">Certain_exp.</param>
	/// <param name="base_unit">Base_unit.</param>
	public static bool IsAbleToLevelUpByExp( int certain_exp, int add_level, AppUnitUserData base_unit )
	{
		if( base_unit == null )
			return false;
		
		// 0以下はエラー
		if( add_level <= 0 )
			return false;
		
		int need_exp = - base_unit.GetExp();
		AppUnitUserData recalc_unit_data = new AppUnitUserData();
		recalc_unit_data.CopyFrom( base_unit );
		// The loop runs add_level times from the current level without consulting
		// GetLevelMaxWithCap(). It returns false as soon as the running total exceeds certain_exp.
		for( int level = base_unit.GetLevel(); level < base_unit.GetLevel() + add_level; ++level )
		{
			recalc_unit_data.SetLevel( level );
			recalc_unit_data.ReflectFromMasterData();			
			need_exp  += recalc_unit_data.GetExpNext();
			
			if( need_exp > certain_exp )
			{
				recalc_unit_data.Dispose();
				return false;
			}
		}
		
		recalc_unit_data.Dispose();
		return true;
	}
	
	/// <summary>
	/// 指定した時の特性を変更するために必要なゴールド量を返す
	/// </summary>
	/// <returns>The to ability consume gold.</returns>
	/// <param name="data">Data.</param>
	/// <param name="consumeIndex">Consume index.</param>
	public static int GetToAbilityConsumeGold( AppUnitUserData data, int consumeIndex )
	{
		if( data == null )
			return 0;
		
		int result = 0;
		// The lottery id is picked by the unit's limit break count, so the master data's id array
		// must have that index. consumeIndex must be a valid row index, and the method returns
		// that row's GetConsumeDiamNum().
		List<AppToabilityLotteryParamMasterData> list = AppDataUtil.QueryToabilityLotteryParamMasterDataList( data.GetMasterData().GetToabilityLotteryIds()[data.GetLimitBreakNum()], -1, 0 );
		if( list != null )
		{
			result = list[consumeIndex].GetConsumeDiamNum();
			
			for( int key = 0; key < list.Count; ++key )
			{
				AppDataUtil.DisposeData( list[key] );
				list[key] = null;
			}
			list.Clear();
			list = null;
		}

		return result;
	}
	
	/// <summary>
	/// 特性変更で最大何回までゴールドで実行できるかを返す second_value : 配列のインデックスを返す
	/// </summary>
	/// <returns>The to ability max consume gold.</returns>
	/// <param name="data">Data.</param>
	public static int GetToAbilityMaxConsumeGold( AppUnitUserData data, ref int consumeIndex )
	{
		int result = 0;
		consumeIndex = -1;
		List<AppToabilityLotteryParamMasterData> list = AppDataUtil.QueryToabilityLotteryParamMasterDataList( data.GetMasterData().GetToabilityLotteryIds()[data.GetLimitBreakNum()], -1, 0 );
		// data and the query result are used here without null checks. Rows are taken in order,
		// and the walk stops at the first row costing more than the current gold, so later cheaper
		// rows are never considered. consumeIndex ends one past the last affordable position. With
		// costs 100, 300, 600 and 400 gold, the result is 300 and consumeIndex is 2. If no row
		// fits, the result is 0 and consumeIndex is -1.
		for( int key = 0; key < list.Count; ++key )
		{
			if( AppApplicationManager.GetUserDataInstance().GetGold() < list[key].GetConsumeDiamNum() )
				break;
			
			result = list[key].GetConsumeDiamNum();
			consumeIndex = key+1;
		}
		
		for( int key = 0; key < list.Count; ++key )
		{
			AppDataUtil.DisposeData( list[key] );
			list[key] = null;
		}
		list.Clear();
		list = null;
			
		return result;
	}
}
