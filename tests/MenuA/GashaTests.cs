/*
 * Tests two paths of the gasha root screen by setting its private state through reflection and
 * invoking non-public handlers. GashaPlayDateTests builds a diamond gasha whose end date is either
 * far ahead or long past, injects it with PressYes and calls OnSelPlayGashaYes. It expects a draw
 * request only for the open gasha. Before that, it parks the global menu prefab in the resource
 * cache and swaps in a new HTTP sequencer, and it restores both in finally. GashaEmptyTabTests
 * switches to each tab with empty gasha lists on a worker task and fails if a switch does not
 * return within five seconds.
 */
using System.Reflection;
using Xunit;

namespace Tests.MenuA
{
	/// <summary>ガシャを回す確認で「はい」：終了日時前なら抽選リクエスト、過ぎていれば終了の箱 (5501) を出すポップアップ待ち.</summary>
	[Collection("Data")]
	public class GashaPlayDateTests
	{
		/// <summary>
		/// These are the private instance members of the components, which the tests reach by name.
		/// </summary>
		const BindingFlags priv = BindingFlags.NonPublic | BindingFlags.Instance;
		const string MENU_PREFAB = "Prefabs/Menu/GlobalMenu/GlobalMenuRoot";

		[Fact]
		public void OnSelPlayGashaYes_DrawsAnOpenGashaAndRefusesAnEndedOne()
		{
			// A unique directory per run keeps the DB opened below from sharing files with other
			// runs.
			UnityEngine.EngineLoop.PersistentDataPath = System.IO.Path.Combine( System.IO.Path.GetTempPath(), "menua-tests-" + System.Guid.NewGuid().ToString( "N" ) );
			Assert.True( aeLocalDb.aeLocalDbManager.GetInstance().OpenDB( true ) );		// 文言は空の DB から引く
			// グローバルメニューのプレハブ（通信中フィルターのパネルだけ）をリソースのキャッシュに置く
			GlobalMenu.AppGlobalMenu menu = new UnityEngine.GameObject( "GlobalMenuRoot" ).AddComponent<GlobalMenu.AppGlobalMenu>();
			typeof( GlobalMenu.AppGlobalMenu ).GetField( "m_frontFilterPanel", priv ).SetValue( menu, new UnityEngine.GameObject( "filter" ) );
			aeResource.AddCacheDirectory( Environment.GetResouceCaches() );
			// GetInstance and AddCache are non-public, so the cache singleton is reached through
			// reflection. The prefab is stored under the UIMenu tag and path, and finally removes
			// that same key.
			aeResource res = (aeResource)typeof( aeResource ).GetMethod( "GetInstance", BindingFlags.NonPublic | BindingFlags.Static ).Invoke( null, null );
			typeof( aeResource ).GetMethod( "AddCache", priv ).Invoke( res, new object[] { (int)Environment.eResourceTag.UIMenu, MENU_PREFAB, menu.gameObject } );
			// 送信待ちは使い捨ての通信シーケンサーに積む（フレームは回さないので送られない）
			FieldInfo seq = typeof( AppHttpSequencer ).GetField( "s_instance", BindingFlags.NonPublic | BindingFlags.Static );
			// The current sequencer is kept so finally can put it back for the other tests in the
			// Data collection.
			object saved = seq.GetValue( null );
			seq.SetValue( null, new AppHttpSequencer() );
			try {
				// An end of 2099/12/31 23:59:59 lies ahead of now, so the handler is expected to
				// store an AppGashaExecuteRequest.
				AppMenuGasha.AppMenuGashaRootComponent open = PressYes( "2099/12/31" );
				Assert.IsType<AppGashaExecuteRequest>( typeof( AppMenuGasha.AppMenuGashaRootComponent ).GetField( "m_gashaResult_req", priv ).GetValue( open ) );
				// An end of 2001/12/31 has passed, so no draw request may be built.
				AppMenuGasha.AppMenuGashaRootComponent ended = PressYes( "2001/12/31" );
				Assert.Null( typeof( AppMenuGasha.AppMenuGashaRootComponent ).GetField( "m_gashaResult_req", priv ).GetValue( ended ) );
				Assert.Equal( 7, ended.GetRno() );		// ActionPopUp: 5501 の箱の OK 待ち
			} finally {
				seq.SetValue( null, saved );
				res.DelCache( (int)Environment.eResourceTag.UIMenu, MENU_PREFAB );
				UnityEngine.EngineLoop.Reset();
			}
		}

