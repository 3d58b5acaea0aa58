	/*
	 * Builds user-related requests: setting the rank name, changing the player name, taking over
	 * another account's data with a code and password, reporting tutorial progress and upgrading a
	 * character. Each Create copies the common parameters, adds its own fields and hands a server
	 * path to the base class. Two classes also override DoneHandle to act on a successful reply
	 * before calling the base handler. The takeover request stores the returned user key after
	 * clearing session, cache and battle-resume data; the upgrade request keeps the returned power
	 * and amount for GetResult. The tutorial requests share one base class that sends a data type
	 * chosen by the subclass.
	 */
	using UnityEngine;

	using aeJson;
	using aeLocalDb;

	using System;
	using System.Collections.Generic;

    /// <summary>
    /// ユーザの肩書きを設定します
    /// </summary>
    public class AppSetRankNameRequest : AppHttpRequestBase
    {
        /// <summary>
        /// Sent as the integer rankname_id; 0 until SetRankNameId is called.
        /// </summary>
        private int m_rankname_id;

        public AppSetRankNameRequest()
        {
            m_rankname_id = 0;
        }

#region Request Params
        /// <summary>
        /// 設定する肩書きをセットする.
        /// </summary>
        /// <param name="rankname_id">肩書きのid</param>
        public void SetRankNameId(int rankname_id)
        {
            m_rankname_id = rankname_id;
        }
        #endregion

#region Request
        /// <summary>
        /// リクエストをジョブ登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();

            this.SetupRequestCommonParams(param_dic);
            
            param_dic.Add("rankname_id", m_rankname_id);
            
            Create(response, "/user/set_rank_name", param_dic, without_run);
        }
#endregion
    }

    /// <summary>
    /// ユーザー引き継ぎリクエスト
    /// </summary>
    public class AppTransitUserRequest : AppHttpRequestBase
    {
        /// <summary>
        /// Both start empty and are sent exactly as set; nothing here checks them before Create.
        /// </summary>
        private string m_player_id;
        private string m_password;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppTransitUserRequest()
        {
            m_player_id = string.Empty;
            m_password = string.Empty;
        }

#region Request Params
        /// <summary>
        /// 引継コードをセットする.
        /// </summary>
        /// <param name="player_id">引継コード</param>
        public void SetPlayerId(string player_id)
        {
            m_player_id = player_id;
        }

        /// <summary>
        /// 引継パスワードをセットする.
        /// </summary>
        /// <param name="password">password</param>
        public void SetPassword(string password)
        {	
            m_password = password;
        }
#endregion

#region Request
        /// <summary>
        /// リクエストをジョブ登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();
            
            this.SetupRequestCommonParams(param_dic);
            
            param_dic.Add("player_id", m_player_id);
            param_dic.Add("password", m_password);
            
            // Called after the code and password are added, so the backup-ID parameters join the
            // same dictionary that goes to the takeover path.
            this.SetBackupIdParams(param_dic);
            
            Create(response, "login/exec_data_takeover", param_dic, without_run);
        }
        
        protected override void DoneHandle(object data)
        {
            // Only a success code with non-null data is processed. In every case the base handler
            // still runs at the end with the same data.
            if( aeHttpResult.eCode.S0000.ToString().Equals(m_error) == true && data != null )
            {
                // ゲームサーバにエラーがないことを確認する.
                aeJsonData object_data = data as aeJsonData;
                // The as cast gives null for data that is not aeJsonData, and this check then
                // skips the block.
                if( object_data != null && object_data.IsExistProperty("result") == true )
                {
                    aeJsonData result = object_data["result"];
                    
                    // ユーザキーが存在するかどうか確認する.
                    if( result.IsExistProperty("user_key") == true )
                    {
                        // Already known to exist from the check above, so the key is read as
                        // required.
                        AppDataConst.eMustExists must_exists = AppDataConst.eMustExists.True;
                        
                        string user_key = AppDataUtil.GetStringValue(result, "user_key", must_exists );
                        
                        // セーブデータが有効になる前にsessionIDを削除する
                        this.ClearSession();
                        
                        // キャッシュしているユーザーデータをクリア
                        AppApplicationManager.ClearUserDataCache();
                        
                        // バトル再開データを削除する
                        AppBattleData.DeleteResumeData();
                        
                        this.FlushStorage(user_key, string.Empty); // 取得したユーザーキーとプレイヤーIDをネットデータにセーブする.
                    }
                }
            }

            // Runs on success and failure alike, after the local storage has been updated, so on
            // success the new key is saved before the base handler is reached.
            base.DoneHandle(data);
        }

        /// <summary>
        /// ゲームサーバのセッションIDを削除する.
        /// 次のプレイを開始したときに新しいセッションIDを発行してもらう
        /// </summary>
        private void ClearSession()
        {
            AppNetDataContainer.GetInstance().SetSessionId(string.Empty);
        }

        /// <summary>
        /// ネットデータを更新する
        /// </summary>
        /// <param name="user_key">ユーザーキー</param>
        /// <param name="player_id">プレイヤーID</param>
        private void FlushStorage(string user_key, string player_id)
        {
            // The key and player ID are set first, then SaveDbNetData writes them. The takeover
            // passes an empty player ID; AppUserDataRequest sets it from user_account when a later
            // user data reply contains player_id.
            AppNetDataContainer.GetInstance().SetUserKey(user_key);
            AppNetDataContainer.GetInstance().SetPlayerId(player_id);
            AppNetDataContainer.GetInstance().SaveDbNetData();
        }
