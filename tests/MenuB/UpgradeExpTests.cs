using System.Collections.Generic;
using Xunit;

namespace Tests.MenuB
{
	/// The exp needed for an upgrade and the level cap it stops at (AppModuleCalcExpAndGoldHelper),
	/// on a unit whose master records sit in the cache: 100 exp a level, levels 1..11, capped at 5
	/// before the first limit break and at 8 before the second.
	public class UpgradeExpTests
	{
		const int UNIT_ID = 990001;

		static AppUnitUserData MakeUnit( int level, int exp, int limit_break )
		{
			AppCacheDataManager cache = AppCacheDataManager.GetInstance();

			AppLvexpMasterData lvexp = new AppLvexpMasterData();
			lvexp.UnserializeFrom( new Dictionary<string, object> {
				{ "id", 9901 }, { "name", "t" }, { "level_init", 1 }, { "level_max", 11 }, { "exp_coef", 1.0f },
				{ "cap_level1", 5 }, { "cap_exp_coef1", 0.0f }, { "cap_growth_coef1", 0.0f },
				{ "cap_level2", 8 }, { "cap_exp_coef2", 0.0f }, { "cap_growth_coef2", 0.0f },
			}, AppDataConst.eMustExists.False );
			cache.StoreObject( lvexp.GetCacheIdentifier(), lvexp );

			AppGrowthMasterData growth = new AppGrowthMasterData();
			growth.SetId( 9902 );
			cache.StoreObject( growth.GetCacheIdentifier(), growth );

			AppAddnumeffMasterData addnum = new AppAddnumeffMasterData();
			addnum.SetId( 9903 );
			addnum.SetCoef( new List<float> { 0f, 0f, 0f } );
			cache.StoreObject( addnum.GetCacheIdentifier(), addnum );

			AppUnitMasterData master = new AppUnitMasterData();
			master.SetId( UNIT_ID );
			master.SetLvexpType( 9901 );
			master.SetGrowthType( 9902 );
			master.SetGrowthSellType( 9902 );
			master.SetAddnumeffId( 9903 );
			master.SetAvailLevelMax( 11 );
			master.SetBaseExpNext( 100 );
			master.SetMaxExpNext( 100 );
			master.SetBaseGoldNext( 10 );
			master.SetMaxGoldNext( 10 );
			master.GetCapAbilityNumMaxs().AddRange( new int[] { 1, 1, 3 } );
			cache.StoreObject( master.GetCacheIdentifier(), master );

			AppUnitUserData unit = new AppUnitUserData();
			unit.SetUnitId( UNIT_ID );
			unit.SetLevel( level );
			unit.SetExp( exp );
			unit.SetLimitBreakNum( limit_break );
			unit.ReflectFromMasterData();
			return unit;
		}

		[Fact]
		public void ExpGivesWholeLevelsAndKeepsTheRest()
		{
			AppUnitUserData unit = MakeUnit( 1, 30, 0 );
			int remain;
			// 70 finishes level 1, 100 more finishes level 2, 50 is left on level 3.
			Assert.Equal( 2, AppModuleCalcExpAndGoldHelper.CalcAddLevelFromCertainExp( 220, out remain, unit ) );
			Assert.Equal( 50, remain );
			Assert.Equal( 70, AppModuleCalcExpAndGoldHelper.CalcNextExp( unit ) );
		}

		[Fact]
		public void LevelStopsAtTheLimitBreakCap()
		{
			AppUnitUserData unit = MakeUnit( 1, 0, 0 );
			Assert.Equal( 5, unit.GetLevelMaxWithCap() );
			int remain;
			Assert.Equal( 4, AppModuleCalcExpAndGoldHelper.CalcAddLevelFromCertainExp( 5000, out remain, unit ) );
			Assert.Equal( 0, remain );
			Assert.Equal( 8, MakeUnit( 1, 0, 1 ).GetLevelMaxWithCap() );
			// Past the last break the unit's own maximum applies.
			Assert.Equal( 11, MakeUnit( 1, 0, 2 ).GetLevelMaxWithCap() );
		}

		[Fact]
		public void NeedExpCountsProgressOnlyFromTheCurrentLevel()
		{
			AppUnitUserData unit = MakeUnit( 2, 40, 0 );
			Assert.Equal( 160, AppModuleCalcExpAndGoldHelper.CalcNeedExpToCertainLevel( 2, 4, unit ) );
			Assert.Equal( 100, AppModuleCalcExpAndGoldHelper.CalcNeedExpToCertainLevel( 3, 4, unit ) );
			Assert.Equal( 0, AppModuleCalcExpAndGoldHelper.CalcNeedExpToCertainLevel( 5, 6, unit ) );
			Assert.True( AppModuleCalcExpAndGoldHelper.IsAbleToLevelUpByExp( 160, 2, unit ) );
			Assert.False( AppModuleCalcExpAndGoldHelper.IsAbleToLevelUpByExp( 159, 2, unit ) );
		}

		[Fact]
		public void EachAbilitySlotOpensAtItsLimitBreak()
		{
			// Ability maxima 1, 1, 3 by limit break: slot 0 is open from the start, slots 1 and 2
			// open with the second break.
			Assert.Equal( new int[] { 0, 2, 2 }, AppModuleUnitHelper.GetAbilitySlotLimitBreakNum( MakeUnit( 1, 0, 0 ) ) );
		}
	}
}
