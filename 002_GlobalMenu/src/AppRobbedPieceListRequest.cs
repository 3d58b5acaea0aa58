/*
 * Downloads the list of pieces taken from the player in battles and uses it to decide whether to
 * show a notice. DoneHandle parses a success reply into a Result of battle-date and piece-id
 * pairs. IsRobbed compares the newest battle date, converted to Unix time and cut to 31 bits, with
 * the value saved under the game.piece_robbed progress key. RobbedCheckDone writes that same value
 * back, so the notice fires again only after a newer date arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * @~japanese
 * 奪われた覇王の駒のリクエストクラス.
 */
// Download /pvp/robbed_piece_list
public class AppRobbedPieceListRequest : AppHttpRequestBase
{
	// 戻ってきたデータのストレージ
	private Result m_result;

	/// <summary>
	/// One entry holding the battle date string as sent and the piece id. Clearing it resets them
	/// to an empty string and 0.
	/// </summary>
	public class ResultPieceBattle : aeBase
	{
		private string m_battle_date;
		private int m_piece_id;
		public ResultPieceBattle(){}

		public override void Dispose(){
			InnerClear();
			base.Dispose();
		}
		public void Clear(){
			InnerClear();
		}

		public void InnerClear(){
			m_battle_date = string.Empty;
			m_piece_id = 0;
		}
		/**
		 * データ取り出し.
		 */
		public string GetBattleDate(){
			return m_battle_date;
		}
		/**
		 * データ設定.
		 */
		public void SetBattleDate(string battle_date){
			m_battle_date = battle_date;
		}
		/**
		 * データ取り出し.
		 */
		public int GetPieceId(){
			return m_piece_id;
		}
		/**
		 * データ設定.
		 */
		public void SetPieceId(int piece_id){
			m_piece_id = piece_id;
		}

	}
	
	/**
	 * 結果格納
	 */
	public class Result : aeBase
	{
		// 結果
		private List<ResultPieceBattle> 		m_piece_battle_list;

		/// <summary>
		/// The list is created once here and filled by the parser. Clear deep-clears it through
		/// AppDataUtil, and Dispose also drops the reference.
		/// </summary>
		public Result(){
			m_piece_battle_list = new List<ResultPieceBattle>();
		}

		public override void Dispose(){
			InnerClear();
			m_piece_battle_list = null;
			base.Dispose();
		}
		public void Clear(){
			InnerClear();
		}

		public void InnerClear(){
			AppDataUtil.SafeDeepClearData(m_piece_battle_list);
		}

		public List<ResultPieceBattle> GetPieceBattleList(){
			return m_piece_battle_list;
		}
	}

	/**
	 * コンストラクタ.
	 */
	public AppRobbedPieceListRequest() {
	}
	/**
	 * 処理が終わった時に消しに来る時用
	 */
	public override void Dispose()
	{
		// The result is cleared, not disposed, before the reference is dropped.
		if(m_result != null){
			m_result.Clear();
			m_result = null;
		}
		base.Dispose();
	}

	public override void Create(AppHttpResponseBase response, bool without_run = false)
	{
		Dictionary<string,object> rqs_param = new Dictionary<string, object>();

		SetupRequestCommonParams(rqs_param);

		Create(response,"/pvp/robbed_piece_list",rqs_param,without_run);
	}

	/**
	 * データ取り出し.
	 */ 
	public Result GetResult() {
		return m_result;
	}

	// レスポンスを受けて通信が無時終了した時に呼ばれます.
	protected override void DoneHandle(object data) {
		// Parsed with eMustExists.True; any other code keeps the previous result.
		if ( aeHttpResult.eCode.S0000.ToString().Equals(m_error) ) {
			if  ( data != null ) {
				// 結果の格納.
				m_result = UnserializeFromRobbedPieceListResponse(data, AppDataConst.eMustExists.True);
			}
		}
		base.DoneHandle(data);
	}