#endregion
    }

    /// <summary>
    /// チュートリアル進行状況更新リクエスト
    /// </summary>
    public class AppTutorialDoneProgressRequest : AppTutorialUpdateProgressRequestBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppTutorialDoneProgressRequest()
        {

        }

        #region Request Params

        /// <summary>
        /// ステータス設定（データタイプが2の時）
        /// </summary>
        /// <param name="done_type">終了の種類</param>
        public void SetStatus(AppDataConst.eTutorialDoneType done_type)
        {
            // The enum is stored as its integer value in m_status, and this subclass's
            // Internal_GetDataType makes it send data_type 2.
            this.Internal_SetStatus((int)done_type);
        }

        protected override int Internal_GetDataType()
        {
            return 2;
        }
        #endregion
    }

    /// <summary>
    /// チュートリアル進行状況更新リクエスト
    /// </summary>
    public class AppTutorialUpdateProgressRequest : AppTutorialUpdateProgressRequestBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppTutorialUpdateProgressRequest()
        {

        }

        #region Request Params

        /// <summary>
        /// ステータス設定
        /// </summary>
        /// <param name="status">終了ステータス</param>
        public void SetStatus(int status)
        {
            // Takes the raw integer status; this subclass reports data_type 1.
            this.Internal_SetStatus(status);
        }

        protected override int Internal_GetDataType()
        {
            return 1;
        }
        #endregion
    }

    /// <summary>
    /// チュートリアルの進行状況を更新するリクエスト.
    /// </summary>
    public class AppTutorialUpdateProgressRequestBase : AppHttpRequestBase
    {
        /// <summary>
        /// Both fields keep their defaults, an empty identifier and status 0, unless they are set
        /// before Create.
        /// </summary>
        protected string m_identifier = string.Empty; // タグに関する固有名詞
        protected int m_status = 0;  // 終了ステータス

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        protected AppTutorialUpdateProgressRequestBase()
        {
        }

#region Request Params
        /// <summary>
        /// チュートリアルの任意の場所を表す名称や固有名詞.
        /// </summary>
        /// <param name="identifier">タグの識別IDに関する固有名詞</param>
        public void SetIdentifier(string identifier)
        {
            m_identifier = identifier;
        }

        /// <summary>
        /// チュートリアルの一つの終了した時の状態.
        /// </summary>
        /// <param name="status">終了ステータス</param>
        protected virtual void Internal_SetStatus(int status)
        {
            // Protected so that only the subclasses' SetStatus methods reach it, each with its own
            // argument type.
            m_status = status;
        }

        protected virtual int Internal_GetDataType()
        {
            // Each subclass overrides this, and Create calls it to fill data_type, so the class
            // rather than a setter decides the type.
            return 1;
        }
#endregion

#region Request
        /// <summary>
        /// リクエストをジョブ登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();
            this.SetupRequestCommonParams(param_dic);

            param_dic.Add("data_type", Internal_GetDataType());
            param_dic.Add("identifier", m_identifier);
            param_dic.Add("status", m_status);

            Create(response, "/user/update_tutorial_progress", param_dic, without_run);
        }
