/*
 * Looks up a user by player id through /friend/search_friend. On success it publishes the found
 * user to the application manager as a one-element friend result array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * @~japanese
 * フレンド検索のリクエストクラス.
 */
public class AppSearchFriendRequest : AppHttpRequestBase
{
	// 引数.
	private string m_player_id;

	public AppSearchFriendRequest() {
		m_player_id = string.Empty;
	}

	public void SetPlayerId(string player_id) {
		m_player_id = player_id;
	}

	/**
	 * @~japanese
	 * 通信処理.
	 * @param response
	 */
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string,object> rqs_param = new Dictionary<string, object>();

		SetupRequestCommonParams(rqs_param);

		// friend_user_id is always sent empty, so the search goes by player_id alone.
		rqs_param.Add("friend_user_id", string.Empty);
		rqs_param.Add("player_id", m_player_id);

		Create(response,"/friend/search_friend",rqs_param,without_run);
	}

	// レスポンスを受けて通信が無時終了した時に呼ばれます.
	protected override void DoneHandle(object data)
	{
		if ( aeHttpResult.eCode.S0000.ToString().Equals(m_error) ) 
		{
			if ( data != null ) 
			{
				// フレンド配列初期化用UserData作る.
				AppUserData[] friend_users = new AppUserData[1];

				// The whole reply, not just result, is passed to the parser.
				friend_users[0] = new AppUserData();
				// ここんとこはListの方でも使っているメソッドとかぶってる.
				friend_users[0].UnserializeFromSearchFriendResponse(data);

				// フレンド配列初期化用のやつ作る.
				AppApplicationManager.SetFriendAPIResultUserDataInstance(friend_users);
			}
		}
		base.DoneHandle(data);
	}
}
