/*
 * Checks single menu rules, each on just the components and data it needs. Private fields are
 * filled and non-public methods are called through reflection, and then one outcome is asserted.
 * Tests that read the local DB point PersistentDataPath at a unique temp directory before
 * OpenDB(true). Tests that replace AppApplicationManager's static user data run in the Data
 * collection, and most keep the old value and put it back in finally. Several fixtures share
 * values across steps, such as one price used for two balances or one handle used for two checks,
 * so changing one number means checking the others.
 */
using Xunit;

namespace Tests.MenuA
{
	/// <summary>購入前の年齢確認：20歳の誕生日までは未成年.</summary>
	public class PurchaseAgeTests
	{
		[Fact]
		public void IsMinor_UntilTheTwentiethBirthday()
		{
			// A fixed now keeps the boundary exact. Born 2004-06-11 is one day short of 20, so
			// that person is a minor. Born 2004-06-10 turns 20 today, so that person is not.
			System.DateTime now = new System.DateTime( 2024, 6, 10 );
			Assert.True( AppBuyAgeConfirmWin.IsMinor( now, 2004, 6, 11 ) );
			Assert.True( AppBuyAgeConfirmWin.IsMinor( now, 2004, 7, 1 ) );
			Assert.False( AppBuyAgeConfirmWin.IsMinor( now, 2004, 6, 10 ) );
			// Born 2003-12-31 is already past the twentieth birthday.
			Assert.False( AppBuyAgeConfirmWin.IsMinor( now, 2003, 12, 31 ) );
		}
	}

	/// <summary>日付変更の確認は30秒おき（強制でなければ）.</summary>
	public class DateLineTests
	{
		[Fact]
		public void Check_IsSkippedWithinThePollingInterval()
		{
			// SetNow marks the check as just done, so an unforced Check right after it falls
			// inside the polling interval and returns false.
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
			// Only the publish type is set, so the result can depend on nothing else in the
			// chapter data.
			ch.SetPublishType( (int)AppDataConst.ePublishType.NoExpiration );
			Assert.False( AppMenuQuestComponent.IsLimitTimeQuest( ch ) );
			ch.SetPublishType( (int)AppDataConst.ePublishType.UseExpiration );
			Assert.True( AppMenuQuestComponent.IsLimitTimeQuest( ch ) );
		}
	}

