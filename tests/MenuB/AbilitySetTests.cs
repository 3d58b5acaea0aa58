using AppMenuAbilitySet;
using UnityEngine;
using Xunit;
using static Tests.MenuA.BuyAgeErrWinTests;

namespace Tests.MenuB
{
	/// The ability set screen (AppMenuAbilitySetStepComponent) on its unit panel's slots.
	public class AbilitySetTests
	{
		[Fact]
		public void CancellingTheStrengthenDialogKeepsThePickedSlot()
		{
			AppMenuAbilitySetStepComponent menu = new GameObject("menu").AddComponent<AppMenuAbilitySetStepComponent>();
			AppMenuAbilitySetUnitPanelComponent panel = new GameObject("panel").AddComponent<AppMenuAbilitySetUnitPanelComponent>();
			aeList<GameObject> slots = new aeList<GameObject>();
			slots.Add(new GameObject("slot0"));
			slots.Add(new GameObject("slot1"));
			Set(panel, "m_abilityIconList", slots);
			Set(menu, "m_unitPanelCom", panel);

			// slot 1 is picked, and the list ability picked is already set in slot 0,
			// so SetAbility retargeted the pick to slot 0 for the strengthen dialog
			System.Reflection.FieldInfo f = typeof(AppMenuAbilitySetStepComponent).GetField("m_setAbiInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			object info = f.GetValue(menu);
			object slot = info.GetType().GetField("slotInfo").GetValue(info);
			slot.GetType().GetField("obj").SetValue(slot, slots[1]);
			info.GetType().GetField("slotInfo").SetValue(info, slot);
			info.GetType().GetField("setSlotIndex").SetValue(info, 0);
			f.SetValue(menu, info);

			// "No" in the strengthen dialog
			typeof(AppMenuAbilitySetStepComponent).GetMethod("OnLvUpAbilityWinNo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(menu, null);
			info = f.GetValue(menu);
			Assert.Equal(1, info.GetType().GetField("setSlotIndex").GetValue(info));
		}
	}
}
