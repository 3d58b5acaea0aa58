/// <summary>
/// Maps server user-table names to eUserTableType and rebuilds the client's user state from a JSON
/// response keyed by those names. UnserializeUserData fetches each table through GetCurData and
/// skips any table the response lacks. Present tables are merged into lists held by the AppUserData
/// singleton, or into instances kept on AppApplicationManager. Most list tables are merged so that
/// existing objects are reused when their ids arrive in the same order; the other tables are
/// replaced or cleared. After all tables are read, units are re-linked to their abilities, object
/// references are resolved, and ReflectFromMasterDataAfterUnserializeUserData refreshes the loaded
/// objects from master data, in that order.
/// </summary>
public class AppRequestUserTables
{
	/// <summary>
	/// Property names looked up in the response, so each must match the key the server sends; note
	/// that the quest-unfinished constant's value is user_quest, not its own name.
	/// </summary>
	public const string s_user_param						= "user_param";
	public const string s_user_friend						= "user_friend";
	public const string s_user_deck							= "user_deck";
	public const string s_user_unit							= "user_unit";
	public const string s_user_ability						= "user_ability";
	public const string s_user_item							= "user_item";
	public const string s_user_quest_progress				= "user_quest_progress";
	public const string s_user_quest_unfinished				= "user_quest";
	public const string s_user_piece						= "user_piece";
	public const string s_user_rankname						= "user_rankname";
	public const string s_user_friend_req					= "user_friend_req";
	public const string s_user_msg							= "user_msg";
	public const string s_user_diamond						= "user_diamond";
	public const string s_user_tutorial						= "user_tutorial";
	public const string s_user_dish_book					= "user_dish_book";
	public const string s_user_gain_piece_item				= "user_gain_piece_item";
	public const string s_user_achievement					= "user_achievement";
	public const string s_user_pvp_result					= "user_pvp_result";
	public const string s_user_login_bonus					= "user_login_bonus";

	/// <summary>
	/// Whether a table's fields are required when parsed. UnserializeUserData passes the same
	/// values as literals, so editing a constant here does not change that loader. No constant
	/// exists for user_login_bonus.
	/// </summary>
	public const AppDataConst.eMustExists s_must_exists_user_param				= AppDataConst.eMustExists.False;
	public const AppDataConst.eMustExists s_must_exists_user_friend				= AppDataConst.eMustExists.False;
	public const AppDataConst.eMustExists s_must_exists_user_deck				= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_unit				= AppDataConst.eMustExists.False;
	public const AppDataConst.eMustExists s_must_exists_user_ability			= AppDataConst.eMustExists.False;
	public const AppDataConst.eMustExists s_must_exists_user_item				= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_quest_unfinished	= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_quest_progress		= AppDataConst.eMustExists.False;
	public const AppDataConst.eMustExists s_must_exists_user_piece				= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_rankname			= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_friend_req			= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_msg				= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_diamond			= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_tutorial			= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_dish_book			= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_gain_piece_item	= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_achievement		= AppDataConst.eMustExists.True;
	public const AppDataConst.eMustExists s_must_exists_user_pvp_result			= AppDataConst.eMustExists.True;

	/// <summary>
	/// One value per table-name constant, in the same order, numbered 0 to 18 by default. Adding a
	/// table takes a constant, an enum value and a dictionary entry in the static constructor.
	/// </summary>
	public enum eUserTableType
	{
		user_param,
		user_friend,
		user_deck,
		user_unit,
		user_ability,
		user_item,
		user_quest_progress,
		user_quest_unfinished,
		user_piece,
		user_rankname,
		user_friend_req,
		user_msg,
		user_diamond,
		user_tutorial,
		user_dish_book,
		user_gain_piece_item,
		user_achievement,
		user_pvp_result,
		user_login_bonus,
	};

	/// <summary>
	/// Table name to type lookup, filled once by the static constructor before any static member of
	/// the class is used.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, eUserTableType>	s_user_table_dict;

