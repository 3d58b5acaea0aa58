using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using aeJson;
using aeLocalDb;
using Xunit;

namespace Tests.Data
{
	/// <summary>The local DB is one shared SQLite connection: its tests run one at a time.</summary>
	[CollectionDefinition("Data", DisableParallelization = true)]
	public class DataCollection
	{
	}

	[Collection("Data")]
	public class LocalDbTests
	{
		private static aeJsonData Json(string text)
		{
			bool error = false;
			aeJsonData data = aeJsonMapper.UnSerialize(text, ref error);
			Assert.False(error);
			return data;
		}

		private static aeLocalDbManager OpenFreshDb()
		{
			string dir = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));
			UnityEngine.EngineLoop.PersistentDataPath = dir;
			aeLocalDbManager db = aeLocalDbManager.GetInstance();
			Assert.True(db.OpenDB(true));
			Assert.True(db.GetCreatedByOpenDb());
			return db;
		}

		[Fact]
		public void LocalDbImportsInsertsUpdatesDeletesAndSelectsWithReplacements()
		{
			aeLocalDbManager db = OpenFreshDb();
			db.BeginTransaction();
			Assert.True(db.ImportJsonData("item", Json("[{\"id\":1,\"name\":\"a\"},{\"id\":2,\"name\":\"b\"}]"), false));
			// Same id again: insert fails, update succeeds.
			Assert.False(db.InsertJsonData("item", Json("[{\"id\":2,\"name\":\"x\"}]"), false));
			Assert.True(db.UpdateJsonData("item", Json("[{\"id\":2,\"name\":\"c\"}]")));
			Assert.True(db.InsertJsonData("item", Json("[{\"id\":3,\"name\":\"it's\"}]"), true));
			// A column the table lacks fails the scheme check.
			Assert.False(db.InsertJsonData("item", Json("[{\"id\":4,\"other\":1}]"), true));
			Assert.True(db.DeleteJsonData("item", Json("[{\"id\":1}]")));
			db.EndTransaction();

			Dictionary<string, object> param = new Dictionary<string, object>();
			param[":name"] = "it's";
			DataTable quoted = db.Select(null, "item", "name=':name'", null, param);
			Assert.Single(quoted.Rows);
			Assert.Equal(3L, quoted[0]["id"]);

			param.Clear();
			param[":id"] = 2;
			Assert.Equal("c", db.Select(null, "item", "id>=:id", "ORDER BY id ASC LIMIT 1", param).Rows[0]["name"]);
			Assert.Equal(2, db.CountData("item", null, null, null));
			Assert.True(db.IsTableExists("item"));

			db.TruncateData("item");
			Assert.Equal(0, db.CountData("item", null, null, null));
			db.DropTable("item");
			Assert.False(db.IsTableExists("item"));
			Assert.Throws<Mono.Data.Sqlite.SqliteException>(() => db.Select(null, "item", null, null, null));
			db.TruncateData("item");
			db.Vaccum();
		}
	}
}
