/// <summary>
/// ボタンイベントの識別子.
/// </summary>
public enum AppButtonEventID
{
	/// <summary> 助っ人選択のグループ優先度. </summary>
	QUEST_SUPPORT_SELECT = (int)AppBtnEventGpPri.ePri.QuestSelSupport,

	/// <summary> 助っ人リストの項目の先頭のボタン優先度 (更新ボタン, ソートボタンの次). </summary>
	PRIORITY__QUEST_SUPPORT_LIST = 2,
}