	/// <summary>章リストの更新：リストの子のセルの残り時間ラベルを出す.</summary>
	[Collection("Data")]
	public class QuestChapterListTests
	{
		[Fact]
		public void Update_ShowsTheRemainingTimeOfTheCells()
		{
			// A unique directory per run keeps the DB opened below apart from other runs.
			UnityEngine.EngineLoop.PersistentDataPath = System.IO.Path.Combine( System.IO.Path.GetTempPath(), "menua-tests-" + System.Guid.NewGuid().ToString( "N" ) );
			Assert.True( aeLocalDb.aeLocalDbManager.GetInstance().OpenDB( true ) );		// 文言は空の DB から引く
			UnityEngine.GameObject list = new UnityEngine.GameObject( "list" );
			// The cell holds 3600 seconds in its private m_limit_time. It is parented under the
			// list, because Update works on the list's child cells.
			AppMenuQuestChapterItemComponent cell = BuyAgeErrWinTests.Set( new UnityEngine.GameObject( "cell" ).AddComponent<AppMenuQuestChapterItemComponent>(), "m_limit_time", 3600.0f );
			cell.transform.parent = list.transform;
			cell.MESSAGE_BOTTOM = new UnityEngine.GameObject( "limit" ).AddComponent<aeNGUILabelExtend>();
			// The label starts inactive, so the assertion shows that Update switched it on.
			cell.MESSAGE_BOTTOM.gameObject.SetActive( false );
			UnityEngine.GameObject obj = new UnityEngine.GameObject( "chapter" );
			// The chapter stays inactive, so none of its own lifecycle methods run. Update is
			// invoked directly once LIST and m_interface are set.
			obj.SetActive( false );
			AppMenuQuestChapterComponent chapter = BuyAgeErrWinTests.Set( obj.AddComponent<AppMenuQuestChapterComponent>(), "LIST", list );
			BuyAgeErrWinTests.Set( chapter, "m_interface", new AppMenuQuestChapterItemInterface() );
			typeof( AppMenuQuestChapterComponent ).GetMethod( "Update", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( chapter, null );
			Assert.True( cell.MESSAGE_BOTTOM.gameObject.activeSelf );
		}
	}
}

namespace Tests.MenuA
{
	/// <summary>ガシャを回せるか：ダイヤ残高が 単価×回数 以上のときだけ.</summary>
	[Collection("Data")]		// ユーザーデータの差し替えを他のテストと並べない
	public class GashaCostTests
	{
		[Fact]
		public void CheckConsumeCost_NeedsTheWholePriceInDiamonds()
		{
			System.Reflection.BindingFlags priv = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			AppUserData user = new AppUserData();
			// The static user data is replaced, so CheckConsumeCost reads this user's diamond
			// balance.
			typeof( AppApplicationManager ).GetField( "m_user_data_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).SetValue( null, user );

			AppGashaMasterData gasha = new AppGashaMasterData();
			// One gasha at 50 diamonds per pull; with 5 pulls the price is 50 × 5 = 250.
			gasha.SetConsumptionAmount( 50 );
			AppMenuGasha.stGashaInfo info = new AppMenuGasha.stGashaInfo();
			info.gashaData = new System.Collections.Generic.List<AppGashaMasterData> { gasha };
			info.catFamily = (int)AppDataConst.eGashaCatFamily.DiamondGasha;

			AppMenuGasha.AppMenuGashaRootComponent root = new UnityEngine.GameObject( "gasha" ).AddComponent<AppMenuGasha.AppMenuGashaRootComponent>();
			typeof( AppMenuGasha.AppMenuGashaRootComponent ).GetField( "m_selGashaInfo", priv ).SetValue( root, info );
			System.Reflection.MethodInfo check = typeof( AppMenuGasha.AppMenuGashaRootComponent ).GetMethod( "CheckConsumeCost", priv );

			// A balance of 250 exactly covers the price and passes, while 249 is one short and
			// fails. This shows the check is at-least, not greater-than.
			user.SetDiamond( 250 );
			Assert.True( (bool)check.Invoke( root, new object[] { 5 } ) );
			user.SetDiamond( 249 );
			Assert.False( (bool)check.Invoke( root, new object[] { 5 } ) );
		}
	}
}

namespace Tests.MenuA
{
	/// <summary>インジケーターの枚数表示：余剰枠は最大数に一度だけ足す.</summary>
	[Collection("Data")]
	public class IndicatorTests
	{
		[Fact]
		public void Show_AddsTheReserveToTheMaxOnce()
		{
			// A unique directory per run keeps the DB opened below apart from other runs.
			UnityEngine.EngineLoop.PersistentDataPath = System.IO.Path.Combine( System.IO.Path.GetTempPath(), "menua-tests-" + System.Guid.NewGuid().ToString( "N" ) );
			Assert.True( aeLocalDb.aeLocalDbManager.GetInstance().OpenDB( true ) );		// 文言は空の DB から引く
			System.Reflection.BindingFlags priv = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			UnityEngine.GameObject obj = new UnityEngine.GameObject( "indicator" );
			AppWindowIndicatorComponent ind = obj.AddComponent<AppWindowIndicatorComponent>();
			aeNGUILabelExtend num = null;
			// These are the label and sprite fields Show writes to. LBL_NUM is kept so its text
			// can be read back.
			foreach( string name in new string[] { "LBL_MESSAGE", "LBL_NUM", "LBL_PERCENT" } ) {
				aeNGUILabelExtend lbl = new UnityEngine.GameObject( name ).AddComponent<aeNGUILabelExtend>();
				typeof( AppWindowIndicatorComponent ).GetField( name, priv ).SetValue( ind, lbl );
				if( name == "LBL_NUM" ) { num = lbl; }
			}
			foreach( string name in new string[] { "SPRITE_NUM", "SPRITE_PERCENT" } ) {
				typeof( AppWindowIndicatorComponent ).GetField( name, priv ).SetValue( ind, new UnityEngine.GameObject( name ).AddComponent<aeNGUISpriteExtend>() );
			}
			// With a reserve of 2, current 3 and max 10, the label should read 3/(10 + 2) = 3/12.
			// Adding the reserve twice would give 3/14.
			ind.SetAddReserveCount( 2 );
			ind.Show( 3, 10, 0.5f, new AppMessageBox.stBoxState( "ScaleStart", false ) );
			Assert.Equal( "3/12", num.text );
		}
	}
}

namespace Tests.MenuA
{
	/// <summary>ログインボーナス：スタンプ数までの日は受け取り済み、スタンプ数の日が今日.</summary>
	public class LoginBonusDayTests
	{
		[Fact]
		public void ShowBonusIcon_MarksDaysUpToTheStampAsGotAndTheStampDayAsToday()
		{
			System.Reflection.BindingFlags priv = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			LoginBonusWinComponent win = new UnityEngine.GameObject( "bonus" ).AddComponent<LoginBonusWinComponent>();
			AppMyPageRequest.Result.BonusInfo info = new AppMyPageRequest.Result.BonusInfo();
			// Stamp index 1 means days 0 and 1 are expected as got, and day 1 as today.
			info.SetStampIndex( 1 );
			System.Collections.Generic.List<LoginBonusWinComponent.sBonusItems> sheet = new System.Collections.Generic.List<LoginBonusWinComponent.sBonusItems>();
			LoginBonusIconComponent[] icons = new LoginBonusIconComponent[3];
			UnityEngine.GameObject[] pos = new UnityEngine.GameObject[3];
			// Each of the three days gets an empty master item list, an icon, a position, and one
			// sheet entry whose item points at that day's icon.
			for( int i = 0; i < 3; i++ ) {
				info.GetMasterBonusItems().Add( i, new System.Collections.Generic.List<AppMyPageRequest.Result.BonusInfo.BonusItem>() );
				icons[i] = new UnityEngine.GameObject( "icon" + i ).AddComponent<LoginBonusIconComponent>();
				pos[i] = new UnityEngine.GameObject( "pos" + i );
				LoginBonusWinComponent.sBonusItems items = new LoginBonusWinComponent.sBonusItems();
				items.Initialize();
				LoginBonusWinComponent.sBonusItemInfo item = new LoginBonusWinComponent.sBonusItemInfo();
				item.iconObj = icons[i].gameObject;
				items.itemList.Add( item );
				sheet.Add( items );
			}
			System.Reflection.FieldInfo field = typeof( LoginBonusWinComponent ).GetField( "m_bonusInfo", priv );
			// The field's value is read out, filled and written back with SetValue, so the changes
			// reach win even if m_bonusInfo is a value type.
			object bonus = field.GetValue( win );
			bonus.GetType().GetField( "info" ).SetValue( bonus, info );
			bonus.GetType().GetField( "nowBonusList" ).SetValue( bonus, info.GetMasterBonusItems() );
			bonus.GetType().GetField( "sheetInfo" ).SetValue( bonus, sheet );
			field.SetValue( win, bonus );
			typeof( LoginBonusWinComponent ).GetField( "m_iconPosList", priv ).SetValue( win, pos );
			// With no frame objects, ShowBonusIcon works on the icons alone.
			typeof( LoginBonusWinComponent ).GetField( "m_frameObjList", priv ).SetValue( win, new UnityEngine.GameObject[0] );

			Assert.True( (bool)typeof( LoginBonusWinComponent ).GetMethod( "ShowBonusIcon", priv ).Invoke( win, null ) );
			System.Reflection.FieldInfo setting = typeof( LoginBonusIconComponent ).GetField( "m_settingInfo", priv );
			bool[] got = new bool[3];
			bool[] today = new bool[3];
			for( int i = 0; i < 3; i++ ) {
				// Each icon's private m_settingInfo holds the two flags ShowBonusIcon set.
				LoginBonusIconComponent.sSettingInfo s = (LoginBonusIconComponent.sSettingInfo)setting.GetValue( icons[i] );
				got[i] = s.isGet;
				today[i] = s.isNowStamp;
			}
			Assert.Equal( new bool[] { true, true, false }, got );
			Assert.Equal( new bool[] { false, true, false }, today );
		}
	}