#endregion
        
    }

    /// <summary>
    /// ユーザー名変更リクエスト.
    /// </summary>
    public class AppUpdateUserNameRequest : AppHttpRequestBase
    {
        private string m_player_name;    // プレイヤー名

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppUpdateUserNameRequest()
        {
            // Empty until SetPlayerName is called; the name is sent unchanged.
            m_player_name = string.Empty;
        }
        
#region Request Params
        /// <summary>
        /// プレイヤー名をセットする.
        /// </summary>
        /// <param name="player_name">プレイヤー名</param>
        public void SetPlayerName(string player_name)
        {
            m_player_name = player_name;
        }
#endregion
        
#region Request
        /// <summary>
        /// リクエストをジョブ登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();
            
            this.SetupRequestCommonParams(param_dic);
            
            param_dic.Add("player_name", m_player_name);
            
            Create(response, "/user/change_user_name", param_dic, without_run);
        }
#endregion
        
    }

    /// <summary>
    /// キャラクターの強化リクエスト.
    /// </summary>
    public class AppUpgradeUnitRequest : AppHttpRequestBase
    {
        private long m_user_unit_id;        // ユーザーキャラクターのID
        private int m_add_exp;              // 経験値の追加量
        private int m_use_gold;             // 使用する金の量
        /// <summary>
        /// Stays null until a successful reply that contains result arrives, so GetResult returns
        /// null before that and after a failed request.
        /// </summary>
        private Result m_result = null;     // 結果

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppUpgradeUnitRequest()
        {
            m_user_unit_id = 0;
            m_add_exp = 0;
            m_use_gold = 0;
            m_result = null;
        }

        /// <summary>
        /// キャラクター強化リザルト.
        /// </summary>
        public class Result
        {
            private int m_pow;              // 総合力
            private int m_amount;           // 総獲得量

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            public Result(int pow, int amount)
            {
                // Set only here; the class exposes getters and no setters.
                m_pow = pow;
                m_amount = amount;
            }

            /// <summary>
            /// 総合力を返す.
            /// </summary>
            /// <returns>総合力</returns>
            public int GetPow()
            {
                return m_pow;
            }

            /// <summary>
            /// 総獲得量を返す.
            /// </summary>
            /// <returns>総獲得量</returns>
            public int GetAmount()
            {
                return m_amount;
            }
        }

#region Request Params
        /// <summary>
        /// ユーザーユニットIDをセットする.
        /// </summary>
        /// <param name="user_unit_id">ユーザーユニットID</param>
        public void SetUserUnitId(long user_unit_id)
        {
            m_user_unit_id = user_unit_id;
        }


        /// <summary>
        /// 経験値の追加量をセットする.
        /// </summary>
        /// <param name="add_exp">経験値の追加量</param>
        public void SetAddExp(int add_exp)
        {
            m_add_exp = add_exp;
        }

        /// <summary>
        /// 金の使用量をセットする.
        /// </summary>
        /// <param name="use_gold">金の使用量</param>
        public void SetUseGold(int use_gold)
        {
            m_use_gold = use_gold;
        }

        /// <summary>
        /// 結果を返す.
        /// </summary>
        /// <returns>結果</returns>
        public Result GetResult()
        {
            return m_result;
        }
#endregion


#region Request
        /// <summary>
        /// リクエストをジョブ登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();
            
            this.SetupRequestCommonParams(param_dic);
            
            // The unit ID goes as a string, while experience and gold go as integers.
            param_dic.Add("user_unit_id", m_user_unit_id.ToString());
            param_dic.Add("add_exp", m_add_exp);
            param_dic.Add("use_gold", m_use_gold);
            Create(response, "/character/unit_strengthen", param_dic, without_run);
        }


        /// <summary>
        /// ジョブが終了した時に呼ばれる.
        /// </summary>
        /// <param name="data">ゲームサーバから返却されたデータ</param>
        protected override void DoneHandle(object data)
        {
            // pow and amount are read without being required in the reply.
            AppDataConst.eMustExists must_exists = AppDataConst.eMustExists.False;

            // A Result is built only for a success code, non-null data and a result property. The
            // base handler is called after m_result is set, in every case.
            if( aeHttpResult.eCode.S0000.ToString().Equals(m_error) == true && data != null )
            {
                aeJsonData object_data = data as aeJsonData;

                if( object_data.IsExistProperty("result") == true )
                {
                    aeJsonData result = object_data["result"];
                    
                    int pow = AppDataUtil.GetIntValue(result, "pow", must_exists);
                    int amount = AppDataUtil.GetIntValue(result, "amount", must_exists);

                    m_result = new Result(pow, amount);
                }
            }

            base.DoneHandle(data);
        }
#endregion
        
    }
