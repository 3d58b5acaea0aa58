/*
 * Fetches the my-page summary, turns it into a Result holding notification counts and login bonus
 * details, and stores that Result through AppApplicationManager. When login_bonus_flg is 1,
 * DoneHandle builds a BonusInfo for each bonus type key present in bonus_list. Each BonusInfo
 * holds the master record, a per-stamp table of the items the master offers, the stamp count, a
 * campaign flag and the items actually received. Items start as placeholders holding only id and
 * kind, and BonusItem resolves them to a fuller master record on first access. The base DoneHandle
 * is called whether or not the response was usable.
 */
using System.Collections;
using System.Collections.Generic;
using aeJson;

/// <summary>
/// マイページリクエスト.
/// </summary>
public class AppMyPageRequest : AppHttpRequestBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppMyPageRequest()
	{
	}
	
	/// <summary>
	/// リクエストを作成1
	/// 他のハンドラで追加のパラメータとか設定したいとき用
	/// </summary>
	/// <param name="response">結果を受信するインスタンス.</param>
	/// <param name="without_run">すぐ実行するかどうか.</param>
	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string, object> param_dict = new Dictionary<string, object>();
		SetupRequestCommonParams(param_dict);
		
		//	HTTPリクエスト作成
		Create(response, "/mypage/index", param_dict, without_run);
	}

	/// <summary>
	/// Builds a placeholder carrying only id and kind. BonusItem.Item later tries to swap it for
	/// the matching master record.
	/// </summary>
	private AppAbstractItemMasterData GetAbstractItemMasterData(int item_id, int item_kind)
	{
		AppAbstractItemMasterData item = new AppAbstractItemMasterData();
		item.SetId(item_id);
		item.SetItemKind(item_kind);
		return item;
	}
	
	/// <summary>
	/// 受信ハンドル
	/// </summary>
	/// <param name="data">Data.</param>
	override protected void DoneHandle(object data)
	{
		//	正常終了の場合のみ
		if(true
			&& (true == aeHttpResult.eCode.S0000.ToString().Equals(m_error))
			&& (null != data))
		{
			//	取得
			aeJsonData response = data as aeJsonData;
			aeJsonData result = response["result"];

			//	受信したデータから結果インスタンス生成
			AppDataConst.eMustExists must = AppDataConst.eMustExists.True;
			// message_batch, friend_req_batch and login_bonus_flg are read with eMustExists.True,
			// while not_receive_achieve_count and new_friend_batch use eMustExists.False.
			int message_batch = AppDataUtil.GetIntValue(result, "message_batch", must);
			int friend_req_batch = AppDataUtil.GetIntValue(result, "friend_req_batch", must);
			int not_receive_achieve_count = AppDataUtil.GetIntValue(result, "not_receive_achieve_count", AppDataConst.eMustExists.False);
			int new_friend_batch = AppDataUtil.GetIntValue(result, "new_friend_batch", AppDataConst.eMustExists.False);
			int login_bonus_flg = AppDataUtil.GetIntValue(result, "login_bonus_flg", must);
			Result res = new Result(message_batch, friend_req_batch, new_friend_batch, not_receive_achieve_count, login_bonus_flg);

			//	ログインボーナス受け取り用の情報を設定していく
			string[] type_keys = Result.BonusTypeKeyStrings;
			// Bonus details are read only when the flag is exactly 1 and bonus_list exists.
			// Otherwise the Result holds no BonusInfo and GetBonusInfo returns null for both
			// types.
			if(login_bonus_flg == 1 && result.IsExistProperty("bonus_list"))
			{
				aeJsonData bonus_list_node = result["bonus_list"];
				// Only the keys in BonusTypeKeyStrings are examined, and a key whose value is not
				// an object is skipped, so GetBonusInfo returns null for that type.
				foreach(string type_key in type_keys)
				{
					if(bonus_list_node.IsExistProperty(type_key))
					{
						aeJsonData tmp_bonus_info_node = bonus_list_node[type_key];
						if(tmp_bonus_info_node.IsObject())
						{
							Result.BonusInfo bonus_info = new Result.BonusInfo();
							// The BonusInfo is registered before it is filled. Dictionary Add
							// would throw on a repeated key, but here the keys come from a fixed
							// list of distinct strings and the Result is new.
							res.SetBonusInfo(type_key, bonus_info);

							// ログインボーナスマスタ情報取得
							if(tmp_bonus_info_node.IsExistProperty("login_bonus_id"))
							{
								int login_bonus_id = AppDataUtil.GetIntValue(tmp_bonus_info_node, "login_bonus_id", must);
								AppLoginBonusMasterData login_bonus_mst = AppDataUtil.QueryLoginBonusMasterData(login_bonus_id);
								bonus_info.SetLoginBonusMaster(login_bonus_mst);
							
								// ログインボーナスアイテムマスタ情報取得
								int max_stamp_count = bonus_info.GetMaxStampCount();

								// 初期化
								for(int tmp_stamp_index=0; tmp_stamp_index < max_stamp_count; tmp_stamp_index++)
								{
									// Creates an empty list for each stamp index from 0 to max-1;
									// a master with max count 7 gets keys 0 through 6. Item
									// masters are then grouped under these keys.
									bonus_info.GetMasterBonusItems().Add(tmp_stamp_index, new List<Result.BonusInfo.BonusItem>());
								}
								
								List<AppLoginBonusItemMasterData> login_bonus_item_list = AppDataUtil.QueryLoginBonusItemMasterData(bonus_info.GetLoginBonusMaster().GetId());
								foreach(AppLoginBonusItemMasterData tmp_master in login_bonus_item_list)
								{
									AppAbstractItemMasterData tmp_item_master = GetAbstractItemMasterData(tmp_master.GetItemId(), tmp_master.GetItemKind());
									// The item master's stamp count is used directly as a key, so
									// it must lie in 0 to max-1. Any other value makes the
									// dictionary indexer throw KeyNotFoundException.
									bonus_info.GetMasterBonusItems()[tmp_master.GetStampCount()].Add(
										new Result.BonusInfo.BonusItem(tmp_item_master, tmp_master.GetItemAmount(), tmp_master.GetStampCount()));
								}
							}

							//	スタンプ押下数の取得
							if(tmp_bonus_info_node.IsExistProperty("stamp_count"))
							{
								// stamp_count is read before the numeric-key loop below because
								// each received item is tagged with the current stamp index.
								// Without it, the index stays at its default of 0.
								bonus_info.SetStampIndex(AppDataUtil.GetIntValue(tmp_bonus_info_node, "stamp_count", must));
							}

							// bonus_type
							if(tmp_bonus_info_node.IsExistProperty("bonus_type"))
							{
								int tmp_bonus_type = AppDataUtil.GetIntValue(tmp_bonus_info_node, "bonus_type", must);
								// Only 0 and 1 set the campaign flag. Any other bonus_type leaves
								// the false set in the BonusInfo constructor.
								if(tmp_bonus_type == 0){
									bonus_info.SetCampaignFlag(false);
								}
								else if(tmp_bonus_type == 1){
									bonus_info.SetCampaignFlag(true);
								}
							}

							// Every property whose key parses as an integer is a received item.
							// For example, keys login_bonus_id, stamp_count, 0 and 1 yield two
							// received items, because the named keys fail TryParse.
							foreach(DictionaryEntry de_index in tmp_bonus_info_node)
							{
								string receive_bonus_key_str = de_index.Key as string;
								int receive_bonus_key = -1;
								if(int.TryParse(receive_bonus_key_str, out receive_bonus_key))
								{
									IDictionary tmp_bonus_item = de_index.Value as IDictionary;
									int tmp_item_kind = AppDataUtil.GetIntValue(tmp_bonus_item, "item_kind", must);
									int tmp_item_id = AppDataUtil.GetIntValue(tmp_bonus_item, "item_id", must);
									int tmp_item_amount = AppDataUtil.GetIntValue(tmp_bonus_item, "item_amount", must);
									AppAbstractItemMasterData tmp_item_master = GetAbstractItemMasterData(tmp_item_id, tmp_item_kind);
									bonus_info.GetReceivedBonusItems().Add(
										new Result.BonusInfo.BonusItem(tmp_item_master, tmp_item_amount, bonus_info.GetStampIndex()));
								}
							}

						}
					}
				}
			}

			//	インスタンスを保持しておく
			AppApplicationManager.SetMyPageResultInstance(res);
		}

		//	継承先にコールバックを返す
		base.DoneHandle(data);
	}
	
	/// <summary>
	/// リクエスト結果
	/// </summary>
	public class Result
	{
		//	メンバ変数定義:
		//********************************
        private int m_message_batch;											// メッセージ新着バッチ情報
        private int m_friend_req_batch;											// フレンド申請承認バッチ情報
        private int m_not_receive_achieve_count;								// 未受け取りの達成報酬の数
		private int m_new_friend_batch;											// フレンド新着バッチ情報
		private bool m_login_bonus_flg;											// ログインボーナス取得可能かどうか
		/// <summary>
		/// Holds one BonusInfo per bonus type key, filled through SetBonusInfo while the response
		/// is parsed.
		/// </summary>
		private Dictionary<string, Result.BonusInfo> m_bonus_info_dict;			// ログインボーナス情報
		// ログインボーナスタイプからString文字列への変換定義
		public static readonly string[] BonusTypeKeyStrings = 
		{ 
			"basic_bonus", 
			"event_bonus", 
		};

		//	メソッド定義:
		//********************************
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="message_batch">message batchの値.</param>
		/// <param name="friend_req_batch">friend req batchの値.</param>
		/// <param name="login_bonus_flg">ログインボーナスの取得状態.</param>
		public Result(int message_batch, int friend_req_batch, int new_friend_batch, int not_receive_achieve_count, int login_bonus_flg)
		{
			//	インスタンスの生成
			m_message_batch = message_batch;
			m_friend_req_batch = friend_req_batch;
			m_new_friend_batch = new_friend_batch;
			m_not_receive_achieve_count= not_receive_achieve_count;
			// Only 0 and 1 are mapped. Any other login_bonus_flg leaves the field at its default
			// of false.
			if (0 == login_bonus_flg) {
				m_login_bonus_flg = false;
			} else if (1 == login_bonus_flg) {
				m_login_bonus_flg = true;
			}

			//	インスタンスの生成
			m_bonus_info_dict = new Dictionary<string, Result.BonusInfo>();

		}
		
        
        /// <summary>
        /// メッセージ新着バッチ情報取得
        /// </summary>
        /// <returns>メッセージ新着バッチ情報</returns>
		public int GetMessageBatch()
		{
			return m_message_batch;
		}
		
        /// <summary>
        /// フレンド申請承認バッチ情報取得
        /// </summary>
        /// <returns>フレンド申請承認バッチ情報</returns>
		public int GetFriendReqBatch()
		{
			return m_friend_req_batch;
		}
		
		/// <summary>
		/// ログインボーナスが取得可能かどうか
		/// </summary>
		/// <returns>The login bonus flg.</returns>
		public bool GetLoginBonusFlg()
		{
			return m_login_bonus_flg;
		}
		/// <summary>
		/// フレンド新着バッチ
		/// </summary>
		/// <returns>フレンド新着バッチの値</returns>
		public int GetNewFriendBatch()
		{
			return m_new_friend_batch;
		}

		/// <summary>
		/// 未受け取りの達成数取得
		/// </summary>
		/// <returns>未受け取りの達成数</returns>
		public int GetNotReceiveAchieveCount()
		{
			return m_not_receive_achieve_count;
		}
		
		/// <summary>
		/// ログインボーナス情報の取得
		/// </summary>
		/// <returns>The bonus info.</returns>
		/// <param name="bonus_type">Bonus type.</param>
		public BonusInfo GetBonusInfo(eBonusType bonus_type)
		{
			BonusInfo ret = null;
			// The enum value is used as an index into BonusTypeKeyStrings, so Basic maps to
			// basic_bonus and Event to event_bonus. The enum order and the array order must stay
			// in step.
			if(m_bonus_info_dict.TryGetValue(BonusTypeKeyStrings[(int)bonus_type], out ret))
			{
				return ret;
			}
			
			return null;
		}
		public void SetBonusInfo(string bonus_type_key, BonusInfo bonus_info)
		{
			m_bonus_info_dict.Add(bonus_type_key, bonus_info);
		}

		/// <summary>
		/// ログインボーナスレスポンス結果情報
		/// </summary>
		public class BonusInfo
		{
			//	メンバ変数定義:
			//********************************
			private List<BonusInfo.BonusItem> m_received_bonus_items;
			/// <summary>
			/// This field is public as well as reachable through GetStampIndex and SetStampIndex.
			/// It stays 0 until stamp_count is read.
			/// </summary>
			public int m_stamp_index;
			private AppLoginBonusMasterData m_login_bonus_master;
			private Dictionary<int, List<BonusInfo.BonusItem>> m_bonus_items;
			private bool m_campaign_flag;

			//	メソッド定義:
			//********************************
			/// <summary>
			/// コンストラクタ
			/// </summary>
			public BonusInfo()
			{
				//	インスタンスの生成
				m_received_bonus_items = new List<BonusInfo.BonusItem>();
				m_bonus_items = new Dictionary<int, List<BonusInfo.BonusItem>>();
				m_campaign_flag = false;
			}
			
			/// <summary>
			/// スタンプ押下回数取得
			/// </summary>
			/// <returns>The stamp index.</returns>
			public int GetStampIndex()
			{
				return m_stamp_index;
			}
			public void SetStampIndex(int stamp_index)
			{
				m_stamp_index = stamp_index;
			}

			/// <summary>
			/// キャンペーンボーナスかどうか
			/// </summary>
			/// <returns>The campaign flag.</returns>
			public bool GetCampaignFlag()
			{
				return m_campaign_flag;
			}
			public void SetCampaignFlag(bool campaign_flag)
			{
				m_campaign_flag = campaign_flag;
			}
			
			/// <summary>
			/// ログインボーナスマスタ取得
			/// </summary>
			/// <returns>The login bonus master.</returns>
			public AppLoginBonusMasterData GetLoginBonusMaster()
			{
				return m_login_bonus_master;
			}
			public void SetLoginBonusMaster(AppLoginBonusMasterData login_bonus_master)
			{
				m_login_bonus_master = login_bonus_master;
			}
			
			/// <summary>
			/// 取得したボーナスアイテムを取得
			/// </summary>
			/// <returns>The received bonus items.</returns>
			public List<BonusInfo.BonusItem> GetReceivedBonusItems()
			{
				return m_received_bonus_items;
			}
			
			/// <summary>
			/// ログインボーナスで取得できる最大スタンプ数
			/// </summary>
			/// <returns>The max stamp count.</returns>
			public int GetMaxStampCount()
			{
				// Reads from the master record, so SetLoginBonusMaster must have been given a
				// non-null master before this is called.
				return m_login_bonus_master.GetMaxCount();
			}
			
			/// <summary>
			/// マスターで取得できるボーナスアイテムのリストを取得
			/// </summary>
			/// <returns>The received master bonus items.</returns>
			public Dictionary<int, List<BonusInfo.BonusItem>> GetMasterBonusItems()
			{
				return m_bonus_items;
			}
			
			/// <summary>
			/// 指定したスタンプ番号から該当するボーナスを取得する
			/// </summary>
			/// <returns>The master bonus items from stamp index.</returns>
			/// <param name="stamp_index">Stamp index.</param>
			public List<BonusInfo.BonusItem> GetMasterBonusItemsFromStampIndex(int stamp_index)
			{
				// Throws KeyNotFoundException for a stamp index that was never added, meaning one
				// outside 0 to max-1, or any index when the response had no login_bonus_id.
				return m_bonus_items[stamp_index];
			}
			
			/// <summary>
			/// ボーナスアイテム（もらったもの）
			/// </summary>
			public class BonusItem
			{
				private AppAbstractItemMasterData item;
				
				private AppAbstractItemMasterData abstract_item;
				
				public int Amount; 		// アイテム個数
				public int StampIndex;	// 何日目の報酬か
				
				public BonusItem(AppAbstractItemMasterData bonus_item, int amount, int stamp_index)
				{
					item = bonus_item;
					Amount = amount;
					StampIndex = stamp_index;
					abstract_item = null;
				}
			
				public AppAbstractItemMasterData Item
				{
					get
					{
						// The first access queries the matching master record by id and kind. If
						// one is found, it is cached and returned. Otherwise the placeholder
						// itself is cached, so later accesses skip the query and return the
						// placeholder.
						if(null == abstract_item)
						{
							abstract_item = AppDataUtil.QuerySuitableItemMasterData(item.GetId(), item.GetItemKind());
						}
						
						if(null != abstract_item)
						{
							return abstract_item;
						}
						
						abstract_item = item;
						return item;
					}
				}
			}
		}
		
		//	列挙子定義:
		//********************************
		/// <summary>
		/// ボーナスタイプ
		/// </summary>
		public enum eBonusType
		{
			/// <summary>
			/// The values index BonusTypeKeyStrings, so a new type needs an entry at the same
			/// position there.
			/// </summary>
			Basic, 	// 通常
			Event,	// イベント
		};
	}
}
