/*
 * Holds the loaded data for one tutorial demo. Load creates a list and adds a single AppDemoData
 * loaded from the resource id. IsLoadEnd polls every entry, and the getters read only the first
 * entry. Dispose frees each entry and then the list.
 */
using UnityEngine;

namespace AppMenuTutorial
{
    public class AppMenuTutorialDemo : aeBase
    {
        /// <summary>
        /// Null until Load runs; every query below checks it first.
        /// </summary>
        private aeList<AppDemoData> m_data = null;

        //    コンストラクタ
        public AppMenuTutorialDemo()
        {
        }

        /**
         * 破棄
         */
        public override void            Dispose()
        {
            base.Dispose();

            if(m_data != null)
            {
                for(int i=0; i<m_data.GetCount(); i++)
                {
                    m_data[i].Dispose();
                    m_data[i] = null;
                }
                m_data.Dispose();
                m_data = null;
            }
        }

        /**
         * データ作成
         */
        public void                        Load(string resource_id)
        {
            // A new list replaces any earlier one and holds exactly one entry after Load, so index
            // 0 in the getters is that entry.
            m_data = new aeList<AppDemoData>(32);
            AppDemoData work = new AppDemoData();
            work.Load(resource_id);
            m_data.Add(work);
        }

        /**
         * データ作成完了チェック
         */
        public     bool                    IsLoadEnd()
        {
            // With nothing loaded there is nothing to wait for, so this reports done.
            if(m_data == null)      return true;

            for(int i=0; i<m_data.GetCount(); i++)
            {
                if(m_data[i].IsLoadEnd() == false)
                {
                    return false;
                }
            }

            return true;
        }

        /**
         * 先頭データのゲームオブジェクトポインタ取得関数
         */
        public     GameObject            GetCurrentObject()
        {
            if(m_data == null)      return null;
            return m_data[0].GetObject();
        }

        /**
         * 全アトラスのポインタ取得関数
         */
        public     aeList<UIAtlas>        GetAltas()
        {
            if(m_data == null)      return null;
            return m_data[0].GetAltas();
        }
    }
}
