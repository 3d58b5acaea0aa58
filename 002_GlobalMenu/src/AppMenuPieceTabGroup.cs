/// <summary>
/// ピースリストメニューのカテゴリータブ
/// </summary>
public class AppMenuPieceTabGroup : AppModuleTabGroup
{
	/// <summary>
	/// ボタンイベントのグループを作成
	/// </summary>
	public void InitializeButtonEventGroup()
	{
		//イベントグループを追加
		AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.PieceMenuTab, new AppButtonEvent.OnSelect(TabButtonEvent));

		//ボタンをイベントグループに登録
		for (int i = 0; i < TAB_GROUP.Length; i++)
		{
			// The button index equals the tab index, so tab i is registered as button i.
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.PieceMenuTab, i, TAB_GROUP[i].gameObject);
		}
	}

	/// <summary>
	/// ボタンイベントのグループを削除
	/// </summary>
	public void DeleteButtonEventGroup()
	{
		//イベントグループを削除
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.PieceMenuTab);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="info"></param>
	public override void Initialize(stSettingInfo info)
	{
		base.Initialize(info);
	}
}