	static AppRequestUserTables()
	{
		// Keys are the constant string values, so looking up user_quest yields
		// user_quest_unfinished. A duplicate key would make this initializer throw, and the
		// exception would surface as a type initialization failure.
		s_user_table_dict = new System.Collections.Generic.Dictionary<string, eUserTableType>
		{
			{ s_user_param,				eUserTableType.user_param				},
			{ s_user_friend,			eUserTableType.user_friend				},
			{ s_user_deck,				eUserTableType.user_deck				},
			{ s_user_unit,				eUserTableType.user_unit 				},
			{ s_user_ability,			eUserTableType.user_ability 			},
			{ s_user_item,				eUserTableType.user_item 				},
			{ s_user_quest_progress,	eUserTableType.user_quest_progress 		},
			{ s_user_quest_unfinished,	eUserTableType.user_quest_unfinished 	},
			{ s_user_piece,				eUserTableType.user_piece				},
			{ s_user_rankname,			eUserTableType.user_rankname			},
			{ s_user_friend_req,		eUserTableType.user_friend_req			},
			{ s_user_msg,				eUserTableType.user_msg					},
			{ s_user_diamond,			eUserTableType.user_diamond				},
			{ s_user_tutorial,			eUserTableType.user_tutorial			},
			{ s_user_dish_book,			eUserTableType.user_dish_book			},
			{ s_user_gain_piece_item,	eUserTableType.user_gain_piece_item		},
			{ s_user_achievement,		eUserTableType.user_achievement			},
			{ s_user_pvp_result,		eUserTableType.user_pvp_result			},
			{ s_user_login_bonus,		eUserTableType.user_login_bonus			},
		};
	}

	/// <summary>
	/// Returns the shared dictionary itself, not a copy, so a change made by one caller is seen by
	/// every later caller.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, eUserTableType> GetUserTableDict()
	{
		return s_user_table_dict;
	}

	/// <summary>
	/// Returns the table's node when the response has that property and null otherwise; every block
	/// below uses this null to tell an absent table from a present but empty one.
	/// </summary>
	public static aeJson.aeJsonData GetCurData( aeJson.aeJsonData result, string table_name, bool num_key_type )
	{
		aeJson.aeJsonData data = null;
		if( result.IsExistProperty( table_name ) )
		{
			data = result[ table_name ];
		}
		return data;
	}

	public static void	UnserializeUserData( aeJson.aeJsonData result )
	{
		// Every block writes into this one shared instance, so a table missing from the response
		// leaves its earlier data in place.
		AppUserData	user_data = AppApplicationManager.GetUserDataInstance();

		// Called once before any table is merged, whatever the response contains.
		AppApplicationManager.ClearUserDataCache();

		// パラミータ情報
		aeJson.aeJsonData	cur_data = GetCurData( result, s_user_param, false );
		// Only the first row is read; an empty array leaves the parameters as they were, and
		// fields missing from that row are not required.
		if( cur_data != null && AppDataUtil.GetSafeCount( cur_data ) > 0 )
		{
			user_data.UnserializeFrom( cur_data[0], AppDataConst.eMustExists.False );
		}

		// フレンド情報
		cur_data = GetCurData( result, s_user_friend, false );
		if( cur_data != null )
		{
			System.Collections.Generic.List< AppUserData > user_list = user_data.GetFriendList();

			int	find_cnt = 0;
			int	param_user_id;

			// Merges in place: i walks the rows and find_cnt the list, kept equal, and entries at
			// find_cnt are removed until one has the row's id, which is then reused. Example: list
			// ids [1,2,3] and rows [2,3,4]: 1 is removed, 2 and 3 are reused, 4 is not found so a
			// new entry is appended, giving [2,3,4]. With rows [2,1] over [1,2], entry 1 is
			// removed and later rebuilt as a new object instead of reused.
			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
			{
				param_user_id = AppDataUtil.GetIntValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
				// An entry whose id doesn't match the current row is dropped at once, not kept for
				// a later row.
				while( find_cnt < user_list.Count )
				{
					if( param_user_id == user_list[find_cnt].GetUserParamId() )
					{
						break;
					}
					user_list.RemoveAt( find_cnt );
				}

				AppFriendReqUserData	data;
				if( find_cnt < user_list.Count )
				{
					// The list is typed as AppUserData; entries this block appends are
					// AppFriendReqUserData, and the cast relies on that. Reused entries go through
					// ClearCacheData before being refilled from the row.
					data = ( AppFriendReqUserData)user_list[find_cnt];
					data.ClearCacheData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.False );
				}
				else
				{
					data = new AppFriendReqUserData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.False );
					user_list.Add( data );
				}
			}

