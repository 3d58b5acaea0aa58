/*
 * Holds one login bonus reward row: its id, the login bonus it belongs to, a stamp count, and the
 * kind, id and amount of the item given. CopyFrom copies the fields between instances,
 * SerializeToJson writes them to a JSON object, and UnserializeFrom reads them from a dictionary,
 * all using the same six keys. Item kind and item id can be set one at a time or together through
 * an AppItemIdentifier, and both routes write the same two fields. The cache key is
 * "LoginBonusItem_" plus the id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////
//! ログインボーナスアイテムアイテムマスター.
public class AppLoginBonusItemMasterData : aeBase , AppIMasterData
{
	//----------------------------------
	// メンバー変数.
	//----------------------------------
	int		m_id;
	int		m_login_bonus_id;
	int		m_stamp_count;
	/// <summary>
	/// Shared by SetItemKind, SetItem and GetItem, so changing it through one route changes what
	/// the others report.
	/// </summary>
	int		m_item_kind;	
	int		m_item_id;
	int		m_item_amount;
	
	//----------------------------------
	// 関数.
	//----------------------------------
	//! constructor.
	public AppLoginBonusItemMasterData() : base()
	{
		InnerClear();
	}
	
	//! destructor.
	override public void Dispose()
	{
		InnerClear();
		base.Dispose();
	}

	//! AppIMasterData から継承したデータをクラスに戻すための名前.
	public string GetClassName()
	{
		return "LoginBonusItem";
	}

	//! AppIMasterData から継承した、キャッシュのキーを返す関数.
	public string GetCacheIdentifier()
	{
		return this.GetClassName() + "_" + this.GetId();	// キャッシュは左記の識別子を使用.
	}

	//! データを初期化する.
	public void Clear()
	{
		this.InnerClear();
	}
	
	void InnerClear()
	{
		// All six fields are ints and reset to 0, so a cleared row reads as id 0 with amount 0.
		m_id				= 0;
		m_login_bonus_id	= 0;
		m_stamp_count		= 0;
		m_item_kind			= 0;
		m_item_id			= 0;
		m_item_amount		= 0;
	}
	
	//! パラメータを渡し、自分を複製させる.
	public void CopyFrom(object src)
	{
		System.Type ptype = src.GetType();
		// Only this class or a subclass is copied; other types leave every field as it was, and a
		// null src throws on GetType.
		if ((ptype.Equals(typeof(AppLoginBonusItemMasterData))) || (ptype.IsSubclassOf(typeof(AppLoginBonusItemMasterData)))) {
			// 同じクラスタイプ(派生クラス含む).
			AppLoginBonusItemMasterData pdata = (AppLoginBonusItemMasterData)src;
			
			m_id				= pdata.GetId();
			m_login_bonus_id	= pdata.GetLoginBonusId();
			m_stamp_count		= pdata.GetStampCount();
			m_item_kind			= pdata.GetItemKind();
			m_item_id			= pdata.GetItemId();
			m_item_amount		= pdata.GetItemAmount();
		} else {
			// サポートしていないタイプ.
		}
	}
	
	/* シリアライズ後のjsonの例.
	  const data_json = {
	      "id"				 : 1,		// ログインボーナスアイテムID.
	      "login_bonus_id"   : 1,		// ログインボーナスID.
	      "stamp_count"		 : 0,		// スタンプ押印回数.
	      "item_kind"		 : 0,		// アイテムの種類(オブジェクト)
	      "item_id"			 : 0,		// アイテムの個別ID(オブジェクト)
	      "item_amount"		 : 0,		// 個数.
	  };
	*/
	//! パラメータを json object へ変換
	public aeJson.aeJsonData SerializeToJson()
	{
		aeJson.aeJsonData json = aeJson.aeJsonData.NewObjectJsonData();

		// These six keys must match those in UnserializeFrom for a row to come back the same after
		// a save and load.
		AppDataUtil.SetIntValue(json, "id",					m_id);
		AppDataUtil.SetIntValue(json, "login_bonus_id",		m_login_bonus_id);
		AppDataUtil.SetIntValue(json, "stamp_count",		m_stamp_count);
		AppDataUtil.SetIntValue(json, "item_kind",			m_item_kind);
		AppDataUtil.SetIntValue(json, "item_id",			m_item_id);
		AppDataUtil.SetIntValue(json, "item_amount",		m_item_amount);

		return json;
	}
	
	/* シリアライズ前のjsonの例.
	  const data_json = [{
	      "id"				 : 1,		// ログインボーナスアイテムID.
	      "login_bonus_id"   : 1,		// ログインボーナスID.
	      "stamp_count"		 : 0,		// スタンプ押印回数.
	      "item_kind"		 : 0,		// アイテムの種類(オブジェクト)
	      "item_id"			 : 0,		// アイテムの個別ID(オブジェクト)
	      "item_amount"		 : 0,		// 個数.
	  }];
	*/
	//! json からパラメータを取得
	public void UnserializeFrom(System.Collections.IDictionary src_data, AppDataConst.eMustExists must_exists)
	{
		m_id				= AppDataUtil.GetIntValue(src_data, "id",					must_exists );
		m_login_bonus_id	= AppDataUtil.GetIntValue(src_data, "login_bonus_id",		must_exists );
		m_stamp_count		= AppDataUtil.GetIntValue(src_data, "stamp_count",			must_exists );
		m_item_kind			= AppDataUtil.GetIntValue(src_data, "item_kind",			must_exists );
		m_item_id			= AppDataUtil.GetIntValue(src_data, "item_id",				must_exists );
		m_item_amount		= AppDataUtil.GetIntValue(src_data, "item_amount",			must_exists );
	}
	
	//------------------------------------------------
	// プロパティ
	//------------------------------------------------
	/*!
		@brief ログインボーナスアイテムID.
	*/
	public int GetId() { return m_id; }
	public void SetId(int id) { m_id = id; }

	/*!
		@brief ログインボーナスID.
	*/
	public int GetLoginBonusId() { return m_login_bonus_id; }
	public void SetLoginBonusId(int login_bonus_id) { m_login_bonus_id = login_bonus_id; }

	/*!
		@brief スタンプ押印回数.
	*/
	public int GetStampCount() { return m_stamp_count; }
	public void SetStampCount(int stamp_count) { m_stamp_count = stamp_count; }

	/*!
		@brief アイテムの種類.
	*/
	public int GetItemKind() { return m_item_kind; }
	public void SetItemKind(int item_kind) { m_item_kind = item_kind; }

	/*!
		@brief アイテムID.
	*/
	public AppItemIdentifier GetItem()
	{
		// Builds a new identifier on each call, so changing the returned object does not change
		// this row; use SetItem to write back.
		AppItemIdentifier item_idtf = new AppItemIdentifier();
		item_idtf.SetId(m_item_id);
		item_idtf.SetItemKind(m_item_kind);
		
		return item_idtf;
	}
	public void SetItem(AppItemIdentifier item_identifier)
	{
		// Copies both parts from the identifier; a null argument throws before either field is
		// set.
		m_item_id = item_identifier.GetId();
		m_item_kind = item_identifier.GetItemKind();
	}

	/*!
		@brief アイテムID.
	*/
	public int GetItemId() { return m_item_id; }
	public void SetItemId(int item_id) { m_item_id = item_id; }

	/*!
		@brief 個数.
	*/
	public int GetItemAmount() { return m_item_amount; }
	public void SetItemAmount(int item_amount) { m_item_amount = item_amount; }

}
