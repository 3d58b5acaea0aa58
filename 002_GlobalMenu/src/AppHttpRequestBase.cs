/*
 * Sends one HTTP POST per request object and turns the server's reply into local database changes
 * before a response listener is notified. Creating a request registers it with the request manager
 * and fixes its URL, listener, key and a copy of its parameters; running it starts a coroutine
 * that MessagePack-packs the parameters, AES-encrypts them when a key is set, Base64-encodes them
 * and polls WWW while animating the indicator window. Parse reverses that encoding, reads
 * result_code and the server time, then starts a second coroutine that applies each table's
 * insert, update and delete lists to SQLite, stages the affected user records in shared lists,
 * reloads the touched tables and only then calls DoneHandle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

using UnityEngine;

using Mono.Data.Sqlite;
using aeLocalDb;
using aeJson;
using aeCryptography;
using aeUnityEngine;

using MiniMessagePack;

/// <summary>
/// リクエストベースクラス
/// </summary>
public class AppHttpRequestBase : aeHttpRequestBase
{
	/// <summary> リクエスト時のタイムアウト時間(秒) </summary>
	protected const float TIME_OUT = 40.0f;

	/// <summary> キーサイズ </summary>
	protected const int KEY_SIZE = 128;

	/// <summary> ブロックサイズ </summary>
	protected const int BLOCK_SIZE = 128;

	/// <summary> 暗号化モード </summary>
	protected const System.Security.Cryptography.CipherMode CIPHER_MODE = System.Security.Cryptography.CipherMode.ECB;

	/// <summary> パディングモード </summary>
	protected const System.Security.Cryptography.PaddingMode PADDING_MODE = System.Security.Cryptography.PaddingMode.Zeros;

	/// <summary> インサートデータ件数 </summary>
	public const int RECS_AT_ONCE_INS = 4;
	
	/// <summary> アップデートデータ件数 </summary>
	public const int RECS_AT_ONCE_UPD = 4;
	
	/// <summary> デリートデータ件数 </summary>
	public const int RECS_AT_ONCE_DEL = 4;

	/// <summary> リクエスト時のパラメータを退避 </summary>
	protected Dictionary<string, object> m_copied_request_params = null;

	/// <summary> データ取得時の通知先 </summary>
	protected AppHttpResponseBase m_response_listener = null;

	/// <summary> サーバに渡す暗号化文字列 </summary>
	protected string m_cryption_key = null;

	/// <summary> コルーチンインスタンス </summary>
	protected aeCoroutine m_coroutine1 = null;

	/// <summary> コルーチンインスタンス </summary>
	protected aeCoroutine m_coroutine2 = null;

	/// <summary> インジケータ更新中か </summary>
	protected bool m_indicator_updating = true;

	/// <summary> 暗号化初期ベクター </summary>
	protected readonly byte[] IV = new byte[]
		{
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
			0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
		};

	/// <summary> ゼロ詰めデータ </summary>
	protected readonly byte[] ZERO_PADDING_BYTES = new byte[]
		{
			0x00
		};

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AppHttpRequestBase()
	{
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void Dispose()
	{
		// The copied parameter dictionary exists only after Create received fields or the request
		// was packed, so it may still be null here.
		if (m_copied_request_params != null) {
			m_copied_request_params.Clear();
		}
		base.Dispose();
	}

	/// <summary>
	/// リクエストを生成
	/// 派生クラスで中身を実装する
	/// </summary>
	public virtual void Create( AppHttpResponseBase response, bool without_run = false )
	{
		
	}

	/// <summary>
	/// リクエストを生成
	/// </summary>
	public void Create( AppHttpResponseBase response, string url, Dictionary<string, object> fields, bool without_run )
	{
		// CreateWithoutRun always runs first so that registration, URL, listener and key are in
		// place; when without_run is true the caller must call RunAlreadyCreatedRequest later to
		// actually send.
		CreateWithoutRun( response, url, fields );
		if( ! without_run ){
			RunAlreadyCreatedRequest();
		}
	}

	/// <summary>
	/// リクエストを生成
	/// </summary>
	private void CreateWithoutRun( AppHttpResponseBase response, string url, Dictionary<string, object> fields )
	{
		// Registration with the manager happens before any state is set, and the state starts at
		// Init until RunAlreadyCreatedRequest moves it to Run.
		aeHttpRequestManager.GetInstance().Add( this );
		m_state = eState.Init;

		// The relative url is appended to the base from GetBaseUrl, so callers pass only the path
		// after the index.php/ segment.
		m_url = GetBaseUrl() + url;
		m_response_listener = response;
		// The key is captured once here; GetRequestData and Parse both read this field, so a later
		// key change in the manager does not affect this request.
		m_cryption_key = GetCryptianKey();

		// The caller's dictionary is copied entry by entry, so later changes to it do not change
		// what is sent; values are the same object references. With null fields the field stays
		// null and PackRequestParams creates it.
		if( fields != null ){
			m_copied_request_params = new Dictionary<string, object>();
			foreach( KeyValuePair<string, object> pair in fields ){
				m_copied_request_params.Add( pair.Key, pair.Value );
			}
		}
	}

	/// <summary>
	/// 実行前に作成されているリクエストを実行する.
	/// </summary>
	public void RunAlreadyCreatedRequest()
	{
		// State becomes Run before the coroutine starts; the coroutine's game object is marked to
		// survive scene loads and Request deletes it when it ends.
		m_state = eState.Run;
		m_coroutine1 = aeCoroutine.Execution( Request() );
		aeGameObject.DontDeleteOnLoad( m_coroutine1.GetGameObject() );
	}

	/// <summary>
	/// 暗号化文字列の取得
	/// </summary>
	protected virtual string GetCryptianKey()
	{
		// Subclasses can override this; returning null or an empty string makes GetRequestData
		// send plain Base64 without encryption.
		return aeHttpRequestManager.GetCryptianKey();
	}

	/// <summary>
	/// URLベースの取得
	/// </summary>
	protected virtual string GetBaseUrl()
	{
		// The index.php/ segment is added only when the server URL does not already contain it, so
		// it never appears twice.
		string index_str = aeHttpRequestManager.GetGameServerURL().Contains("index.php/") ? string.Empty : "index.php/";
		return aeHttpRequestManager.GetGameServerURL() + index_str;
	}

	/// <summary>
	/// リクエストの送信データを取得
	/// </summary>
	protected string GetRequestData( byte[] val )
	{
		string ret_val;
		// With no key the packed bytes are only Base64-encoded; otherwise they are AES-encrypted
		// with the class's key size, block size, padding and mode, then Base64-encoded.
		if (!string.IsNullOrEmpty(m_cryption_key)) {
			ret_val = Convert.ToBase64String(aeAES.Encrypt(val, m_cryption_key, IV, KEY_SIZE, BLOCK_SIZE, PADDING_MODE, CIPHER_MODE));
		} else {
			ret_val = Convert.ToBase64String(val);
		}
		return ret_val;
	}

	/// <summary>
	/// リクエストパラメータをパック
	/// </summary>
	protected byte[] PackRequestParams( Dictionary<string, object> request_params )
	{
		MiniMessagePacker packer_ = new MiniMessagePacker();
		// Created here when Create got no fields, so that FILLER can still be added.
		if (m_copied_request_params == null) {
			m_copied_request_params = new Dictionary<string, object>();
		}
		// バイナリサイズが小さすぎるとサーバ側でエラーになるため、ダミーの値を追加する
		if (!m_copied_request_params.ContainsKey("FILLER")) {
			// FILLER is added only if absent, and because it goes into the stored copy it stays
			// there for any later packing of the same request.
			m_copied_request_params.Add("FILLER", 1);	// dummy
		}
		// サーバ側での展開時に末尾でエラーにならないよう、ゼロ詰めデータをくっつける。
		byte[] buffer_ = packer_.Pack( m_copied_request_params );
		// One byte from ZERO_PADDING_BYTES is appended, so the payload is the packed length plus
		// one.
		buffer_ = aeUtillity.ArrayMerge<byte>( buffer_, ZERO_PADDING_BYTES );
		return buffer_;
	}

	/// <summary>
	/// レスポンスパラメータをアンパック
	/// </summary>
	protected object UnPackResponseParams( byte[] response_bytes )
	{
		MiniMessagePacker packer_ = new MiniMessagePacker();
		// Unpack yields a plain object graph; Parse converts it to aeJsonData afterwards.
		return packer_.Unpack( response_bytes );
	}

	/// <summary>
	/// 非同期リクエストの送信処理
	/// </summary>
	protected override IEnumerator Request()
	{
		// リトライ回数を初期化
		m_retry_count = 0;

		// 送信データの作成
		m_form = new WWWForm();
		// PackRequestParams packs the m_copied_request_params field itself, which is the same
		// dictionary passed here.
		byte[] data_ = PackRequestParams( m_copied_request_params );
		// The server receives everything as one form field named params holding the Base64 text.
		m_form.AddField( "params", GetRequestData( data_ ) );

		// インジケータＷＩＮＤＯＷのアニメ用生成
		m_progress = 0.0f;
		// progress_minus starts at 1 and decays each frame, adding a fake lead to the displayed
		// progress.
		float progress_minus = 1f;
		// The indicator is touched only when the sequencer reports this request owns the indicator
		// window; the first call also resets the window's lagged value to 0.
		if (AppHttpSequencer.GetInstance().IndicatorWindowWasUsedByMyself()) {
			SetIndicatorData(m_progress, true);
		}

		// 1フレームYieldを挟む
		yield return 0;

		// 通信用
		using (WWW www = new WWW( m_url, m_form.data )) {
			float start_time = aeTime.GetTime();
			bool is_done;

			// is_done is assigned in the loop condition so that after a timeout break it still
			// holds false, which the error check below relies on.
			while( !( is_done = www.isDone ) ){
				float now_time = aeTime.GetTime();
				if( now_time - start_time >= TIME_OUT ){
					break;
				}
				float cur_progress = www.progress;
				if (m_progress != cur_progress) {
					m_progress = cur_progress;
					start_time = aeTime.GetTime();
				}

				// インジケータＷＩＮＤＯＷのアニメ用更新
				if (AppHttpSequencer.GetInstance().IndicatorWindowWasUsedByMyself()) {
					// After n frames progress_minus is 0.996 to the power n, so the shown value is
					// real progress plus 1 minus that; with no real progress it reads about 0.33
					// after 100 frames and 0.5 after about 173 frames, then is clamped to 0..1.
					progress_minus *= 0.996f;	// 最初の数秒は0.5速く動かして受信中リッチに見せたい
					float presudo_progress = m_progress + 1f - progress_minus;
					if (presudo_progress <= 0f) {
						presudo_progress = 0f;
					}
					else if (presudo_progress >=1f) {
						presudo_progress = 1f;
					}
					SetIndicatorData(presudo_progress, false);
				}

				yield return 0;
			}

			// Progress is forced to 1 whether the request finished or timed out, so the indicator
			// always ends full.
			m_progress = 1f;
			// インジケータＷＩＮＤＯＷのアニメ用更新
			if (AppHttpSequencer.GetInstance().IndicatorWindowWasUsedByMyself()) {
				SetIndicatorData(m_progress, false);
			}

			// 1フレームYieldを挟む
			yield return 0;

			// A timeout or a non-empty WWW error both report INNER_RES_NO_RESPONSE with null data;
			// the WWW object is handed to the sequencer for disposal instead of being disposed
			// here.
			if( !is_done || ( www.error != null && www.error != string.Empty ) ){
				m_error = aeHttpResult.eCode.INNER_RES_NO_RESPONSE.ToString();
				DoneHandle( null );

				// WWWインスタンスの削除要求を出す
				AppHttpSequencer.GetInstance().AddWwwDisposer( www );

			} else {
				// セッションIDを応答ヘッダから取得する
				aeHttpRequestManager.GetInstance().CopySustainHeaderFrom( www.responseHeaders );
				// Sustained headers such as the session id are copied before Parse so they are in
				// the manager before any listener code runs.
				Parse( www.bytes );
				www.Dispose();
			}
		}

		// Only the sending coroutine is removed here; a second coroutine started by Parse keeps
		// running on its own game object.
		if( m_coroutine1 != null ){
			aeGameObject.Delete( m_coroutine1.GetGameObject() );
			m_coroutine1 = null;
		}
	}

	/// <summary>
	/// インジケータWINDOWのパーセント数値を設定
	/// </summary>
	public void SetIndicatorData(float percent, bool init_clear=false) {
		// 更新禁止なら
		if (!m_indicator_updating) {
			// m_indicator_updating starts true and nothing in this class changes it, so this exit
			// depends on subclasses or other code.
			return;
		}

		// 当該WINDOWのリソースを取得
		AppWindowIndicatorComponent w = AppMessageBox.GetIndicatorWindow();
		// The shown value is the average of the new percent and the window's lagged value; for
		// example percent 0.8 with a lagged 0.4 displays 0.6, and after a clear the first call
		// shows half the real value.
		if (init_clear) {
			w.SetTmpPercent2(0f);
		}

		// 当該WINDOWの実カウンタ値
		float tmp_percent_1 = percent;
		// 当該WINDOWのラグ付きのカウンタ値
		float tmp_percent_2 = w.GetTmpPercent2();

		// 当該WINDOWにパーセント数値をセット
		w.SetTmpPercent1(tmp_percent_1);
		// これからの実カウンタ値をラグ付きのカウンタ値にしておく
		tmp_percent_1 = (tmp_percent_1 + tmp_percent_2) * 0.5f;
		// インジケータをアップデート
		AppMessageBox.SetIndicatorData(string.Empty, w.GetCurrentCount(), w.GetMaxCount(), tmp_percent_1);
	}

	/// <summary>
	/// データの解析
	/// </summary>
	protected override bool Parse( byte[] bytes )
	{
		// 取得したデータを復号してアンパック
		object response_params_;
		// The body is treated as UTF-8 Base64 text; any failure in decoding, decrypting or
		// unpacking leaves response_params_ null instead of throwing.
		try {
			byte[] buffer_ = Convert.FromBase64String( Encoding.UTF8.GetString( bytes ) );
			byte[] decrypted_buffer_ = aeAES.Decrypt( buffer_, m_cryption_key, IV, KEY_SIZE, BLOCK_SIZE, PADDING_MODE, CIPHER_MODE );
			response_params_ = UnPackResponseParams( decrypted_buffer_ );
		} catch( Exception ) {
			response_params_ = null;
		}

		// JSONデータに変換
		aeJsonData data_;
		try {
			// A conversion exception is also caught, so every malformed reply ends in the single
			// null check below.
			if( response_params_ != null ){
				data_ = AppDataUtil.ConvertFromMessagePackObjectToJsonData( response_params_ );
			} else {
				data_ = null;
			}
		} catch( Exception ){
			data_ = null;
		}

		// Casting to object makes this a plain reference check, bypassing any equality operator
		// aeJsonData defines; a null result reports P0000 and notifies the listener with null
		// data.
		if( (object)data_ == null ){
			m_error = aeHttpResult.eCode.P0000.ToString();
			DoneHandle( null );
		} else {
			// エラーコード取得
			if( data_.IsExistProperty("result_code") ){
				// A reply without result_code is treated as P0000 just like an undecodable one,
				// but its data is still processed.
				m_error = (string)data_["result_code"];
			} else {
				m_error = aeHttpResult.eCode.P0000.ToString();
			}

			// サーバー日時を確認する
			string sv_current_datetime = null;
			DateTime sv_parsed_datetime;
			// An unparseable server_datetime is ignored silently and the snapshot keeps its
			// previous value.
			if (data_.IsExistProperty("server_datetime")) {
				sv_current_datetime = (string)data_["server_datetime"];
				// 一端parseしてみる
				if (DateTime.TryParse(sv_current_datetime, out sv_parsed_datetime)) {
					// サーバ時間スナップショットに取り込む
					Type req_type = this.GetType();
					// Every successful reply with a valid time updates the snapshot; only login
					// replies also reset the day-change timer.
					AppNetDataContainer.GetInstance().SetSnapshotServerTime(sv_parsed_datetime);

					// ログインレスポンスの場合のみ、基準時間監視サムのリセット
					if (req_type.Equals(typeof(AppRequestLogin))) {
						AppNetDataContainer.GetInstance().ResetTimeForDayChange();
					}
				}
			}

			// 非同期でなんやかんやして永続化処理を実行
			m_coroutine2 = aeCoroutine.Execution( PrepareDoneHandleCoroutine( data_ ) );
			// DoneHandle is deferred to this coroutine, so the listener sees the reply only after
			// the local database has been updated.
			aeGameObject.DontDeleteOnLoad( m_coroutine2.GetGameObject() );
		}

		// Always true; failure is reported only through m_error and the listener.
		return true;
	}

	/// <summary>
	/// Disposeされる前に片付ける
	/// </summary>
	protected virtual IEnumerator PrepareDoneHandleCoroutine( object data )
	{
		// Applies the reply in order: service status from result, then per-table insert, update
		// and delete lists, then a reload of every touched table from SQLite, then DoneHandle. It
		// yields a frame before each database write so the work spreads over frames.
		aeLocalDbManager dbman = aeLocalDbManager.GetInstance();
		aeJsonData response_data = (aeJsonData)data;

		Dictionary<string, aeJsonData> temporary_table_dict = new Dictionary<string, aeJsonData>();

		// Without a result object no table is touched and DoneHandle is called at once with the
		// reply.
		if (response_data.IsExistProperty("result")) {
			aeJsonData result = response_data["result"];

			// Maintenance title and message are optional fields and are stored on the shared
			// service-availability object.
			if (result.IsExistProperty("maintenance")) {
				aeJsonData maintenance = result["maintenance"];
				AppServiceAvailable service_available = AppApplicationManager.GetServiceAvailable();
				string title = AppDataUtil.GetStringValue(maintenance, "title", AppDataConst.eMustExists.False);
				service_available.SetMaintenanceTitle(title);
				string message = AppDataUtil.GetStringValue(maintenance, "message", AppDataConst.eMustExists.False);
				service_available.SetMaintenanceMessage(message);
			}
			if (result.IsExistProperty("stop_service")) {
				aeJsonData stop_service = result["stop_service"];
				AppServiceAvailable service_available = AppApplicationManager.GetServiceAvailable();
				int buy_diamond = AppDataUtil.GetIntValue(stop_service, "buy_diamond", AppDataConst.eMustExists.False);
				// Each stop_service flag disables a feature when nonzero; for example buy_diamond
				// 1 sets purchasing disabled, while 0 enables it.
				service_available.SetBuyDiamondEnable(buy_diamond == 0);
				int use_diamond = AppDataUtil.GetIntValue(stop_service, "use_diamond", AppDataConst.eMustExists.False);
				service_available.SetUseDiamondEnable(use_diamond == 0);
				int pvp = AppDataUtil.GetIntValue(stop_service, "pvp", AppDataConst.eMustExists.False);
				service_available.SetPvpEnable(pvp == 0);
				int pvp_piece = AppDataUtil.GetIntValue(stop_service, "pvp_piece", AppDataConst.eMustExists.False);
				service_available.SetPvpPieceEnable(pvp_piece == 0);
			}

			if (result.IsExistProperty("table_list")) {
				aeJsonData table_list = result["table_list"];
				AppUserData org_user_data = AppApplicationManager.GetUserDataInstance();
				// user_data_management is read with the indexer rather than a property check; its
				// entries give the per-table update time stored after a successful import.
				aeJsonData user_data_management = table_list["user_data_management"];
				// Tables are processed one at a time in the order the reply's dictionary
				// enumerates them.
				foreach (DictionaryEntry de in (IDictionary)table_list) {
					string table_name = (string)de.Key;
					aeJsonData table_value = (aeJsonData)de.Value;

					// The management entry itself is skipped; every other table is recorded in
					// temporary_table_dict so it is reloaded from the database afterwards.
					if (table_name.Equals("user_data_management")) {
						// nothing to do
					} else {
						// レスポンスパラメータ格納場所に退避
						temporary_table_dict[table_name] = table_value;

						// 一時変数初期化
						bool import_failed = false;

						// 各テーブルレコード追加
						if (table_value.IsExistProperty("insert_record")) {
							// For the four user tables each inserted record is deserialized and
							// added to the shared insert list before the database write; other
							// tables go only to the database.
							aeJsonData table_data_list = table_value["insert_record"];
							if ("user_unit".Equals(table_name)) {
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppUnitUserData tmp_user_data = new AppUnitUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									AppApplicationManager.GetComInsUnitUserDataList().Add(tmp_user_data);
									ct++;
								}
							}
							else if ("user_ability".Equals(table_name)) {
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppAbilityUserData tmp_user_data = new AppAbilityUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									AppApplicationManager.GetComInsAbilityUserDataList().Add(tmp_user_data);
									ct++;
								}
							}
							else if ("user_piece".Equals(table_name)) {
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppPieceUserData tmp_user_data = new AppPieceUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									AppApplicationManager.GetComInsPieceUserDataList().Add(tmp_user_data);
									ct++;
								}
							}
							else if ("user_item".Equals(table_name)) {
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppItemUserData tmp_user_data = new AppItemUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									AppApplicationManager.GetComInsItemUserDataList().Add(tmp_user_data);
									ct++;
								}
							}

							// One frame passes before each database batch write for this table.
							yield return 0;
							// A failure only marks import_failed, which skips this table's
							// update-time store; the update and delete steps still run.
							if (!InsertJsonDataUtil(table_name, table_data_list)) {
								import_failed = true;
							}
						}

						// 各テーブルレコード更新
						if (table_value.IsExistProperty("update_record")) {
							aeJsonData table_data_list = table_value["update_record"];
							// Only the record whose id equals the current user's is staged, and
							// the loop stops after it; the staged copy is cleared and refilled
							// from the in-memory user data, so it holds the values before this
							// update.
							if ("user_param".Equals(table_name)) {
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppUserData tmp_user_data = new AppUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									if (org_user_data.GetUserParamId() == tmp_user_data.GetUserParamId()) {
										bool found = false;
										// If that id is already staged from an earlier reply, the
										// new object is disposed so each id is staged only once.
										foreach (AppUserData prev_user_data in AppApplicationManager.GetComUpdUserDataList()) {
											if (prev_user_data.GetUserParamId() == tmp_user_data.GetUserParamId()) {
												found = true;
												break;
											}
										}
										if (!found) {
											tmp_user_data.Clear();
											tmp_user_data.CopyFromWithoutRelateClass(org_user_data);
											AppApplicationManager.GetComUpdUserDataList().Add(tmp_user_data);
										}
										else {
											AppDataUtil.DisposeData(tmp_user_data);
										}
										break;
									}
									ct++;
								}
							}
							else if ("user_diamond".Equals(table_name)) {
								// Same pattern for the diamond record, compared against the
								// current user's single diamond data.
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppDiamondUserData tmp_user_data = new AppDiamondUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									AppDiamondUserData diamond_data = org_user_data.GetDiamondUserData();
									if (diamond_data.GetUserDiamondId() == tmp_user_data.GetUserDiamondId() ) {
										bool found = false;
										foreach (AppDiamondUserData prev_user_data in AppApplicationManager.GetComUpdDiamondUserDataList()) {
											if (prev_user_data.GetUserDiamondId() == tmp_user_data.GetUserDiamondId()) {
												found = true;
												break;
											}
										}
										if (!found) {
											tmp_user_data.Clear();
											tmp_user_data.CopyFromWithoutRelateClass(diamond_data);
											AppApplicationManager.GetComUpdDiamondUserDataList().Add(tmp_user_data);
										}
										else {
											AppDataUtil.DisposeData(tmp_user_data);
										}
										break;
									}
									ct++;
								}
							}
							else if ("user_unit".Equals(table_name)) {
								// Each server record is looked up in the in-memory unit list; ids
								// not found there are not staged, and found ones are staged once
								// with the in-memory values.
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppUnitUserData tmp_user_data = new AppUnitUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									foreach (AppUnitUserData unit_data in org_user_data.GetUnitList()) {
										if (unit_data.GetUserUnitId() == tmp_user_data.GetUserUnitId()) {
											bool found = false;
											foreach (AppUnitUserData prev_user_data in AppApplicationManager.GetComUpdUnitUserDataList()) {
												if (prev_user_data.GetUserUnitId() == tmp_user_data.GetUserUnitId()) {
													found = true;
													break;
												}
											}
											if (!found) {
												tmp_user_data.Clear();
												tmp_user_data.CopyFromWithoutRelateClass(unit_data);
												AppApplicationManager.GetComUpdUnitUserDataList().Add(tmp_user_data);
											}
											else {
												AppDataUtil.DisposeData(tmp_user_data);
											}
											break;
										}
									}
									ct++;
								}
							}
							else if ("user_ability".Equals(table_name)) {
								// Same lookup and single staging as for units, against the ability
								// list.
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppAbilityUserData tmp_user_data = new AppAbilityUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									foreach (AppAbilityUserData ability_data in org_user_data.GetAbilityList()) {
										if (ability_data.GetUserAbilityId() == tmp_user_data.GetUserAbilityId()) {
											bool found = false;
											foreach (AppAbilityUserData prev_user_data in AppApplicationManager.GetComUpdAbilityUserDataList()) {
												if (prev_user_data.GetUserAbilityId() == tmp_user_data.GetUserAbilityId()) {
													found = true;
													break;
												}
											}
											if (!found) {
												tmp_user_data.Clear();
												tmp_user_data.CopyFromWithoutRelateClass(ability_data);
												AppApplicationManager.GetComUpdAbilityUserDataList().Add(tmp_user_data);
											}
											else {
												AppDataUtil.DisposeData(tmp_user_data);
											}
											break;
										}
									}
									ct++;
								}
							}
							else if ("user_piece".Equals(table_name)) {
								// Same lookup and single staging as for units, against the piece
								// list.
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppPieceUserData tmp_user_data = new AppPieceUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									foreach (AppPieceUserData piece_data in org_user_data.GetPieceList()) {
										if (piece_data.GetUserPieceId() == tmp_user_data.GetUserPieceId()) {
											bool found = false;
											foreach (AppPieceUserData prev_user_data in AppApplicationManager.GetComUpdPieceUserDataList()) {
												if (prev_user_data.GetUserPieceId() == tmp_user_data.GetUserPieceId()) {
													found = true;
													break;
												}
											}
											if (!found) {
												tmp_user_data.Clear();
												tmp_user_data.CopyFromWithoutRelateClass(piece_data);
												AppApplicationManager.GetComUpdPieceUserDataList().Add(tmp_user_data);
											}
											else {
												AppDataUtil.DisposeData(tmp_user_data);
											}
											break;
										}
									}
									ct++;
								}
							}
							else if ("user_item".Equals(table_name)) {
								// Same lookup and single staging as for units, against the item
								// list.
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppItemUserData tmp_user_data = new AppItemUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									foreach (AppItemUserData item_data in org_user_data.GetItemList()) {
										if (item_data.GetUserItemId() == tmp_user_data.GetUserItemId()) {
											bool found = false;
											foreach (AppItemUserData prev_user_data in AppApplicationManager.GetComUpdItemUserDataList()) {
												if (prev_user_data.GetUserItemId() == tmp_user_data.GetUserItemId()) {
													found = true;
													break;
												}
											}
											if (!found) {
												tmp_user_data.Clear();
												tmp_user_data.CopyFromWithoutRelateClass(item_data);
												AppApplicationManager.GetComUpdItemUserDataList().Add(tmp_user_data);
											}
											else {
												AppDataUtil.DisposeData(tmp_user_data);
											}
											break;
										}
									}
									ct++;
								}
							}

							yield return 0;
							// Staging happens before the write, so the shared lists are filled
							// even when this database update fails.
							if (!UpdateJsonDataUtil(table_name, table_data_list)) {
								import_failed = true;
							}
						}

						// 各テーブルレコード削除
						if (table_value.IsExistProperty("delete_record_id_list")) {
							// Delete entries are deserialized like records; matched in-memory
							// records are copied into the shared delete lists before the rows are
							// removed.
							aeJsonData table_data_list = table_value["delete_record_id_list"];
							if ("user_unit".Equals(table_name)) {
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppUnitUserData tmp_user_data = new AppUnitUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									foreach (AppUnitUserData unit_data in org_user_data.GetUnitList()) {
										if (unit_data.GetUserUnitId() == tmp_user_data.GetUserUnitId()) {
											bool found = false;
											foreach (AppUnitUserData prev_user_data in AppApplicationManager.GetComDelUnitUserDataList()) {
												if (prev_user_data.GetUserUnitId() == tmp_user_data.GetUserUnitId()) {
													found = true;
													break;
												}
											}
											if (!found) {
												tmp_user_data.Clear();
												tmp_user_data.CopyFromWithoutRelateClass(unit_data);
												AppApplicationManager.GetComDelUnitUserDataList().Add(tmp_user_data);
											}
											else {
												AppDataUtil.DisposeData(tmp_user_data);
											}
											break;
										}
									}
									ct++;
								}
							}
							else if ("user_ability".Equals(table_name)) {
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppAbilityUserData tmp_user_data = new AppAbilityUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									foreach (AppAbilityUserData ability_data in org_user_data.GetAbilityList()) {
										if (ability_data.GetUserAbilityId() == tmp_user_data.GetUserAbilityId()) {
											bool found = false;
											foreach (AppAbilityUserData prev_user_data in AppApplicationManager.GetComDelAbilityUserDataList()) {
												if (prev_user_data.GetUserAbilityId() == tmp_user_data.GetUserAbilityId()) {
													found = true;
													break;
												}
											}
											if (!found) {
												tmp_user_data.Clear();
												tmp_user_data.CopyFromWithoutRelateClass(ability_data);
												AppApplicationManager.GetComDelAbilityUserDataList().Add(tmp_user_data);
											}
											else {
												AppDataUtil.DisposeData(tmp_user_data);
											}
											break;
										}
									}
									ct++;
								}
							}
							else if ("user_piece".Equals(table_name)) {
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppPieceUserData tmp_user_data = new AppPieceUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									foreach (AppPieceUserData piece_data in org_user_data.GetPieceList()) {
										if (piece_data.GetUserPieceId() == tmp_user_data.GetUserPieceId()) {
											bool found = false;
											foreach (AppPieceUserData prev_user_data in AppApplicationManager.GetComDelPieceUserDataList()) {
												if (prev_user_data.GetUserPieceId() == tmp_user_data.GetUserPieceId()) {
													found = true;
													break;
												}
											}
											if (!found) {
												tmp_user_data.Clear();
												tmp_user_data.CopyFromWithoutRelateClass(piece_data);
												AppApplicationManager.GetComDelPieceUserDataList().Add(tmp_user_data);
											}
											else {
												AppDataUtil.DisposeData(tmp_user_data);
											}
											break;
										}
									}
									ct++;
								}
							}
							else if ("user_item".Equals(table_name)) {
								int ct = 0;
								while (ct < AppDataUtil.GetSafeCount(table_data_list)) {
									AppItemUserData tmp_user_data = new AppItemUserData();
									tmp_user_data.UnserializeFrom((IDictionary)table_data_list[ct], AppDataConst.eMustExists.False);
									foreach (AppItemUserData item_data in org_user_data.GetItemList()) {
										if (item_data.GetUserItemId() == tmp_user_data.GetUserItemId()) {
											bool found = false;
											foreach (AppItemUserData prev_user_data in AppApplicationManager.GetComDelItemUserDataList()) {
												if (prev_user_data.GetUserItemId() == tmp_user_data.GetUserItemId()) {
													found = true;
													break;
												}
											}
											if (!found) {
												tmp_user_data.Clear();
												tmp_user_data.CopyFromWithoutRelateClass(item_data);
												AppApplicationManager.GetComDelItemUserDataList().Add(tmp_user_data);
											}
											else {
												AppDataUtil.DisposeData(tmp_user_data);
											}
											break;
										}
									}
									ct++;
								}
							}

							yield return 0;
							// DeleteJsonDataUtil always returns true, so this check never marks
							// the table as failed.
							if (!DeleteJsonDataUtil(table_name, table_data_list)) {
								import_failed = true;
							}
						}

						// 更新日時が最新ならパラメータを格納
						if (!import_failed && user_data_management.IsExistProperty(table_name)) {
							// The update time is stored only when all steps for this table
							// succeeded and the management object lists the table, in which case
							// the value must exist.
							string latest = AppDataUtil.GetStringValue(user_data_management, table_name, AppDataConst.eMustExists.True);
							latest = AppDataUtil.CorrectDatetimeFormat(latest);
							AppNetDataContainer.GetInstance().SetUserTableDate(table_name, latest);
						}
					}
				}
				// Saved once after all tables, including when some of them failed.
				AppNetDataContainer.GetInstance().SaveDbNetData();
			}
		}

		// The reload runs only when at least one table other than user_data_management appeared in
		// the reply.
		if (temporary_table_dict.Count > 0) {
			// root_dataの雛型を作る
			aeJsonData root_data = aeJsonData.NewObjectJsonData();

			// 対象はユーザテーブルのみ
			Dictionary<string, AppRequestUserTables.eUserTableType> user_table_dict = AppRequestUserTables.GetUserTableDict();
			// User tables are rebuilt in the order of the user-table dictionary, each from a full
			// select of its local table, not from the reply's partial lists.
			foreach (KeyValuePair<string, AppRequestUserTables.eUserTableType> user_table_kvp in user_table_dict) {
				string table_name = user_table_kvp.Key;

				// ユーザテーブルならローカルDBから再構築する
				if (temporary_table_dict.ContainsKey(table_name)) {
					yield return 0;

					// ローカルDBから選択
					DataTable sel_recs = dbman.Select(null, table_name, null, null, null);
					aeJsonData table_data = aeJsonData.NewArrayJsonData();

					foreach (DataRow row in sel_recs.Rows) {
						aeJsonData rec_data = aeJsonData.NewObjectJsonData();
						foreach (KeyValuePair<string, object> pair in row) {
							aeJsonData col = AppDataUtil.ConvertFromPrimitiveToJsonData(pair.Value);
							// In user tables, columns whose value converts to null are left out of
							// the record.
							if ((object)col != null) {
								rec_data[pair.Key] = col;
							}
						}
						table_data.Add(rec_data);
					}

					// JSONに結合
					root_data[table_name] = table_data;

					// 一時退避用は削除
					temporary_table_dict.Remove(table_name);
				}
			}

			// 対象はユーザテーブル以外
			foreach (KeyValuePair<string, aeJsonData> tmp_table_kvp in temporary_table_dict) {
				// The remaining entries are non-user tables, since user tables were removed from
				// the dictionary above.
				string table_name = tmp_table_kvp.Key;
				DataTable sel_recs = null;
				yield return 0;

				// ローカルDBから選択
				try {
					// A SqliteException, for example a table absent from the local database, is
					// swallowed and that table is left out of root_data.
					sel_recs = dbman.Select(null, table_name, null, null, null);
				}
				catch (SqliteException sqle) {
					sqle.ToString();
				}
				if (sel_recs != null) {
					aeJsonData table_data = aeJsonData.NewArrayJsonData();

					foreach (DataRow row in sel_recs.Rows) {
						aeJsonData rec_data = aeJsonData.NewObjectJsonData();
						foreach (KeyValuePair<string, object> pair in row) {
							// Unlike user tables, null conversions are stored as they are here.
							rec_data[pair.Key] = AppDataUtil.ConvertFromPrimitiveToJsonData(pair.Value);
						}
						table_data.Add(rec_data);
					}

					// JSONに結合
					root_data[table_name] = table_data;
				}
			}

			// ここで処理しているのはサーバデータの永続化処理。アプリ永続化してあるサーバデータは別物なので気をつけて。
			AppRequestUserTables.UnserializeUserData(root_data);
		}

		// The listener receives the full reply object only after all database work above is done.
		DoneHandle( data );

		// Removes this coroutine's own game object once the listener has been notified.
		if( m_coroutine2 != null ){
			aeGameObject.Delete( m_coroutine2.GetGameObject() );
			m_coroutine2 = null;
		}

		yield break;
	}

	/// <summary>
	/// Json→Import処理
	/// </summary>
	/// <param name="table_name">テーブル名</param>
	/// <param name="table_data_list">Jsonデータ</param>
	protected bool ImportJsonDataUtil(string table_name, aeJsonData table_data_list) {
		// Replaces a table's contents with the given records through the inner method.
		bool result = false;
		result = InnerImportJsonDataUtil(table_name, table_data_list);
		return result;
	}

	/// <summary>
	/// Json→Import処理(実処理)
	/// </summary>
	private bool InnerImportJsonDataUtil(string table_name, aeJsonData table_data_list) {
		aeLocalDbManager dbman = aeLocalDbManager.GetInstance();
		int count = AppDataUtil.GetSafeCount(table_data_list);

		// データが無ければテーブルを空にする
		if (count <= 0) {
			bool truncated = false;
			try {
				dbman.BeginTransaction();
				dbman.TruncateData(table_name);
				truncated = true;
			}
			catch (Exception) {
				truncated = false;
			}
			finally {
				dbman.EndTransaction();
			}
			return truncated;
		}

		// The first batch holds only the first record, even if it is skipped for delete_flg; later
		// batches take up to four kept records. For nine kept records the batches are 1, 4 and 4.
		bool first = true;
		int idx = 0;
		while (idx < count) {
			aeJsonData recs = aeJsonData.NewArrayJsonData();
			int num = 0;
			while (idx < count && num < RECS_AT_ONCE_INS) {
				aeJsonData rec = table_data_list[idx];
				int delete_flg = AppDataUtil.GetIntValue(rec, "delete_flg", AppDataConst.eMustExists.False);
				if (delete_flg == 0) {
					recs.Add(rec);
					num++;
				}
				idx++;
				// 初回は1件のみ
				if (first) {
					break;
				}
			}

			// The table is truncated in its own transaction before the first batch; an exception
			// here is not caught and leaves the method.
			if (first) {
				try {
					dbman.BeginTransaction();
					dbman.TruncateData(table_name);
				}
				finally {
					dbman.EndTransaction();
				}
			}

			bool result = false;
			try {
				dbman.BeginTransaction();
				if (first) {
					// The first batch goes through ImportJsonData and later ones through
					// InsertJsonData.
					result = dbman.ImportJsonData(table_name, recs, false);
					first = false;
				}
				else {
					result = dbman.InsertJsonData(table_name, recs, false);
				}
			}
			catch (Exception) {
				result = false;
			}
			finally {
				dbman.EndTransaction();
			}
			// Returns false at the first failing batch without trying the rest.
			if (!result) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Json→Insert処理
	/// </summary>
	/// <param name="table_name">テーブル名</param>
	/// <param name="table_data_list">Jsonデータ</param>
	protected bool InsertJsonDataUtil(string table_name, aeJsonData table_data_list) {
		// Adds records through the inner method and returns its result.
		bool result = false;
		result = InnerInsertJsonDataUtil(table_name, table_data_list);
		return result;
	}

	/// <summary>
	/// Json→Insert処理(実処理)
	/// </summary>
	private bool InnerInsertJsonDataUtil(string table_name, aeJsonData table_data_list) {
		// Records with a nonzero delete_flg are skipped and each batch collects up to four kept
		// records; for six records where the second is flagged, the batches are records 1, 3, 4, 5
		// and then record 6.
		aeLocalDbManager dbman = aeLocalDbManager.GetInstance();
		int count = AppDataUtil.GetSafeCount(table_data_list);
		bool first = true;
		int idx = 0;
		while (idx < count) {
			aeJsonData recs = aeJsonData.NewArrayJsonData();
			for (int num = 0; idx < count && num < RECS_AT_ONCE_INS; idx++) {
				aeJsonData rec = table_data_list[idx];
				int delete_flg = AppDataUtil.GetIntValue(rec, "delete_flg", AppDataConst.eMustExists.False);
				if (delete_flg == 0) {
					recs.Add(rec);
					num++;
				}
			}

			bool result = false;
			try {
				dbman.BeginTransaction();
				if (first) {
					// Only the first batch tries InsertJsonData with true and falls back to
					// ImportJsonData when that fails; later batches use a plain insert.
					result = dbman.InsertJsonData(table_name, recs, true);
					if (!result) {
						result = dbman.ImportJsonData(table_name, recs, false);
					}
					first = false;
				}
				else {
					result = dbman.InsertJsonData(table_name, recs, false);
				}
			}
			catch (Exception) {
				result = false;
			}
			finally {
				dbman.EndTransaction();
			}
			// Stops at the first failing batch and reports false.
			if (!result) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Json→Update処理(指定テーブル)
	/// </summary>
	/// <returns>成功するとtrue,失敗するとfalse</returns>
	protected bool UpdateJsonDataUtil(string table_name, aeJsonData table_data_list) {
		// Applies updates and deletions through the inner method; only update failures make it
		// false.
		bool result = false;
		result = InnerUpdateJsonDataUtil(table_name, table_data_list);
		return result;
	}

	/// <summary>
	/// Json→Update処理(実処理)
	/// </summary>
	private bool InnerUpdateJsonDataUtil(string table_name, aeJsonData table_data_list) {
		// Each batch holds consecutive records sharing the delete_flg of its first record, up to
		// four; flags 0, 0, 1, 0 give an update of two, a delete of one and an update of one.
		aeLocalDbManager dbman = aeLocalDbManager.GetInstance();
		int count = AppDataUtil.GetSafeCount(table_data_list);
		int idx = 0;
		while (idx < count) {
			aeJsonData recs = aeJsonData.NewArrayJsonData();
			int num = 0;
			aeJsonData rec = table_data_list[idx];
			int delete_flg = AppDataUtil.GetIntValue(rec, "delete_flg", AppDataConst.eMustExists.False);
			// 削除フラグが同じものをまとめる
			for (; idx < count && num < RECS_AT_ONCE_UPD; idx++, num++) {
				rec = table_data_list[idx];
				int cur_delete_flg = AppDataUtil.GetIntValue(rec, "delete_flg", AppDataConst.eMustExists.False);
				if (cur_delete_flg != delete_flg) {
					break;
				}
				recs.Add(rec);
			}

			bool result = false;
			try {
				dbman.BeginTransaction();
				if (delete_flg == 0) {
					// A failed update falls back to ImportJsonData for the same batch.
					result = dbman.UpdateJsonData(table_name, recs);
					if (!result) {
						result = dbman.ImportJsonData(table_name, recs, false);
					}
				}
				else {
					// A batch whose first record has a nonzero delete_flg is deleted instead of
					// updated.
					result = dbman.DeleteJsonData(table_name, recs);
				}
			}
			catch (Exception) {
				result = false;
			}
			finally {
				dbman.EndTransaction();
			}
			// Failed delete batches are ignored; only a failed update batch ends the method with
			// false.
			if (!result && delete_flg == 0) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Json→Delete処理(指定テーブル)
	/// </summary>
	protected bool DeleteJsonDataUtil(string table_name, aeJsonData table_data_list) {
		// Always true, because the inner method ignores every failure.
		bool result = false;
		result = InnerDeleteJsonDataUtil(table_name, table_data_list);
		return result;
	}

	/// <summary>
	/// Json→Delete処理(実処理)
	/// </summary>
	private bool InnerDeleteJsonDataUtil(string table_name, aeJsonData table_data_list) {
		// Records are deleted in batches of up to four, each in its own transaction;
		// DeleteJsonData's result is not checked.
		aeLocalDbManager dbman = aeLocalDbManager.GetInstance();
		int count = AppDataUtil.GetSafeCount(table_data_list);
		int idx = 0;
		while (idx < count) {
			aeJsonData recs = aeJsonData.NewArrayJsonData();
			for (int num = 0; idx < count && num < RECS_AT_ONCE_DEL; idx++, num++) {
				recs.Add(table_data_list[idx]);
			}

			try {
				dbman.BeginTransaction();
				dbman.DeleteJsonData(table_name, recs);
			}
			catch (Exception) {
				// 削除の失敗は無視する
			}
			finally {
				dbman.EndTransaction();
			}
		}
		return true;
	}

	/// <summary>
	/// 指定ID未満のレコード削除処理
	/// </summary>
	protected bool DeleteDataUtil(string table_name, int limit_id) {
		// Removes every row whose id is below limit_id; for limit_id 100 ids up to 99 go. The
		// limit is bound as the :limit_id parameter while the table name is inserted into the SQL
		// text.
		aeLocalDbManager dbman = aeLocalDbManager.GetInstance();
		bool result = false;
		try {
			dbman.BeginTransaction();

			StringBuilder sql_ = new StringBuilder();
			Dictionary<string, object> primitive_dict_ = new Dictionary<string, object>();
			sql_.Append( "DELETE FROM " );
			sql_.Append( table_name );
			sql_.Append( " WHERE id<:limit_id" );
			primitive_dict_[":limit_id"] = limit_id;

			dbman.Execute( sql_.ToString(), table_name, primitive_dict_, true );
			result = true;
		}
		catch (Exception) {
			result = false;
		}
		finally {
			dbman.EndTransaction();
		}
		return result;
	}
	
	/// <summary>
	/// 完了時の処理
	/// </summary>
	protected virtual void DoneHandle( object data )
	{
		// m_response_listener must be set; the listener runs while the state is still not Done.
		m_response_listener.Done( m_error, data );
		m_state = eState.Done;
	}

	/// <summary>
	/// レスポンスリスナーをセット
	/// </summary>
	public void SetResponseListener( AppHttpResponseBase response_listener )
	{
		// Replaces the listener that DoneHandle will notify, which can differ from the one given
		// to Create.
		m_response_listener = response_listener;
	}

	/// <summary>
	/// レスポンスリスナーを取得
	/// </summary>
	public AppHttpResponseBase GetResponseListener()
	{
		return m_response_listener;
	}

	/// <summary> 自分のデバイスタイプ取得 </summary>
	public static int GetMyDeviceType() {
		// デバイスタイプ「Android」
		const int ANDROID_DEVICE_TYPE = 2;
		// Returns the same constant 2 on every platform this code runs on.
		return ANDROID_DEVICE_TYPE;
	}
	
	/// <summary>
	/// リクエストパラメータに共通で必要なものを追加
	/// </summary>
	protected void SetupRequestCommonParams(Dictionary<string, object> request_params) {
		// Dictionary.Add throws if a key already exists, so this must be called once per
		// dictionary and before any of these keys is set.
		request_params.Add("app_version", ApplicationVersion.GetVersionString());
		request_params.Add("session_id", AppNetDataContainer.GetInstance().GetSessionId());
		// The default date is overwritten at once by the container's latest user-table date.
		string latest_user_table_date = "1970-01-01 00:00:00";
		latest_user_table_date = AppNetDataContainer.GetInstance().GetLatestUserTableDate();
		request_params.Add("user_data_last_update_date", latest_user_table_date);
		// The device type is sent as a string, not a number.
		request_params.Add("device_type", GetMyDeviceType().ToString());
	}

	/// <summary>
	/// リクエストパラメータに共通で必要な物理デバイスIDを追加する
	/// </summary>
	protected void SetBackupIdParams(Dictionary<string, object> request_params) {
		// Dictionary.Add throws on duplicate keys, so this also must be called once per
		// dictionary.
		aeDevice device = new aeDevice();
		string iccid = device.GetIccid();
		string imsi = device.GetImsi();
		// SIM identifiers are used only when a SIM is present and both values are non-null and
		// non-blank after trimming; otherwise the MAC address and serial id are sent.
		bool avaliable_simino = (device.HaveSim() && (iccid != null) && (imsi != null) && (iccid.Trim().Length > 0) && (imsi.Trim().Length > 0));
		if (avaliable_simino) {
			request_params.Add("iccid", iccid);
			request_params.Add("imsi", imsi);
		}
		else {
			request_params.Add("mac_address", device.GetMacAddress());
			request_params.Add("serial_id", device.GetSerialId());
		}
		// android_id is added in both cases.
		request_params.Add("android_id", device.GetAndroidId());
	}
}