			// Removes entries left past the last row, so the list length ends equal to the row
			// count; an empty array empties the list.
			while( find_cnt < user_list.Count )
			{
				user_list.RemoveAt( find_cnt );
			}
		}

		// デッキ情報
		cur_data = GetCurData( result, s_user_deck, false );
		if( cur_data != null )
		{
			// Decks are rebuilt from scratch rather than merged, so earlier deck objects are
			// discarded.
			System.Collections.Generic.List< AppDeckUserData > deck_list = user_data.GetDeckList();
			deck_list.Clear();

			int	i = 0;
			// Groups consecutive rows with the same deck index into one deck, so rows must arrive
			// grouped by deck. Example: deck indexes [0,0,1] give two decks of 2 and 1 units,
			// while [0,1,0] give three decks. The row that ends a group is parsed in the inner
			// loop and parsed again as the first unit of the next deck.
			while( i < AppDataUtil.GetSafeCount( cur_data ) )
			{
				AppDeckUserData	data = new AppDeckUserData();
				AppSetUnitUserData	set_unit_data = new AppSetUnitUserData();
				set_unit_data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
				int	deck_idx = set_unit_data.GetDeckIdx();
				while( i < AppDataUtil.GetSafeCount( cur_data ) && deck_idx == set_unit_data.GetDeckIdx() )
				{
					data.GetSetUnitList().Add( set_unit_data );
					deck_idx = set_unit_data.GetDeckIdx();
					i++;
					if( i < AppDataUtil.GetSafeCount( cur_data ) )
					{
						set_unit_data = new AppSetUnitUserData();
						set_unit_data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
					}
				}
				deck_list.Add( data );
			}
		}

		// ユニットデータ
		cur_data = GetCurData( result, s_user_unit, false );
		if( cur_data != null )
		{
			// Same in-place merge as the friend list, matched on the user unit id read as a long;
			// fields missing from a row are not required.
			System.Collections.Generic.List< AppUnitUserData > user_list = user_data.GetUnitList();

			int	find_cnt = 0;
			long param_id;

			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
			{
				param_id = AppDataUtil.GetLongValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
				while( find_cnt < user_list.Count )
				{
					if( param_id == user_list[find_cnt].GetUserUnitId() )
					{
						break;
					}
					user_list.RemoveAt( find_cnt );
				}

				AppUnitUserData	data;
				if( find_cnt < user_list.Count )
				{
					data = user_list[find_cnt];
					data.ClearCacheData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.False );
				}
				else
				{
					data = new AppUnitUserData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.False );
					user_list.Add( data );
				}
			}

			while( find_cnt < user_list.Count )
			{
				user_list.RemoveAt( find_cnt );
			}
		}

		// スキルデータ
		cur_data = GetCurData( result, s_user_ability, false );
		if( cur_data != null )
		{
			// Same merge, matched on the user ability id; these abilities are attached to units
			// only after all tables, further down.
			System.Collections.Generic.List< AppAbilityUserData >	user_list = user_data.GetAbilityList();

			int	find_cnt = 0;
			long param_id;

			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
			{
				param_id = AppDataUtil.GetLongValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
				while( find_cnt < user_list.Count )
				{
					if( param_id == user_list[find_cnt].GetUserAbilityId() )
					{
						break;
					}
					user_list.RemoveAt( find_cnt );
				}

				AppAbilityUserData	data;
				if( find_cnt < user_list.Count )
				{
					data = user_list[find_cnt];
					data.ClearCacheData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.False );
				}
				else
				{
					data = new AppAbilityUserData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.False );
					user_list.Add( data );
				}
			}

			while( find_cnt < user_list.Count )
			{
				user_list.RemoveAt( find_cnt );
			}
		}

		// アイテムデータ
		cur_data = GetCurData( result, s_user_item, false );
		if( cur_data != null )
		{
			// Same merge, matched on the user item id, but here each row must contain its fields.
			System.Collections.Generic.List< AppItemUserData >	user_list = user_data.GetItemList();

			int	find_cnt = 0;
			long param_id;

			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
			{
				param_id = AppDataUtil.GetLongValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
				while( find_cnt < user_list.Count )
				{
					if( param_id == user_list[find_cnt].GetUserItemId() )
					{
						break;
					}
					user_list.RemoveAt( find_cnt );
				}

				AppItemUserData	data;
				if( find_cnt < user_list.Count )
				{
					data = user_list[find_cnt];
					data.ClearCacheData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
				}
				else
				{
					data = new AppItemUserData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
					user_list.Add( data );
				}
			}

			while( find_cnt < user_list.Count )
			{
				user_list.RemoveAt( find_cnt );
			}
		}

		// クエスト情報
		cur_data = GetCurData( result, s_user_quest_progress, false );
		if( cur_data != null )
		{
			// Same merge, matched on the user quest id, with optional fields.
			System.Collections.Generic.List< AppQuestUserData >	user_list = user_data.GetQuestList();

			int	find_cnt = 0;
			long param_id;

			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
			{
				param_id = AppDataUtil.GetLongValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
				while( find_cnt < user_list.Count )
				{
					if( param_id == user_list[find_cnt].GetUserQuestId() )
					{
						break;
					}
					user_list.RemoveAt( find_cnt );
				}

				AppQuestUserData	data;
				if( find_cnt < user_list.Count )
				{
					data = user_list[find_cnt];
					data.ClearCacheData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.False );
				}
				else
				{
					data = new AppQuestUserData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.False );
					user_list.Add( data );
				}
			}

			while( find_cnt < user_list.Count )
			{
				user_list.RemoveAt( find_cnt );
			}
		}

		cur_data = GetCurData( result, s_user_quest_unfinished, false );
		if( cur_data != null )
		{
			// Unfinished quests are handed whole to AppUserData rather than merged row by row
			// here.
			user_data.UnSerializeUnfinishedUserQuestList( cur_data, AppDataConst.eMustExists.True );
		}

		// ピースデータ
		cur_data = GetCurData( result, s_user_piece, false );
		if( cur_data != null )
		{
			// Same merge, matched on the user piece id, with required fields.
			System.Collections.Generic.List< AppPieceUserData >	user_list = user_data.GetPieceList();

			int	find_cnt = 0;
			long param_id;

			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
			{
				param_id = AppDataUtil.GetLongValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
				while( find_cnt < user_list.Count )
				{
					if( param_id == user_list[find_cnt].GetUserPieceId() )
					{
						break;
					}
					user_list.RemoveAt( find_cnt );
				}

				AppPieceUserData	data;
				if( find_cnt < user_list.Count )
				{
					data = user_list[find_cnt];
					data.ClearCacheData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
				}
				else
				{
					data = new AppPieceUserData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
					user_list.Add( data );
				}
			}

			while( find_cnt < user_list.Count )
			{
				user_list.RemoveAt( find_cnt );
			}
		}

		// 称号データ
		cur_data = GetCurData( result, s_user_rankname, false );
		if( cur_data != null )
		{
			// Same merge, matched on GetId, with required fields.
			System.Collections.Generic.List< AppRanknameUserData >	user_list = user_data.GetRanknameList();

			int	find_cnt = 0;
			long param_id;

			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
			{
				param_id = AppDataUtil.GetLongValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
				while( find_cnt < user_list.Count )
				{
					if( param_id == user_list[find_cnt].GetId() )
					{
						break;
					}
					user_list.RemoveAt( find_cnt );
				}

				AppRanknameUserData	data;
				if( find_cnt < user_list.Count )
				{
					data = user_list[find_cnt];
					data.ClearCacheData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
				}
				else
				{
					data = new AppRanknameUserData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
					user_list.Add( data );
				}
			}

			while( find_cnt < user_list.Count )
			{
				user_list.RemoveAt( find_cnt );
			}
		}

		// フレンド申請中リストデータ
		cur_data = GetCurData( result, s_user_friend_req, false );
		if( cur_data != null )
		{
			// Same merge as the friend list, but this list is typed to AppFriendReqUserData so no
			// cast is needed, and fields are required.
			System.Collections.Generic.List< AppFriendReqUserData >	user_list = user_data.GetFriendReqList();

			int	find_cnt = 0;
			long param_id;

			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
			{
				param_id = AppDataUtil.GetLongValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
				while( find_cnt < user_list.Count )
				{
					if( param_id == user_list[find_cnt].GetUserParamId() )
					{
						break;
					}
					user_list.RemoveAt( find_cnt );
				}

				AppFriendReqUserData	data;
				if( find_cnt < user_list.Count )
				{
					data = user_list[find_cnt];
					data.ClearCacheData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
				}
				else
				{
					data = new AppFriendReqUserData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
					user_list.Add( data );
				}
			}

			while( find_cnt < user_list.Count )
			{
				user_list.RemoveAt( find_cnt );
			}
		}

		// 招待メッセージリストデータ
		cur_data = GetCurData( result, s_user_msg, false );
		if( cur_data != null )
		{
			// The message list lives on AppApplicationManager and is created and registered on
			// first use, so later calls share it.
			System.Collections.Generic.List< AppMsgUserData >	user_list = AppApplicationManager.GetMsgUserListInstance();
			if( user_list == null )
			{
				user_list = new System.Collections.Generic.List<AppMsgUserData>();
				AppApplicationManager.SetMsgUserListInstance( user_list );
			}
			// The count is recorded from the rows even when the entries below are not merged.
			AppApplicationManager.SetMsgUserListCnt( AppDataUtil.GetSafeCount( cur_data ) );
			// Entries are merged only once the message list is marked loaded; until then only the
			// count changes and the list keeps its contents.
			if( AppApplicationManager.GetMsgUserListLoaded() )
			{
				int	find_cnt = 0;
				long param_id;

				for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
				{
					param_id = AppDataUtil.GetLongValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
					while( find_cnt < user_list.Count )
					{
						if( param_id == user_list[find_cnt].GetId() )
						{
							break;
						}
						user_list.RemoveAt( find_cnt );
					}

					AppMsgUserData	data;
					if( find_cnt < user_list.Count )
					{
						data = user_list[find_cnt];
						data.ClearCacheData();
						data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
						// Each merged message is reflected from master data here and again by
						// ReflectFromMasterDataAfterUnserializeUserData at the end.
						data.ReflectFromMasterData();
					}
					else
					{
						data = new AppMsgUserData();
						data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
						data.ReflectFromMasterData();
						user_list.Add( data );
					}
				}

				while( find_cnt < user_list.Count )
				{
					user_list.RemoveAt( find_cnt );
				}
			}
		}

		// プレイヤーダイヤ
		cur_data = GetCurData( result, s_user_diamond, false );
		if( cur_data != null )
		{
			// A fresh object replaces the earlier one whenever the table is present; with an empty
			// array the new object stays as constructed.
			AppDiamondUserData	rdud = new AppDiamondUserData();
			if( AppDataUtil.GetSafeCount( cur_data ) > 0 )
			{
				rdud.UnserializeFrom( cur_data[0], AppDataConst.eMustExists.True );
			}
			user_data.SetDiamondUserData( rdud );
		}

		// チュートリアル情報
		cur_data = GetCurData( result, s_user_tutorial, false );
		if( cur_data != null )
		{
			AppTutorialContainerUserData	utcd = user_data.GetTutorialContainer();
			// The container is cleared and then filled from the whole array, not just the first
			// row.
			utcd.Clear();
			utcd.UnserializeFrom( cur_data, AppDataConst.eMustExists.True );
		}

		// 図鑑情報

		cur_data = GetCurData( result, s_user_dish_book, false );
		if( cur_data != null )
		{
			// Replaced like the diamond data: a fresh object per response, filled from the first
			// row when there is one.
			AppDishBookUserData	dish_book = new AppDishBookUserData();
			if( AppDataUtil.GetSafeCount( cur_data ) > 0 )
			{
				dish_book.UnserializeFrom( cur_data[0], AppDataConst.eMustExists.True );
			}
			user_data.SetDishBookUserData( dish_book );
		}

		// ピース獲得アイテムデータ
		cur_data = GetCurData( result, s_user_gain_piece_item, false );
		if( cur_data != null )
		{
			// Same merge, matched on the user gain-piece-item id, with required fields.
			System.Collections.Generic.List< AppGainPieceItemUserData >	user_list = user_data.GetGainPieceItemList();

			int	find_cnt = 0;
			long param_id;

			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++,find_cnt++ )
			{
				param_id = AppDataUtil.GetLongValue( cur_data[i], AppRequestTables.User.s_inherit_param_id, AppDataConst.eMustExists.False );
				while( find_cnt < user_list.Count )
				{
					if( param_id == user_list[find_cnt].GetUserGainPieceItemId() )
					{
						break;
					}
					user_list.RemoveAt( find_cnt );
				}

				AppGainPieceItemUserData	data;
				if( find_cnt < user_list.Count )
				{
					data = user_list[find_cnt];
					data.ClearCacheData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
				}
				else
				{
					data = new AppGainPieceItemUserData();
					data.UnserializeFrom( cur_data[i], AppDataConst.eMustExists.True );
					user_list.Add( data );
				}
			}

			while( find_cnt < user_list.Count )
			{
				user_list.RemoveAt( find_cnt );
			}
		}

		// アチーブメントユーザーデータ
		cur_data = GetCurData( result, s_user_achievement, false );
		if( cur_data != null )
		{
			// The shared PvP achievement object is created on first use, even when PvP data is not
			// loaded and no row is read.
			AppAchievementUserData	pvp_achievement_data = AppApplicationManager.GetPvpAchievementUserDataInstance();
			if( pvp_achievement_data == null )
			{
				pvp_achievement_data = new AppAchievementUserData();
				AppApplicationManager.SetPvpAchievementUserDataInstance( pvp_achievement_data );
			}
			if( AppApplicationManager.GetPvpUserDataLoaded() )
			{
				pvp_achievement_data.Clear();
			}
			// Each row is parsed into a temporary object, and only rows whose category equals the
			// PvP category id are passed to CopyFrom, in row order; the temporary is disposed
			// either way. When PvP data isn't loaded the loop reads nothing.
			for( int i = 0;i < AppDataUtil.GetSafeCount( cur_data );i++ )
			{
				if( AppApplicationManager.GetPvpUserDataLoaded() )
				{
					AppAchievementUserData	user_achievement_data = new AppAchievementUserData();
					user_achievement_data.UnserializeFrom( cur_data[ i ], AppDataConst.eMustExists.True );
					if( user_achievement_data.GetCategoryId() == AppModuleConstHelper.GetPvPCatId() )
					{
						pvp_achievement_data.CopyFrom( user_achievement_data );
					}
					user_achievement_data.Dispose();
				}
			}
		}

		// pvp対戦結果ユーザーデータ
		cur_data = GetCurData( result, s_user_pvp_result, false );
		if( cur_data != null )
		{
			// Handled like the achievement data: created on first use, then cleared and filled
			// from the first row only when PvP data is loaded.
			AppPvpResultUserData	pvp_result_user_data = AppApplicationManager.GetPvpResultUserDataInstance();
			if( pvp_result_user_data == null )
			{
				pvp_result_user_data = new AppPvpResultUserData();
				AppApplicationManager.SetPvpResultUserDataInstance( pvp_result_user_data );
			}
			if( AppApplicationManager.GetPvpUserDataLoaded() )
			{
				pvp_result_user_data.Clear();
				if( AppDataUtil.GetSafeCount( cur_data ) > 0 )
				{
					pvp_result_user_data.UnserializeFrom( cur_data[ 0 ], AppDataConst.eMustExists.True );
				}
			}
		}

		// ユーザーユニットにスキルを紐付け
		System.Collections.Generic.List< AppUnitUserData >		user_unit_data_list = user_data.GetUnitList();
		System.Collections.Generic.List< AppAbilityUserData >	user_ability_data_list = user_data.GetAbilityList();

		// Runs after every table is processed, present or not, so each unit's ability set is
		// rebuilt from the current unit and ability lists; the work grows with units times
		// abilities.
		foreach( AppUnitUserData user_unit_data in user_unit_data_list )
		{
			user_unit_data.ClearCacheData();

			System.Collections.Generic.List< AppSetAbilityUserData >	set_ability_data_list = user_unit_data.GetSetAbilityList();
			// Cleared first so that running this again does not duplicate links.
			set_ability_data_list.Clear();

			foreach( AppAbilityUserData user_ability_data in user_ability_data_list )
			{
				if( user_ability_data.GetUserUnitId() == user_unit_data.GetUserUnitId() )
				{
					// AppSetAbilityUserDataにAppAbilityUserDataを紐付けてsetに格納していく
					AppSetAbilityUserData	add_abirity_data = new AppSetAbilityUserData();
					add_abirity_data.SetUserAbilityId( user_ability_data.GetUserAbilityId() );
					add_abirity_data.SetRefAbility( user_ability_data );
					// setに格納する際にAppAbilityUserDataの並び順を見て入れていく
					int		data_idx = -1;
					// Finds the first linked ability with a greater unit sequence and inserts
					// before it, keeping the set ascending with ties in arrival order. Example:
					// for set sequences [1,3], sequence 2 goes to index 1 giving [1,2,3]; another
					// 3 finds no greater value and is appended after the existing 3.
					for( int insert_idx = 0;insert_idx < set_ability_data_list.Count;insert_idx++ )
					{
						AppSetAbilityUserData	set_ability_data = set_ability_data_list[ insert_idx ];
						AppAbilityUserData		ref_ability_data = set_ability_data.GetRefAbility();
						if( user_ability_data.GetUnitSeq() < ref_ability_data.GetUnitSeq() )
						{
							data_idx = insert_idx;
							break;
						}
					}
					if( data_idx >= 0 )
					{
						set_ability_data_list.Insert( data_idx, add_abirity_data );
					}
					else
					{
						set_ability_data_list.Add( add_abirity_data );
					}
				}
			}
		}

		// Runs only after every list and ability link is rebuilt, and before the master-data pass.
		user_data.SolveObjectsReference();

		ReflectFromMasterDataAfterUnserializeUserData();
	}

	/// <summary>
	/// Refreshes messages, then the user data, then each unit and ability from master data. It
	/// reads only the current lists, so it can be called without a new response, and a null message
	/// list is skipped.
	/// </summary>
	public static void	ReflectFromMasterDataAfterUnserializeUserData()
	{
		AppUserData	user_data = AppApplicationManager.GetUserDataInstance();

		System.Collections.Generic.List< AppMsgUserData >	msg_user_list = AppApplicationManager.GetMsgUserListInstance();
		if( msg_user_list != null )
		{
			foreach( AppMsgUserData data in msg_user_list )
			{
				data.ReflectFromMasterData();
			}
		}

		user_data.ReflectFromMasterData();

		foreach( AppUnitUserData data in user_data.GetUnitList() )
		{
			data.ReflectFromMasterData();
		}

		foreach( AppAbilityUserData data in user_data.GetAbilityList() )
		{
			data.ReflectFromMasterData();
		}
	}
}
