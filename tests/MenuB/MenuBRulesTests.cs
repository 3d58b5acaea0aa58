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

		[Fact]
		public void EmptyAbilitySlotHidesItsNumberSpriteCounter()
		{
			AppMenuAbilityIcon icon = new GameObject("icon").AddComponent<AppMenuAbilityIcon>();
			icon.m_iconObj = new GameObject("sprite");
			icon.m_iconObj.AddComponent<aeNGUISpriteExtend>();
			icon.m_addValue = new GameObject("add");
			icon.m_addValue.AddComponent<AppMenuNumberSpriteComponent>();
			icon.InitItem( new AppMenuAbilityIcon.sSettingInfo() );
			Assert.False( icon.m_addValue.activeSelf );
		}
	}
}
