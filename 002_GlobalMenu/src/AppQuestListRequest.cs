/*
 * Requests the quest list from "/quest/quest_list" with only the common parameters and no response
 * parsing of its own.
 */
using System.Collections.Generic;

public class AppQuestListRequest : AppHttpRequestBase {
	public AppQuestListRequest() {}

	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		base.SetupRequestCommonParams(dictionary);
		base.Create(response, "/quest/quest_list", dictionary, without_run);
	}
}
