/*
 * Gasha menu tab group that registers its tab buttons in the GashaTab button-event group, with
 * TabButtonEvent as handler.
 */
using UnityEngine;

public class AppMenuGashaTabGroup : AppModuleTabGroup
{	
	public AppMenuGashaTabGroup()
	{
	}
		
	public void InitializeButtonEventGroup()
	{
		AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.GashaTab, TabButtonEvent, null, 0.6f);
		for(int i=0; i<this.TAB_GROUP.Length; ++i){
			// Each tab is registered with its array index as priority; for example, the third tab
			// gets 2.
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.GashaTab, i, this.TAB_GROUP[i].gameObject);
		}
	} // InitializeButtonEventGroup()

	public void DeleteButtonEventGroup()
	{
		// Removes the whole group, undoing InitializeButtonEventGroup.
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.GashaTab);
	} // DeleteButtonEventGroup()	

	public override void Initialize(stSettingInfo info)
	{
		base.Initialize(info);
	} // Initialize()
} // AppMenuGashaTabGroup