	/**
	 * レスポンス内容から値を設定.
	 */
	static public Result UnserializeFromRobbedPieceListResponse(object src_data, AppDataConst.eMustExists must_exists)
	{
		Result dst_data = new Result();
		
		aeJson.aeJsonData src_json = src_data as aeJson.aeJsonData;
		aeJson.aeJsonData src_data_result = src_json["result"];

		// 格納
		List<ResultPieceBattle> piece_battle_list = dst_data.GetPieceBattleList();
		piece_battle_list.Clear();

		aeJson.aeJsonData src_data_piece_battle_list = AppDataUtil.GetJsonValue(src_data_result, "piece_battle_list", must_exists);
		// Each array element becomes one ResultPieceBattle, in reply order.
		for(int i = 0; i < AppDataUtil.GetSafeCount(src_data_piece_battle_list); ++i)
		{
			aeJson.aeJsonData src_data_piece_battle = src_data_piece_battle_list[i];

			ResultPieceBattle result_info = new ResultPieceBattle();

			result_info.SetBattleDate( AppDataUtil.GetStringValue(src_data_piece_battle, "battle_date", must_exists ) );
			result_info.SetPieceId( AppDataUtil.GetIntValue(src_data_piece_battle, "piece_id", must_exists ) );

			piece_battle_list.Add(result_info);
		}

		return dst_data;
	}

	// ----------------------------------------------------
	// ローカル通知用のセッター＆ゲッター.
	// ----------------------------------------------------

	/**
	 * 奪われた恐れのある駒が発生した
	 * 呼ばれる場所は戻ってきた場所Doneのみ.
	 */
	public bool IsRobbed()
	{
		// Returns false when there is no result or the list is empty. Otherwise it returns true
		// whenever the stored progress differs from the trimmed time of the newest date.
		bool ret = false;
		// まず今残っている通知が無いか.
		if (m_result == null){
			return ret;
		}
		// 残っている奴の中で最上位.
		List<ResultPieceBattle> result_piece_battle_list = m_result.GetPieceBattleList();
		string latest_date = InnerGetLatestDate(result_piece_battle_list);
		if (latest_date != null){
			int check_date = AppApplicationManager.GetUserDataInstance().GetTutorialContainer().GetProgress("game.piece_robbed");
			// チュートリアルで保持している恐れのある日付と降ってきた日付と差がある
			if(check_date != InnerTrimmedVal(AppDataUtil.ToUnixTimeFrom(latest_date))){
				ret = true;
			}
		}

		return ret;
	}

	/**
	 * 通知を出しにいったタイミング(リストを開いた直後に呼ばれる用のもの)
	 */
	public void RobbedCheckDone()
	{
		if (m_result == null){
			// 来てないと何にもしない.
			return;
		}
		List<ResultPieceBattle> result_piece_battle_list = m_result.GetPieceBattleList();
		string latest_date = InnerGetLatestDate(result_piece_battle_list);
		if (latest_date != null){
			// Posts the same trimmed value that IsRobbed compares, which makes IsRobbed false
			// until a newer date appears.
			AppApplicationManager.GetUserDataInstance().GetTutorialContainer().PostProgress("game.piece_robbed", InnerTrimmedVal(AppDataUtil.ToUnixTimeFrom(latest_date)));
		}

	}

	/**
	 * 最新の日付を取り出す.
	 */
	static private string InnerGetLatestDate(List<ResultPieceBattle> piece_battle_list){
		// Picks the greatest date string by CompareTo, which is culture-sensitive. That is the
		// latest date only if the strings sort in time order. Returns null for an empty list.
		string result = null;
		foreach (ResultPieceBattle battle in piece_battle_list){
			if (result == null){
				result = battle.GetBattleDate();
			}else{
				// StringCompareで比較をする
				if(result.CompareTo(battle.GetBattleDate()) < 0){
					result = battle.GetBattleDate();
				}
			}
		}
		return result;
	}

	/**
	 * 下位31ビットを取り出す.
	 */
	static private int InnerTrimmedVal(long val){
		// Keeps the low 31 bits so the value fits a non-negative int. For example, 0x100000005
		// becomes 5, while Unix seconds below 2^31 pass through unchanged.
		return (int)(val & 0x7fffffff);
	}

}
