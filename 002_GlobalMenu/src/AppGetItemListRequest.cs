/*
 * Reloads the user's item list: on a successful response DoneHandle clears the shared item list in
 * user data and refills it from result.user_item.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using aeJson;

public class AppGetItemListRequest : AppHttpRequestBase {

	public AppGetItemListRequest()
	{
	}

	public override void Create( AppHttpResponseBase response, bool without_run=false )
	{
		Dictionary<string,object> api_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(api_dict);
		Create(response, "/item/get_item_list", api_dict, without_run);
	}

	protected override void DoneHandle( System.Object data )
	{
		if (aeHttpResult.eCode.S0000.ToString().Equals(m_error) && data != null)
		{
			List<AppItemUserData> user_item_list = AppApplicationManager.GetUserDataInstance().GetItemList();
			// Clearing happens before the body is checked, so a response without user_item, or
			// with an empty one, leaves the shared list empty.
			user_item_list.Clear();

			aeJsonData jdata = (data as aeJsonData)["result"];
			if (jdata.IsExistProperty("user_item") && jdata["user_item"].GetCount() > 0)
			{
				foreach (aeJsonData it in (IEnumerable)jdata["user_item"]) {
					AppItemUserData p = new AppItemUserData();
                    p.UnserializeFrom(it, AppDataConst.eMustExists.True);
					user_item_list.Add(p);
				}
			}
		}

		base.DoneHandle(data);
	}

}
