	/*
	 * Builds requests that change a character's equipped ability, the favorite flags of
	 * characters, the current team index and the saved team-display type. Most classes keep setter
	 * values in fields and send them from Create through the base class. The ability request works
	 * differently: it checks the cached user data to decide whether the target slot must first be
	 * released, and it registers itself as the response listener. After a successful release it
	 * creates a second request with the same values, so the caller's listener hears only the last
	 * reply.
	 */
	using UnityEngine;
	using aeJson;

    using System;
	using System.Collections.Generic;

    /// <summary>
    /// キャラクターにアビリティをセットするリクエスト.
    /// アビリティの着け替えも兼ねる.
    /// </summary>
    public class AppSetCharacterAbilityRequest : AppHttpRequestBase, AppHttpResponseBase
    {
        /// <summary>
        /// The caller's listener, held while this object receives the server reply itself. Done
        /// either forwards to it or hands it to the follow-up request, then sets it to null.
        /// </summary>
        protected AppHttpResponseBase m_override_response_listener;

        /// <summary>
        /// キャラクターにセットするユーザーアビリティ
        /// </summary>
        private long m_user_ability_id;

        /// <summary>
        /// ユーザーキャラID
        /// </summary>
        private long m_user_unit_id;

        /// <summary>
        /// セットする先のスロット番号
        /// </summary>
        private int m_target_slot;

        /// <summary>
        /// 外す処理が必要かどうか.
        /// </summary>
        private bool m_release_ability_mode;
        
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppSetCharacterAbilityRequest()
        {
            m_user_ability_id = 0;
            m_user_unit_id = 0;
            m_target_slot = 0;

            // Create resets this on every call, so the value set here only matters before the
            // first Create.
            m_release_ability_mode = false;
        }

#region Request Params
        /// <summary>
        /// ユーザーアビリティIDをセットする.
        /// </summary>
        /// <param name="user_ability_id">ユーザーアビリティID</param>
        public void SetUserAbilityId(long user_ability_id)
        {
            m_user_ability_id = user_ability_id;
        }
        
        /// <summary>
        /// キャラクターのユーザーIDをセットする.
        /// </summary>
        /// <param name="user_unit_id">ユーザーキャラクターID</param>
        public void SetUserUnitId(long user_unit_id)
        {
            m_user_unit_id = user_unit_id;
        }

        /// <summary>
        /// セットする先のスロットIDをセットする.
        /// </summary>
        /// <param name="target_slot">スロットID</param>
        public void SetTargetSlot(int target_slot)
        {
            m_target_slot = target_slot;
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
            
            // Cleared on each Create so that a reused instance does not carry over the previous
            // decision; Done reads the value chosen here.
            m_release_ability_mode = false;

            // ユーザーIDが専用枠にセットされているかどうか確認する.
            long release_user_ability_id = -1;
            // Receives the GetAbilityId value of the ability being equipped, found by matching the
            // user ability ID in the cached list. If it stays -1 the ability is not cached, and no
            // release is attempted.
            int user_ability_id = -1;
            List<AppAbilityUserData> ability_list = AppApplicationManager.GetUserDataInstance().GetAbilityList();
            for (int i = 0; i < ability_list.Count; ++i)
            {
                AppAbilityUserData ability = ability_list[i];
                if (ability.GetUserAbilityId() == m_user_ability_id)
                {
                    user_ability_id = ability.GetAbilityId();
                    break;
                }
            }
            if (user_ability_id != -1)
            {
                // 着け替え前に専用枠にアビリティが着いていれば外す
                List<AppUnitUserData> unit_list = AppApplicationManager.GetUserDataInstance().GetUnitList();
                // Only the unit whose user unit ID matches is examined; the outer loop stops after
                // that unit even if none of its slots matched.
                for (int i = 0; i < unit_list.Count; ++i)
                {
                    AppUnitUserData unit_user_data = unit_list[i];
                    if (unit_user_data.GetUserUnitId() == m_user_unit_id)
                    {
                        List<AppSetAbilityUserData> set_ability_list = unit_user_data.GetSetAbilityList();
                        for (int j = 0; j < set_ability_list.Count; ++j)
                        {
                            AppSetAbilityUserData unit_ability_data = set_ability_list[j];
                            AppAbilityUserData ability = unit_ability_data.GetAbilityFromRefOrRetain();
                            // A slot matches when the equipped ability's GetUnitSeq equals the
                            // target slot. Example: ability 10 is being set into slot 2, which
                            // holds user ability 501 of ability 20; release mode turns on and 501
                            // is recorded. If slot 2 held ability 10 instead, nothing is released
                            // and the set request is sent directly.
                            if (ability.GetUnitSeq() == m_target_slot)
                            {
                                // 同じアビリティの場合は入れ替えない
                                if (ability.GetAbilityId() != user_ability_id)
                                {
                                    m_release_ability_mode = true;
                                    release_user_ability_id = ability.GetUserAbilityId();
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            this.SetupRequestCommonParams(param_dic);
            if (m_release_ability_mode == true)
            {
                param_dic.Add("user_ability_id", release_user_ability_id.ToString());
                param_dic.Add("user_unit_id", m_user_unit_id.ToString());
                // without_run is forced to true on both branches, so the job is only registered
                // here; the listener is switched to this object below before anything runs.
                Create(response, "/character/release_character_ability", param_dic, true);
            }
            else
            {
                param_dic.Add("user_ability_id", m_user_ability_id.ToString());
                param_dic.Add("user_unit_id", m_user_unit_id.ToString());
                // target_slot is sent as an int, while both IDs go as strings.
                param_dic.Add("target_slot", m_target_slot);
                Create(response, "/character/set_character_ability", param_dic, true);
            }

            m_response_listener = this; // 独自のレスポンスリスナーで受け取る。
            m_override_response_listener = response;

            // The caller's without_run is honored only at this point, once the listener override
            // is in place; with true, the caller must start the already created request itself.
            if (without_run == false)
            {
                this.RunAlreadyCreatedRequest();
            }
        }
        
        /// <summary>
        /// 返答を受け取る.
        /// </summary>
        /// <param name="error">エラーの種類</param>
        /// <param name="data">Jsonデータ</param>
        public void Done(string error, object data)
        {
            bool error_mode = false;

            // Any code other than S0000 counts as an error. The error and data then go straight to
            // the caller's listener, so no set request follows a failed release.
            if (aeHttpResult.eCode.S0000.ToString().Equals(error) == false)
            {
                error_mode = true;
            }
            if ((error_mode == false) && (m_release_ability_mode == true))
            {
                // アビリティを着け替える
                AppSetCharacterAbilityRequest set_ability = new AppSetCharacterAbilityRequest();
                // The follow-up is a fresh instance with the same ability, unit and slot. Its
                // Create repeats the cached-data check, runs at once and passes the caller's
                // listener on, so the release reply itself is never forwarded.
                set_ability.SetUserAbilityId(m_user_ability_id);
                set_ability.SetUserUnitId(m_user_unit_id);
                set_ability.SetTargetSlot(m_target_slot);
                set_ability.Create(m_override_response_listener);
                m_override_response_listener = null;
            }
            else
            {
                // Reached for errors and for a plain set reply. The listener is dropped
                // afterwards, so Done expects one call per Create.
                m_override_response_listener.Done(error, data);
                m_override_response_listener = null;
            }
        }
#endregion
    }

    /// <summary>
    /// キャラクターのお気に入りを設定するリクエスト.
    /// </summary>
    public class AppSetCharacterFavoriteFlag : AppHttpRequestBase
    {
        /// <summary>
        /// Each entry carries user_unit_id as a string and fav_flg as the integer 1 or 0.
        /// </summary>
        List<Dictionary<string, object>> m_user_unit_list = null;  // user_unit_id、fav_flgのDictionaryの配列

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppSetCharacterFavoriteFlag()
        {
            m_user_unit_list = new List<Dictionary<string, object>>();
        }


#region Request Params
        /// <summary>
        /// お気に入り登録するユーザユニット情報を追加する
        /// </summary>
        /// <param name="unit_user_data">ユーザユニット情報</param>
        /// <param name="favorite_flag">お気に入りのフラグ</param>
        public void AddUserUnit(AppUnitUserData unit_user_data, bool favorite_flag)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["user_unit_id"] = unit_user_data.GetUserUnitId().ToString();
            // Example: unit 300 marked as not favorite adds {user_unit_id: "300", fav_flg: 0}.
            // Entries accumulate across calls, and this class has no clear method.
            dic["fav_flg"] = (favorite_flag) ? 1 : 0;

            m_user_unit_list.Add(dic);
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
            param_dic.Add("user_unit_list", m_user_unit_list);
            Create(response, "/character/set_favorite_flag", param_dic, without_run);
        }
#endregion

    }

    /// <summary>
    /// ユーザが組んだチームのインデックスを設定するリクエスト.
    /// </summary>
    public class AppSetCurrentDeckIdxRequest : AppHttpRequestBase
    {
        /// <summary>
        /// Sent as the integer cur_deck_idx; it stays 0 until SetCurDeckIdx is called.
        /// </summary>
        private int m_cur_deck_idx;     // カレントチーム番号

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppSetCurrentDeckIdxRequest()
        {
            m_cur_deck_idx = 0;
        }

#region Request Params
        /// <summary>
        /// 設定するカレントチーム番号をセットする.
        /// </summary>
        /// <param name="cur_deck_idx">カレントチーム番号</param>
        public void SetCurDeckIdx(int cur_deck_idx)
        {
            m_cur_deck_idx = cur_deck_idx;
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
            
            param_dic.Add("cur_deck_idx", m_cur_deck_idx);
            
            Create(response, "/character/set_current_deck_idx", param_dic, without_run);
        }
#endregion
    }

    /// <summary>
    /// ユーザがチームを表示するメニューで設定していたチームタイプを保存します.
    /// </summary>
    public class AppSetFavmemType : AppHttpRequestBase
    {
        /// <summary>
        /// Holds the enum's integer value, which Create sends as favmem_type; 0 until SetFavmemType
        /// is called.
        /// </summary>
        private int m_favmem_type;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppSetFavmemType()
        {
            m_favmem_type = 0;
        }

#region Request Params
        /// <summary>
        /// 設定するユーザタイプをセットする.
        /// </summary>
        /// <param name="favmem_type">ユーザタイプ</param>
        public void SetFavmemType(AppDataConst.eFavmemType favmem_type)
        {
            m_favmem_type = (int)favmem_type;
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

            param_dic.Add("favmem_type", m_favmem_type);

            Create(response, "/user/set_favmem_type", param_dic, without_run);
        }
#endregion
    }
