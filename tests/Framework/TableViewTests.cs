/*
 * Checks how aeUITableViewComponent lays out, creates, caches and recycles rows for a data source.
 * Rows is that source: it reports a count, item sizes and a cache type. It also records which
 * indices it created, reinitialized from the cache and was told to delete, so tests compare those
 * lists. NewTable builds a camera, a panel and a vertical table with the given column count, and
 * For wraps a source in the setting that Initialize takes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
	[Collection("EngineLoop")]
	public class TableViewTests
	{
		class Rows : aeTableViewDataInterface
		{
			public int count;
			/// <summary>
			/// The buffered test replaces -1 with an aeGameObjectCache tag, so scrolled-away rows
			/// can be taken from the cache.
			/// </summary>
			public int cacheType = -1;
			public List<int> reused = new List<int>();
			public List<int> made = new List<int>();
			public GameObject GetTableItemObject(int index, aeUITableViewComponent tableView) { made.Add(index); return new GameObject("row" + index); }
			/// <summary>
			/// Row 0 is 80 tall and every other row 50, so row heights can be checked against
			/// uneven items.
			/// </summary>
			public Vector2 GetTableItemSize(int index, aeUITableViewComponent tableView) { return new Vector2(100f, index == 0 ? 80f : 50f); }
			public Vector2 GetTableItemScale(int index, aeUITableViewComponent tableView) { return Vector2.one; }
			public int GetTableItemCount(aeUITableViewComponent tableView) { return count; }
			public int GetTableItemCacheType(int index, aeUITableViewComponent tableView) { return cacheType; }
			public string GetTableItemCacheName(int index, aeUITableViewComponent table_view) { return "row"; }
			/// <summary>
			/// Called when a cached object is handed to a new index; renaming it keeps the object
			/// name matching its row.
			/// </summary>
			public void InitTableItemCacheObject(int index, GameObject obj, aeUITableViewComponent tableView) { reused.Add(index); obj.name = "row" + index; }
			public List<int> dropped = new List<int>();
			public void OnDeleteTableItemObject(int index, GameObject obj, aeUITableViewComponent tableView) { dropped.Add(index); }
		}

		static aeUITableViewComponent NewTable(int columns)
		{
			EngineLoop.Reset();
			GameObject root = new GameObject("camera");
			root.AddComponent<Camera>();
			GameObject view = new GameObject("table");
			view.transform.parent = root.transform;
			view.AddComponent<UIPanel>();
			aeUITableViewComponent table = view.AddComponent<aeUITableViewComponent>();
			table.movement = UIScrollView.Movement.Vertical;
			table.COLUMN_COUNT = columns;
			return table;
		}

		static aeUITableViewComponent.stSetting For(Rows rows)
		{
			aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
			setting.target = rows;
			return setting;
		}

		[Fact]
		public void TableViewLaysOutRowsForItsDataSource()
		{
			aeUITableViewComponent table = NewTable(2);
			Rows rows = new Rows { count = 3 };
			Assert.True(table.Initialize(For(rows)));

			Assert.Equal(new[] { 0, 1, 2 }, rows.made);
			// two columns of 100, a first row as tall as its tallest item (80), a second of 50
			Assert.Equal(new Vector3(-50f, 25f, 0f), table.GetItemObject(0).transform.localPosition);
			Assert.Equal(new Vector3(50f, 25f, 0f), table.GetItemObject(1).transform.localPosition);
			// Trace: rows of 80 and 50 make 130, centred on zero, so the top is at 65. Row one's
			// centre is 65 - 40 = 25 and row two's is 65 - 80 - 25 = -40, while the 100-wide
			// columns centre at -50 and 50.
			Assert.Equal(new Vector3(-50f, -40f, 0f), table.GetItemObject(2).transform.localPosition);
			Assert.Equal(table.GetItemObject(0).transform.parent, table.GetItemObject(2).transform.parent);
			// Index 3 is past the count of 3, so there is no object.
			Assert.Null(table.GetItemObject(3));
		}

		[Fact]
		public void BufferedTableMakesOnlyRowsNearTheClipAndRecyclesThemWhenScrolledAway()
		{
			// Clears the Effect tag in the cache so objects pooled by an earlier test are not
			// reused here.
			aeGameObjectCache.Delete((int)aeGameObjectCache.eTag.Effect);
			aeUITableViewComponent table = NewTable(1);
			table.ITEM_RECT_TYPE = aeUITableViewComponent.eItemRectType.AppointSize;
			table.RECT_SIZE = new Vector2(100f, 50f);
			table.SHOW_TYPE = aeUITableViewComponent.eShowType.UseBufferArea;
			table.BUFFER_COUNT = 1;
			table.panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
			// The 100-high clip region holds two rows of the fixed 50 height, and BUFFER_COUNT 1
			// adds a row past them.
			table.panel.baseClipRegion = new Vector4(0f, 0f, 100f, 100f);
			Rows rows = new Rows { count = 10, cacheType = (int)aeGameObjectCache.eTag.Effect };
			Assert.True(table.Initialize(For(rows)));
			Assert.Equal(new[] { 0, 1, 2 }, rows.made);	// two rows in view and one more
			GameObject first = table.GetItemObject(0);

			// Moving the content up 300 shifts it by six rows of 50. The view now covers rows 6
			// and 7, and with one buffer row either side, rows 5 to 8. Rows 0 to 2 leave and go to
			// OnDeleteTableItemObject.
			table.MoveRelative(new Vector3(0f, 300f, 0f));
			Assert.Equal(new[] { 0, 1, 2 }, rows.dropped);
			Assert.Null(table.GetItemObject(0));
			// rows 5 to 7 take the dropped objects from the cache; only row 8 is made anew
			Assert.Equal(new[] { 5, 6, 7 }, rows.reused);
			Assert.Equal(new[] { 0, 1, 2, 8 }, rows.made);
			// Row 5 gets the object that was row 0, and it is active again after being pooled.
			Assert.Same(first, table.GetItemObject(5));
			Assert.True(first.activeSelf);
		}

		[Fact]
		public void FixedRectSizeIgnoresItemSizesAndEmptyOrMissingSourcesLayOutNothing()
		{
			aeUITableViewComponent table = NewTable(1);
			table.ITEM_RECT_TYPE = aeUITableViewComponent.eItemRectType.AppointSize;
			table.RECT_SIZE = new Vector2(40f, 30f);
			table.SPACING_SIZE = new Vector2(0f, 10f);
			Assert.True(table.Initialize(For(new Rows { count = 2 })));
			// The fixed 30-high rect plus 10 spacing puts the two rows 40 apart, centred at 20 and
			// -20; the source's own 80 and 50 heights are ignored.
			Assert.Equal(new Vector3(0f, 20f, 0f), table.GetItemObject(0).transform.localPosition);
			Assert.Equal(new Vector3(0f, -20f, 0f), table.GetItemObject(1).transform.localPosition);

			Rows empty = new Rows { count = 0 };
			// Initializing again with an empty source succeeds, makes no rows and leaves no object
			// from the earlier layout at index 0.
			Assert.True(table.Initialize(For(empty)));
			Assert.Empty(empty.made);
			Assert.Null(table.GetItemObject(0));

			// A setting with no target fails and disables the component.
			Assert.False(table.Initialize(new aeUITableViewComponent.stSetting()));
			Assert.False(table.enabled);
		}

		[Fact]
		public void InsertIntoATableInitializedEmptyFailsAndInitializeGrowsIt()
		{
			aeUITableViewComponent table = NewTable(1);
			Rows rows = new Rows { count = 0 };
			Assert.True(table.Initialize(For(rows)));
			rows.count = 1;
			// InsertItem refuses on a table initialized with zero rows, even though the source now
			// reports one. A fresh Initialize picks up the new count and makes row 0.
			Assert.False(table.InsertItem(0));
			Assert.True(table.Initialize(For(rows)));
			Assert.Equal(new[] { 0 }, rows.made);
		}
	}
}
