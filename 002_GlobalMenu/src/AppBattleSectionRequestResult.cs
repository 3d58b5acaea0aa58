/*
 * Sends the end-of-battle result to the server and holds the battle flow until the reply arrives.
 * On initialization it applies result-time skill effects and saves pre-result resume data. It then
 * builds either a PvP save request (PvPRequest) or a quest end request (Request) from
 * AppBattleData and the unit controller, sends it through AppMenuReqHttpSequencer and shows a
 * front filter while waiting. The matching callback (PvPResponse or Response) finds its request
 * through the stored handle. On success it records the server result and resume data and sets the
 * state to End; on failure it maps the error code to a retry, a message box or an exit section.
 * Execution checks the state on each call and, once End is reached, asks for a switch to the
 * load-result section.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppBattleSectionRequestResult : AppBattleSectionBase
{
    public const string REQUEST_NAME = "AppBattleSectionRequestResult";

    /// <summary>
    /// Progress of the request: Init until a request is sent, WaitResponse while it is in flight,
    /// End once a successful response has been stored. Error responses leave the state at
    /// WaitResponse, so the End-driven switch in Execution never fires for them.
    /// </summary>
    private enum eState
    {
        Init = 0,
        WaitResponse,
		End,
    };

    //参加したピース
    public struct stPieceStock
    {
        public int id;
        public int life;
    };

    private eState m_state;


    /// <summary>
    /// Section requested once the state reaches End. Initialization sets it to LoadResult; it is
    /// protected, so derived classes can read or replace it before Execution uses it.
    /// </summary>
    protected AppBattleSectionController.eSection m_change_section;

    //参加したピースのデータ
    private stPieceStock[] m_piece_stock;

	/// <summary>
	/// Handle returned by the sequencer for the request in flight, -1 before any request is sent.
	/// Both callbacks pass it to IsError and GetRequestInfo to find their own request.
	/// </summary>
	private int m_request_handle = -1;



    //コンストラクタ
    public AppBattleSectionRequestResult()
    {
        
    }
    //初期化
    public override void InitializeExecution()
    {
        base.InitializeExecution();

		// スキル作用を取得する
		AppBattleRule.AffectSkillAtResult();

		// 最終結果保持データ確保
		AppBattleData.SetBeforeBattleResultResumeData();
        
        m_state = eState.Init;

		// PvP battles send a save-battle-result request; every other battle sends a quest end
		// request. Both builders leave the state at WaitResponse after sending.
		if( AppBattleData.IsPVP() )
		{
			PvPRequest();
		}else{
			Request();
		}

		
        // Only Execution reads this field, so assigning it after the request has been sent still
        // takes effect when the state reaches End.
        m_change_section = AppBattleSectionController.eSection.LoadResult;

		//ドロップ開始の待ち時間リセット
		AppBattleObject.GetAscensionComponent().ReleasePieceDrop();
	}

    //破棄
    public override void Dispose()
    {
        // Base disposal runs before the piece stock is released.
        base.Dispose();
        
        //ピースデータを削除
        ReleasePieceStock();
    }

    //実行
    public override void Execution()
    {
        base.Execution();
        
        // The state is not reset here. After a successful response, every later Execution call
        // requests the section change again.
        if (m_state == eState.End)
        {
            RequestChangeSection((int)m_change_section);
        }
    }

	private void PvPRequest()
	{
		// 入力率情報
		float rate_excellent = 0f, rate_good = 0f, rate_miss = 0f;
		// Fills the three input rates for the whole battle through the ref parameters, which start
		// at zero.
		AppBattleData.GetTotalInputCountInGame( ref rate_excellent, ref rate_good, ref rate_miss );

		// PvP終了通知リクエスト準備
		AppPvpSaveBattleResultRequest request = new AppPvpSaveBattleResultRequest();

		// 引数の設定
		AppPvpSaveBattleResultRequest.Argument request_arg = request.GetArgument();

		long opponents_userid = AppBattleData.GetOpponentsUserId();
		request_arg.SetOpponentUserId( opponents_userid );
		request_arg.SetExcellentRate( rate_excellent );
		request_arg.SetGoodRate( rate_good );
		request_arg.SetMissRate( rate_miss );
		
		int mvpUnitIndex = AppBattleData.GetMVPUnitIndex();
		// The MVP is sent as the user unit id of the unit at the MVP index, not as the index
		// itself.
		request_arg.SetMvpUnitId( AppBattleObject.GetUnitController().GetUnit(mvpUnitIndex).GetUnitUserData().GetUserUnitId() );
		
		request_arg.SetAddPlayerExpRate( AppBattleObject.GetUnitController().GetBattleRule().GetAddRatePlayerExp() );
		// The experience amount is cast to int, dropping any fractional part. For PvP, gold is
		// always sent as rate 0 and amount 0.
		request_arg.SetAddPlayerExpAmount( (int)(AppBattleObject.GetUnitController().GetBattleRule().GetAddPlayerExp()) );
		
		request_arg.SetAddGoldRate( 0.0f );
		request_arg.SetAddGoldAmount( 0 );

		// win_flg is the all-waves-won flag: it starts at 1 and is cleared by any lost wave, so
		// waves won, lost, won give 0. cook_the_idx counts waves in enumeration order and indexes
		// both the cook theme list and the per-wave score getters.
		int win_flg = 1;
		int cook_the_idx = 0;
		// One WaveTryUnitList is built per battle data entry, and the entry key is used as the
		// unit index.
		foreach (KeyValuePair<int, AppBattleData.WaveInfo> info in AppBattleData.GetBattleData())
		{
			AppPvpSaveBattleResultRequest.Argument.WaveTryUnitList unit_list = new AppPvpSaveBattleResultRequest.Argument.WaveTryUnitList();
			AppUnitUserData unitUserData = AppBattleObject.GetUnitController().GetUnit(info.Key).GetUnitUserData();

			unit_list.user_unit_id = unitUserData.GetUserUnitId();
			unit_list.unit_id = unitUserData.GetMasterData().GetId();

			unit_list.win_flg = info.Value.win ? 1 : 0;

			unit_list.atk = unitUserData.GetAtk();

			// A cook theme id is looked up only for won waves; a lost wave sends 0. With waves
			// won, lost, won, the ids sent are list[0], 0 and list[2].
			unit_list.cooktheme_id = info.Value.win ? AppBattleData.GetPvPCookThemeIdList()[cook_the_idx] : 0;

			unit_list.enemy_evaluation_points = AppBattleData.GetWaveEnemyScoreInGame( cook_the_idx );
			unit_list.evaluation_points = AppBattleData.GetWaveScoreInGame( cook_the_idx, true );

			AppPvpSaveBattleResultRequest.Argument.WaveTryUnitList.stSkill skill;
			// メインスキル.
			AppSkillUserData mainskillData = unitUserData.GetMainSkillUserData();
			// A unit without a main skill sends an empty main skill list.
			if(mainskillData != null)
			{
				skill = new AppPvpSaveBattleResultRequest.Argument.WaveTryUnitList.stSkill();
				skill.id = mainskillData.GetMasterData().GetId();
				skill.level = mainskillData.GetAddNum();
				unit_list.main_skill_list.Add (skill);
			}
			
			// サポートスキル.
			List<AppSkillUserData> supportSkillDataList = unitUserData.GetSupportSkillUserDataList();
			if(supportSkillDataList != null)
			{
				for(int i = 0; i < supportSkillDataList.Count; i++)
				{
					skill = new AppPvpSaveBattleResultRequest.Argument.WaveTryUnitList.stSkill();
					// A null support entry still adds a skill whose fields keep their default
					// values, so the list keeps one element per entry of the support list.
					if(supportSkillDataList[i] != null)
					{
						skill.id = supportSkillDataList[i].GetMasterData().GetId();
						skill.level = supportSkillDataList[i].GetAddNum();
					}
					unit_list.support_skill_list.Add (skill);
				}
			}

			unit_list.add_exp_rate = AppBattleObject.GetUnitController().GetBattleRule().GetAddRateUnitExp();
			unit_list.add_exp_amount = (int)(AppBattleObject.GetUnitController().GetBattleRule().GetAddUnitExp());

			unit_list.process_info = new List<AppPvpSaveBattleResultRequest.Argument.WaveTryUnitList.ProcessInfo>();
			// One ProcessInfo is added per process before its inputs are copied, so index i
			// addresses the entry just added. Inputs keep their recorded order.
			for (int i = 0; i < info.Value.process.GetCount (); i ++) {
				unit_list.process_info.Add (new AppPvpSaveBattleResultRequest.Argument.WaveTryUnitList.ProcessInfo ());
				for (int j = 0; j < info.Value.process [i].input.GetCount (); j ++) {
					unit_list.process_info [i].input_info.Add (info.Value.process [i].input [j]);
				}
			}

			if( unit_list.win_flg == 0 )
			{
				win_flg = 0;
			}

			request_arg.wave_try_unit_list.Add( unit_list );

			cook_the_idx ++;
		}

		request_arg.SetAllWinFlag( win_flg );
		
		// The reply arrives through PvPResponse. The returned handle is kept so that callback can
		// look up this request and its result.
		m_request_handle = AppMenuReqHttpSequencer.Instance().Request( request, 
		                                                              AppHttpSequencer.eSequenceType.InGame,
		                                                              PvPResponse,
		                                                              false);

		// 結果画面再開用データ作成
		AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.PreResult);

		// The filter blocks the screen while waiting, and PvPResponse hides it again on both the
		// error and the success path.
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha,GlobalMenu.eFrontFilterFlgID.Http);

		m_state = eState.WaitResponse;
		
	}

	private void PvPResponse()
	{
		// On error the state stays at WaitResponse. The section is left only through the section
		// changes below, or through UnkownError, which each message box's OK button calls.
		if (AppMenuReqHttpSequencer.Instance().IsError(m_request_handle))
		{
			// 中断再開用データ作成
			AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.WaveResultOfError);

			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_handle, out info);
			
			// The error code string is compared against enum names turned into strings with
			// ToString.
			string errCode = info.httpInfo.httpSeq.GetErrCode();
			
			// リトライ分岐有り
			if( errCode == aeHttpResult.eCode.N0001.ToString())
			{
				// N0001 requests the RequestResult section again instead of showing a message.
				RequestChangeSection((int)AppBattleSectionController.eSection.RequestResult);
			}
			else if( errCode == aeHttpResult.eCode.E1428.ToString())
			{
				AppMessageBox.ShowOK( string.Empty,
					                 string.Format(AppLocalize.GetInstance().GetMsg(5117),errCode),
				                     new AppMessageBox.stButton(UnkownError,
				                                                AppMessageBox.stButton.eType.OK,
				                                                false),
				                     new AppMessageBox.stBoxState("ScaleStart"));
			}
			else if( errCode == aeHttpResult.eCode.E1499.ToString())
			{
				AppMessageBox.ShowOK( string.Empty,
				                    AppLocalize.GetInstance().GetMsg(3125),
				                    new AppMessageBox.stButton(UnkownError,
				                                               AppMessageBox.stButton.eType.OK,
				                                               false),
				                     new AppMessageBox.stBoxState("ScaleStart"));
			}
			else if( errCode == aeHttpResult.eCode.E1423.ToString())
			{
				// 中断再開用データ削除
				AppBattleData.DeleteResumeData();
				
				// E1423 deletes the resume data before its message. The other messages keep the
				// WaveResultOfError data created above.
				AppMessageBox.ShowOK( string.Empty,
				                     string.Format(AppLocalize.GetInstance().GetMsg(5121),errCode),
				                     new AppMessageBox.stButton(UnkownError,
				                                                AppMessageBox.stButton.eType.OK,
				                                                false),
				                     new AppMessageBox.stBoxState("ScaleStart"));
			}
			else if( errCode == aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString())
			{
				// A failure to register data leads to the disk-full exit section.
				RequestChangeSection((int)AppBattleSectionController.eSection.ExitDiskFull);
			}
			else if( errCode == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
			{
				// Goes straight to the error exit without showing a message.
				UnkownError();
			}
			else
			{
				// Any other code shows the generic message with the code formatted into it.
				AppMessageBox.ShowOK( string.Empty,
				                     string.Format(AppLocalize.GetInstance().GetMsg(1900),errCode),
				                     new AppMessageBox.stButton(UnkownError,
				                                                AppMessageBox.stButton.eType.OK,
				                                                false),
				                     new AppMessageBox.stBoxState("ScaleStart"));
			}
		}
		else
		{
			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_handle, out info);

			// 終了通知リクエストに置き換え
			AppPvpSaveBattleResultRequest request = (AppPvpSaveBattleResultRequest)info.httpInfo.request;

			// Every value in the PvP detail comes from the server result held by the request
			// object the sequencer stored, not from local battle data.
			AppBattleResultComponent.stPvPDetail pvpDetailData = new AppBattleResultComponent.stPvPDetail();
			pvpDetailData.base_point = request.GetResult().GetBasePvpPoint();
			
			pvpDetailData.con_win_point = request.GetResult().GetBonus().GetSeqWinBonus();
			
			pvpDetailData.all_point = request.GetResult().GetBonus().GetAllWinBonus();
			
			pvpDetailData.perfect_point = request.GetResult().GetBonus().GetPerfectWinBonus();
			
			pvpDetailData.con_point = request.GetResult().GetBonus().GetSeqBattleBonus();
			
			pvpDetailData.atk_point = request.GetResult().GetBonus().GetAtknBonus();
			
			pvpDetailData.total_point = request.GetResult().GetTotalPvpPoint();
			
			pvpDetailData.player_exp = request.GetResult().GetGainPlayerExp();
			
			pvpDetailData.coin = request.GetResult().GetGainGold();
			
			// unit_exp has one entry per unit in the server result, in the result's order.
			pvpDetailData.unit_exp = new int[request.GetResult().GetUnitList().Count];
			for( int i = 0; i < pvpDetailData.unit_exp.Length; i ++ )
			{
				pvpDetailData.unit_exp[i] = request.GetResult().GetUnitList()[i].GetExp();
			}
			
			AppBattleObject.GetResultComponent().SetDetailData(pvpDetailData);

			//バトル賞品を生成
			if(request.GetResult().GetBattleStatus() == 1){		// 1:勝利
				// Only a battle status of 1 adds the PvP piece to the acquired items. It is added
				// before the result's piece list is stored as resume data.
				AppBattleData.AddAcquiredItem(new stWaveDropItem.stDropItem() { type = stWaveDropItem.eItemType.Piece, item_id = AppBattleData.GetPvPPieceId() });
			}

			// 中断再開用データ作成
			AppBattleData.SetBattleResultResumeData( request.GetResult().GetPieceList() );
			
			// その他の中断再開用データを削除
			AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.Delete);

			// End is set here only on success, after the resume data has been stored. Execution
			// then requests the load-result section.
			m_state = eState.End;
		}
		
		GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		
		// Runs on both paths, after the filter has been hidden.
		OnResponse();
	}

	//リクエスト
	private void Request()
	{
		//ミッション終了リクエストパラメーター
		AppQuestEndRequest request = new AppQuestEndRequest();
		AppQuestEndRequest.Argument arg = request.GetArgument();

		
		// Identifiers and the piece and drop results are copied as they are from AppBattleData.
		arg.user_quest_id = AppBattleData.GetUserQuestId();
		arg.user_battle_management_id = AppBattleData.GetUserBattleManagementId();
		arg.res_peace_result = AppBattleData.GetPieceResult();
		arg.drop_result = AppBattleData.GetDropResult();
		
		arg.drop_list = new AppQuestEndRequest.Argument.DropList();
		
		// Each item type has a pair of parallel lists. ids[j] and counts[j] always describe the
		// same item id, and each id appears only once in its list.
		aeList<int> drop_unit_ids = new aeList<int>(32);
		aeList<int> drop_unit_counts = new aeList<int>(32);
		aeList<int> drop_ability_ids = new aeList<int>(32);
		aeList<int> drop_ability_counts = new aeList<int>(32);
		aeList<int> drop_item_ids = new aeList<int>(32);
		aeList<int> drop_item_counts = new aeList<int>(32);
		aeList<int> drop_piece_ids = new aeList<int>(32);
		aeList<int> drop_piece_counts = new aeList<int>(32);
		// ドロップアイテム
		if(AppBattleData.GetAcquiredItems() != null)
		{
			// Items from all entries are merged across keys, so the same id acquired in different
			// waves adds to a single count.
			foreach (KeyValuePair<int, aeList<stWaveDropItem.stDropItem>> list in AppBattleData.GetAcquiredItems())
			{
				for(int i = 0; i < list.Value.GetCount(); i ++)
				{
					stWaveDropItem.stDropItem item = list.Value[i];
					// Repeated ids are counted by a linear search of the ids already seen. For
					// example, Item 10, Item 10, Piece 5 give item_ids [10], item_counts [2],
					// piece_ids [5] and piece_counts [1]. Types other than the four cases are not
					// sent.
					switch(item.type)
					{
						case stWaveDropItem.eItemType.Item:
							bool is_sub = false;
							for(int j = 0; j < drop_item_ids.GetCount(); j ++)
							{
								if(drop_item_ids[j] == list.Value[i].item_id)
								{
									drop_item_counts[j] ++;
									is_sub = true;
									break;
								}
							}
							
							if(!is_sub)
							{
								drop_item_ids.Add( list.Value[i].item_id );
								drop_item_counts.Add( 1 );
							}
							break;
						case stWaveDropItem.eItemType.Unit:
							bool is_su = false;
							for(int j = 0; j < drop_unit_ids.GetCount(); j ++)
							{
								if(drop_unit_ids[j] == list.Value[i].item_id)
								{
									drop_unit_counts[j] ++;
									is_su = true;
									break;
								}
							}
							
							if(!is_su)
							{
								drop_unit_ids.Add( list.Value[i].item_id );
								drop_unit_counts.Add( 1 );
							}
							break;
						case stWaveDropItem.eItemType.Ability:
							bool is_sa = false;
							for(int j = 0; j < drop_ability_ids.GetCount(); j ++)
							{
								if(drop_ability_ids[j] == list.Value[i].item_id)
								{
									drop_ability_counts[j] ++;
									is_sa = true;
									break;
								}
							}
							
							if(!is_sa)
							{
								drop_ability_ids.Add( list.Value[i].item_id );
								drop_ability_counts.Add( 1 );
							}
							break;
						case stWaveDropItem.eItemType.Piece:
							bool is_sp = false;
							for(int j = 0; j < drop_piece_ids.GetCount(); j ++)
							{
								if(drop_piece_ids[j] == list.Value[i].item_id)
								{
									drop_piece_counts[j] ++;
									is_sp = true;
									break;
								}
							}
							
							if(!is_sp)
							{
								drop_piece_ids.Add( list.Value[i].item_id );
								drop_piece_counts.Add( 1 );
							}
							break;
					}
				}
			}
		}
		
		// Empty lists become zero-length arrays, so every drop_list array is non-null even when
		// nothing dropped.
		arg.drop_list.unit_ids = drop_unit_ids.GetCount() <= 0 ? new int[0] : drop_unit_ids.ToArray();
		arg.drop_list.unit_counts = drop_unit_counts.GetCount() <= 0 ? new int[0] : drop_unit_counts.ToArray();
		arg.drop_list.ability_ids = drop_ability_ids.GetCount() <= 0 ? new int[0] : drop_ability_ids.ToArray();
		arg.drop_list.ability_counts = drop_ability_counts.GetCount() <= 0 ? new int[0] : drop_ability_counts.ToArray();
		arg.drop_list.item_ids = drop_item_ids.GetCount() <= 0 ? new int[0] : drop_item_ids.ToArray();
		arg.drop_list.item_counts = drop_item_counts.GetCount() <= 0 ? new int[0] : drop_item_counts.ToArray();
		arg.drop_list.piece_ids = drop_piece_ids.GetCount() <= 0 ? new int[0] : drop_piece_ids.ToArray();
		arg.drop_list.piece_counts = drop_piece_counts.GetCount() <= 0 ? new int[0] : drop_piece_counts.ToArray();
		
		// One AddCondList entry is built for each additional condition type in the quest master
		// data, and GetAddcondVals()[i] is read as the matching parameter. A type with no case
		// below sends 0.
		arg.add_cond_list = new List<AppQuestEndRequest.Argument.AddCondList>();

		// マスターデータの追加条件を全部回す
		for(int i = 0; i < AppBattleData.GetQuestMasterData().GetAddcondTypes().Count; i ++)
		{
			AppQuestEndRequest.Argument.AddCondList list = new AppQuestEndRequest.Argument.AddCondList();
			list.addcond_type = AppBattleData.GetQuestMasterData().GetAddcondTypes()[i];
			float cond_val = 0;
			switch(AppBattleData.GetQuestMasterData().GetAddcondTypes()[i]){
				// excellent 一定以上 = excellent取得率一定以上
				case 1:			// value1: excellent率(%)以上
					// Takes the best excellent percentage over all waves in the master data. For
					// example, 45 excellent, 4 good and 1 miss give 45 / 50 * 100 = 90 before
					// AppBattleRule.MathfInputRate is applied.
					int wave_num_excellent = AppBattleData.GetWaveMasterData().Count;
					float highestan_excellent = 0f;					
					for(int wavei_excellent=0;wavei_excellent<wave_num_excellent;wavei_excellent++)
					{
						AppBattleData.stInputInfo inputinfo_wavenow = AppBattleData.GetWaveTotalInputCountInGame(wavei_excellent);
						int inputnum_wavenow = inputinfo_wavenow.excellent+inputinfo_wavenow.good+inputinfo_wavenow.miss;
						float excellentpoint_wavenow = AppBattleRule.MathfInputRate((float)inputinfo_wavenow.excellent / (float)inputnum_wavenow*100f);
						if(excellentpoint_wavenow>highestan_excellent)
						{
							highestan_excellent = excellentpoint_wavenow;
						}

					}
					cond_val = highestan_excellent;
					break;
				// combo数
				case 2: {		// value1: 回数以上 value2:不要
					// The best wave score over all master-data waves is sent, whether the wave was
					// won or not.
					int wave_num_combo = AppBattleData.GetWaveMasterData().Count;
					float highestan_combo = 0f;					
					for(int wavei_combo=0;wavei_combo<wave_num_combo;wavei_combo++)
					{
						float tempscore = AppBattleData.GetWaveScoreInGame(wavei_combo,true);
						if(tempscore>highestan_combo)
						{
							highestan_combo = tempscore;
						}
						
					}
					cond_val = highestan_combo;
					break;
				}
				// 指定キャラ「○○○○」で勝利した場合
				case 3: {		// value1: キャラクターID
					// In a coop battle only the first wave's win counts. Any of units 0 to 2 whose
					// actor id equals the condition value sets 1, and missing units are skipped.
					if (AppBattleData.IsCoopBattle ()) {
						if (AppBattleData.IsWin (0)) {
							for(int jtemp_win_chara = 0;jtemp_win_chara<3;jtemp_win_chara++)
							{
								AppBattleUnit battleunit = AppBattleObject.GetUnitController().GetUnit(jtemp_win_chara);
								if(battleunit!=null)
								{
									if(battleunit.GetUnitUserData().GetMasterData().GetActorId()==AppBattleData.GetQuestMasterData().GetAddcondVals()[i])
									{
										cond_val=1;
										break;
									}
								}
							}
						}
					}
					else {
						// Outside coop, any won wave whose actor id matches the condition value
						// sets 1.
						int wave_num_win_chara = AppBattleData.GetWaveMasterData().Count;
						for(int wavee_win_chara=0;wavee_win_chara<wave_num_win_chara;wavee_win_chara++)
						{
							if(AppBattleData.IsWin(wavee_win_chara)&&AppBattleData.GetActorIdInWave(wavee_win_chara)==AppBattleData.GetQuestMasterData().GetAddcondVals()[i])
							{
								cond_val=1;
								break;
							}
						}
					}
					break;
				}
				// ミスした or 1回でもGood以下
				case 4: {		// value1:  ミスのあるなし 1はgoodを含む/0は含まない value2:ノンオプ
					AppBattleData.stInputInfo inputinfo_miss;
					inputinfo_miss = AppBattleData.GetTotalInputCountInGame();
					// Sends 100 when the counted inputs exist and 0 otherwise. Value 0 counts
					// misses only; value 1 counts misses and goods. Any other value leaves 0.
					switch(AppBattleData.GetQuestMasterData().GetAddcondVals()[i])
					{
					case 0:	// excellentだけで戦闘勝利
						cond_val = inputinfo_miss.miss>0?100:0;
						break;
					case 1:	// goodを含む
						cond_val = (inputinfo_miss.miss+inputinfo_miss.good)>0?100:0;
						break;
					}
					break;
					
				}
				// ドロップ品発見
				case 5:
					// Leaves cond_val at 0.
					break;
				// テンション
				case 6: {		// value1:テンション value2:不要
					// Only won waves count. Each wave's tension is scaled by 100 and passed
					// through AppBattleRule.MathfTension, and the highest result is sent.
					int wave_num_tension = AppBattleData.GetWaveMasterData().Count;
					float highestan_tension = 0f;					
					for(int wavei_tension=0;wavei_tension<wave_num_tension;wavei_tension++)
					{
						if(AppBattleData.IsWin(wavei_tension))
						{
							float tempscore = AppBattleRule.MathfTension(AppBattleData.GetWaveTensionInGame(wavei_tension)*100f);
							if(tempscore>highestan_tension)
							{
								highestan_tension = tempscore;
							}
						}
					}
					cond_val = highestan_tension;
					break;
					
				}
				// 好きな食べ物縛り
				case 7: {		// value1:食べ物ID value2:不要
					// Sets 1 when a unit in a won battle lists the condition value among its
					// favourite foods. In coop, units 0 to 2 are checked if the first wave was
					// won; otherwise the unit of each won wave is checked. The inner break only
					// leaves the foreach, so the cond_val check is what ends the outer loop.
					if (AppBattleData.IsCoopBattle ()) {
						if (AppBattleData.IsWin (0)) {
							for (int j = 0; j < 3; j++) {
								AppBattleUnit battleunit = AppBattleObject.GetUnitController ().GetUnit (j);
								foreach (int fav in battleunit.GetUnitUserData().GetMasterData().GetFavFoods()) {
									if (fav == AppBattleData.GetQuestMasterData ().GetAddcondVals () [i]) {
										cond_val = 1;
										break;
									}
								}
								if (cond_val > 0) {
									break;
								}
							}
						}
					} else {
						int wave_num_food = AppBattleData.GetWaveMasterData ().Count;
						for (int wavei_food = 0; wavei_food < wave_num_food; wavei_food++) {
							if (AppBattleData.IsWin (wavei_food)) {
								int temp_unit_index_for_fav = AppBattleData.GetBattleUnitIndex (wavei_food);
								foreach (int fav in AppBattleObject.GetUnitController().GetUnit(temp_unit_index_for_fav).GetUnitUserData().GetMasterData().GetFavFoods()) {
									if (fav == AppBattleData.GetQuestMasterData ().GetAddcondVals () [i]) {
										cond_val = 1;
										break;
									}
								}
								if (cond_val > 0) {
									break;
								}
							}
						}
					}
					break;
					
				}
				// 初めての戦闘(リメイクのみ)
				case 8:			// value1:初めてか value2:不要
					// 1 for a battle that was not continued, 0 otherwise.
					cond_val = AppBattleData.IsContinued()?0:1;
					break;
				// 好きな料理ジャンル
				case 9: {		// value1:groupId value2:不要
					// Same search as the favourite food case, but over favourite dish genres.
					if (AppBattleData.IsCoopBattle ()) {
						if (AppBattleData.IsWin (0)) {
							for (int j = 0; j < 3; j++) {
								AppBattleUnit battleunit = AppBattleObject.GetUnitController ().GetUnit (j);
								foreach (int fav in battleunit.GetUnitUserData ().GetMasterData ().GetFavDishgenres ()) {
									if (fav == AppBattleData.GetQuestMasterData ().GetAddcondVals () [i]) {
										cond_val = 1;
										break;
									}
								}
								if (cond_val > 0) {
									break;
								}
							}
						}
					} else {
						int wave_num_food = AppBattleData.GetWaveMasterData ().Count;
						for (int wavei_food = 0; wavei_food < wave_num_food; wavei_food++) {
							if (AppBattleData.IsWin (wavei_food)) {
								int temp_unit_index_for_fav = AppBattleData.GetBattleUnitIndex (wavei_food);
								foreach (int fav in AppBattleObject.GetUnitController ().GetUnit (temp_unit_index_for_fav).GetUnitUserData ().GetMasterData ().GetFavDishgenres ()) {
									if (fav == AppBattleData.GetQuestMasterData ().GetAddcondVals () [i]) {
										cond_val = 1;
										break;
									}
								}
								if (cond_val > 0) {
									break;
								}
							}
						}
					}
					break;
				}
				// excellentチェイン数
				case 21:
				{
					// Cases 21 and 22 send the excellent and good chain counts over the whole
					// battle.
					cond_val = AppBattleData.GetTotalChainCountInGame().excellent_chain;
					break;
				}
				// goodチェイン数
				case 22:
					cond_val = AppBattleData.GetTotalChainCountInGame().good_chain;
					break;
				default: break;
			}
			
			// 投げる値は切り捨てて反映
			list.addcond_val = Mathf.FloorToInt(cond_val);
			arg.add_cond_list.Add(list);
		}
		
		// Event points, coin, player experience and clear rank are sent as AppBattleData holds
		// them.
		arg.event_point = AppBattleData.GetEventPoint();
		
		arg.gold = AppBattleData.GetAcquiredCoin();
		
		arg.exp = AppBattleData.GetPlayerExp();
		arg.clear_rank = (int)AppBattleData.GetClearRank();

		// mCount is the wave index used for score lookups. The coop branch never changes it, so
		// every coop unit reads wave 0 scores.
		int mCount = 0;
		Dictionary<int, AppBattleData.WaveInfo> battleData = AppBattleData.GetBattleData();

		// coop 時は複数体分登録する.
		if (AppBattleData.IsCoopBattle ()) {
			int processCount = 0;		// クープの場合ProcessNoごとの戦果報告を持ってくる.
			bool win = false;			// 勝利ステータス.
			// After this loop, win holds the flag of the last entry enumerated.
			foreach (KeyValuePair<int, AppBattleData.WaveInfo> info in battleData) {
				win = info.Value.win;
			}
			// One entry is sent per unit in the coop index list. processCount rises with each
			// unit, so the i-th unit's score comes from process i.
			for(int i=0;i<AppBattleData.GetCoopBattleUnitIndexList().Length;i++) {
				int index = AppBattleData.GetCoopBattleUnitIndexList () [i];
				AppQuestEndRequest.Argument.WaveTryUnitList unit_list = new AppQuestEndRequest.Argument.WaveTryUnitList ();

				AppUnitUserData unitUserData = AppBattleObject.GetUnitController ().GetUnit (index).GetUnitUserData ();

				unit_list.unit_id = unitUserData.GetUserUnitId ();
				
				// 0体目以外の継続スコアは必ず０
				unit_list.continue_score = (index == 0) ? AppBattleData.GetContinuePreviousScore(mCount) : 0;
			        
				// 0体目以外の料理発見フラグは必ず０
				unit_list.dish_release_flg = (win == true && index == 0) ? 1 : 0;
                        
				// 0体目以外は必ず負け
				unit_list.win_flg = (index != 0 || win == false) ? 0 : 1;
				unit_list.atk = unitUserData.GetAtk ();

				// scoreは全て取り込む.
				unit_list.enemy_evaluation_points = index == 0 ? AppBattleData.GetWaveEnemyScoreInGame (mCount) : 0;
				unit_list.evaluation_points = AppBattleData.GetProcessScoreInGame (processCount,mCount);

				// Chain maxima come from the shared rack phrase controller, so every coop unit
				// sends the same values.
				unit_list.excel_chain_num = AppBattleObject.GetRackPhraseController().GetChainInfo().GetExcellentChainMaxCount();
				unit_list.good_chain_num = AppBattleObject.GetRackPhraseController().GetChainInfo().GetGoodChainMaxCount();

				AppQuestEndRequest.Argument.WaveTryUnitList.stSkill skill;
				// メインスキル.
				AppSkillUserData mainskillData = unitUserData.GetMainSkillUserData();
				if(mainskillData != null)
				{
					skill = new AppQuestEndRequest.Argument.WaveTryUnitList.stSkill();
					skill.id = mainskillData.GetMasterData().GetId();
					skill.level = mainskillData.GetAddNum();
					unit_list.main_skill_list.Add (skill);
				}
				
				// サポートスキル.
				List<AppSkillUserData> supportSkillDataList = unitUserData.GetSupportSkillUserDataList();
				if(supportSkillDataList != null)
				{
					for(int j = 0; j < supportSkillDataList.Count; j++)
					{
						skill = new AppQuestEndRequest.Argument.WaveTryUnitList.stSkill();
						if(supportSkillDataList[j] != null)
						{
							skill.id = supportSkillDataList[j].GetMasterData().GetId();
							skill.level = supportSkillDataList[j].GetAddNum();
						}
						unit_list.support_skill_list.Add (skill);
					}
				}

				unit_list.process_info = new List<AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo>();
				foreach (KeyValuePair<int,AppBattleData.WaveInfo> battledata in battleData)
				{
					unit_list.process_info.Add(new AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo());
					for (int k = 0; k < battledata.Value.process[processCount].input.GetCount (); k ++) {
						unit_list.process_info [0].input_info.Add (battledata.Value.process [processCount].input [k]);
					}
				}
				arg.wave_try_unit_list.Add (unit_list);
				processCount++;
			}
		} else {
			// Outside coop, one entry is sent per battle data entry. The key is the unit index,
			// and mCount is the wave index in enumeration order.
			foreach (KeyValuePair<int, AppBattleData.WaveInfo> info in battleData) {
				AppQuestEndRequest.Argument.WaveTryUnitList unit_list = new AppQuestEndRequest.Argument.WaveTryUnitList ();
			
				AppUnitUserData unitUserData = AppBattleObject.GetUnitController ().GetUnit (info.Key).GetUnitUserData ();

				unit_list.unit_id = unitUserData.GetUserUnitId ();
			
				unit_list.continue_score = AppBattleData.GetContinuePreviousScore(mCount);

				// A win sets the dish release flag, except for the entry with key 3.
				unit_list.dish_release_flg = (info.Value.win == true && info.Key != 3) ? 1 : 0;
			
				unit_list.win_flg = info.Value.win ? 1 : 0;
				unit_list.atk = unitUserData.GetAtk ();

				unit_list.enemy_evaluation_points = AppBattleData.GetWaveEnemyScoreInGame (mCount);
				unit_list.evaluation_points = AppBattleData.GetWaveScoreInGame (mCount, true);

				AppQuestEndRequest.Argument.WaveTryUnitList.stSkill skill;
				// メインスキル.
				AppSkillUserData mainskillData = unitUserData.GetMainSkillUserData();
				if(mainskillData != null)
				{
					skill = new AppQuestEndRequest.Argument.WaveTryUnitList.stSkill();
					skill.id = mainskillData.GetMasterData().GetId();
					skill.level = mainskillData.GetAddNum();
					unit_list.main_skill_list.Add (skill);
				}
				
				// サポートスキル.
				List<AppSkillUserData> supportSkillDataList = unitUserData.GetSupportSkillUserDataList();
				if(supportSkillDataList != null)
				{
					for(int i = 0; i < supportSkillDataList.Count; i++)
					{
						skill = new AppQuestEndRequest.Argument.WaveTryUnitList.stSkill();
						if(supportSkillDataList[i] != null)
						{
							skill.id = supportSkillDataList[i].GetMasterData().GetId();
							skill.level = supportSkillDataList[i].GetAddNum();
						}
						unit_list.support_skill_list.Add (skill);
					}
				}

				unit_list.process_info = new List<AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo>();
				for (int i = 0; i < info.Value.process.GetCount (); i ++) {
					unit_list.process_info.Add (new AppQuestEndRequest.Argument.WaveTryUnitList.ProcessInfo ());
					for (int j = 0; j < info.Value.process [i].input.GetCount (); j ++) {
						unit_list.process_info [i].input_info.Add (info.Value.process [i].input [j]);
					}
				}
			
				arg.wave_try_unit_list.Add (unit_list);
			
				mCount ++;
			}
		}
		
		// MVP を指定する
		int mvpIndex = AppBattleData.GetMVPUnitIndex();

		// Every unit in the controller is listed with its experience. Only the unit at the MVP
		// index gets mvp_flg 1.
		arg.unit_list = new List<AppQuestEndRequest.Argument.UnitList>();
		for(int i = 0; i < AppBattleObject.GetUnitController().GetUnitCount(); i ++ ){
			AppQuestEndRequest.Argument.UnitList unit_list = new AppQuestEndRequest.Argument.UnitList();
			unit_list.unit_id = AppBattleObject.GetUnitController().GetUnit(i).GetUnitUserData().GetUserUnitId();
			unit_list.mvp_flg = (mvpIndex == i ? 1 : 0);
			unit_list.exp = AppBattleData.GetUnitExp(i);
			arg.unit_list.Add( unit_list );
		}
		
		// The reply arrives through Response, and the handle is kept for that lookup.
		m_request_handle = AppMenuReqHttpSequencer.Instance().Request( request, 
                                                                        AppHttpSequencer.eSequenceType.InGame,
                                                                        Response,
																		false );
		
		// 結果画面再開用データ作成
		AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.PreResult);
		
		GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFilterType.Alpha,GlobalMenu.eFrontFilterFlgID.Http);
		
		// Until Response changes this state, Execution does nothing.
		m_state = eState.WaitResponse;
	}
    
	private void Response()
	{
		// Errors keep the state at WaitResponse and save WaveResultOfError resume data. The code
		// then chooses a retry, a message box or an exit section.
		if (AppMenuReqHttpSequencer.Instance().IsError(m_request_handle))
		{
			// 中断再開用データ作成
			AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.WaveResultOfError);

			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_handle, out info);
			
			string errCode = info.httpInfo.httpSeq.GetErrCode();
			
			// リトライ分岐追加
			if( errCode == aeHttpResult.eCode.N0001.ToString())
			{
				// N0001 requests this section again instead of ending.
				RequestChangeSection((int)AppBattleSectionController.eSection.RequestResult);
			}
			else if( errCode == aeHttpResult.eCode.E1211.ToString())
			{
				// 中断再開用データ削除
				AppBattleData.DeleteResumeData();

				// E1211 deletes the resume data before showing its message; E1212 below keeps it.
				AppMessageBox.ShowOK( string.Empty,
				                     string.Format(AppLocalize.GetInstance().GetMsg(5120),errCode),
				                     new AppMessageBox.stButton(UnkownError,
				                                                AppMessageBox.stButton.eType.OK,
				                                                false),
				                     new AppMessageBox.stBoxState("ScaleStart"));
			}
			else if( errCode == aeHttpResult.eCode.E1212.ToString())
			{
				AppMessageBox.ShowOK( string.Empty,
				                     string.Format(AppLocalize.GetInstance().GetMsg(5116),errCode),
				                     new AppMessageBox.stButton(UnkownError,
				                                                AppMessageBox.stButton.eType.OK,
				                                                false),
				                     new AppMessageBox.stBoxState("ScaleStart"));
			}
			else if( errCode == aeHttpResult.eCode.INNER_RES_REGIST_DATA_FAILED.ToString())
			{
				// A failure to register data leads to the disk-full exit section.
				RequestChangeSection((int)AppBattleSectionController.eSection.ExitDiskFull);
			}
			else if( errCode == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
			{
				// Goes straight to the error exit without showing a message.
				UnkownError();
			}
			else
			{
				AppMessageBox.ShowOK( string.Empty,
				                     string.Format(AppLocalize.GetInstance().GetMsg(1900),errCode),
				                     new AppMessageBox.stButton(UnkownError,
				                                                AppMessageBox.stButton.eType.OK,
				                                                false),
				                     new AppMessageBox.stBoxState("ScaleStart"));
			}
			GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
		}
		else
		{
			AppMenuReqHttpSequencer.sReqInfo info = new AppMenuReqHttpSequencer.sReqInfo();
			AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_request_handle, out info);

			// The sequencer stores the request object, and its result now holds the server reply.
			AppQuestEndRequest request = (AppQuestEndRequest)info.httpInfo.request;

			// ドロップアイテムを登録
			AppBattleData.SetBattleResultResumeData( request.GetResult() );
			
			// 中断再開用データ作成
			AppBattleData.CreateResumeData(AppBattleResumeDataContainer.eResumeLocation.DemoEnd);

			// From the next call on, Execution switches to the section in m_change_section.
			m_state = eState.End;
		}
        
        // Called after both the error and the success path.
        OnResponse();
	}
    
    /// <summary>
    /// Empty hook run at the end of both response callbacks; derived sections can override it.
    /// </summary>
    protected virtual void OnResponse()
    {
        
    }
    
	//エラー時の遷移
	private void UnkownError()
	{
		// Every error message box calls this as its OK callback, and INNER_RES_TO_TITLE calls it
		// directly, so all those paths end in the ExitError section.
		RequestChangeSection((int)AppBattleSectionController.eSection.ExitError);
	}

    //ピースデータを削除
    private void ReleasePieceStock()
    {
        // Nulls the piece stock array. Calling it again, or when no array is set, does nothing.
        if( m_piece_stock != null )
        {
            m_piece_stock = null;
        }
    }
}
