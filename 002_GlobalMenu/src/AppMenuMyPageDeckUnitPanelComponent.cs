/*
 * Draws one deck member on my page: the character sprite from the loaded atlas, the attribute
 * sprite and a frame chosen by rarity, with the frame object registered as the panel's button.
 * Initialize runs these steps in order and stops at the first failure without registering the
 * button. The parent finds the pressed panel through GetButtonObject, and Release removes the
 * registration.
 */
using UnityEngine;

//==============================================
/*! @brief   マイページデッキパネルクラス
*/
//==============================================
public class AppMenuMyPageDeckUnitPanelComponent : aeMonoBehaviourBaseExtend
{
    // パネルオブジェクト
    [SerializeField]
    GameObject ATTRIBUTE_OBJ;               // 属性タイプ
    [SerializeField]
    GameObject FRAME_OBJ;                   // フレーム
    [SerializeField]
    GameObject CHARACTER_OBJ;               // キャラクター

    //! 設定情報
    public struct sSettingInfo
    {
        /// <summary>
        /// gpPri is the button event group the frame is registered in, and btnPri is the button id
        /// within that group.
        /// </summary>
        public int gpPri;
        public int btnPri;
        public AppStateInfo.stUnitDispInfo unitInfo;
        public bool isLeader;

        public void Set(sSettingInfo info)
        {
            gpPri = info.gpPri;
            btnPri = info.btnPri;
            unitInfo.Set(info.unitInfo);
            isLeader = info.isLeader;
        }
    }

    //! 設定情報
    sSettingInfo m_setting_info;

    //--------------------------------------------------------
    // @brief 開放
    //--------------------------------------------------------
    public void Release()
    {

        // The registration is checked first, so Release may be called whether or not Initialize
        // registered the button.
        if (AppButtonEventManager.Instance().IsRegistButton(m_setting_info.gpPri, FRAME_OBJ)) {
            AppButtonEventManager.Instance().DeleteButton(m_setting_info.gpPri, FRAME_OBJ);
        }
    }

    //--------------------------------------------------------
    // @brief 初期化
    // @param： info      セットアップ情報
    //--------------------------------------------------------
    public bool Initialize(sSettingInfo info)
    {
        do {
            m_setting_info.Set(info);

            // ユニットパネル情報を設定
            if (!InitUnitPanel())
                break;

            // 属性タイプパネル情報を設定
            if (!InitAttributeTypePanel())
                break;

            // キャラクターフレーム情報を設定
            if (!InitFramePanel())
                break;

            // The button is registered only if it is not already registered, so re-initializing
            // keeps the first registration and its btnPri.
            if (!AppButtonEventManager.Instance().IsRegistButton(m_setting_info.gpPri, FRAME_OBJ)) {
                AppButtonEventManager.Instance().RegistButton(m_setting_info.gpPri, m_setting_info.btnPri, FRAME_OBJ);
            }
            return true;

        } while (false);

        return false;
    }

    //--------------------------------------------------------
    // @brief ユニットパネル情報を設定
    //--------------------------------------------------------
    bool InitUnitPanel()
    {
        do
        {
            // オブジェクトチェック
            if (CHARACTER_OBJ == null)
                break;

            aeNGUISpriteExtend com = CHARACTER_OBJ.GetComponent<aeNGUISpriteExtend>();
            if (com == null)
                break;

            // The atlas comes from the loaded asset object, so the asset must have finished
            // loading before this call.
            com.atlas = aeGameObject.GetComponent<UIAtlas>((GameObject)m_setting_info.unitInfo.assetInfo.data);

            string sprite_name = AppModuleUnitHelper.GetMyPageSpriteName(m_setting_info.unitInfo.unitInfo.unitData.GetMasterData());
            com.spriteName = sprite_name;

            return true;
        } while (false);
        return false;
    }

    //--------------------------------------------------------
    // @brief 属性タイプパネル情報を設定
    //--------------------------------------------------------
    bool InitAttributeTypePanel()
    {
        do
        {
            // オブジェクトチェック
            if (ATTRIBUTE_OBJ == null)
                break;

            aeNGUISpriteExtend sprite_com = ATTRIBUTE_OBJ.GetComponent<aeNGUISpriteExtend>();
            if (sprite_com == null)
                break;

            string sprite_name = AppModuleUnitHelper.GetAttrSpriteName(m_setting_info.unitInfo.unitInfo.unitData.GetMasterData());

            sprite_com.spriteName = sprite_name;

            return true;

        } while (false);

        return false;
    }

    //--------------------------------------------------------
    // @brief キャラクターフレーム情報を設定
    //--------------------------------------------------------
    bool InitFramePanel()
    {
        do
        {
            // オブジェクトチェック
            if (FRAME_OBJ == null)
                break;

            aeNGUISpriteExtend sprite_com = FRAME_OBJ.GetComponent<aeNGUISpriteExtend>();
            if (sprite_com == null)
                break;


            // Only N, R, SR and SSR set a frame; any other rarity leaves the sprite name as it
            // was.
            AppDataConst.eRarity rarity = (AppDataConst.eRarity)m_setting_info.unitInfo.unitInfo.unitData.GetMasterData().GetRarity();
            switch (rarity)
            {
                case AppDataConst.eRarity.N:
                    sprite_com.spriteName = "mypage_crad_frame_n";
                    break;
                case AppDataConst.eRarity.R:
                    sprite_com.spriteName = "mypage_crad_frame_r";
                    break;
                case AppDataConst.eRarity.SR:
                    sprite_com.spriteName = "mypage_crad_frame_sr";
                    break;
                case AppDataConst.eRarity.SSR:
                    sprite_com.spriteName = "mypage_crad_frame_ssr";
                    break;
            }

            return true;

        } while (false);

        return false;
    }

    //--------------------------------------------------------
    // @brief ボタンオブジェクト取得
    //--------------------------------------------------------
    public GameObject GetButtonObject()
    {
        // The frame object doubles as the button, and the parent compares pressed objects against
        // it.
        return FRAME_OBJ;
    }

}
