/// <summary>
/// Groups the limit-break tab buttons for button events. InitializeButtonEventGroup creates one
/// group under the LimitBreakTab priority, routed to TabButtonEvent, and registers each TAB_GROUP
/// entry under its array index. DeleteButtonEventGroup removes that group.
/// </summary>
public class AppMenuLimitBreakTabGroup : AppModuleTabGroup
{
	public AppMenuLimitBreakTabGroup()
	{
	}

	public void InitializeButtonEventGroup()
	{
		AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.LimitBreakTab, new AppButtonEvent.OnSelect(this.TabButtonEvent), null, 0.6f);
		for (int i = 0; i < this.TAB_GROUP.Length; i++)
		{
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.LimitBreakTab, i, this.TAB_GROUP[i].gameObject);
		}
	}

	public void DeleteButtonEventGroup()
	{
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.LimitBreakTab);
	}

	public override void Initialize(AppModuleTabGroup.stSettingInfo info)
	{
		base.Initialize(info);
	}
}
