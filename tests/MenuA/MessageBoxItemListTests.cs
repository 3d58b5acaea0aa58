/*
 * Checks that a one-column vertical table view, fed eight game objects through the message box
 * item list adapter, gives each row the object at its own index after a scroll down and the
 * matching scroll back.
 */
using UnityEngine;
using Xunit;

namespace Tests.MenuA
{
	[Collection("EngineLoop")]
	public class MessageBoxItemListTests
	{
		[Fact]
		public void ScrolledRowsShowTheirOwnItems()
		{
			// The EngineLoop collection keeps xUnit from running this test in parallel with others
			// that share the frame loop, and the reset clears what earlier tests left in it.
			EngineLoop.Reset();
			aeGameObjectCache.AddCacheDirectory(Environment.GetGameObjectCaches());	// as the app starts
			GameObject view = new GameObject("list");
			view.transform.parent = new GameObject("camera").AddComponent<Camera>().transform;
			view.AddComponent<UIPanel>();
			aeUITableViewComponent table = view.AddComponent<aeUITableViewComponent>();
			table.movement = UIScrollView.Movement.Vertical;
			table.COLUMN_COUNT = 1;
			table.ITEM_RECT_TYPE = aeUITableViewComponent.eItemRectType.AppointSize;
			// Rows are 50 units tall in a 100-unit clip region, so the 200-unit moves below shift
			// the list by exactly four rows.
			table.RECT_SIZE = new Vector2(100f, 50f);
			table.SHOW_TYPE = aeUITableViewComponent.eShowType.UseBufferArea;
			table.BUFFER_COUNT = 1;
			table.panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
			table.panel.baseClipRegion = new Vector4(0f, 0f, 100f, 100f);
			aeList<GameObject> items = new aeList<GameObject>(32);
			for (int i = 0; i < 8; i++) {
				items.Add(new GameObject("item" + i));
			}
			AppMessageBoxItemListInterface list = new AppMessageBoxItemListInterface();
			list.SetItemsInfo(items);
			aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
			setting.target = list;
			// Initialize must succeed before any scrolling; the setting's target is the adapter
			// holding the eight items.
			Assert.True(table.Initialize(setting, true));

			table.MoveRelative(new Vector3(0f, 200f, 0f));	// rows 0 to 2 scroll out, rows 3 to 6 come in
			for (int i = 3; i <= 6; i++) {
				Assert.Same(items[i], table.GetItemObject(i));
			}
			// Scrolling back by the same 200 units returns to the top, where row 0 must again get
			// item 0 after its row has been scrolled away and back.
			table.MoveRelative(new Vector3(0f, -200f, 0f));
			Assert.Same(items[0], table.GetItemObject(0));
		}
	}
}