	/// <summary>スタミナ回復：1 点の周期は回復分数×60 秒、次の 1 点までは周期から経過の余りを引いた時間.</summary>
	[Collection("Data")]
	public class StaminaRecoveryTests
	{
		[Fact]
		public void RenewUserAct_CountsTheRemainingTimeToTheNextPoint()
		{
			UnityEngine.EngineLoop.PersistentDataPath = System.IO.Path.Combine( System.IO.Path.GetTempPath(), "menua-tests-" + System.Guid.NewGuid().ToString( "N" ) );
			// A unique directory per run keeps the DB opened below apart from other runs.
			Assert.True( aeLocalDb.aeLocalDbManager.GetInstance().OpenDB( true ) );		// 定数なし: 回復 3 分
			System.Reflection.FieldInfo field = typeof( AppApplicationManager ).GetField( "m_user_data_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static );
			// The current user data is kept so finally can restore it.
			object saved = field.GetValue( null );
			AppUserData user = new AppUserData();
			field.SetValue( null, user );
			try {
				user.SetStaminaMax( 20 );
				user.SetStaminaCurrent( 10 );
				// The last recovery was 400 seconds before the presumed server time. With a
				// 180-second period, 400 / 180 gives 2 whole points, so 10 + 2 = 12. The remainder
				// of 40 seconds leaves 140 seconds to the next point, and the asserted range
				// allows for time passing during the test.
				user.SetStaminaRecoveryTime( AppNetDataContainer.GetInstance().GetPresumedServerTime().AddSeconds( -400 ) );

				AppGlobalMenuStaminaComponent stamina = new UnityEngine.GameObject( "stamina" ).AddComponent<AppGlobalMenuStaminaComponent>();
				stamina.RenewUserAct();
				Assert.Equal( 12, stamina.GetUserStamina() );
				// The lower bound of 130 leaves room for up to about ten seconds between setting
				// the time and reading it.
				Assert.InRange( stamina.GetOnePointRemainRepairTime(), 130.0f, 140.0f );	// 400 秒経過: 180 - 400 % 180
			} finally {
				field.SetValue( null, saved );
			}
		}
	}
}

namespace Tests.MenuA
{
	/// <summary>助っ人一覧は選択中のソート種別で並ぶ（ランク＝ユーザーレベル降順）.</summary>
	[Collection("Data")]
	public class SupportSortTests
	{
		[Fact]
		public void InitNewSupportList_SortsByTheChosenType()
		{
			System.Reflection.BindingFlags priv = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			System.Reflection.FieldInfo field = typeof( AppApplicationManager ).GetField( "m_user_data_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static );
			// The current user data is kept and restored in finally. A blank AppUserData stands in
			// while the list is built.
			object saved = field.GetValue( null );
			field.SetValue( null, new AppUserData() );
			try {
				AppMenuQuestSupportSelectComponent com = new UnityEngine.GameObject( "support" ).AddComponent<AppMenuQuestSupportSelectComponent>();
				// Rank is chosen before InitNewSupportList is called. Level 50, added second, is
				// expected first, which shows the list is sorted by level in descending order.
				typeof( AppMenuQuestSupportSelectComponent ).GetField( "m_sort_type", priv ).SetValue( com, (int)AppSort.eUserSort.Rank );
				System.Collections.Generic.List<AppUserData> users = new System.Collections.Generic.List<AppUserData> { Support( 10 ), Support( 50 ) };
				typeof( AppMenuQuestSupportSelectComponent ).GetMethod( "InitNewSupportList", priv ).Invoke( com, new object[] { users } );

				// m_list is private, so the sorted result is read back through reflection.
				aeList<AppMenuQuestSupportSelectComponent.stSupportInfo> list = (aeList<AppMenuQuestSupportSelectComponent.stSupportInfo>)typeof( AppMenuQuestSupportSelectComponent ).GetField( "m_list", priv ).GetValue( com );
				Assert.Equal( 50, list[0].user_data.GetLevel() );
			} finally {
				field.SetValue( null, saved );
			}
		}

		/// <summary>
		/// Builds a support user with the given level and one current deck holding one set unit,
		/// which refers to an empty AppUnitUserData, so the list has a deck and unit to reach.
		/// </summary>
		private static AppUserData Support( int level )
		{
			AppUserData user = new AppUserData();
			user.SetLevel( level );
			AppSetUnitUserData set_unit = new AppSetUnitUserData();
			set_unit.SetRefUnit( new AppUnitUserData() );
			AppDeckUserData deck = new AppDeckUserData();
			deck.GetSetUnitList().Add( set_unit );
			user.GetDeckList().Add( deck );
			user.SetCurDeckIdx( 0 );
			return user;
		}
	}
}
