using UnityEngine;
using Xunit;

namespace Tests.MenuB
{
	/// Menu widgets and windows that run without a prefab.
	public class MenuBRulesTests
	{
		[Fact]
		public void NewBadgeIsHiddenByAZeroCount()
		{
			GameObject obj = new GameObject("badge");
			AppBatchComponent badge = obj.AddComponent<AppBatchComponent>();
			badge.SetCount( 0 );
			Assert.False( obj.activeSelf );
			Assert.Equal( 0, badge.GetCount() );
		}
	}
}
