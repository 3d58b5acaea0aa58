/*
 * Extends the full user record with a friend request's requester id and expiry string, and reads
 * payloads that may embed the requester's profile. UnserializeFrom fills the inherited profile
 * leniently, both from the top level and from a nested "user_param" object. It may then replace
 * the rank-name list and may append a one-unit deck built from "user_unit". Finally it reads the
 * request fields under the caller's must_exists rule.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using aeJson;

//=============================================================================
public class AppFriendReqUserData : AppUserData
{
	/// @brief 依頼者id (users)
	private long m_req_user_id;
	/// @brief 期限
	private string m_expire_date;

	//=========================================================================
	public AppFriendReqUserData() : base()
	{
		InnerClear();
	}

	// 破棄
	public override void Dispose()
	{
    	InnerClear();
      	base.Dispose();
	}


	//=========================================================================
	// クリア
	public override void Clear()
	{
		base.Clear();
		InnerClear();
	}

	// 実体クリア
	private void InnerClear()
	{
		m_req_user_id = 0;
		m_expire_date = string.Empty;
	}


	//=========================================================================
	// すべてをコピー
	public override void CopyFrom(object src)
	{
		base.CopyFrom(src);

		Type src_type = src.GetType();

		if (src_type.Equals(typeof(AppFriendReqUserData)) || src_type.IsSubclassOf(typeof(AppFriendReqUserData))) {
			AppFriendReqUserData rcv = (AppFriendReqUserData)src;
			
			// ユーザーフレンド依頼情報
			m_req_user_id = rcv.GetReqUserId();
			m_expire_date = rcv.GetExpireDate();
		}
	}


	//=========================================================================
	/**
	 *	JSONから変換/JSONへ変換
	 */
	// JSON文字列へシリアライズ
	override public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData dst = aeJsonData.NewObjectJsonData();

		AppDataUtil.SetLongValue(dst, "req_user_id", m_req_user_id);
		AppDataUtil.SetStringValue(dst, "expire_date", m_expire_date);

		return dst;
	}

	// JSON文字列からデシリアライズ
	public override void UnserializeFrom(IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		// The inherited profile is read with eMustExists.False here and again from "user_param",
		// so absent keys never count as required. must_exists applies only to the two request
		// fields further down.
		base.UnserializeFrom(src_data, AppDataConst.eMustExists.False);

		// ユーザーパラメータ
		if(src_data.Contains("user_param") && (src_data["user_param"] as aeJson.aeJsonData).IsObject()){
			base.UnserializeFrom(src_data["user_param"] as IDictionary, AppDataConst.eMustExists.False);

			// 称号
			IDictionary user_params = src_data["user_param"] as IDictionary;
			if( user_params.Contains("cur_rankname_id") ){
				int rankname_id = AppDataUtil.GetIntValue(user_params, "cur_rankname_id", AppDataConst.eMustExists.False);
				// The list is replaced only when the rank name has master data and the list
				// exists. It then holds a single entry with user id and id set to 0 and the given
				// rank name id.
				if(AppDataUtil.QueryRanknameMasterData(rankname_id) != null && GetRanknameList() != null){
					AppRanknameUserData user_rankname = new AppRanknameUserData();
					user_rankname.SetUserId(0);
					user_rankname.SetId(0);
					user_rankname.SetRanknameId(rankname_id);
					GetRanknameList().Clear();
					GetRanknameList().Add(user_rankname);
				}
			}
		}

		// ユーザーデータ：特殊（userのデータを持っている事があるので、データが存在する場合は上書き）
		if (src_data.Contains("user_unit") && (src_data["user_unit"] as aeJson.aeJsonData).IsObject()) {
			AppUnitUserData user_unit = new AppUnitUserData();
			user_unit.UnserializeFrom(src_data["user_unit"] as IDictionary, AppDataConst.eMustExists.False);
			// The unit is merged into the inherited unit list first, and the deck entry below
			// points at this same object through SetRefUnit.
			AddOrUpdateUnitList(user_unit, true);

			// 専用設定（ユーザーデータの代わりに設計）
			{
				List<AppDeckUserData> dlist = GetDeckList();
				AppDeckUserData deck0 = new AppDeckUserData();
				AppSetUnitUserData setun0 = new AppSetUnitUserData();

				setun0.SetDeckIdx(0);
				setun0.SetDeckSeq(0);
				setun0.SetRefUnit(user_unit);
				setun0.SetUserId(user_unit.GetUserId());
				setun0.SetUserUnitId(user_unit.GetUserUnitId());

				deck0.GetSetUnitList().Add(setun0);
				// Appends a new deck to whatever decks already exist and selects index 0. When the
				// list started empty, the selected deck is this one, holding the unit as its only
				// member.
				dlist.Add(deck0);
				SetCurDeckIdx(0);
			}
		}

		// ユーザーフレンド依頼情報
		m_req_user_id = AppDataUtil.GetLongValue(src_data, "req_user_id", must_exists);
		m_expire_date = AppDataUtil.GetStringValue(src_data, "expire_date", must_exists);
		
		if(src_data.Contains("login_date"))
		{
			// The Contains guard keeps the previous last-login value when the key is absent.
			SetLastLoginDatetime(AppDataUtil.GetStringValue(src_data, "login_date", AppDataConst.eMustExists.False));
		}	
	}


	//=========================================================================
	/**
	 *	アクセサ
	 */
	public long GetReqUserId() { return m_req_user_id; }
	public void SetReqUserId(long req_user_id) { m_req_user_id = req_user_id; }

	public string GetExpireDate() { return m_expire_date; }
	public void SetExpireDate(string expire_date) { m_expire_date = expire_date; }
};
