/*
 * Exercises aeList and aeFlag. The list starts at capacity 0 and must grow past 40 items, keep a
 * stable sort, pop default and give a null array when empty, and still take items after Dispose.
 */
using Xunit;

namespace Tests.Framework
{
	public class ListTests
	{
		[Fact]
		public void ListAddsInsertsRemovesAndGrows()
		{
			aeList<int> list = new aeList<int>(0);
			for (int i = 0; i < 40; i++) list.Add(i);
			list.Insert(0, -1);
			// Index 99 is past the end of the 41 items, yet the value lands last at index 41, so
			// an out-of-range insert appends.
			list.Insert(99, 100);
			Assert.Equal(42, list.GetCount());
			Assert.Equal(-1, list[0]);
			Assert.Equal(100, list[41]);
			Assert.True(list.Remove(10));
			Assert.False(list.Contains(10));
			list.RemoveAt(0);
			Assert.Equal(0, list[0]);
			Assert.Equal(100, list.Pop());
			// 42 items, less the removed 10, the removed -1 at index 0 and the popped 100, leaves
			// 39.
			Assert.Equal(39, list.GetCount());
			Assert.Equal(39, list.ToArray().Length);
		}

		[Fact]
		public void SortKeepsTheOrderOfEqualItems()
		{
			aeList<string> list = new aeList<string>();
			foreach (string s in new[] { "b1", "a1", "b2", "a2", "c1" }) list.Add(s);
			list.Sort((l, r) => l[0] - r[0]);
			Assert.Equal(new[] { "a1", "a2", "b1", "b2", "c1" }, list.ToArray());
		}

		[Fact]
		public void EmptyListPopsDefaultAndHasNoArray()
		{
			aeList<int> list = new aeList<int>();
			Assert.Equal(0, list.Pop());
			Assert.Null(list.ToArray());
			list.Dispose();
			list.Add(5);
			Assert.Equal(1, list.GetCount());
		}

		[Fact]
		public void FlagBitsSpanWordsAndIgnoreOutOfRangeBits()
		{
			aeFlag flag = new aeFlag();
			flag.On(2, 31);
			Assert.True(flag.Check(2, 31));
			Assert.False(flag.Check(1, 31));
			// On(32) returns 0 and sets nothing, as the Check below confirms.
			Assert.Equal(0, flag.On(32));
			Assert.False(flag.Check(32));
			flag.Reverse(3);
			Assert.Equal(8, flag.GetEntity());
		}
	}
}
