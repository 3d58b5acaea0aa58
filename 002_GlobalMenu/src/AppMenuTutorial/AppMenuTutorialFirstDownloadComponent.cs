/*
 * Runs the first tutorial download as a chain of server requests, then asset downloads, then
 * battle loads, and finally hands control back through a callback. After Initialize stores the
 * callback, OnSelOK starts the chain of user data, master data, diff data and optionally a gasha
 * list plus execution; each step starts the next from its completion handler. RequestAssets then
 * starts bundle downloads and battle object loads, OnLoadEnd counts finished downloads, and
 * Execution, polled repeatedly, walks the battle load states until AssetLoadComplete runs. Every
 * HTTP step shares m_request_index, which only works because at most one request is in flight at a
 * time. Any request error ends in the title room, either at once or after an OK popup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AppMenuTutorial
{
	public class AppMenuTutorialFirstDownloadComponent
	{
		#region 定数
		/// <summary>
		/// States in transition order as Execution drives them: TutorialAssets waits on OnLoadEnd,
		/// then BattleSound, BattleEndDemo, BattleDish, BattleTutorialData, BattleExaminer,
		/// BattlePiece, BattleCard, BattleExaminerActor. This order differs from the declaration
		/// order, so reordering the enum does not change the flow.
		/// </summary>
		public enum eState
		{
			None = 0,
			TutorialAssets,
			BattleSound,        //!< バトルサウンド
			BattleEndDemo,      //!< バトルデモ
			BattleDish,         //!< バトルDish
			BattleExaminer,     //!< バトル審査員
			BattlePiece,        //!< バトルピース
			BattleCard,         //!< バトルカード
			BattleExaminerActor,//!< バトル審査員Actor
			BattleTutorialData,
			End,
		}

		/// <summary>
		/// Slot indices into m_asset_list, which is built in the same order as m_data_list in
		/// RequestAssets. Callers pass these values as ints to GetAssetData, so adding a download
		/// row means updating both lists together.
		/// </summary>
		public enum eAssetList
		{
			PowerUnitIcon = 0,
			TechniqueUnitIcon,
			MentalUnitIcon,
			TutorialLocation3,
			StartDemo,
			Gasha,				// 一枚目ガシャリストBBキーのガシャ
			GashaResult1,		// 一枚目ガシャ結果１アセット
			GashaResult2,		// 一枚目ガシャ結果２アセット
			GashaResult1Icon,	// 一枚目ガシャ結果１アイコンアセット
			GashaResult2Icon,	// 一枚目ガシャ結果２アイコンアセット
			GashaVoice1,		// 一枚目ガシャ結果１の子音声
			GashaVoice2,		// 一枚目ガシャ結果２の子音声
		}
		#endregion

		#region ローカル変数
		//!	ダウンロードデータ
		public struct stDownloadData
		{
			public AppAssetBundleManager.eAssetBundle	m_type;
			/// <summary>
			/// Id kept as text; every type except Demo is turned back into an int with int.Parse in
			/// RequestAssets, so these strings must be numeric.
			/// </summary>
			public string								m_dlr_id_str;

			public stDownloadData(AppAssetBundleManager.eAssetBundle type, string dlr_id_str)
			{
				m_type = type;
				m_dlr_id_str = dlr_id_str;
			}
		}

		/// <summary>
		/// Parallel to m_asset_list: entry i here describes the download whose handle and loaded
		/// data live in m_asset_list[i].
		/// </summary>
		private stDownloadData[] m_data_list = null;
		private AppMenuAssets.sAssetsLoadInfo[] m_asset_list = null;
		private OnSelEnd m_callback = null;

		/// <summary>
		/// Index of the one HTTP request currently in flight. Each Request call overwrites it, and
		/// the matching completion handler reads its result back through GetRequestInfo.
		/// </summary>
		private int m_request_index;

		// ガシャリストリクエスト
		private AppGashaListRequest m_gashaList_req = null;
		// ガシャ実行リクエスト
		private AppGashaExecuteRequest m_gashaResult_req = null;

		// ガシャ結果キャラID
		static int m_gasha_result1_id;
		/// <summary>
		/// Static, so both ids outlive Release and any instance. RequestAssets fills them from the
		/// last two gasha units, and GetGashaResultId1 and GetGashaResultId2 expose them.
		/// </summary>
		static int m_gasha_result2_id;

		//! 処理用ステート
		private eState m_state = eState.None;
		/// <summary>
		/// Number of bundle downloads still outstanding: incremented once per started request and
		/// decremented in OnLoadEnd. Voice rows with no file name never add to it.
		/// </summary>
		private int m_asset_request_count = 0;

		/** 選定時のコールバック
		 */
		public delegate void OnSelEnd();
		#endregion

		#region パブリック関数
		public AppMenuTutorialFirstDownloadComponent()
		{
		}

		/// <summary>
		/// Each call checks at most one battle load flag and advances at most one state, so the
		/// full sequence takes several calls. None, TutorialAssets and End do nothing here, and
		/// AssetLoadComplete runs from the last state.
		/// </summary>
		public void Execution()
		{
			switch (m_state)
			{
				case eState.None:
					//!< なんもしない
					break;
				case eState.TutorialAssets:
					break;
				case eState.BattleSound:
					{
						if(AppBattleObject.IsLoadEndSound())
						{
							m_state = eState.BattleEndDemo;
						}
					}
					break;
				case eState.BattleEndDemo:
					{
						if(AppBattleObject.IsLoadEndEndDemoCallFromOutGame())
						{
							m_state = eState.BattleDish;
						}
					}
					break;
				case eState.BattleDish:
					{
						if(AppBattleObject.IsLoadEndDish())
						{
							m_state = eState.BattleTutorialData;
						}
					}
					break;
				case eState.BattleTutorialData:
					{
						if(AppBattleObject.IsLoadEndTutorialData())
						{
							m_state = eState.BattleExaminer;
						}
					}
					break;
				case eState.BattleExaminer:
					{
						if(AppBattleObject.IsLoadEndExaminer())
						{
							m_state = eState.BattlePiece;
						}
					}
					break;
				case eState.BattlePiece:
					{
						if(AppBattleObject.IsLoadEndPiece())
						{
							m_state = eState.BattleCard;
						}
					}
					break;
				case eState.BattleCard:
					{
						if(AppBattleObject.IsLoadEndCard())
						{
							m_state = eState.BattleExaminerActor;
						}
					}
					break;
				case eState.BattleExaminerActor:
					{
						if(AppBattleObject.IsLoadEndExaminerActor())
						{
							AssetLoadComplete();
						}
					}
					break;
				case eState.End:
				default:
					//!< 操作は終わっています
					break;
			}
		}

		/// <summary>
		/// Clears every loaded slot, disposes both gasha requests, and returns to None. The static
		/// gasha result ids are left as they are.
		/// </summary>
		public void Release()
		{
			if (m_asset_list != null)
			{
				for (int i = 0; i < m_asset_list.Length; ++i)
				{
					m_asset_list[i].Clear();
				}
				m_asset_list = null;
			}

			if (m_data_list != null)
			{
				m_data_list = null;
			}

			if (m_callback != null)
			{
				m_callback = null;
			}

			if (m_gashaList_req != null)
			{
				m_gashaList_req.Dispose();
				m_gashaList_req = null;
			}

			if (m_gashaResult_req != null)
			{
				m_gashaResult_req.Dispose();
				m_gashaResult_req = null;
			}

			m_state = eState.None;
		}

		/// <summary>
		/// A null callback keeps whatever callback was registered before rather than clearing it.
		/// The data argument is not used.
		/// </summary>
		public void Initialize(object data, OnSelEnd callback)
		{
			//!< コールバック登録の確認
			if (callback != null)
			{
				m_callback = callback;
			}
			//!< 選択肢を登録
			m_state = eState.None;
		}

		//! 選択肢が選ばれた
		public void OnSelOK()
		{
			//! サーバの値次第でマスタデータ取得後か直接DL別かがわかれる
			if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.beforeIg") 
			   || AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.Ig"))
			{
				// マスタデータ取得
				RequestMasterData();
			}
			else
			{
				// ユーザーデータ取得
				RequestTutorialUserData();
			}
		}

		/// <summary>
		/// Returns null when no assets have been requested yet or the index is past the end.
		/// Otherwise returns whatever OnLoadEnd stored in that slot, which is null until its
		/// download succeeds.
		/// </summary>
		public object GetAssetData(int index)
		{
			if(m_asset_list == null)
			{
				return null;
			}
			if(m_asset_list.Length <= index)
			{
				return null;
			}
			return m_asset_list[index].data;
		}
		#endregion

		#region プライベート関数
		/// <summary>
		/// Fetches only the user_tutorial part of the user data before master data. OnSelOK takes
		/// this path only while neither renewal_st.beforeIg nor renewal_st.Ig is finished.
		/// </summary>
		private void RequestTutorialUserData()
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

			AppUserDataRequest req = new AppUserDataRequest();
			string[] names = { "user_tutorial" };
			req.MakeUserDataRequestParamSpecific(names);

		    m_request_index = AppMenuReqHttpSequencer.Instance().Request(req, AppHttpSequencer.eSequenceType.AtFirst, OnRequestTutorialUserDataEnd, true);
		}

		/// <summary>
		/// On success it moves on to master data. On error it hides the HTTP filter and either
		/// jumps to title through CheckCommonErrorCode or shows the error popup. The same pattern
		/// is repeated in every completion handler below.
		/// </summary>
		private void OnRequestTutorialUserDataEnd()
		{
			AppMenuReqHttpSequencer.sReqInfo data;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_index, out data);
			
			//! ユーザーデータ処理にエラーがあった
			if( data.httpInfo.httpSeq.IsError() == true )
			{
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
				if( CheckCommonErrorCode( data ) )
				{
					return;
				}
				CommonErrorPopUp( data );
			}
			else
			{
				RequestMasterData();
			}
		}

		/// <summary>
		/// The master data request is sent only when CheckObsolateMasterData reports outdated data;
		/// otherwise it goes straight to the diff request. Both paths end in RequestDiffData.
		/// </summary>
		private void RequestMasterData()
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

			// The wait indicator and purpose tips appear only while the basic tutorial is
			// unfinished. The matching reserve count below uses the same test.
			if (!AppModuleTutorialHelper.BasicTutorialIsDone())
			{
				AppMessageBox.ShowIndicator((int)AppInterfaceMessageTable.eMessageID.DOWNLOAD_WAIT, 0, 0.0f, new AppMessageBox.stBoxState("ScaleStart", false));
				AppMessageBox.ShowPurposeTips(false);
			}

			if (AppHttpSequencer.GetInstance().CheckObsolateMasterData())
			{
				AppMasterSplitDataRequest req = new AppMasterSplitDataRequest();

				List<Dictionary<string, string>> names = new List<Dictionary<string, string>>();
				AppHttpSequencer.GetInstance().MakeMasterDataRequestParam(names);
				req.SetTableList(names);

				m_request_index = AppMenuReqHttpSequencer.Instance().Request(req, AppHttpSequencer.eSequenceType.AtFirst, OnRequestMasterDataEnd, true);
			}
			else
			{
				RequestDiffData();
			}

			if (!AppModuleTutorialHelper.BasicTutorialIsDone())
			{
				// 常時だけ、今いる画面が１ピリオド後なので、
				AppMessageBox.AddReserveCountIndicator((int)AppInterfaceMessageTable.eMessageID.PURPOSE);
			}
		}

		private void OnRequestMasterDataEnd()
		{
			AppMenuReqHttpSequencer.sReqInfo data;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_index, out data);

			//! マスタ処理にエラーがあった
			if( data.httpInfo.httpSeq.IsError() == true )
			{
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
				if( CheckCommonErrorCode( data ) )
				{
					return;
				}
				CommonErrorPopUp( data );
			}
			else
			{
				RequestDiffData();
			}
		}

		/// <summary>
		/// Starts the user diff request, whose handler decides between running the gasha,
		/// downloading assets directly, or finishing at once.
		/// </summary>
		private void RequestDiffData()
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			AppUserDiffDataRequest req = new AppUserDiffDataRequest();
			m_request_index = AppMenuReqHttpSequencer.Instance().Request(req, AppHttpSequencer.eSequenceType.AtFirst, OnRequestDiffDataEnd, true);
		}

		private void OnRequestDiffDataEnd()
		{
			AppMenuReqHttpSequencer.sReqInfo data;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_index, out data);
			
			if( data.httpInfo.httpSeq.IsError() == true )
			{
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
				if( CheckCommonErrorCode( data ) )
				{
					return;
				}
				CommonErrorPopUp( data );
			}
			else
			{
				//! 詳細データ取得後
				if( AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.st" )
				    || AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.st.beforeIg" ) 
				    && AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.st.Ig" ) 
				    && AppModuleTutorialHelper.IsEnd_Tutorial( "tutorial.st.afterIg" ) )
				{
					// Since && binds tighter than ||, all four renewal_st flags are marked done
					// when tutorial.st is finished, or when beforeIg, Ig and afterIg of
					// tutorial.st are all finished.
					AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st");
					AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.beforeIg");
					AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.Ig");
					AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.afterIg");
				}
				
				// With the basic tutorial done, no assets are loaded and AssetLoadComplete runs at
				// once. Otherwise the gasha is run when fewer than 2 units exist, or when fewer
				// than 4 exist and beforeIg progress is still below 1. For example, 3 units with
				// progress 0 runs it again, while 3 units with progress 1 goes straight to assets.
				if(!AppModuleTutorialHelper.BasicTutorialIsDone())
				{
					// ガシャリスト取得
					if (
						AppMenuTutorialComponent.GetGashaUnitList().Count < 2 // 決定ボタンを押して、ガシャ取得やバトル移行の場合
					|| (AppModuleTutorialHelper.GetProgress("tutorial.renewal_st.beforeIg") < 1 && AppMenuTutorialComponent.GetGashaUnitList().Count < 4) // 途中で終了して再開の場合
					   ) 
					{
						RequestGetGashaList();
					}
					else
					{
						RequestAssets();
					}
				}
				else
				{
					AssetLoadComplete();
				}
			}
		}
		
		/**
		 * ガシャリスト取得
		 */
		private void RequestGetGashaList()
		{
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

			// The list request object is created once and reused. Release disposes it.
			if(m_gashaList_req == null)
			{
				m_gashaList_req = new AppGashaListRequest();
			}
			m_request_index = AppMenuReqHttpSequencer.Instance().Request(m_gashaList_req, AppHttpSequencer.eSequenceType.Default, OnGetGashaListComp, true);
		}
		
		private void OnGetGashaListComp()
		{
			AppMenuReqHttpSequencer.sReqInfo data;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_index, out data);
			
			if( data.httpInfo.httpSeq.IsError() == true )
			{
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
				if( CheckCommonErrorCode( data ) )
				{
					return;
				}
				CommonErrorPopUp( data );
				return;
			}

			// チュートリアルガシャ
			AppMenuGasha.stGashaInfo gasha_info = new AppMenuGasha.stGashaInfo();
			// Keeps only the first list entry whose master id is 105, the same gasha id
			// RequestAssets downloads. If no entry matches, gasha_info keeps its default values.
			foreach( AppGashaListResultData ret in m_gashaList_req.GetResult() )
			{
				if(ret.GetMasterData().GetId() == 105)
				{
					// ガシャ情報取得
					gasha_info.shiftRateFlag = new List<int>();
					gasha_info.gashaData = new List<AppGashaMasterData>();
					gasha_info.shiftRateFlag.Add(ret.GetShiftRateFlag());
					gasha_info.gashaData.Add(ret.GetMasterData());
					gasha_info.catFamily = ret.GetMasterData().GetGashaCatFamily();
					gasha_info.catItem = ret.GetMasterData().GetGashaCatGainitem();
					gasha_info.name = ret.GetMasterData().GetName();
					break;
				}
			}
						
			// Runs even when no entry matched; RequestGetGashaItem then reads index 0 of gashaData
			// and shiftRateFlag.
			RequestGetGashaItem(gasha_info);
		}
		
		/**
		 * ガシャ実行
		 */
		private void RequestGetGashaItem(AppMenuGasha.stGashaInfo gasha_info)
		{
			// Sets beforeIg progress to 1 before the execute request is sent, so a resumed session
			// passes the progress test in OnRequestDiffDataEnd and no longer qualifies for a
			// second run through the 4-unit branch.
			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

			// チュートリアル１回ガシャフラグ下げ
			AppModuleTutorialHelper.SetProgress("tutorial.renewal_st.beforeIg", 1);
			
			// ガシャ実行
			if(m_gashaResult_req == null)
			{
				m_gashaResult_req = new AppGashaExecuteRequest();
			}
			// One draw, with duplicates allowed; the master data and shift rate flag come from the
			// single entry chosen in OnGetGashaListComp.
			m_gashaResult_req.SetExecuteTimes(1);
			m_gashaResult_req.SetDuplicateFlag(true);	// キャラ被りOK

			AppGashaListResultData param = new AppGashaListResultData();
			// ガシャ情報取得
			param.SetMasterData(gasha_info.gashaData[0]);
			param.SetShiftRateFlag(gasha_info.shiftRateFlag[0]);
			
			m_gashaResult_req.SetGashaData(param);

			m_request_index = AppMenuReqHttpSequencer.Instance().Request(m_gashaResult_req, AppHttpSequencer.eSequenceType.Default, OnGetGashaItemComp, true);
		}
		
		/// <summary>
		/// On success the gasha results are assumed to be in AppMenuTutorialComponent's unit list,
		/// which RequestAssets reads next.
		/// </summary>
		private void OnGetGashaItemComp()
		{
			AppMenuReqHttpSequencer.sReqInfo data;
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_index, out data);
			
			if( data.httpInfo.httpSeq.IsError() == true )
			{
				GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
				if( CheckCommonErrorCode( data ) )
				{
					return;
				}
				CommonErrorPopUp( data );
			}
			else
			{
				RequestAssets();
			}
		}
		
		/// <summary>
		/// Returns true only for the INNER_RES_TO_TITLE code, after switching straight to the title
		/// room. Callers then skip the popup.
		/// </summary>
		private bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
		{
			if( data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString() )
			{
				aeRoomManager.GetInstance().ChangeRoom((int)AppApplicationManager.eRoom.Title);
				return true;
			}
			return false;
		}
		
		private void CommonErrorPopUp(AppMenuReqHttpSequencer.sReqInfo data)
		{
			CommonErrorPopUp( data.httpInfo.httpSeq.GetErrCode() );
		}
		
		/// <summary>
		/// The localized COM_ERR_MSG text gets the error string through string.Format, and the OK
		/// button leads to CommonErrorPopUpSelOK.
		/// </summary>
		private void CommonErrorPopUp(string error)
		{
			AppMessageBox.ShowOK( 
				string.Empty,
				string.Format( 
					AppLocalize.GetInstance().GetMsg((int)AppInterfaceMessageTable.eMessageID.COM_ERR_MSG), 
					error ), 
				new AppMessageBox.stButton(CommonErrorPopUpSelOK, AppMessageBox.stButton.eType.OK, false), 
				new AppMessageBox.stBoxState("ScaleStart", true) 
				);
		}
		
		/// <summary>
		/// Every error popup ends here: the normal filter is hidden and the game returns to the
		/// title room.
		/// </summary>
		private void CommonErrorPopUpSelOK()
		{
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
			aeRoomManager.GetInstance().ChangeRoom((int)AppApplicationManager.eRoom.Title);
		}

		/// <summary>
		/// Starts all downloads and battle loads and sets the TutorialAssets state, so Execution
		/// waits on OnLoadEnd. The count is reset first so that leftovers from an earlier call
		/// cannot reach zero early.
		/// </summary>
		private void RequestAssets()
		{
			m_asset_request_count = 0;
			m_state = eState.TutorialAssets;

			GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);

			AppMessageBox.AddReserveCountIndicator((int)AppInterfaceMessageTable.eMessageID.DOWNLOAD_WAIT);
			
			if(m_data_list != null)
			{
				m_data_list = null;
			}
			
			{ // battleあり
				// Loads quest 1111111 as the battle quest; its demo id, its wave list and later
				// its clear check in AssetLoadComplete all refer to this same id.
				int quest_index_0 = 1111111;
				AppBattleData.SetQuestMasterData(quest_index_0);
				
				AppQuestMasterData quest = AppBattleData.GetQuestMasterData();
				List<AppWaveMasterData> wave = AppBattleData.GetWaveMasterData();
				List<AppUnitMasterData> unit = new List<AppUnitMasterData>();

				// Takes the last two gasha units as the two results. For example, with a list of 4
				// units, indices 2 and 3 are used. The list needs at least two entries, which the
				// gasha step in OnRequestDiffDataEnd is meant to ensure.
				m_gasha_result1_id = AppMenuTutorialComponent.GetGashaUnitList()[AppMenuTutorialComponent.GetGashaUnitList().Count - 2].GetMasterData().GetId();
				m_gasha_result2_id = AppMenuTutorialComponent.GetGashaUnitList()[AppMenuTutorialComponent.GetGashaUnitList().Count - 1].GetMasterData().GetId();

				// チュートリアル
				m_data_list = new stDownloadData[]
				{
					// ユニットリクエスト
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Unit, 5006.ToString()),	// パワーキャラ
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Unit, 5032.ToString()),	// テクニックキャラ
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Unit, 5043.ToString()),	// メンタルキャラ
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Tutorial, 30.ToString()),	// チュートリアルデータ
					//デモリクエスト
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Demo,	quest.GetDemoStartIdstr()),

					
					// ガシャリクエスト
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Gasha, 105.ToString()),

					// 一枚目ガシャ結果１ユニット
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Unit, m_gasha_result1_id.ToString()),
					// 一枚目ガシャ結果２ユニット
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Unit, m_gasha_result2_id.ToString()),

					// 一枚目ガシャ結果１アイコン
					new stDownloadData(AppAssetBundleManager.eAssetBundle.CIcon, m_gasha_result1_id.ToString()),
					// 一枚目ガシャ結果２アイコン
					new stDownloadData(AppAssetBundleManager.eAssetBundle.CIcon, m_gasha_result2_id.ToString()),

					// 一枚目ガシャ結果１の子音声
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Voice, m_gasha_result1_id.ToString()),
					// 一枚目ガシャ結果２の子音声
					new stDownloadData(AppAssetBundleManager.eAssetBundle.Voice, m_gasha_result2_id.ToString()),
				};
				
				
				if(m_asset_list != null)
				{
					for (int i = 0; i < m_asset_list.Length; ++i)
					{
						m_asset_list[i].Clear();
					}
					m_asset_list = null;
				}
				// A fresh slot array the same length as m_data_list, so slot i matches row i and
				// eAssetList.
				m_asset_list = new AppMenuAssets.sAssetsLoadInfo[m_data_list.Length];
				
				int num = 0;
				// Each row starts one typed download whose handle is stored in its slot. The unit
				// master data is collected into unit in first-seen order, and data already present
				// there is disposed instead.
				for(int i = 0;i < m_data_list.Length;i++)
				{
					switch (m_data_list[i].m_type)
					{
						case AppAssetBundleManager.eAssetBundle.Unit:
							{
								m_asset_request_count++;
								// The first three Unit rows are the first to reach unit, so they
								// fill indices 0 to 2 that the dish load reads below.
								AppUnitMasterData unit_data = AppBattleData.GetUnitMasterData(int.Parse(m_data_list[i].m_dlr_id_str));
								m_asset_list[i].handle = AppAssetBundleManager.RequestUnit<GameObject>(unit_data, OnLoadEnd<GameObject>);
								if (unit.Contains(unit_data))
								{
									AppDataUtil.DisposeData(unit_data);
								}
								else
								{
									unit.Add(unit_data);
								}
								break;
							}
						case AppAssetBundleManager.eAssetBundle.CIcon:
							{
								m_asset_request_count++;
								AppUnitMasterData unit_icon = AppBattleData.GetUnitMasterData(int.Parse(m_data_list[i].m_dlr_id_str));
								m_asset_list[i].handle = AppAssetBundleManager.RequestUnitIcon<GameObject>(unit_icon, OnLoadEnd<GameObject>);
								if (unit.Contains(unit_icon))
								{
									AppDataUtil.DisposeData(unit_icon);
								}
								else
								{
									unit.Add(unit_icon);
								}
								break;
							}
						case AppAssetBundleManager.eAssetBundle.Tutorial:
							{
								m_asset_request_count++;
								m_asset_list[i].handle = AppAssetBundleManager.RequestTutorial<GameObject>(int.Parse(m_data_list[i].m_dlr_id_str), OnLoadEnd<GameObject>);
								break;
							}
						case AppAssetBundleManager.eAssetBundle.Demo:
							{
								m_asset_request_count++;
								// num is reset before each demo request because RequestDemo takes
								// it by ref.
								num = 0;
								m_asset_list[i].handle = AppAssetBundleManager.RequestDemo<GameObject>(m_data_list[i].m_dlr_id_str, OnLoadEnd<GameObject>, null, ref num);
								break;
							}
						case AppAssetBundleManager.eAssetBundle.Gasha:
							{
								m_asset_request_count++;
								AppGashaMasterData gasha_data = AppDataUtil.QueryGashaMasterData(int.Parse(m_data_list[i].m_dlr_id_str));
								m_asset_list[i].handle = AppAssetBundleManager.RequestGasha<GameObject>(gasha_data, OnLoadEnd<GameObject>);
								// The gasha master data is only needed to start the request, so it
								// is disposed right after.
								AppDataUtil.DisposeData(gasha_data);
								break;
							}
						case AppAssetBundleManager.eAssetBundle.Voice:
							{
								AppUnitMasterData voice_data = AppBattleData.GetUnitMasterData(int.Parse(m_data_list[i].m_dlr_id_str));
								string file_name = AppAssetBundleManager.GetVoiceFileName(AppAssetBundleManager.eVoiceType.Gasha, voice_data);
								// Voice rows with no file name start no download and leave their
								// slot handle at its default. The count is only raised when a
								// request is actually made.
								if (file_name != null && file_name != string.Empty)
								{
									m_asset_request_count++;
									m_asset_list[i].handle = AppAssetBundleManager.RequestVoice<AudioClip>(file_name, OnLoadEnd<AudioClip>);
								}
								if (unit.Contains(voice_data))
								{
									AppDataUtil.DisposeData(voice_data);
								}
								else
								{
									unit.Add(voice_data);
								}
								break;
							}
						default:
							break;
					}
				}
				// Each battle object is created, loaded and registered with AppBattleObject here.
				// Execution later polls the matching IsLoadEnd flags.
				AppBattleSound bSound = new AppBattleSound();
				bSound.Load();
				AppBattleObject.SetSound(bSound);
				AppBattleDish dish = new AppBattleDish();
				aeList<int> liID = new aeList<int>(32);
				// Uses exactly the first three collected unit entries for the dish. This assumes
				// at least three distinct entries were added above.
				for(int i = 0; i < 3; i++)
				{
					liID.Add(unit[i].GetId());
				}
				dish.TutorialLoad(liID);
				AppBattleObject.SetDish(dish);
				
				AppBattleTutorialData tutorialData = new AppBattleTutorialData();
				tutorialData.Load();
				AppBattleObject.SetTutorialData(tutorialData);

				AppBattleExaminer examiner = new AppBattleExaminer();
				examiner.Load();
				AppBattleObject.SetExaminer(examiner);
				
				AppBattlePiece piece = new AppBattlePiece();
				piece.Load(wave);
				AppBattleObject.SetPiece(piece);
				
				AppBattleCard card = new AppBattleCard();

				// Appends the event unit of the first wave after the dish load, so only the card
				// load sees it. The wave list must have at least one entry.
				unit.Add(AppDataUtil.QueryUnitMasterData(wave[0].GetEventUnitId()));

				card.Load(wave, unit, null);
				AppBattleObject.SetCard(card);
				
				AppBattleBG bg = new AppBattleBG();
				bg.Load();
				AppBattleObject.SetBG(bg);
				
				if(quest != null)
				{
					quest = null;
				}
				if(wave != null)
				{
					wave = null;
				}
				if(unit != null)
				{
					unit = null;
				}
			}
			
			AppAssetBundleManager.GetInstance().ShowIndicator();//表示はしないがSetIndicatorStartIndexで呼ばれない
			AppAssetBundleManager.GetInstance().SetIndicatorStartIndex(AppMessageBox.GetIndicatorMaxCount());
		}

		/// <summary>
		/// Matches a finished download to its slot by handle. Slot indices follow the order of
		/// m_data_list, so eAssetList must stay in that same order; slots whose index is
		/// GashaVoice1 or GashaVoice2 store converted sound data rather than a GameObject. The first
		/// failed download ends the wait and shows the error box that returns to the title.
		/// </summary>
		private void OnLoadEnd<T>(T data, long handle_id, aeAssetBundleManager.eDownLoadState state, string error)
		{
            // A failure is only reported while still in TutorialAssets; setting End first means
            // later failures, and failures after the state has advanced, are only logged.
            if (state != aeAssetBundleManager.eDownLoadState.Success)
            {
                aeDebug.Log(error);
                if (m_state == eState.TutorialAssets)
                {
                    m_state = eState.End;
                    GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
                    CommonErrorPopUp(error);
                }
                return;
            }

            // アセットを検索
            for (int i = 0; i < m_asset_list.Length; ++i)
            {
                if((eAssetList)i == eAssetList.GashaVoice1 || (eAssetList)i == eAssetList.GashaVoice2)
                {
                	if(m_asset_list[i].handle == handle_id)
                	{
            			m_asset_list[i].data = aeSoundManager.GetVoice().GetSoundData(data as AudioClip, 100);
                        m_asset_request_count--;
                        break;
                	}
                }
                else
                {
	                if (m_asset_list[i].handle == handle_id)
	                {
	                    m_asset_list[i].data = data as GameObject;
	                    m_asset_request_count--;
	                    break;
	                }
                }
            }
            // 全アセットが終わっているか
            if (m_asset_request_count <= 0)
            {
                // Once every started download has reported success, the battle load polling in
                // Execution begins.
                m_state = eState.BattleSound;
            }
		}
		
		/// <summary>
		/// Hides all indicators and the HTTP filter, then decides the next step. The gasha flow
		/// branch applies only when beforeIg is finished but the basic tutorial is not; every other
		/// case simply invokes the callback.
		/// </summary>
		private void AssetLoadComplete()
		{
			m_state = eState.End;
			
			AppMessageBox.HideTips();
			AppMessageBox.HideIndicator();
			AppMessageBox.HidePurposeTips();
			AppMessageBox.Hide();
			
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
			
			// ガシャフラグを上げる
			if (AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.beforeIg")
			    && !AppModuleTutorialHelper.BasicTutorialIsDone())
			{
				int resume_quest_id = 0;
				bool success_message = false;
				bool presence_resume_data = false;
				long lineup_id_0 = 0;
				long lineup_id_1 = 0;
				long lineup_id_2 = 0;
				// Resume data decides the route. None checks the clear state of quest 1111111,
				// while Battle and Result go back into the battle scene without invoking the
				// callback. Any other value matches no case and does nothing.
				AppBattleData.eResumeData resumeType = AppBattleData.IsExistResumeData(ref resume_quest_id, ref success_message, ref presence_resume_data, ref lineup_id_0, ref lineup_id_1, ref lineup_id_2);
				switch(resumeType)
				{
				case AppBattleData.eResumeData.None:
					{
						// クリア済みならチュートリアルガシャに飛ばす
						bool isClear = false;
						// Stops at the first entry for quest 1111111; a nonzero clear rank counts
						// as cleared, and a missing entry counts as not cleared.
						foreach(AppQuestUserData data in AppApplicationManager.GetUserDataInstance().GetQuestList())
						{
							if(data.GetQuestId() == 1111111)
							{
								if(data.GetClearRank() != 0)
								{
									isClear = true;
								}
								break;
							}
						}
						// クリアしていたら、全スキップ
						if(isClear)
						{
							// Frees the battle resources loaded for this run, marks renewal_st.Ig
							// done and restarts the request chain from master data. The callback
							// is not invoked on this path.
							AppBattleObject.ReleaseResource();

							AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.Ig");
							RequestMasterData();
						}
						else
						{
							if (m_callback != null)
							{
								m_callback();
							}
						}
						break;
					}
				case AppBattleData.eResumeData.Battle:
				case AppBattleData.eResumeData.Result:
					{
						AppMessageBox.ShowPurposeTips(true);
						
						// バトル画面へ
						GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Board, AppGlobalMenuLoadingComponent.eAnimID.Loading);
						// Shows the loading board and changes to the battle scene to continue the
						// saved battle or result.
						AppRoomManager.ChangeScene(AppApplicationManager.eRoom.Battle);
						break;
					}
				}
			}
			else
			{
				// Basic tutorial already done, or beforeIg not finished yet: control returns to
				// the owner, if a callback was registered.
				if (m_callback != null)
				{
					m_callback();
				}
			}
		}
		
		/// <summary>
		/// Returns the static id set by the most recent RequestAssets, or 0 if it has never run.
		/// </summary>
		public static int GetGashaResultId1()
		{
			return m_gasha_result1_id;
		}
		
		public static int GetGashaResultId2()
		{
			return m_gasha_result2_id;
		}
		#endregion
	}
}
