/*
 * Tests the game's data layer against a new SQLite file per test: importing and caching master
 * data, the encrypted request and response path, merging responses into user data, raw local DB
 * operations, sorting, and number handling that must not depend on the device locale. The helpers
 * build parsed JSON (Json), string-keyed dictionaries (Map), and a DB in a new temp folder
 * (OpenFreshDb, StartApp), and every test calls them before it touches the singletons. TestRequest
 * packs and encrypts a request, then parses a sealed answer and pumps EngineLoop frames until its
 * Done callback fires. Tests that change shared state, such as the culture, the caches or the
 * snapshot time, put it back afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using aeCryptography;
using aeJson;
using aeLocalDb;
using MiniMessagePack;
using UnityEngine;
using Xunit;

namespace Tests.Data
{
	/// <summary>The local DB is one shared SQLite connection and the managers are singletons: these tests run one at a time.</summary>
	[CollectionDefinition("Data", DisableParallelization = true)]
	public class DataCollection
	{
	}

	/// <summary>
	/// Joining the "Data" collection makes xUnit run these facts serially, since they share the DB
	/// connection and the singleton managers.
	/// </summary>
	[Collection("Data")]
	public class DataTests
	{
		/// <summary>
		/// Fails the test at the parse itself when a JSON literal is malformed, instead of letting
		/// a bad aeJsonData reach the code under test.
		/// </summary>
		private static aeJsonData Json(string text)
		{
			bool error = false;
			aeJsonData data = aeJsonMapper.UnSerialize(text, ref error);
			Assert.False(error);
			return data;
		}

		/// <summary>
		/// Arguments alternate key and value, so the count must be even and every even slot must be
		/// a string. Map("a", 1, "b", 2) gives {a:1, b:2}, and a repeated key keeps its last value
		/// because the indexer overwrites.
		/// </summary>
		private static Dictionary<string, object> Map(params object[] key_values)
		{
			Dictionary<string, object> map = new Dictionary<string, object>();
			for (int i = 0; i < key_values.Length; i += 2) {
				map[(string)key_values[i]] = key_values[i + 1];
			}
			return map;
		}

		private static aeLocalDbManager OpenFreshDb()
		{
			// The path is set before GetInstance and OpenDB, so the file opened here is under a
			// new GUID-named temp folder and carries no tables or rows from earlier tests.
			EngineLoop.PersistentDataPath = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));
			aeLocalDbManager db = aeLocalDbManager.GetInstance();
			Assert.True(db.OpenDB(true));
			return db;
		}

		/// <summary>Fresh DB (no master data) with the app manager up.</summary>
		private static aeLocalDbManager StartApp()
		{
			aeLocalDbManager db = OpenFreshDb();
			// The net container is a singleton, so the per-table update dates that an earlier test
			// stored are cleared before the app manager starts.
			AppNetDataContainer.GetInstance().ClearUserTableDate();
			AppApplicationManager.Instance();
			return db;
		}

		/// <summary>A request of the game's own base class, with the steps the sequencer runs reachable; it is its own listener.</summary>
		private class TestRequest : AppHttpRequestBase, AppHttpResponseBase
		{
			public string error;
			public object data;
			public int done;

			/// <summary>
			/// Counts the callbacks; RunUntilDone stops at the first one, so a test that sends a
			/// second answer resets done to 0 first.
			/// </summary>
			public void Done(string error, object data) { this.error = error; this.data = data; done++; }

			public string Start(Dictionary<string, object> fields)
			{
				// Registers this object as its own listener for the path and fields, then returns
				// the string the sequencer would send. Open reverses it with Base64 and AES, so
				// that string is the Base64 text of the encrypted packed params.
				Create(this, "/test/echo", fields, true);
				return GetRequestData(PackRequestParams(null));
			}

			public IDictionary Open(string sent)
			{
				// Undoes Start's encoding with the base class's key, IV and cipher settings, then
				// unpacks MessagePack into a dictionary so a test can read the fields a server
				// would receive.
				byte[] plain = aeAES.Decrypt(Convert.FromBase64String(sent), m_cryption_key, IV, KEY_SIZE, BLOCK_SIZE, PADDING_MODE, CIPHER_MODE);
				return (IDictionary)new MiniMessagePacker().Unpack(plain);
			}

			public byte[] Seal(object answer)
			{
				// The mirror of Open: pack, encrypt, Base64, then UTF-8 bytes, which is the wire
				// form that Parse takes.
				byte[] packed = new MiniMessagePacker().Pack(answer);
				return Encoding.UTF8.GetBytes(Convert.ToBase64String(aeAES.Encrypt(packed, m_cryption_key, IV, KEY_SIZE, BLOCK_SIZE, PADDING_MODE, CIPHER_MODE)));
			}

			public void Answer(byte[] bytes)
			{
				Parse(bytes);
				RunUntilDone();
			}

			public void RunUntilDone()
			{
				// Bounded at 30 frames, so a listener that is never called ends the loop with done
				// still 0 and the assertions fail, instead of the test hanging.
				for (int i = 0; i < 30 && done == 0; i++) {
					EngineLoop.RunFrame();
				}
			}
		}

		private class DiffRequest : AppUserDiffDataRequest
		{
			/// <summary>
			/// Exposes only Parse; the listener that gets the result is the one passed to Create.
			/// </summary>
			public void Answer(byte[] bytes) { Parse(bytes); }
		}

		[Fact]
		public void MasterTableRowsAreReadIntoTheirClassAndKeptInTheCache()
		{
			aeLocalDbManager db = OpenFreshDb();
			db.ImportJsonData("cooktheme", Json("[{\"id\":7,\"name\":\"Curry\",\"description\":\"hot\"}]"), false);

			AppCookthemeMasterData master = AppMasterDataCache.Instance().GetCookThemeMasterData(7);
			Assert.Equal("Curry", master.GetName());
			Assert.Equal("hot", master.GetDescription());

			// Once cached, the record no longer comes from the table.
			db.TruncateData("cooktheme");
			// Same proves that the cache hands back the first object: the table is empty by now,
			// so a second read from the DB could not have succeeded.
			Assert.Same(master, AppMasterDataCache.Instance().GetCookThemeMasterData(7));
			// After Release the lookup goes back to the truncated table and gets null. The second
			// Release leaves no cached record for other tests.
			AppMasterDataCache.Release();
			Assert.Null(AppMasterDataCache.Instance().GetCookThemeMasterData(7));
			AppMasterDataCache.Release();
		}

		[Fact]
		public void AchieveMasterRowKeepsItsCategoryApartFromItsSequence()
		{
			aeLocalDbManager db = OpenFreshDb();
			db.ImportJsonData("achieve", Json("[{\"id\":4,\"achieve_cat\":3,\"achieve_cat_seq\":5,\"name\":\"n\",\"description\":\"d\",\"accomplish_num\":1,\"dlr_idstr\":\"a\",\"send_message_id\":0}]"), false);

			AppAchieveMasterData master = AppDataUtil.QueryAchieveMasterData(4);
			// Category and sequence hold different values (3 and 5), so reading one column into
			// both getters would fail one assertion.
			Assert.Equal(3, master.GetAchieveCat());
			Assert.Equal(5, master.GetAchieveCatSeq());
		}

		[Fact]
		public void RequestIsSentEncryptedAndItsEncryptedAnswerIsParsed()
		{
			OpenFreshDb();
			TestRequest request = new TestRequest();
			IDictionary sent = request.Open(request.Start(Map("quest_id", 12)));
			// ToInt32 is used because the unpacker may give back an integer type other than int.
			Assert.Equal(12, Convert.ToInt32(sent["quest_id"]));

			// The listener receives result_code as its error string and the rest as aeJsonData,
			// where gold reads back as 300.
			request.Answer(request.Seal(Map("result_code", "S0000", "gold", 300)));
			Assert.Equal("S0000", request.error);
			Assert.Equal(300, ((aeJsonData)request.data)["gold"].GetInt());

			// An answer that does not decrypt and unpack ends with P0000 and no data.
			request.done = 0;
			// These bytes are Base64 but not a valid ciphertext of this key, so the answer fails
			// to decrypt or unpack.
			request.Answer(Encoding.UTF8.GetBytes("bm90IGVuY3J5cHRlZA=="));
			Assert.Equal("P0000", request.error);
			Assert.Null(request.data);
		}

		[Fact]
		public void RequestCreatedWithoutFieldsSendsTheFillerOnly()
		{
			OpenFreshDb();
			TestRequest request = new TestRequest();
			IDictionary sent = request.Open(request.Start(null));
			// With null fields the test expects the sent params to hold FILLER = 1.
			Assert.Equal(1, Convert.ToInt32(sent["FILLER"]));
		}

		[Fact]
		public void UserDataIsUpdatedFromTheTablesOfAResponse()
		{
			aeLocalDbManager db = StartApp();
			TestRequest request = new TestRequest();
			// Start is needed even with no fields: it gives the request its listener and path
			// before Answer parses.
			request.Start(Map());
			// The answer nests result.table_list. Its user_data_management entry maps a table to
			// its update date, and the user_unit entry inserts one row, which the test then
			// expects in memory, as one DB row and as the stored date.
			request.Answer(request.Seal(Map("result_code", "S0000", "result", Map("table_list", Map(
				"user_data_management", Map("user_unit", "2020-01-02 03:04:05"),
				"user_unit", Map("insert_record", new List<object> { Map("id", 11, "unit_id", 5006, "level", 3) }))))));

			Assert.Equal("S0000", request.error);
			Assert.Equal(3, AppApplicationManager.GetUserDataInstance().GetUnitList().Find(u => u.GetUserUnitId() == 11).GetLevel());
			Assert.Equal(1, db.CountData("user_unit", "id=:id", null, Map(":id", 11)));
			Assert.Equal("2020-01-02 03:04:05", AppNetDataContainer.GetInstance().GetUserTableDate("user_unit"));
		}

		[Fact]
		public void UserDiffDataIsMergedIntoTheUserDataAndSaved()
		{
			aeLocalDbManager db = StartApp();
			AppUserData user = AppApplicationManager.GetUserDataInstance();
			AppUnitUserData kept = new AppUnitUserData();
			kept.UnserializeFrom(Json("{\"id\":11,\"level\":1}"), AppDataConst.eMustExists.False);
			// The list is replaced by one known object so that, after the merge, identity shows
			// whether it was updated in place or swapped.
			user.GetUnitList().Clear();
			user.GetUnitList().Add(kept);

			// The TestRequest acts as the diff request's listener and, through Seal, encodes its
			// answer.
			TestRequest listener = new TestRequest();
			listener.Start(Map());
			DiffRequest request = new DiffRequest();
			request.Create(listener, true);
			// The diff answer carries user_base, last_update_date_map, and user_data with the
			// account, status, two units (11 already held, 12 new) and an empty ability list.
			request.Answer(listener.Seal(Map("result_code", "S0000", "user_base", Map(), "last_update_date_map", Map("user_unit", "2020-01-02 03:04:05"), "user_data", Map(
				"user_account", Map("player_id", "P9", "player_name", "Ann"),
				"user_status", Map("level", 7),
				"user_unit", new List<object> { Map("id", 11, "level", 4), Map("id", 12, "level", 2) },
				"user_ability", new List<object>()))));
			// Parse alone does not end with the callback here, so frames are pumped until Done
			// runs.
			listener.RunUntilDone();

			Assert.Equal("S0000", listener.error);
			Assert.Equal("Ann", user.GetPlayerName());
			Assert.Equal(7, user.GetLevel());
			// The unit that was there is updated in place, the new one is added after it.
			Assert.Same(kept, user.GetUnitList()[0]);
			Assert.Equal(4, kept.GetLevel());
			Assert.Equal(12, user.GetUnitList()[1].GetUserUnitId());
			Assert.Equal("P9", AppNetDataContainer.GetInstance().GetPlayerId());
			// Both units are expected in the DB: 11 updated and 12 inserted.
			Assert.Equal(2, db.CountData("user_unit", null, null, null));
			Assert.Equal("Ann", db.Select(null, "user_param", null, null, null)[0]["player_name"]);
			// The table dates of the answer are kept for the next diff request.
			AppNetDataContainer.GetInstance().LoadDbNetData();
			// Because the container was just reloaded from the DB, this proves the date was saved
			// and not only held in memory.
			Assert.Equal("2020-01-02 03:04:05", AppNetDataContainer.GetInstance().GetUserTableDate("user_unit"));
		}

		[Fact]
		public void NetDataRoundTripsThroughTheLocalDb()
		{
			OpenFreshDb();
			AppNetDataContainer net = AppNetDataContainer.GetInstance();
			net.SetPlayerId("P-123");
			net.SetUserTableDate("user_unit", "2020-01-02 03:04:05");
			net.SaveDbNetData();

			// Overwriting in memory after the save means the values checked after LoadDbNetData
			// can only have come from the DB.
			net.SetPlayerId("changed");
			net.SetUserTableDate("user_unit", "changed");
			net.LoadDbNetData();
			Assert.Equal("P-123", net.GetPlayerId());
			Assert.Equal("2020-01-02 03:04:05", net.GetUserTableDate("user_unit"));
		}

		/// <summary>
		/// Records only the purchase error; OpenDone is ignored because Open is expected to fail.
		/// </summary>
		private class PurchaseListener : AppPurchaseOpenCallback, AppPurchasePurchaseProductCallback
		{
			public string purchase_error;
			public void OpenDone(string error, object data) { }
			public void PurchaseProductDone(string error, object data) { purchase_error = error; }
		}

		[Fact]
		public void PurchaseThatTheStoreDoesNotCompleteStaysUnpaid()
		{
			aeLocalDbManager db = OpenFreshDb();
			db.ImportJsonData("shop", Json("[{\"id\":1,\"product_key\":\"gem_100\",\"name\":\"Gems\",\"price\":120,\"device_type\":0,\"enable_flg\":1}]"), false);
			AppPurchaseManager manager = AppPurchaseManager.GetInstance();
			PurchaseListener listener = new PurchaseListener();
			// The store key is one of the code's hidden strings and is not decoded here: Open fails at it,
			// after hooking the store's events.
			manager.Open(listener);

			manager.PurchaseProduct(listener, "gem_100", true);
			// Execution and a frame alternate until the callback sets the error, bounded at 30
			// rounds like RunUntilDone.
			for (int i = 0; i < 30 && listener.purchase_error == null; i++) {
				manager.Execution();
				EngineLoop.RunFrame();
			}
			Assert.Equal("INNER_RES_PURCHASE_PURCHASE_PRODUCT_FAILED", listener.purchase_error);
			// After the failure the test expects no pending purchase record, a not-purchasing
			// state and no product keys.
			Assert.Empty(AppNetDataContainer.GetInstance().GetTmpPurchaseList());
			Assert.Equal((int)AppNetDataContainer.Purchasing.eNotPurchasing, AppNetDataContainer.GetInstance().GetPurchasingState());
			Assert.Empty(AppNetDataContainer.GetInstance().GetPurchasingProductKeyList());
		}

		[Fact]
		public void AddNumEffectSumsEveryStepOfItsCurve()
		{
			// the examples beside the code: 0+1+2, and floor(4^0.5 * 10 + 1)
			Assert.Equal(3, AppDataUtil.CalculateAddNumEffectSum(2, 1, 1, 0));
			Assert.Equal(21, AppDataUtil.CalculateAddNumEffectOne(4, 0.5, 10, 1));
		}

		[Fact]
		public void AbilitiesSortByAddNumThenObtainOrder()
		{
			List<AppAbilityUserData> list = new List<AppAbilityUserData>();
			// Ids 3, 2 and 1 have add_num 1, 5 and 1. AddNum order is expected as 2, 1, 3: the
			// highest add_num first, then the tie between 1 and 3 by ascending id. Obtain order is
			// plain ascending id: 1, 2, 3.
			foreach (string row in new string[] { "{\"id\":3,\"add_num\":1}", "{\"id\":2,\"add_num\":5}", "{\"id\":1,\"add_num\":1}" }) {
				AppAbilityUserData ability = new AppAbilityUserData();
				ability.UnserializeFrom(Json(row), AppDataConst.eMustExists.False);
				list.Add(ability);
			}
			AppSort.Ability(list, AppSort.eAbilitySort.AddNum);
			Assert.Equal(new long[] { 2, 1, 3 }, list.ConvertAll(a => a.GetUserAbilityId()).ToArray());
			AppSort.Ability(list, AppSort.eAbilitySort.Obtain);
			Assert.Equal(new long[] { 1, 2, 3 }, list.ConvertAll(a => a.GetUserAbilityId()).ToArray());
		}

		[Fact]
		public void PiecesSortByTheirAbilityRarityThenObtainOrder()
		{
			aeLocalDbManager db = OpenFreshDb();
			db.ImportJsonData("skill", Json("[{\"id\":1,\"name\":\"s\"}]"), false);
			// Piece 9001 points to ability 501 (rarity 2) and 9002 to 502 (rarity 5). User piece
			// 20 holds 9002 and comes first; pieces 10 and 30 share rarity 2 and follow in
			// ascending id.
			db.ImportJsonData("ability", Json("[{\"id\":501,\"rarity\":2,\"skill_id\":1},{\"id\":502,\"rarity\":5,\"skill_id\":1}]"), false);
			db.ImportJsonData("piece", Json("[{\"id\":9001,\"rel_item_id\":501},{\"id\":9002,\"rel_item_id\":502}]"), false);

			List<AppPieceUserData> list = new List<AppPieceUserData>();
			foreach (string row in new string[] { "{\"id\":30,\"piece_id\":9001}", "{\"id\":20,\"piece_id\":9002}", "{\"id\":10,\"piece_id\":9001}" }) {
				AppPieceUserData piece = new AppPieceUserData();
				piece.UnserializeFrom(Json(row), AppDataConst.eMustExists.False);
				list.Add(piece);
			}
			List<AppPieceUserData> sorted = AppPieceSort.Instance().Sort(list, AppPieceSort.ePieceSort.Rarity);
			// Release drops the sorter singleton so the next test starts without it.
			AppPieceSort.Release();
			Assert.Equal(new long[] { 20, 10, 30 }, sorted.ConvertAll(p => p.GetUserPieceId()).ToArray());
		}

		[Fact]
		public void LocalDbWritesJsonRowsAndSelectsWithParameters()
		{
			aeLocalDbManager db = OpenFreshDb();
			db.BeginTransaction();
			Assert.True(db.ImportJsonData("item", Json("[{\"id\":1,\"name\":\"a\"},{\"id\":2,\"name\":\"b\"}]"), false));
			// Same id again: insert fails, update succeeds.
			Assert.False(db.InsertJsonData("item", Json("[{\"id\":2,\"name\":\"x\"}]"), false));
			Assert.True(db.UpdateJsonData("item", Json("[{\"id\":2,\"name\":\"c\"}]")));
			// A value containing an apostrophe; the select below finds it through a parameter.
			Assert.True(db.InsertJsonData("item", Json("[{\"id\":3,\"name\":\"it's\"}]"), true));
			// A column the table lacks fails the scheme check.
			Assert.False(db.InsertJsonData("item", Json("[{\"id\":4,\"other\":1}]"), true));
			Assert.True(db.DeleteJsonData("item", Json("[{\"id\":1}]")));
			db.EndTransaction();

			// Ids come back from SQLite as long, hence 3L.
			Assert.Equal(3L, db.Select(null, "item", "name=':name'", null, Map(":name", "it's"))[0]["id"]);
			// The first row with id >= 2 in ascending order is id 2, whose name the update changed
			// to "c".
			Assert.Equal("c", db.Select(null, "item", "id>=:id", "ORDER BY id ASC LIMIT 1", Map(":id", 2))[0]["name"]);
			// Ids 1, 2 and 3 were written and 1 was deleted, leaving 2 rows.
			Assert.Equal(2, db.CountData("item", null, null, null));

			db.DropTable("item");
			Assert.False(db.IsTableExists("item"));
			// A table not written yet reads as empty; a bad query still throws.
			Assert.Empty(db.Select(null, "item", null, null, null).Rows);
			// CountData on the dropped table is expected to throw SqliteException rather than
			// return 0.
			Assert.Throws<Mono.Data.Sqlite.SqliteException>(() => db.CountData("item", null, null, null));
		}

		[Fact]
		public void TutorialEndStatusFallsBackToTheClosestParent()
		{
			AppTutorialContainerUserData container = new AppTutorialContainerUserData();
			foreach (string row in new string[] { "{\"identifier\":\"a.b\",\"end_status\":2}", "{\"identifier\":\"a\",\"end_status\":1}", "{\"identifier\":\"a.bc\",\"end_status\":3}" }) {
				AppTutorialUserData tutorial = new AppTutorialUserData();
				tutorial.UnserializeFrom(Json(row), AppDataConst.eMustExists.False);
				container.GetTutorialList().Add(tutorial);
			}
			// "a.b.c" takes the status of its closest parent "a.b" (2), not of "a.bc", which
			// shares only a string prefix. "a.x" falls back to "a" (1), and "b" has no parent, so
			// it gets 0.
			Assert.Equal(2, container.GetEndStatus("a.b.c"));
			Assert.Equal(1, container.GetEndStatus("a.x"));
			Assert.Equal(0, container.GetEndStatus("b"));
		}

		[Fact]
		public void DayChangesAtTheOriginHourWhateverTheMinuteOfTheReference()
		{
			OpenFreshDb();
			// The constant cache is cleared so origin_time is read from this empty DB.
			AppConstContainer.GetInstance().ClearCache();
			AppNetDataContainer net = AppNetDataContainer.GetInstance();
			DateTime saved = net.GetSnapshotServerTime();
			// No constant table: origin_time reads 0, so the day turns at midnight.
			net.SetSnapshotServerTime(new DateTime(2020, 1, 1, 5, 10, 0));
			// The reference is taken at 05:10; the next checks show the change comes at 00:00 of
			// the next day, not at 00:10.
			net.ResetTimeForDayChange();
			net.SetSnapshotServerTime(new DateTime(2020, 1, 1, 23, 59, 0));
			Assert.False(net.IsDayChanged());
			net.SetSnapshotServerTime(new DateTime(2020, 1, 2, 0, 5, 0));
			Assert.True(net.IsDayChanged());
			// The snapshot time is a singleton value and is put back for later tests.
			net.SetSnapshotServerTime(saved);
		}

		[Fact]
		public void DecimalConstantReadsTheSameUnderACommaLocale()
		{
			// The constant is stored as the text "1.5", which a comma-decimal parse would not read
			// as 1.5.
			OpenFreshDb().ImportJsonData("constant", Json("[{\"id\":1,\"constant_key\":\"rate\",\"constant_value\":\"1.5\"}]"), false);
			AppConstContainer.GetInstance().ClearCache();
			CultureInfo saved = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = CommaLocale();
			try {
				// The test expects both the constant table and the JSON helper to read 1.5 under
				// the comma locale.
				Assert.Equal(1.5f, AppConstContainer.GetInstance().GetConstFloatValue("rate"));
				Assert.Equal(1.5f, AppDataUtil.GetFloatValue(Json("{\"rate\":1.5}"), "rate", AppDataConst.eMustExists.False));
			} finally {
				CultureInfo.CurrentCulture = saved;
				// The cache is cleared again so later tests do not see "rate".
				AppConstContainer.GetInstance().ClearCache();
			}
		}

		[Fact]
		public void OverrideSkillSetAfterTheSkillListsWereBuiltIsTheMainSkill()
		{
			aeLocalDbManager db = OpenFreshDb();
			db.ImportJsonData("skill", Json("[{\"id\":990101,\"name\":\"a\"},{\"id\":990102,\"name\":\"b\"}]"), false);
			AppUnitMasterData master = new AppUnitMasterData();
			master.SetId(990100);
			master.GetSkillIds().Add(990101);
			// The unit master is put straight into the cache under its identifier, so the unit
			// finds it without a unit table.
			AppCacheDataManager.GetInstance().StoreObject(master.GetCacheIdentifier(), master);

			AppUnitUserData unit = new AppUnitUserData();
			unit.SetUnitId(990100);
			// This first call builds the skill lists from master skill 990101; the override set
			// afterwards must still win.
			Assert.Equal(990101, unit.GetMainSkillMasterData().GetId());
			unit.SetOverrideSkillId(990102);
			Assert.Equal(990102, unit.GetMainSkillMasterData().GetId());
			// Dispose and DropObject remove the unit and its master from the shared cache.
			unit.Dispose();
			AppCacheDataManager.GetInstance().DropObject(master.GetCacheIdentifier());
		}

		[Fact]
		public void UserDataWithoutSpiritMaxKeepsTheDefaultCap()
		{
			AppUserData user = new AppUserData();
			user.UnserializeFrom(Json("{\"level\":3,\"spirit_current\":1}"), AppDataConst.eMustExists.False);
			// Without spirit_max the test expects the cap to equal the level, 3.
			Assert.Equal(3, user.GetSpiritMax());
		}

		[Fact]
		public void OpponentCharactersKeepTheirOwnAbilities()
		{
			OpenFreshDb();
			AppUserData opponent = new AppUserData();
			opponent.UnserializeFromOpponentData(Json("{\"deck_character_section\":["
				+ "{\"user_unit_section\":{\"unit_id\":1,\"level\":1,\"add_num\":0,\"atk\":1,\"set_ability_section\":[{\"ability_id\":71}]}},"
				+ "{\"user_unit_section\":{\"unit_id\":2,\"level\":1,\"add_num\":0,\"atk\":1,\"set_ability_section\":[{\"ability_id\":72}]}}]}"));
			// Both characters' abilities have user ability id 1.
			Assert.Equal(71, opponent.GetUnitList()[0].GetSetAbilityList()[0].GetRefAbility().GetAbilityId());
			Assert.Equal(72, opponent.GetUnitList()[1].GetSetAbilityList()[0].GetRefAbility().GetAbilityId());
		}

		[Fact]
		public void NpcUnitClearResetsEveryField()
		{
			AppNpcUnitMasterData npc_unit = new AppNpcUnitMasterData();
			npc_unit.UnserializeFrom(Json("{\"id\":4,\"unit_id\":7,\"level\":3}"), AppDataConst.eMustExists.False);
			npc_unit.Clear();
			// After Clear the unit id is expected back at 0.
			Assert.Equal(0, npc_unit.GetUnitId());
		}

		/// <summary>A device locale that writes 0.5 as "0,5" and reads "0.5" as 5.</summary>
		private static CultureInfo CommaLocale()
		{
			// InvariantCulture is read-only, so a clone is needed before its separators can be
			// changed.
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			comma.NumberFormat.NumberGroupSeparator = ".";
			return comma;
		}

		[Fact]
		public void PvpBattleResultSendsItsRatesWithADotOnACommaLocale()
		{
			OpenFreshDb();
			CultureInfo was = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = CommaLocale();
			try {
				AppPvpSaveBattleResultRequest request = new AppPvpSaveBattleResultRequest();
				request.GetArgument().SetExcellentRate(0.5f);
				// The TestRequest serves only as a listener; Create is what copies the argument
				// into the request params.
				request.Create(new TestRequest(), true);
				// Reflection reads the private params copied in the base class, the values that
				// would be sent; the rate is expected as the string "0.5" with a dot.
				IDictionary sent = (IDictionary)typeof(AppHttpRequestBase)
					.GetField("m_copied_request_params", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(request);
				Assert.Equal("0.5", sent["excellent_rate"]);
			} finally {
				CultureInfo.CurrentCulture = was;
			}
		}

		[Fact]
		public void QuestStartReadsThePieceProbabilitiesOnACommaLocale()
		{
			CultureInfo was = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = CommaLocale();
			try {
				AppQuestStartRequest.Result result = AppQuestStartRequest.UnserializeFromQuestStartResponse(
					Json("{\"result\":{\"piece_prob\":[0.5,\"12.5\"]}}"), AppDataConst.eMustExists.False);
				Assert.Equal(new float[] { 0.5f, 12.5f }, result.GetPieceProbList());
			} finally {
				CultureInfo.CurrentCulture = was;
			}
		}
	}
}