		/// <summary>ダイヤ 50 個×5 回のガシャ（ガシャとシフトレートの終了日 date_end 23:59:59）で「はい」.</summary>
		private static AppMenuGasha.AppMenuGashaRootComponent PressYes( string date_end )
		{
			// The price is 50 diamonds, and m_exec_value 5 below makes the pull in the summary.
			// Only the end date differs between the two calls.
			AppGashaMasterData gasha = new AppGashaMasterData();
			gasha.SetGashaCatFamily( (int)AppDataConst.eGashaCatFamily.DiamondGasha );
			gasha.SetConsumptionAmount( 50 );
			gasha.SetExecNum( 1 );
			gasha.SetValidDateEnd( date_end );
			gasha.SetValidTimeEnd( "23:59:59" );
			// The shift rate ends at the same moment as the gasha, so the two expiry checks agree.
			AppGashaMasterShiftRateData rate = new AppGashaMasterShiftRateData();
			rate.SetShiftRateDateEnd( date_end );
			rate.SetShiftRateTimeEnd( "23:59:59" );
			AppMenuGasha.AppMenuGashaItemButtonComponent button = new UnityEngine.GameObject( "button" ).AddComponent<AppMenuGasha.AppMenuGashaItemButtonComponent>();
			typeof( AppMenuGasha.AppMenuGashaItemButtonComponent ).GetField( "m_master_data", priv ).SetValue( button, gasha );
			typeof( AppMenuGasha.AppMenuGashaItemButtonComponent ).GetField( "m_shift_rate_data", priv ).SetValue( button, rate );
			typeof( AppMenuGasha.AppMenuGashaItemButtonComponent ).GetField( "m_exec_value", priv ).SetValue( button, 5 );
			AppMenuGasha.stGashaInfo info = new AppMenuGasha.stGashaInfo();
			info.catFamily = gasha.GetGashaCatFamily();

			AppMenuGasha.AppMenuGashaRootComponent root = new UnityEngine.GameObject( "gasha" ).AddComponent<AppMenuGasha.AppMenuGashaRootComponent>();
			// The handler reads its selection from m_selGashaInfo and m_selGashaButton, so both
			// are filled before the invoke.
			typeof( AppMenuGasha.AppMenuGashaRootComponent ).GetField( "m_selGashaInfo", priv ).SetValue( root, info );
			typeof( AppMenuGasha.AppMenuGashaRootComponent ).GetField( "m_selGashaButton", priv ).SetValue( root, button );
			typeof( AppMenuGasha.AppMenuGashaRootComponent ).GetMethod( "OnSelPlayGashaYes", priv ).Invoke( root, null );
			return root;
		}
	}

	/// <summary>ガシャが 0 件のタブを選んでも止まらない（枠は埋めない）.</summary>
	[Collection("Data")]
	public class GashaEmptyTabTests
	{
		[Fact]
		public void ChangeTab_ToATabWithNoGashaReturns()
		{
			const BindingFlags priv = BindingFlags.NonPublic | BindingFlags.Instance;
			System.Type type = typeof( AppMenuGasha.AppMenuGashaRootComponent );
			// 背景はパネルなし（差し替えは何もしない）
			UnityEngine.GameObject bg = new UnityEngine.GameObject( "bgRoot" );
			bg.SetActive( false );
			typeof( AppBGComponent ).GetField( "PANEL_LIST", priv ).SetValue( bg.AddComponent<AppBGComponent>(), new UnityEngine.GameObject[0] );
			bg.SetActive( true );
			AppMenuGasha.AppMenuGashaRootComponent root = new UnityEngine.GameObject( "gasha" ).AddComponent<AppMenuGasha.AppMenuGashaRootComponent>();
			// ChangeTab is given these three objects; plain GameObjects are enough for the
			// empty-tab path.
			foreach( string name in new[] { "CHARACTER_GASHA_MENU", "ABILITY_GASHA_MENU", "BUSINESS_BUTTON" } )
				type.GetField( name, priv ).SetValue( root, new UnityEngine.GameObject( name ) );
			// Zero-length info arrays for both tabs are the case under test.
			type.GetField( "m_character_gasha_info", priv ).SetValue( root, new AppMenuGasha.stGashaInfo[0] );
			type.GetField( "m_ability_gasha_info", priv ).SetValue( root, new AppMenuGasha.stGashaInfo[0] );
			try {
				foreach( int tab in new[] { 0, 1 } )
					Assert.True( System.Threading.Tasks.Task.Run( () => type.GetMethod( "ChangeTab", priv ).Invoke( root, new object[] { tab } ) ).Wait( 5000 ) );
			} finally {
				// Resets AppBGComponent's static m_instance to null, so the background built here
				// does not carry over into later tests.
				typeof( AppBGComponent ).GetField( "m_instance", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, null );
				UnityEngine.EngineLoop.Reset();
			}
		}
	}
}
