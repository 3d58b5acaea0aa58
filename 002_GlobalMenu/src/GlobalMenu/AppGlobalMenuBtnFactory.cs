/*
 * Builds and manages the global menu's buttons: one back button, a main row and a vertical sub
 * list, all drawn from a pool of prefab instances. Initialize reads position tables from the child
 * transforms of placeholder objects, destroys those placeholders, then creates a hidden stock
 * button for each entry in ButtonTypeInfoList. The Regist and Reset methods take buttons out of
 * the stock into the back slot or the main and sub lists, parent them under their panel and place
 * them; removal puts them back into the stock, so objects are reused rather than rebuilt. Every
 * button these builders create is registered with AppButtonEventManager under the GlobalMenu
 * priority by its type ID, and lookups by GameObject map a clicked object back to that ID.
 * Initialize must succeed before the other public methods, which use the lists it creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GlobalMenu
{
	/// <summary>
	/// 生成/管理 ボタン類
	/// </summary>
	public class AppGlobalMenuBtnFactory : BehaviourAppBase
	{
		// ボタンタイプ情報
		public struct stButtonTypeInfo
		{
			/// <summary>
			/// Key matched by GetButtonTypeInfo; several IDs can share one creation type, as the
			/// SubStandard entries do.
			/// </summary>
			public eButtonTypeID id;		// ボタンID
			/// <summary>
			/// Selects the branch in CreateButton, and so which prefab and setup routine builds the
			/// button.
			/// </summary>
			public eButtonCreateTypeID type;		// 生成タイプ

			public stButtonTypeInfo( eButtonTypeID btnId, eButtonCreateTypeID btnType )
			{
				id = btnId;
				type = btnType;
			}

			// 設定
			public void Set( stButtonTypeInfo info )
			{
				id = info.id;
				type = info.type;
			}
		}

		// ボタンパラメータ
		public struct stButtonParam
		{
			/// <summary>
			/// Holds the button type ID; the lists and the stock are searched by info.id.
			/// </summary>
			public stButtonInfo info;		// ボタン情報
			/// <summary>
			/// Root instance of the button; being a reference, copies of this struct share one
			/// GameObject, and Clear on any copy destroys it for all of them.
			/// </summary>
			public GameObject obj;			// ボタンオブジェクト

			// 設定
			public void Set( stButtonParam param )
			{
				// Both entries share one GameObject afterwards, since only the reference is
				// copied.
				info.Set( param.info );
				obj = param.obj;
			}

			// GameObject取得
			public GameObject GetBtnObj()
			{
				// Prefers the inner object the button component reports, which is what the
				// builders register for events; falls back to the root when the root has no such
				// component.
				AppGlobalMenuBtnBaseComponent btn = GetBtnComponent();
				if ( btn != null )
				{
					return btn.GetButtonObj();
				}

				return obj;
			}

			// AppGlobalMenuBtnComponent取得
			public AppGlobalMenuBtnBaseComponent GetBtnComponent()
			{
				if ( obj == null )
				{
					return null;
				}

				// Null when the root carries no AppGlobalMenuBtnBaseComponent, which GetBtnObj
				// treats as a plain button.
				return obj.GetComponent<AppGlobalMenuBtnBaseComponent>();
			}

			// ボタンGameObject確認
			public bool IsBtnObj( GameObject button )
			{
				// Matches either the root object or the component's inner button object, so a
				// click reported on either resolves to this entry; callers check obj for null
				// before calling.
				if ( button == null )
				{
					return false;
				}

				// GlobalMenuBtnで判断
				if ( obj.Equals( button ) )
				{
					return true;
				}

				// ButtonEventで判断
				AppGlobalMenuBtnBaseComponent btn = GetBtnComponent();
				if ( btn != null )
				{
					GameObject btnObj = btn.GetButtonObj();
					if ( btnObj == null )
					{
						return false;
					}

					return btnObj.Equals( button );
				}

				return false;
			}

			// 表示
			public void Show()
			{
				if ( obj != null )
				{
					obj.SetActive(true);
				}
			}

			// 非表示
			public void Hide()
			{
				if ( obj != null )
				{
					obj.SetActive(false);
				}
			}

			// 表示状態確認
			public bool IsActive()
			{
				if ( obj == null )
				{
					return false;
				}

				// activeSelf ignores parents, so a button hidden only by its panel still reports
				// true.
				return obj.activeSelf;
			}

			// ボタンフィルタ設定
			public bool SetFilter( bool active, Color col, bool btnEvent )
			{
				if ( obj == null )
				{
					return false;
				}

				AppGlobalMenuBtnBaseComponent btn = obj.GetComponent<AppGlobalMenuBtnBaseComponent>();
				if ( btn == null )
				{
					return false;
				}

				return btn.SetFilter( active, col, btnEvent );
			}

			// ボタンバッジ設定
			public bool SetBatch( int value )
			{
				if ( obj == null )
				{
					return false;
				}

				AppGlobalMenuBtnBaseComponent btn = obj.GetComponent<AppGlobalMenuBtnBaseComponent>();
				if ( btn == null )
				{
					return false;
				}

				return btn.SetBatch( value );
			}

			// クリア
			public void Clear()
			{
				// Resets the type info and destroys the instance; the reference is nulled only in
				// this struct copy.
				info.Clear();

				if ( obj != null )
				{
					GameObject.Destroy( obj );
					obj = null;
				}
			}
		}

		// 位置情報
		struct sPosInfo
		{
			/// <summary>
			/// Local position applied to a button placed in this slot.
			/// </summary>
			public Vector3 pos;		// 位置
			public Vector3 scale;	// スケール
			
			// クリア
			public void Clear()
			{
				pos = Vector3.zero;
				// Scale resets to one, not zero, so a cleared slot leaves a button at its natural
				// size.
				scale = Vector3.one;
			}
		}

		// 位置リスト
		struct sPosList
		{
			/// <summary>
			/// Slot table of one layout group: for the back button index 0 and 1 follow the names
			/// in BackBtnPosObjNameList, for main buttons there is one slot per child in child
			/// order.
			/// </summary>
			public sPosInfo[] posList;	// 位置情報リスト

			// クリア
			public void Clear()
			{
				posList = null;
			}
		}

		// 位置情報グループ
		struct sButtonPosGroupInfo
		{
			/// <summary>
			/// One entry per placeholder group object; the current eMainBtnPosType value indexes
			/// this array for both the back and main layouts.
			/// </summary>
			public sPosList[] list;	// 位置リストリスト

			// クリア
			public void Clear()
			{
				if ( list == null )
				{
					return;
				}

				// Clears each element in place through the array index before dropping the array.
				for ( int i = 0; i < list.Length; ++i )
				{
					list[i].Clear();
				}
				list = null;
			}
		}

		// 設定情報
		public struct sSettingInfo
		{
			/// <summary>
			/// Parents for placed buttons; CreateButtonPosList fails if any of the three panels is
			/// null.
			/// </summary>
			public GameObject backBtnPanel;			// 戻るボタンパネル
			public GameObject mainBtnPanel;			// メインボタンパネル
			public GameObject subBtnPanel;			// サブボタンパネル

			/// <summary>
			/// Placeholder objects whose children mark positions; they are read once and destroyed
			/// during Initialize, after which these fields are null.
			/// </summary>
			public GameObject[] backBtnPosGpList;	// 戻るボタン位置グループリスト
			public GameObject[] mainBtnPosGpList;	// メインボタン位置グループリスト

			public void Set( sSettingInfo info )
			{
				backBtnPanel = info.backBtnPanel;
				mainBtnPanel = info.mainBtnPanel;
				subBtnPanel = info.subBtnPanel;
				
				// Arrays are assigned, not copied, so the caller's struct still refers to the same
				// placeholder objects.
				backBtnPosGpList = info.backBtnPosGpList;
				mainBtnPosGpList = info.mainBtnPosGpList;
			}
		}

		/// <summary>
		/// Added between neighbouring sub buttons; being negative, each sub button overlaps the
		/// previous one's edge by 20 units (see RegistSubButton).
		/// </summary>
		const float SUB_MENU_BUTTON_BETWEEN = -20.0f;	// 表示 テスト変更可能

		// 位置情報
		sSettingInfo m_setting;						// 設定情報

		/// <summary>
		/// Back button positions per layout group, filled from the ShowMainBtnPos and
		/// HideMainBtnPos children.
		/// </summary>
		sButtonPosGroupInfo m_backBtnPosGpInfo;		// 戻るボタン位置情報
		/// <summary>
		/// Main button slots per layout group; slot i is where the i-th entry of m_mainBtnInfoList
		/// is placed.
		/// </summary>
		sButtonPosGroupInfo m_mainBtnPosGpInfo;		// メインボタン位置情報

		/// <summary>
		/// Selects which group both position tables use; set to Normal in Initialize and changed
		/// only by SetMainButtonPosType, which does not move buttons already placed.
		/// </summary>
		eMainBtnPosType m_mainBtnPosType;			// メインボタン位置タイプ

		// ボタン情報
		List<stButtonParam> m_mainBtnInfoList;		// ボタン情報リスト
		/// <summary>
		/// Sub buttons in stacking order; each entry sits above the previous one.
		/// </summary>
		List<stButtonParam> m_subBtnInfoList;		// ボタン情報リスト
		/// <summary>
		/// Pool of hidden, created buttons waiting to be placed; SetStockButton keeps it to one
		/// entry per ID.
		/// </summary>
		List<stButtonParam> m_stockBtnInfoList;		// ボタンストック情報
		/// <summary>
		/// The single back button, taken from the stock by RegistBackButton; a null obj means none
		/// is placed.
		/// </summary>
		stButtonParam m_backBtnInfo;				// 戻るボタン情報

		// ボタン生成タイプ情報リスト
		stButtonTypeInfo[] ButtonTypeInfoList =
		{
			new stButtonTypeInfo( eButtonTypeID.Back, eButtonCreateTypeID.Back ),
			new stButtonTypeInfo( eButtonTypeID.MyPage, eButtonCreateTypeID.MyPage ),
			new stButtonTypeInfo( eButtonTypeID.Quest, eButtonCreateTypeID.Quest ),
			new stButtonTypeInfo( eButtonTypeID.Deck, eButtonCreateTypeID.Deck ),
			new stButtonTypeInfo( eButtonTypeID.Gasha, eButtonCreateTypeID.Gasha ),
			new stButtonTypeInfo( eButtonTypeID.Sub, eButtonCreateTypeID.Sub ),
			new stButtonTypeInfo( eButtonTypeID.Information, eButtonCreateTypeID.SubStandard ),
			new stButtonTypeInfo( eButtonTypeID.Piece, eButtonCreateTypeID.SubStandard ),
			new stButtonTypeInfo( eButtonTypeID.Shop, eButtonCreateTypeID.SubStandard ),
			new stButtonTypeInfo( eButtonTypeID.Etc, eButtonCreateTypeID.SubStandard ),
			new stButtonTypeInfo( eButtonTypeID.Friend, eButtonCreateTypeID.SubStandard ),
			new stButtonTypeInfo( eButtonTypeID.Pvp, eButtonCreateTypeID.Pvp ),
		};

		// ボタンタイトル情報リスト
		public struct sButtonLabelInfo
		{
			public eButtonTypeID id;
			public string name;

			public sButtonLabelInfo( eButtonTypeID btnId, string str )
			{
				id = btnId;
				name = str;
			}
		}

		/// <summary>
		/// Texts for the Standard buttons, found by GetButtonLabelString; an ID missing here makes
		/// CreateMainStandardButton and CreateSubStandardButton fail.
		/// </summary>
		sButtonLabelInfo[] ButtonLabelInfoList =
		{
			new sButtonLabelInfo( eButtonTypeID.Deck, "デッキ" ),
			new sButtonLabelInfo( eButtonTypeID.Gasha, "ガシャ" ),

			new sButtonLabelInfo( eButtonTypeID.Sub, "メニュー" ),
			new sButtonLabelInfo( eButtonTypeID.Information, "お知らせ" ),
			new sButtonLabelInfo( eButtonTypeID.Piece, "ピース" ),
			new sButtonLabelInfo( eButtonTypeID.Shop, "ショップ" ),
			new sButtonLabelInfo( eButtonTypeID.Etc, "その他" ),
			new sButtonLabelInfo( eButtonTypeID.Friend, "フレンド" ),
			new sButtonLabelInfo( eButtonTypeID.Pvp, "PVP" )
		};

		//戻るボタン表示、非表示ラベル名リスト
		string[] BackBtnPosObjNameList =
		{
			"ShowMainBtnPos",
			"HideMainBtnPos"
		};

		//======================================
		// メソッド
		//======================================

		// コンストラクタ
		public AppGlobalMenuBtnFactory()
		{
		}
		
		// 解放
		public void Release()
		{
			// 位置情報
			m_backBtnPosGpInfo.Clear();
			// Position tables go first; DeleteButtonObject then destroys the back button and every
			// button in the main, sub and stock lists.
			m_mainBtnPosGpInfo.Clear();

			// ボタン情報
			DeleteButtonObject();

			// Lists are nulled after being emptied, so the object needs Initialize again before
			// further use.
			m_mainBtnInfoList = null;
			m_subBtnInfoList = null;
			m_stockBtnInfoList = null;
		}

		// 初期化
		public bool Initialize( sSettingInfo info )
		{
			// 設定情報
			m_setting.Set( info );

			// 位置情報リスト生成
			if ( !CreateButtonPosList() )
			{
				goto ErrorTag;
			}

			// ボタン位置タイプ
			m_mainBtnPosType = eMainBtnPosType.Normal;

			// ボタンリスト生成
			m_mainBtnInfoList = new List<stButtonParam>();
			m_subBtnInfoList = new List<stButtonParam>();

			//ストックリスト初期化
			m_stockBtnInfoList = new List<stButtonParam>();
			// ボタンストック情報 生成
			if (!CreateStockButton())
			{
				// CreateStockButton returns true even when single buttons fail to build, so the
				// stock may lack some IDs; GetStockButton tries to build those on demand.
				goto ErrorTag;
			}

			// 起動終了
			return true;

		// Shared failure path: Release destroys whatever was built and nulls the lists before
		// false is reported.
		ErrorTag:

			Release();
			return false;
		}

		// ボタン位置情報生成
		bool CreateButtonPosList()
		{
			// Fails before touching any table when a parent panel is missing.
			if ( m_setting.backBtnPanel == null || m_setting.mainBtnPanel == null || m_setting.subBtnPanel == null )
			{
				return false;
			}

			// Scratch list of one group's children, reused and cleared for each group.
			List<Transform> childList = new List<Transform>();

			// 戻るボタン位置情報生成
			m_backBtnPosGpInfo.Clear();
			// One table per back placeholder group, in the order of backBtnPosGpList.
			m_backBtnPosGpInfo.list = new sPosList[m_setting.backBtnPosGpList.Length];

			// The slot loop below reads two names, so a shorter name list would index out of
			// range.
			if (BackBtnPosObjNameList.Length < 2) return false;

			for ( int i = 0; i < m_backBtnPosGpInfo.list.Length; ++i )
			{
				childList.Clear();
				//子供一覧をリストに
				for ( int j = 0; j < m_setting.backBtnPosGpList[i].transform.childCount; ++j )
				{
					childList.Add( m_setting.backBtnPosGpList[i].transform.GetChild( j ) );
				}

				//ボタンの配置の生成
				m_backBtnPosGpInfo.list[i].posList = new sPosInfo[ 2 ];

				//初期化 もし、発見されなかったら、はじかれるようにする
				Vector3 defaultPos = new Vector3(float.MinValue, float.MinValue, float.MinValue);
				
				//「表示時」「非表示時」の位置の分の大きさまわす
				for(int j = 0; j < m_backBtnPosGpInfo.list[i].posList.Length; j++)
				{
					// A slot whose named child is missing keeps float.MinValue on every axis,
					// placing the button far outside any panel instead of failing.
					m_backBtnPosGpInfo.list[i].posList[j].pos = defaultPos;
					m_backBtnPosGpInfo.list[i].posList[j].scale = Vector3.one;

					//Transformを回す
					for ( int k = 0; k < childList.Count; ++k )
					{
						//名前が一致したら入れる
						if (!childList[k].gameObject.name.Equals( BackBtnPosObjNameList[j] ))
              		 {
							// Slot j takes the first child named BackBtnPosObjNameList[j]; the
							// eBackBtnPosType passed to SetBackButtonPos indexes these slots
							// directly.
							continue;
						}

						//情報取得
						m_backBtnPosGpInfo.list[i].posList[j].pos = childList[k].localPosition;
						m_backBtnPosGpInfo.list[i].posList[j].scale = childList[k].localScale;
						break;
					}
				}
			}

			// ゲームオブジェクト削除
			for ( int i = 0; i < m_setting.backBtnPosGpList.Length; ++i )
			{
                // Placeholders are destroyed once their values are copied; only the tables remain.
                GameObject.Destroy( m_setting.backBtnPosGpList[i] );
			}
			m_setting.backBtnPosGpList = null;

			// メインボタン位置情報生成
			m_mainBtnPosGpInfo.Clear();
			// Main tables: one per group, one slot per child in child order, so slot 0 is the
			// first child.
			m_mainBtnPosGpInfo.list = new sPosList[m_setting.mainBtnPosGpList.Length];

			for ( int i = 0; i < m_setting.mainBtnPosGpList.Length; ++i )
			{
				childList.Clear();
				//子供一覧をリストに
				for ( int j = 0; j < m_setting.mainBtnPosGpList[i].transform.childCount; ++j )
				{
					childList.Add( m_setting.mainBtnPosGpList[i].transform.GetChild( j ) );
				}
				
				//ボタンの配置の生成
				m_mainBtnPosGpInfo.list[i].posList = new sPosInfo[ childList.Count ];

				//Transformを回す
				for ( int j = 0; j < childList.Count; ++j )
				{
					// Example: a group with four children yields four slots, so at most four main
					// buttons fit while that layout is current.
					m_mainBtnPosGpInfo.list[i].posList[j].pos = childList[j].localPosition;
					m_mainBtnPosGpInfo.list[i].posList[j].scale = childList[j].localScale;
				}
			}
			
			// ゲームオブジェクト削除
			for ( int i = 0; i < m_setting.mainBtnPosGpList.Length; ++i )
			{
                GameObject.Destroy( m_setting.mainBtnPosGpList[i] );
			}
			m_setting.mainBtnPosGpList = null;

			return true;
		}

		// 戻るボタン生成
		bool CreateBackButton( ref stButtonParam outInfo )
		{
			GameObject original = Resources.Load( "Prefabs/Menu/GlobalMenu/GlobalBackButtonIcon" ) as GameObject;
			if ( original == null )
			{
				goto ErrorTag;
			}
			
			// The instance stays hidden in the stock until RegistBackButton places it.
			outInfo.obj = UnityEngine.Object.Instantiate( original ) as GameObject;
			if ( outInfo.obj == null )
			{
				goto ErrorTag;
			}

			// ボタンタイプ設定
			outInfo.info.id = eButtonTypeID.Back;

			// ボタンID登録
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, (int)eButtonTypeID.Back, outInfo.GetBtnObj() );
			
			// 初期非表示
			outInfo.obj.SetActive( false );
			return true;

		// Failure path: removes any event registration for the instance and destroys it through
		// Clear, leaving outInfo.obj null.
		ErrorTag:

			if ( outInfo.obj != null )
			{
				AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, outInfo.GetBtnObj() );
				outInfo.Clear();
			}
			return false;
		}

		// メインメニューボタン生成
		bool CreateButtonIcon(string path, eButtonTypeID id, eButtonTypeID btnID, ref stButtonParam outInfo)
		{
			// Unlike the other builders, the object comes straight from aeResource.Load, with no
			// Instantiate call here.
			outInfo.obj = aeResource.Load<GameObject>(path, true);
            // id is stored on the entry while btnID is the ID registered with the event manager;
            // CreateButton passes the same value for both.
            if (outInfo.obj == null)
            {
                goto ErrorTag;
            }

			// When the prefab has the button component, it is initialized with the type ID before
			// registration; its other settings stay at their defaults.
			AppGlobalMenuBtnBaseComponent btn = outInfo.obj.GetComponent<AppGlobalMenuBtnBaseComponent>();
			if ( btn != null )
			{
				AppGlobalMenuBtnBaseComponent.sSettingInfo param;
				param = default(AppGlobalMenuBtnBaseComponent.sSettingInfo);
				param.id = id;
				btn.Initialize( param );
			}

			// ボタンタイプ設定
			outInfo.info.id = id;

			// ボタンID登録
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, (int)btnID, outInfo.GetBtnObj() );
			
			// 初期非表示
			outInfo.obj.SetActive( false );
			return true;

		ErrorTag:

			if ( outInfo.obj != null )
			{
				AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, outInfo.GetBtnObj() );
				outInfo.Clear();
			}
			return false;
		}

		// メインタブStandardボタン生成
		bool CreateMainStandardButton( eButtonTypeID id, ref stButtonParam outInfo )
		{
			// Shared main prefab whose Text child gets the label for id.
			GameObject original = Resources.Load( "Prefabs/Menu/GlobalMenu/GlobalMainStandardBtnIcon" ) as GameObject;
			if ( original == null )
			{
				goto ErrorTag;
			}
			
			outInfo.obj = UnityEngine.Object.Instantiate( original ) as GameObject;
			if ( outInfo.obj == null )
			{
				goto ErrorTag;
			}

			// ボタンタイプ設定
			outInfo.info.id = id;

			// ボタンテキスト設定
			Transform txtTrans = outInfo.obj.transform.FindChild("Text");
			
			// A missing Text child, label component or label entry all abort through ErrorTag,
			// which deregisters and destroys the half-built instance.
			if( txtTrans == null )
			{
				goto ErrorTag;
			}
			
			aeNGUILabelExtend btnTxt = txtTrans.GetComponent<aeNGUILabelExtend>();
			
			if( btnTxt == null )
			{
				goto ErrorTag;
			}
			
			string label = GetButtonLabelString(id);
			
			if( string.IsNullOrEmpty(label) )
			{
				goto ErrorTag;
			}
			
			btnTxt.text = label;
			
			// ボタンID登録
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, (int)outInfo.info.id, outInfo.GetBtnObj() );
			
			// 初期非表示
			outInfo.obj.SetActive( false );
			return true;

		ErrorTag:

			if ( outInfo.obj != null )
			{
				AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, outInfo.GetBtnObj() );
				outInfo.Clear();
			}
			return false;
		}

		// サブタブStandardボタン生成
		bool CreateSubStandardButton( eButtonTypeID id, ref stButtonParam outInfo )
		{
			GameObject original = null;

			// Same steps as CreateMainStandardButton with the sub prefab; every SubStandard entry
			// in ButtonTypeInfoList is built here.
			original = Resources.Load( "Prefabs/Menu/GlobalMenu/GlobalSubStandardBtnIcon" ) as GameObject;
			if ( original == null )
			{
				goto ErrorTag;
			}
			
			outInfo.obj = UnityEngine.Object.Instantiate( original ) as GameObject;
			if ( outInfo.obj == null )
			{
				goto ErrorTag;
			}

			// ボタンタイプ設定
			outInfo.info.id = id;

			// ボタンテキスト設定
			Transform txtTrans = outInfo.obj.transform.FindChild("Text");
			
			if( txtTrans == null )
			{
				goto ErrorTag;
			}
			
			aeNGUILabelExtend btnTxt = txtTrans.GetComponent<aeNGUILabelExtend>();
			
			if( btnTxt == null )
			{
				goto ErrorTag;
			}
			
			string label = GetButtonLabelString(id);
			
			if( string.IsNullOrEmpty(label) )
			{
				goto ErrorTag;
			}
			
			btnTxt.text = label;
			
			// ボタンID登録
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, (int)outInfo.info.id, outInfo.GetBtnObj() );
			
			// 初期非表示
			outInfo.obj.SetActive( false );
			return true;

		ErrorTag:

			if ( outInfo.obj != null )
			{
				AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, outInfo.GetBtnObj() );
				outInfo.Clear();
			}
			return false;
		}

		// ボタン生成
		bool CreateButton( stButtonTypeInfo info, ref stButtonParam outInfo )
		{
			bool result = false;	
						
			// Dispatches on creation type; the icon types register under their fixed IDs, the
			// Standard types under info.id.
			switch(info.type)
			{				
			case eButtonCreateTypeID.Back:
				result = CreateBackButton( ref outInfo );
				break;
			case eButtonCreateTypeID.MyPage:
				result = CreateButtonIcon( "Prefabs/Menu/GlobalMenu/GlobalMainMyPageButton", eButtonTypeID.MyPage, eButtonTypeID.MyPage, ref outInfo );
				break;
			case eButtonCreateTypeID.Quest:
				result = CreateButtonIcon( "Prefabs/Menu/GlobalMenu/GlobalMainQuestButton", eButtonTypeID.Quest, eButtonTypeID.Quest, ref outInfo );
				break;
			case eButtonCreateTypeID.Deck:
				result = CreateButtonIcon( "Prefabs/Menu/GlobalMenu/GlobalMainDeckButton", eButtonTypeID.Deck, eButtonTypeID.Deck, ref outInfo );
				break;
			case eButtonCreateTypeID.Gasha:
				result = CreateButtonIcon( "Prefabs/Menu/GlobalMenu/GlobalMainGashaButton", eButtonTypeID.Gasha, eButtonTypeID.Gasha, ref outInfo );
				break;
			case eButtonCreateTypeID.Sub:
				result = CreateButtonIcon( "Prefabs/Menu/GlobalMenu/GlobalMainEtcButton", eButtonTypeID.Sub, eButtonTypeID.Sub, ref outInfo );
				break;	
			case eButtonCreateTypeID.Pvp:
				result = CreateButtonIcon( "Prefabs/Menu/GlobalMenu/GlobalMainPvpButton", eButtonTypeID.Pvp, eButtonTypeID.Pvp, ref outInfo );
				break;		
			case eButtonCreateTypeID.MainStandard:
				result = CreateMainStandardButton( info.id, ref outInfo );
				break;	
			case eButtonCreateTypeID.SubStandard:
				result = CreateSubStandardButton( info.id, ref outInfo );
				break;	
			}

			// Any creation type without a case leaves result false.
			return result;
		}

		// ストックボタン情報生成
		bool CreateStockButton()
		{
			if ( m_stockBtnInfoList == null )
			{
				// Lets the method run before Initialize has created the list.
				m_stockBtnInfoList = new List<stButtonParam>();
			}

			// Destroys any previous stock first, so repeated calls do not duplicate IDs.
			DeleteButtonList( m_stockBtnInfoList );

			for ( int i = 0; i < ButtonTypeInfoList.Length; ++i )
			{
				stButtonParam param = new stButtonParam();
				if ( !CreateButton( ButtonTypeInfoList[i], ref param ) )
				{
					// A button that fails to build is skipped, not fatal; that ID is then missing
					// from the stock.
					continue;
				}

				m_stockBtnInfoList.Add( param );
			}

			// Always true, so Initialize never fails at this step.
			return true;
		}

		// ボタンタイプ情報取得
		bool GetButtonTypeInfo( eButtonTypeID id, ref stButtonTypeInfo outInfo )
		{
			// Linear search; the first entry with the ID wins, and an unknown ID returns false
			// with outInfo unchanged.
			for ( int i = 0; i < ButtonTypeInfoList.Length; ++i )
			{
				if ( ButtonTypeInfoList[i].id != id )
				{
					continue;
				}

				outInfo.Set( ButtonTypeInfoList[i] );
				return true;
			}

			return false;
		}
		
		// ボタンテキスト取得
		string GetButtonLabelString( eButtonTypeID id )
		{
			for ( int i = 0; i < ButtonLabelInfoList.Length; ++i )
			{
				if ( ButtonLabelInfoList[i].id != id )
				{
					continue;
				}

				return ButtonLabelInfoList[i].name;
			}

			// Null when the ID has no label, which the Standard builders treat as failure.
			return null;
		}

		// ストックボタンパラメータ取得
		bool GetStockButton( eButtonTypeID id, ref stButtonParam outInfo )
		{
			// ストックリスト内にあるストックを検索
			for ( int i = 0; i < m_stockBtnInfoList.Count; ++i )
			{
				if ( m_stockBtnInfoList[i].info.id != id )
				{
					continue;
				}
				// ストックある場合
				if ( m_stockBtnInfoList[i].obj != null )
				{
					// ボタン情報が登録されていないか確認
					// 登録されていない場合再登録
					if( !AppButtonEventManager.Instance().IsRegistButtonPriority( (int)AppBtnEventGpPri.ePri.GlobalMenu, (int)id ) )
					{						
						// DeleteButton removes the registration before stocking, so it is restored
						// here when missing, using the stock entry's root object.
						AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, (int)id, m_stockBtnInfoList[i].obj );
					}

					// The entry is copied out and removed, so the stock and the caller never both
					// hold it.
					outInfo.Set( m_stockBtnInfoList[i] );
					m_stockBtnInfoList.RemoveAt( i );
					return true;
				}

				// ストック中にオブジェクトが無い場合ストック情報削除
				m_stockBtnInfoList.RemoveAt( i );
                // An entry without an object is dropped and the search stops, falling through to
                // build a new button.
                break;
			}

			// ボタンイベント情報削除
			AppButtonEventManager.Instance().DeleteButtonPri( (int)AppBtnEventGpPri.ePri.GlobalMenu, (int)id );

			// ボタン情報生成
			stButtonTypeInfo typeInfo = new stButtonTypeInfo();
			// Reached when no usable stock entry exists: the registration under this ID has just
			// been deleted, then the ID is looked up in ButtonTypeInfoList and a fresh button
			// built; an ID absent from that table fails.
			if ( !GetButtonTypeInfo( id, ref typeInfo ) )
			{
				return false;
			}

			return CreateButton( typeInfo, ref outInfo );
		}

		// ストックボタンパラメータ設定
		bool SetStockButton( stButtonParam btnParam )
		{
			if ( btnParam.obj == null )
			{
				return false;
			}

			// ストック中に同じタイプを確認
			if ( IsExistStock( btnParam.info.id ) )
			{
				// One stocked button per ID; a second one is rejected and not added.
				return false;
			}

			// 非表示
			if ( btnParam.obj != null )
			{
				// Stocked buttons are hidden but keep their parent and position until placed
				// again.
				btnParam.obj.SetActive( false );
			}

			m_stockBtnInfoList.Add( btnParam );
			return true;
		}

		// ストックボタンパラメータ設定
		bool SetStockButton( List<stButtonParam> list )
		{
			if ( list == null )
			{
				return false;
			}

			for ( int i = 0; i < list.Count; ++i )
			{
				if ( !SetStockButton( list[i] ) )
				{
					// Stops at the first rejected entry; the list is then left as it was, while
					// the entries before it are already in the stock.
					return false;
				}
			}
			// Reached only when every entry was stocked.
			list.Clear();

			return true;
		}

		// ストック確認
		bool IsExistStock( eButtonTypeID id )
		{
			for ( int i = 0; i < m_stockBtnInfoList.Count; ++i )
			{
				if ( m_stockBtnInfoList[i].info.id != id )
				{
					continue;
				}

				// ストック中にオブジェクトがある場合
				if ( m_stockBtnInfoList[i].obj != null )
				{
					return true;
				}

				// ストック中にオブジェクトが無い場合
				// ボタンイベント情報削除
				if( AppButtonEventManager.Instance().IsRegistButtonPriority( (int)AppBtnEventGpPri.ePri.GlobalMenu, (int)m_stockBtnInfoList[i].info.id ) )
				{
					// A stock entry without an object counts as absent: its registration under
					// that ID is removed and the entry dropped, so the caller may stock a new one.
					AppButtonEventManager.Instance().DeleteButtonPri( (int)AppBtnEventGpPri.ePri.GlobalMenu, (int)m_stockBtnInfoList[i].info.id );
				}

				// ストック情報削除
				m_stockBtnInfoList.RemoveAt( i );
				return false;
			}

			return false;
		}

		//--------------------------

		// サブメニューボタン登録オブジェクト確認
		public bool IsRegistSubButtonObject( GameObject obj )
		{
			// サブメニューボタンリストを回す
			for ( int i = 0; i < m_subBtnInfoList.Count; ++i )
			{
				// Entries without an object are skipped, since IsBtnObj needs one.
				if ( m_subBtnInfoList[i].obj == null )
				{
					continue;
				}

				// GameObjectの確認
				if ( m_subBtnInfoList[i].IsBtnObj( obj ) )
				{
					return true;
				}
			}

			return false;
		}

		// 登録IDタイプ確認
		public eButtonTypeID CheckRegistButtonTypeIDAll( GameObject obj )
		{
			if ( obj == null )
			{
				return eButtonTypeID.Invalid;
			}

			// 戻るボタンのオブジェクト確認
			if ( m_backBtnInfo.obj != null )
			{
				// Search order is back, main, sub, stock; the first entry owning obj, as root or
				// inner button object, gives the ID, and Invalid means no match.
				if ( m_backBtnInfo.IsBtnObj( obj ) )
				{
					return eButtonTypeID.Back;
				}
			}

			// メインメニューボタンリストを回す
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				if ( m_mainBtnInfoList[i].obj == null )
				{
					continue;
				}

				// GameObjectの確認
				if ( m_mainBtnInfoList[i].IsBtnObj( obj ) )
				{
					return m_mainBtnInfoList[i].info.id;
				}
			}

			// サブメニューボタンリストを回す
			for ( int i = 0; i < m_subBtnInfoList.Count; ++i )
			{
				if ( m_subBtnInfoList[i].obj == null )
				{
					continue;
				}

				// GameObjectの確認
				if ( m_subBtnInfoList[i].IsBtnObj( obj ) )
				{
					return m_subBtnInfoList[i].info.id;
				}
			}

			// ストックボタンリストを回す
			for ( int i = 0; i < m_stockBtnInfoList.Count; ++i )
			{
				if ( m_stockBtnInfoList[i].obj == null )
				{
					continue;
				}

				// GameObjectの確認
				if ( m_stockBtnInfoList[i].IsBtnObj( obj ) )
				{
					return m_stockBtnInfoList[i].info.id;
				}
			}

			return eButtonTypeID.Invalid;
		}

		// メインメニュー登録IDタイプ確認
		public eButtonTypeID CheckRegistMainButtonType( GameObject obj )
		{
			// メインメニューボタンリストを回す
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				// A null obj finds nothing because IsBtnObj rejects it.
				if ( m_mainBtnInfoList[i].obj == null )
				{
					continue;
				}

				// GameObjectの確認
				if ( m_mainBtnInfoList[i].IsBtnObj( obj ) )
				{
					return m_mainBtnInfoList[i].info.id;
				}
			}

			return eButtonTypeID.Invalid;
		}

		// リスト内のボタンを削除
		bool DeleteButton( List<stButtonParam> list, eButtonTypeID id )
		{
			if ( list == null )
			{
				return false;
			}
			
			for ( int i = 0; i < list.Count; ++i )
			{
				if ( list[i].info.id != id )
				{
					continue;
				}

				if ( list[i].obj != null )
				{
					// The event target is removed before stocking; GetStockButton registers it
					// again when the button is taken back out.
					AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, list[i].GetBtnObj() );
				}

				// ストックに保存
				SetStockButton( list[i] );

				list.RemoveAt( i );
				break;
			}

			// Only the first entry with the ID is handled; true is returned whether or not one was
			// found.
			return true;
		}

		// リスト内のボタンを削除
		bool DeleteButtonList( List<stButtonParam> list )
		{
			if ( list == null )
			{
				return false;
			}
			
			for ( int i = 0; i < list.Count; ++i )
			{
				if ( list[i].obj != null )
				{
					AppButtonEventManager.Instance().DeleteButton( (int)AppBtnEventGpPri.ePri.GlobalMenu, list[i].GetBtnObj() );
				}
				// List elements are structs, so Clear runs on a copy: the GameObject is destroyed
				// but the stored entry keeps its reference until list.Clear below removes it.
				list[i].Clear();
			}

			list.Clear();
			return true;
		}

		// ボタンオブジェクト削除
		void DeleteButtonObject()
		{
			// Destroys the back button, then empties all three lists and destroys their objects.
			m_backBtnInfo.Clear();

			DeleteButtonList( m_mainBtnInfoList );
			DeleteButtonList( m_subBtnInfoList );
			DeleteButtonList( m_stockBtnInfoList );
		}

		// 戻るボタン登録
		public bool RegistBackButton( eBackBtnPosType type )
		{
			// 登録済みの場合は登録済みのものを使う
			if (m_backBtnInfo.obj != null)
			{
				// Already placed: the existing button is kept and type is ignored, so
				// SetBackButtonPos is the way to move it.
				return true;
			}

			if ( m_backBtnPosGpInfo.list == null )
			{
				return false;
			}

			if ( m_setting.backBtnPanel == null )
			{
				return false;
			}

			// ストックボタン取得
			if ( !GetStockButton( eButtonTypeID.Back, ref m_backBtnInfo ) )
			{
				// Taken from the stock or newly built; on failure m_backBtnInfo holds no object.
				return false;
			}

			// Reparented under the back panel with unit scale before SetBackButtonPos applies the
			// slot's position and scale.
			m_backBtnInfo.obj.transform.parent = m_setting.backBtnPanel.transform;
			m_backBtnInfo.obj.transform.localScale = Vector3.one;

			if ( !SetBackButtonPos( type ) )
			{
				// On this path the button stays in m_backBtnInfo, so a later call takes the early
				// return above.
				return false;
			}

			// 一度 非表示化する
			m_backBtnInfo.obj.SetActive( false );

			// Placed hidden; ShowBackButton makes it visible.
			return true;
		}

		// メインメニューボタン登録
		bool RegistMainButton( stButtonParam btnParam )
		{
			if ( btnParam.obj == null )
			{
				return false;
			}

			// 静的位置リスト数確認
			if ( m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList.Length <= m_mainBtnInfoList.Count )
			{
				// No free slot in the current layout: with 4 slots and 4 buttons placed, the new
				// one is refused and added to no list.
				return false;
			}

			// 登録リストを回す
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				if ( m_mainBtnInfoList[i].info.id == btnParam.info.id )
				{
					// An ID already in the list counts as success and nothing is added.
					return true;
				}
			}

			// 位置設定
			btnParam.obj.transform.parent = m_setting.mainBtnPanel.transform;
			// Slot index equals the current count: with two buttons placed, the new one takes slot
			// 2, so list order matches slot order.
			btnParam.obj.transform.localPosition = m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[ m_mainBtnInfoList.Count ].pos;
			btnParam.obj.transform.localScale = m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[ m_mainBtnInfoList.Count ].scale;

			// 一度 非表示化する
			btnParam.obj.SetActive( false );

			// ボタン情報を登録
			m_mainBtnInfoList.Add( btnParam );

			return true;
		}

		// サブメニューボタン登録
		bool RegistSubButton( stButtonParam btnParam )
		{
			if ( btnParam.obj == null )
			{
				return false;
			}
			
			// 登録リストを回す
			for ( int i = 0; i < m_subBtnInfoList.Count; ++i )
			{
				if ( m_subBtnInfoList[i].info.id == btnParam.info.id )
				{
					// As in RegistMainButton, a duplicate ID is reported as success.
					return true;
				}
			}

			if ( m_subBtnInfoList.Count == 0 )
			{
				btnParam.obj.transform.parent = m_setting.subBtnPanel.transform;
				// The first sub button sits at the panel origin.
				btnParam.obj.transform.localPosition = Vector3.zero;
				btnParam.obj.transform.localScale = Vector3.one;
			}
			else
			{
				int endIndex = m_subBtnInfoList.Count - 1;

				// 登録済みボタン位置取得
				Vector3 pos = m_subBtnInfoList[endIndex].obj.transform.localPosition;
				// Heights come from the UIWidget on each button's event object; without one the
				// button is not added.
				UIWidget endWidget = m_subBtnInfoList[endIndex].GetBtnObj().GetComponent<UIWidget>();
				if ( endWidget == null )
				{
					return false;
				}

				// 位置計算
				pos.y += ( endWidget.height * 0.5f + SUB_MENU_BUTTON_BETWEEN );
				UIWidget btnWidget = btnParam.GetBtnObj().GetComponent<UIWidget>();
				if ( btnWidget == null )
				{
					return false;
				}

				// New centre y is last y + last height/2 + SUB_MENU_BUTTON_BETWEEN + new height/2;
				// e.g. last at 0 with height 100 and new height 80 gives 0 + 50 − 20 + 40 = 70, so
				// buttons stack upward.
				pos.y += ( btnWidget.height * 0.5f );

				// 位置設定
				btnParam.obj.transform.parent = m_setting.subBtnPanel.transform;
				btnParam.obj.transform.localPosition = pos;
				btnParam.obj.transform.localScale = Vector3.one;
			}

			// 一度 非表示化する
			btnParam.obj.SetActive( false );

			// ボタン情報を登録
			m_subBtnInfoList.Add( btnParam );

			return true;
		}

		// メインメニューのボタンリセット
		public bool ResetMainButton( stMenuInfo info )
		{
			// 登録済みのボタンを全て離脱
			SetStockButton( m_mainBtnInfoList );

			// ボタン情報設定
			for ( int i = 0; i < info.list.Length; ++i )
			{
				// ストックボタン取得
				stButtonParam btnParam = new stButtonParam();
				// All current main buttons went back to the stock first; each listed ID is now
				// taken out in order, so slots restart at 0, and a failed fetch stops the rebuild
				// with the later IDs left unplaced.
				if ( !GetStockButton( info.list[i].id, ref btnParam ) )
				{
					return false;
				}

				// ボタンパラメータを登録
				RegistMainButton( btnParam );
			}

			return true;
		}

		// サブメニューのボタンを設定し直す
		public bool ResetSubButton( stMenuInfo info )
		{
			// 登録済みのボタンを全て離脱
			SetStockButton( m_subBtnInfoList );

			// ボタン情報設定
			for ( int i = 0; i < info.list.Length; ++i )
			{
				// ストックボタン取得
				stButtonParam btnParam = new stButtonParam();
				// Same rebuild as ResetMainButton; since RegistSubButton stacks from the list,
				// restocking everything first restarts the stack at the panel origin.
				if ( !GetStockButton( info.list[i].id, ref btnParam ) )
				{
					return false;
				}

				// ボタンパラメータを登録
				RegistSubButton( btnParam );
			}

			return true;
		}

		// メインメニューボタン削除
		public bool DeleteMainButton( eButtonTypeID id )
		{
			// 登録リストを回す
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				if ( m_mainBtnInfoList[i].info.id != id )
				{
					continue;
				}

				// ストックに保存
				SetStockButton( m_mainBtnInfoList[i] );

				// 登録情報から外す
				m_mainBtnInfoList.RemoveAt( i );

				// 残ったメインメニューに位置再設定
				for ( int j = i; j < m_mainBtnInfoList.Count; ++j )
				{
					// Buttons after the removed one shift down one slot; e.g. removing index 1 of
					// four moves the former 2 and 3 to slots 1 and 2.
					m_mainBtnInfoList[j].obj.transform.localPosition = m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[ j ].pos;
					m_mainBtnInfoList[j].obj.transform.localScale = m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[ j ].scale;
				}
				break;
			}

			// The main list is then rebuilt from its own IDs through ResetMainButton, which
			// restocks and re-fetches every button; this also runs when the ID was not found.
			stMenuInfo param = new stMenuInfo();
			param.Set( GetMainButtonList() );
			
			return ResetMainButton( param );
		}

		// サブメニューボタン削除
		public bool DeleteSubButton( eButtonTypeID id )
		{
			// 削除
			DeleteButton( m_subBtnInfoList, id );

			// Rebuilding from the remaining IDs closes the gap, since the sub stack is recomputed
			// from the bottom.
			stMenuInfo param = new stMenuInfo();
			param.Set( GetSubButtonList() );

			return ResetSubButton( param );
		}

		// 戻るボタン位置再設定
		public bool SetBackButtonPos( eBackBtnPosType type )
		{
			// 位置情報確認
			if ( m_backBtnPosGpInfo.list == null )
			{
				return false;
			}

			// 静的位置リスト数確認
			if ( m_backBtnPosGpInfo.list.Length <= (int)m_mainBtnPosType )
			{
				// The back table is chosen by m_mainBtnPosType, so the back button follows the
				// main layout; type then picks slot 0 or 1.
				return false;
			}

			// 静的位置リスト内数確認
			if ( (int)type >= m_backBtnPosGpInfo.list[(int)m_mainBtnPosType].posList.Length )
			{
				// A type at or beyond the slot count, two for back tables, is refused without
				// moving the button.
				return false;
			}
			// 位置更新
			m_backBtnInfo.obj.transform.localPosition = m_backBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[(int)type].pos;
			m_backBtnInfo.obj.transform.localScale = m_backBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[(int)type].scale;
			return true;
		}

		// メインメニューボタン個別位置再設定
		public bool SetMainButtonSelfPos( stMenuInfo info )
		{			
			for ( int j = 0; j < info.list.Length; ++j )
			{
				for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
				{				
					// For each listed ID only the first matching main button gets the given
					// position; scale and slot tables are untouched, so a later reset puts it back
					// on its slot.
					if( info.list[j].id != m_mainBtnInfoList[i].info.id )
					{
						continue;
					}		
					
					// 更新位置設定
					m_mainBtnInfoList[i].obj.transform.localPosition = info.list[j].pos;
					break;
				}				
			}
			return true;
		}

		// 戻るボタン 表示
		public void ShowBackButton()
		{
			m_backBtnInfo.Show();
		}

		// 戻るボタン 非表示
		public void HideBackButton()
		{
			m_backBtnInfo.Hide();
		}

		// 戻るボタン アクティブ状態確認
		public bool IsActiveBackButton()
		{
			return m_backBtnInfo.IsActive();
		}

		// メインボタン 表示
		public void ShowMainButton()
		{
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				m_mainBtnInfoList[i].Show();
			}
		}

		// メインボタン 非表示
		public void HideMainButton()
		{
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				m_mainBtnInfoList[i].Hide();
			}
		}

		// メインボタン フィルタ設定
		public bool SetMainButtonFilter( eButtonTypeID id, bool active, Color col, bool btnEvent )
		{
			stButtonParam param = new stButtonParam();
			// Works on a copy of the entry; the filter reaches the shared GameObject's component,
			// so the copy is enough.
			if ( !GetMainButtonParam( id, ref param ) )
			{
				return false;
			}

			return param.SetFilter(active, col, btnEvent);
		}

		// メインボタン フィルタ 全て設定
		public bool SetMainButtonFilterAll( bool active, Color col, bool btnEvent )
		{
			// Filters every main button; single results are ignored and true is returned.
			stButtonParam[] paramList = GetMainButtonParamList();
			for ( int i = 0; i < paramList.Length; ++i )
			{
				paramList[i].SetFilter( active, col, btnEvent );
			}
			
			return true;
		}

		// メインボタン 表示更新確認
		public bool IsActiveMainButton( eButtonTypeID id )
		{
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				if ( m_mainBtnInfoList[i].info.id != id )
				{
					continue;
				}

				// The first entry with the ID decides; false also covers an ID not in the list.
				return m_mainBtnInfoList[i].IsActive();
			}

			return false;
		}
		
		// メインボタン 登録状態確認
		public bool IsExistMainButton( eButtonTypeID id )
		{
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				if ( m_mainBtnInfoList[i].info.id != id )
				{
					continue;
				}
				
				return true;
			}
			
			return false;
		}

		// サブボタン 表示
		public void ShowSubButton()
		{
			for ( int i = 0; i < m_subBtnInfoList.Count; ++i )
			{
				m_subBtnInfoList[i].Show();
			}
		}

		// サブボタン 非表示
		public void HideSubButton()
		{
			for ( int i = 0; i < m_subBtnInfoList.Count; ++i )
			{
				m_subBtnInfoList[i].Hide();
			}
		}
		
		// サブボタン 表示更新確認
		public bool IsActiveSubButton( eButtonTypeID id )
		{
			for ( int i = 0; i < m_subBtnInfoList.Count; ++i )
			{
				if ( m_subBtnInfoList[i].info.id != id )
				{
					continue;
				}

				return m_subBtnInfoList[i].IsActive();
			}

			return false;
		}
		
		// サブメニューボタン 登録状態確認
		public bool IsExistSubButton( eButtonTypeID id )
		{
			for ( int i = 0; i < m_subBtnInfoList.Count; ++i )
			{
				if ( m_subBtnInfoList[i].info.id != id )
				{
					continue;
				}
				
				return true;
			}
			
			return false;
		}
		
		// サブボタン フィルタ設定
		public bool SetSubButtonFilter( eButtonTypeID id, bool active, Color col, bool btnEvent )
		{
			stButtonParam param = new stButtonParam();
			if ( !GetSubButtonParam( id, ref param ) )
			{
				return false;
			}

			return param.SetFilter(active, col, btnEvent);
		}

		// サブメニュー パラメータ全てを設定
		public bool SetSubButtonFilterAll( bool active, Color col, bool btnEvent )
		{
			stButtonParam[] paramList = GetSubButtonParamList();
			if ( paramList == null )
			{
				return false;
			}

			for ( int i = 0; i < paramList.Length; ++i )
			{
                // Goes through SetSubButtonFilter by ID, so each call searches the list again;
                // results are ignored.
                SetSubButtonFilter(paramList[i].info.id, active, col, btnEvent);
			}

			return true;
		}

		// ボタンバッジ更新設定
		public bool SetSubButtonBatch( eButtonTypeID id, int value )
		{
			stButtonParam param = new stButtonParam();
			// False when the ID is not a sub button; otherwise the component's badge result is
			// returned.
			if ( !GetSubButtonParam( id, ref param ) )
			{
				return false;
			}
			
			// ボタンの表示を更新しておく
			return param.SetBatch( value );
		}
				
		// メインメニューボタンリスト取得
		public stButtonInfo[] GetMainButtonList()
		{
			// ボタン情報設定
			stButtonInfo[] infoList = new stButtonInfo[m_mainBtnInfoList.Count];
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				// A new array filled via Set, so edits to it do not change the registered entries;
				// DeleteMainButton feeds it back into ResetMainButton.
				infoList[ i ].Set( m_mainBtnInfoList[i].info );
			}

			return infoList;
		}

		// サブメニューボタンリスト取得
		public stButtonInfo[] GetSubButtonList()
		{
			// ボタン情報設定
			stButtonInfo[] infoList = new stButtonInfo[m_subBtnInfoList.Count];
			for ( int i = 0; i < m_subBtnInfoList.Count; ++i )
			{
				infoList[ i ].Set( m_subBtnInfoList[i].info );
			}

			return infoList;
		}

		// 戻るボタンパラメータ取得
		public stButtonParam GetBackButtonParam()
		{
			// Returns a struct copy whose obj still refers to the live back button.
			return m_backBtnInfo;
		}

		// メインメニューボタンパラメータ取得
		public stButtonParam[] GetMainButtonParamList()
		{
			if ( m_mainBtnInfoList == null )
			{
				return null;
			}
			// ToArray copies the entries, not the GameObjects, so changes to the array do not
			// reach the list.
			return m_mainBtnInfoList.ToArray();
		}

		// サブメニュー パラメータ全てを取得
		public stButtonParam[] GetSubButtonParamList()
		{
			if ( m_subBtnInfoList == null )
			{
				return null;
			}
			return m_subBtnInfoList.ToArray();
		}

		// メインメニューボタンパラメータ取得
		public bool GetMainButtonParam( eButtonTypeID id, ref stButtonParam outParam )
		{
			if ( m_mainBtnInfoList == null )
			{
				return false;
			}
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				if ( m_mainBtnInfoList[i].info.id != id )
				{
					continue;
				}

				outParam.Set( m_mainBtnInfoList[i] );
				return true;
			}

			return false;
		}

		// サブメニューボタンパラメータ取得
		public bool GetSubButtonParam( eButtonTypeID id, ref stButtonParam outParam )
		{
			if ( m_subBtnInfoList == null )
			{
				return false;
			}
			for ( int i = 0; i < m_subBtnInfoList.Count; ++i )
			{
				if ( m_subBtnInfoList[i].info.id != id )
				{
					continue;
				}

				outParam.Set( m_subBtnInfoList[i] );
				return true;
			}

			return false;
		}

		// メインボタン位置タイプ設定
		public void SetMainButtonPosType( eMainBtnPosType type )	
		{
			// Only switches which tables later placements read; buttons already placed keep their
			// positions until placed again.
			m_mainBtnPosType = type;
		}
		
		// メインボタン位置タイプ取得
		public eMainBtnPosType GetMainButtonPosType()	
		{
			return m_mainBtnPosType;
		}

		// メインボタン位置リスト変更
		public bool SetMainButtonPosList( int index, Vector3 pos, Vector3 scale )
		{
			// An index past the end grows the current layout's table to index + 1 slots, copying
			// old entries; e.g. with 4 slots and index 6 the table becomes 7 long and slots 4 and
			// 5 hold zero position and zero scale.
			if ( m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList.Length <= index )
			{
				// Arrayを直接いれ替えれないのでサイズを拡張したリストを作成
				sPosInfo[] list = new sPosInfo[index+1];
				for ( int i = 0; i < m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList.Length; ++i )
				{
					list[i] = m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[i];
				}

				// クリアして再設定
				m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].Clear();
				// Clear nulls the array field in place before the grown array replaces it.
				m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList = list;
			}

			// Only the table changes; a button already in this slot moves on its next placement.
			m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[ index ].pos = pos;
			m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[ index ].scale = scale;

			return true;
		}
		
		// ボタンポジションリストの数を取得
		public int GetMainButtonPosListLength()
		{
			// Slot count of the current layout, which also caps how many main buttons
			// RegistMainButton accepts.
			return m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList.Length;
		}

		// メインボタン 現在のボタンデフォルトスケールを取得
		public Vector3 GetNowMainButtonDefScale( eButtonTypeID id )
		{
			// メインボタン登録リスト確認
			for ( int i = 0; i < m_mainBtnInfoList.Count; ++i )
			{
				if ( m_mainBtnInfoList[i].info.id != id )
				{
					continue;
				}

				// The button's list index is its slot, so this returns that slot's table scale;
				// zero when the ID is absent or the index lies past the table.
				if ( m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList.Length <= i )
				{
					return Vector3.zero;
				}

				return m_mainBtnPosGpInfo.list[(int)m_mainBtnPosType].posList[ i ].scale;
			}

			return Vector3.zero;
		}
	}
}
