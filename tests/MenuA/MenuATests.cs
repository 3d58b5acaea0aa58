using Xunit;

namespace Tests.MenuA
{
	/// <summary>購入前の年齢確認：20歳の誕生日までは未成年.</summary>
	public class PurchaseAgeTests
	{
		[Fact]
		public void IsMinor_UntilTheTwentiethBirthday()
		{
			System.DateTime now = new System.DateTime( 2024, 6, 10 );
			Assert.True( AppBuyAgeConfirmWin.IsMinor( now, 2004, 6, 11 ) );
			Assert.True( AppBuyAgeConfirmWin.IsMinor( now, 2004, 7, 1 ) );
			Assert.False( AppBuyAgeConfirmWin.IsMinor( now, 2004, 6, 10 ) );
			Assert.False( AppBuyAgeConfirmWin.IsMinor( now, 2003, 12, 31 ) );
		}
	}

	/// <summary>日付変更の確認は30秒おき（強制でなければ）.</summary>
	public class DateLineTests
	{
		[Fact]
		public void Check_IsSkippedWithinThePollingInterval()
		{
			AppMenuCheckDateLine.SetNow();
			Assert.False( AppMenuCheckDateLine.Check( false ) );
		}
	}
}

namespace Tests.MenuA
{
	/// <summary>期限付きクエスト：公開種別 UseExpiration は期限付き、NoExpiration (常設) は期限なし.</summary>
	public class QuestLimitTests
	{
		[Fact]
		public void IsLimitTimeQuest_FollowsThePublishType()
		{
			AppQuestChMasterData ch = new AppQuestChMasterData();
			ch.SetPublishType( (int)AppDataConst.ePublishType.NoExpiration );
			Assert.False( AppMenuQuestComponent.IsLimitTimeQuest( ch ) );
			ch.SetPublishType( (int)AppDataConst.ePublishType.UseExpiration );
			Assert.True( AppMenuQuestComponent.IsLimitTimeQuest( ch ) );
		}
	}
}

namespace Tests.MenuA
{
	/// <summary>ガシャを回せるか：ダイヤ残高が 単価×回数 以上のときだけ.</summary>
	public class GashaCostTests
	{
		[Fact]
		public void CheckConsumeCost_NeedsTheWholePriceInDiamonds()
		{
			System.Reflection.BindingFlags priv = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			AppUserData user = new AppUserData();
			typeof( AppApplicationManager ).GetField( "m_user_data_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).SetValue( null, user );

			AppGashaMasterData gasha = new AppGashaMasterData();
			gasha.SetConsumptionAmount( 50 );
			AppMenuGasha.stGashaInfo info = new AppMenuGasha.stGashaInfo();
			info.gashaData = new System.Collections.Generic.List<AppGashaMasterData> { gasha };
			info.catFamily = (int)AppDataConst.eGashaCatFamily.DiamondGasha;

			AppMenuGasha.AppMenuGashaRootComponent root = new UnityEngine.GameObject( "gasha" ).AddComponent<AppMenuGasha.AppMenuGashaRootComponent>();
			typeof( AppMenuGasha.AppMenuGashaRootComponent ).GetField( "m_selGashaInfo", priv ).SetValue( root, info );
			System.Reflection.MethodInfo check = typeof( AppMenuGasha.AppMenuGashaRootComponent ).GetMethod( "CheckConsumeCost", priv );

			user.SetDiamond( 250 );
			Assert.True( (bool)check.Invoke( root, new object[] { 5 } ) );
			user.SetDiamond( 249 );
			Assert.False( (bool)check.Invoke( root, new object[] { 5 } ) );
		}
	}
}
