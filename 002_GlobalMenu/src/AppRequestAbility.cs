	/*
	 * Builds the sell and favorite requests for abilities and the sell request for characters.
	 * Each class collects entries in a list of small dictionaries through its add methods. Create
	 * then puts the common parameters into a fresh parameter dictionary, attaches the list under
	 * one key, and hands it with a server path to the base class Create. That call registers the
	 * job and runs it unless without_run is true. Entries accumulate across add calls, so they
	 * must all be added before Create.
	 */
	using UnityEngine;
	using aeJson;

	using System.Collections.Generic;

    /// <summary>
    /// ユーザーアビリティの売却リクエスト.
    /// </summary>
    public class AppSellAbilityRequest : AppHttpRequestBase
    {
        /// <summary>
        /// Each entry is a one-key dictionary that maps user_ability_id to the ID as a decimal
        /// string; the whole list becomes the user_ability_list parameter.
        /// </summary>
        List<Dictionary<string, string>> m_user_ability_list = null; // UUserディクショナリのUAbility:ユーザーがもっているアビリティUserディクショナリの配列

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppSellAbilityRequest()
        {
            // Created here so the add methods and Create never meet a null list; an instance with
            // no added IDs sends an empty list.
            m_user_ability_list = new List<Dictionary<string, string>>();
        }



#region Request Params
        /// <summary>
        /// ユーザーアビリティIDをセットする.
        /// </summary>
        /// <param name="user_ability_id_array">ユーザーアビリティIDの配列</param>
        public void SetUserAbilityIdArray(long[] user_ability_id_array)
        {
            // Appends rather than replaces, so IDs already added stay. Calling this with {1,2} and
            // then with {3} sends three entries, and an empty array adds nothing.
            foreach (long user_ability_id in user_ability_id_array)
            {
                this.AddUserAbilityId(user_ability_id);
            }
        }

        /// <summary>
        /// ユーザーアビリティIDを追加する.
        /// </summary>
        /// <param name="user_ability_id">ユーザアビリティID</param>
        public void AddUserAbilityId(long user_ability_id)
        {
            // A new dictionary is made for each ID and duplicates are not checked, so adding the
            // same ID twice sends it twice.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("user_ability_id", user_ability_id.ToString());

            m_user_ability_list.Add(dic);
        }

        /// <summary>
        /// 登録されているユーザーアビリティIDのリストを削除する.
        /// </summary>
        public void ClearAddedUserAbilityIdList()
        {
            // The only way to reset the list on this class; call it before reusing an instance for
            // a different sale.
            m_user_ability_list.Clear();
        }
#endregion


#region Request
        /// <summary>
        /// リクエストをジョブに登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();

            // Common parameters go in first and the request key is added after them.
            // Dictionary.Add throws on an existing key, so the common set must not already hold
            // user_ability_list.
            this.SetupRequestCommonParams(param_dic);
            param_dic.Add("user_ability_list", m_user_ability_list);

            Create(response, "/ability/sell_ability", param_dic, without_run);
        }
#endregion
    }

    /// <summary>
    /// キャラクターの売却リクエスト
    /// </summary>
    public class AppSellUnitRequest : AppHttpRequestBase
    {
        /// <summary>
        /// Same shape as the ability sell list: one dictionary per unit, keyed user_unit_id, with
        /// the ID as a string.
        /// </summary>
        private List<Dictionary<string, string>> m_user_unit_list = null;   // UUserディクショナリのUUnit:ユーザーが持っているキャラクターUserディクショナリの配列

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppSellUnitRequest()
        {
            m_user_unit_list = new List<Dictionary<string, string>>();
        }

#region Request Params
        /// <summary>
        /// ユーザーキャラクターIDをセットする.
        /// </summary>
        /// <param name="user_unit_id_array">ユーザーキャラクターIDの配列</param>
        public void SetUserAbilityIdArray(long[] user_unit_id_array)
        {
            // Fills the unit list through AddUserUnitId. This class has no clear method, so
            // entries only accumulate for the life of the instance.
            foreach (long user_unit_id in user_unit_id_array) {
                this.AddUserUnitId(user_unit_id);
            }
        }
        
        /// <summary>
        /// ユーザーキャラクターIDを追加する.
        /// </summary>
        /// <param name="user_unit_id">ユーザキャラクターID</param>
        public void AddUserUnitId(long user_unit_id)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("user_unit_id", user_unit_id.ToString());
            
            m_user_unit_list.Add(dic);
        }
#endregion

#region Request
        /// <summary>
        /// リクエストをジョブに登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();
            
            this.SetupRequestCommonParams(param_dic);
            param_dic.Add("user_unit_list", m_user_unit_list);
            
            Create(response, "/character/sell_character", param_dic, without_run);
        }
#endregion
    }

    /// <summary>
    /// アビリティのお気に入り登録のリクエスト.
    /// </summary>
    public class AppSetAbilityFavoriteFlag : AppHttpRequestBase
    {
        /// <summary>
        /// Values are typed object because each entry mixes a string ID with an integer flag.
        /// </summary>
        List<Dictionary<string, object>> m_user_ability_list = null;  // user_ability_id、fav_flgのDictionaryの配列

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AppSetAbilityFavoriteFlag()
        {
            m_user_ability_list = new List<Dictionary<string, object>>();
        }

        /// <summary>
        /// お気に入り登録するアビリティ情報を追加する
        /// </summary>
        /// <param name="unit_user_ability">ユーザーアビリティ</param>
        /// <param name="favorite_flag">お気に入りのフラグ</param>
        public void AddUserAbility(AppAbilityUserData unit_user_ability, bool favorite_flag)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The ID is sent as a string and the flag as the integer 1 for true or 0 for false.
            // For example, ID 42 marked favorite becomes user_ability_id "42" with fav_flg 1.
            dic["user_ability_id"] = unit_user_ability.GetUserAbilityId().ToString();
            dic["fav_flg"] = (favorite_flag) ? 1 : 0;
            
            m_user_ability_list.Add(dic);
        }
        
        /// <summary>
        /// リクエストをジョブ登録する.
        /// </summary>
        /// <param name="response">レスポンスデータを受け取るレスポンスInstance</param>
        /// <param name="without_run">キューにジョブを追加するだけで、直接実行しないフラグ</param>
        public override void Create(AppHttpResponseBase response, bool without_run = false)
        {
            Dictionary<string, object> param_dic = new Dictionary<string, object>();
            
            this.SetupRequestCommonParams(param_dic);
            param_dic.Add("user_ability_list", m_user_ability_list);
            Create(response, "/ability/set_favorite_flag", param_dic, without_run);
        }
        
    }
