/// <summary>
/// Reuses the inherited result-request flow, but sets the section to change to as Exit and shows
/// the alpha-filtered loading animation when the response arrives.
/// </summary>
public class AppBattleSectionRequestSkipBattle : AppBattleSectionRequestResult
{
	public AppBattleSectionRequestSkipBattle()
	{
	}

	public override void InitializeExecution()
	{
		base.InitializeExecution();
		m_change_section = AppBattleSectionController.eSection.Exit;
	}

	protected override void OnResponse()
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);
	}
}
