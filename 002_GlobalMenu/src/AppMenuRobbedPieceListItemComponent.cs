/*
 * Fills one row of a list of taken pieces from a battle result, its elapsed time and a loaded icon
 * asset. InitItem stores the settings, looks up the piece master data, and from it sets the name
 * label, a lettered piece number, six slot marks, a rounded elapsed-time label and the ability
 * icon. The elapsed time is rounded up to the next whole day, hour or minute by
 * GetRoundBattleTime, which other code can call statically. RegistButton and DeleteButton expose
 * the icon and background as two buttons, whose count GetButtonMax reports.
 */
using System;
using UnityEngine;

// 奪われたピース一覧コンポーネント.
public class AppMenuRobbedPieceListItemComponent : aeMonoBehaviourBaseExtend
{
    // ピース名.
    [SerializeField] private aeNGUILabelExtend m_pieceNameLabelCom = null;
    // ピース番号.
    [SerializeField] private aeNGUILabelExtend m_pieceNumLabelCom = null;
    // 戦闘時間.
    [SerializeField] private aeNGUILabelExtend m_pieceTimeLabelCom = null;
    // 背景.
    [SerializeField] private GameObject m_bgObj = null;
    // アイコン.
    [SerializeField] private GameObject m_iconObj = null;
    // 非アクティブピース.
    [SerializeField] private GameObject[] m_inActivePieceObjList = null;
    // ピース.
    [SerializeField] private GameObject[] m_activePieceObjList = null;

    /// <summary>
    /// データ.
    /// </summary>
    private sSettingInfo m_settingInfo;

    /// <summary>
    /// ボタンID.
    /// </summary>
    private enum eButtonID
    {
        Icon = 0,   // アイコン.
        Panel,      // 背景.
        Max,
    }

    /// <summary>
    /// アイテム初期化.
    /// </summary>
    public void InitItem(sSettingInfo info)
    {
        // Settings are stored before anything else, so GetSettingInfo returns them even when
        // initialization fails.
        m_settingInfo.Set(info);
        if (m_settingInfo.data != null)
        {
            // ピースマスターデータ取得.
            AppPieceMasterData pieceMaster = AppDataUtil.QueryPieceMasterData(m_settingInfo.data.GetPieceId());
            // The labels, marks and icon are filled only when a master is found; null data or a
            // missing master falls through to the warning and leaves the display untouched.
            if (pieceMaster != null)
            {
                // ピース名設定.
                InitPieceName(pieceMaster);
                // ピース番号設定.
                InitPieceNumber(pieceMaster);
                // ピース総数設定.
                InitPieceMark(pieceMaster);
                // 戦闘時間.
                InitBattleTime(m_settingInfo.timeSpan);
                // アイコン設定.
                InitIcon(pieceMaster);

                // ピースマスター解放.
                AppDataUtil.DisposeData(pieceMaster);
                // The piece master is released before returning; InitIcon has already released its
                // own ability master.
                return;
            }
        }

        aeDebug.Warning("奪われたピースパネル初期化失敗");
    }

    /// <summary>
    /// ピース名初期化.
    /// </summary>
    private void InitPieceName(AppPieceMasterData master)
    {
        if (master == null)
        {
            return;
        }
        if (m_pieceNameLabelCom == null)
        {
            return;
        }
        // ピース名設定.
        m_pieceNameLabelCom.text = master.GetName();
    }

    /// <summary>
    /// ピース文言番号初期化.
    /// </summary>
    private void InitPieceNumber(AppPieceMasterData master)
    {
        if (master == null)
        {
            return;
        }
        if (m_pieceNumLabelCom == null)
        {
            return;
        }
        // ピース文言設定.
        m_pieceNumLabelCom.text = AppLocalize.GetInstance().GetMsg(3110);
        // ピース文言に + ピース番号(A～F)を加える.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes("A");
        // Shifts the byte of "A" by the relative item sequence, so sequence 2 yields "C"; this
        // works byte-wise because "A" is a single UTF-8 byte.
        bytes[0] += (byte)master.GetRelItemSeq();
        m_pieceNumLabelCom.text += System.Text.Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// ピースマーク初期化.
    /// </summary>
    private void InitPieceMark(AppPieceMasterData master)
    {
        if (master == null)
        {
            return;
        }
        // Both mark lists must hold exactly six objects, or no mark changes.
        if (m_inActivePieceObjList == null || m_inActivePieceObjList.Length != 6)
        {
            return;
        }
        if (m_activePieceObjList == null || m_activePieceObjList.Length != 6)
        {
            return;
        }

        // Only the slot whose index equals GetRelItemSeq shows its active object; for sequence 4,
        // slot 4 lights and the other five show inactive.
        for (int index = 0; index < 6; ++index)
        {
            // ピースが見つからない.
            if (master.GetRelItemSeq() != index)
            {
                m_inActivePieceObjList[index].SetActive(true);
                m_activePieceObjList[index].SetActive(false);
            }
            else
            {
                m_inActivePieceObjList[index].SetActive(false);
                m_activePieceObjList[index].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 戦闘時間初期化.
    /// </summary>
    private void InitBattleTime(System.TimeSpan span)
    {
        if (m_pieceTimeLabelCom == null)
        {
            return;
        }
        // 丸めた時間取得.
        TimeSpan roundSpan = GetRoundBattleTime(span);
        // The rounded span is tested from the largest unit down, so 1 day 3 hours rounds to 2 days
        // and shows the day message with 2.
        if( roundSpan.TotalDays >= 1 )
        {
            // N日前.
            m_pieceTimeLabelCom.text = string.Format(AppLocalize.GetInstance().GetMsg(3111), (int)roundSpan.TotalDays);
        }
        else if( roundSpan.TotalHours >= 1 )
        {
            // N時間前.
            m_pieceTimeLabelCom.text = string.Format(AppLocalize.GetInstance().GetMsg(3112), (int)roundSpan.TotalHours);
        }
        else if( roundSpan.TotalMinutes >= 1 )
        {
            // N分前.
            m_pieceTimeLabelCom.text = string.Format(AppLocalize.GetInstance().GetMsg(3113), (int)roundSpan.TotalMinutes);
        }
        else
        {
            // Spans under one minute are not rounded and still show the minute message with 1, so
            // the label never shows zero minutes.
            m_pieceTimeLabelCom.text = string.Format(AppLocalize.GetInstance().GetMsg(3113), 1);
        }
    }

    /// <summary>
    /// アイコン初期化.
    /// </summary>
    private void InitIcon(AppPieceMasterData master)
    {
        if (master == null)
        {
            return;
        }
        if (m_iconObj == null)
        {
            return;
        }
        // The icon needs loaded asset data, a sprite component and the ability master looked up by
        // GetRelItemId; if any is missing, the sprite is left as it was.
        if (m_settingInfo.assetInfo.data == null)
        {
            return;
        }
        aeNGUISpriteExtend spriteCom = m_iconObj.GetComponent<aeNGUISpriteExtend>();
        if (spriteCom == null)
        {
            return;
        }
        AppAbilityMasterData ablityMaster = AppDataUtil.QueryAbilityMasterData(master.GetRelItemId());
        if (ablityMaster == null)
        {
            return;
        }

        // アイコン設定.
        spriteCom.atlas = aeGameObject.GetComponent<UIAtlas>(m_settingInfo.assetInfo.data as GameObject);
        spriteCom.spriteName = AppModuleAbilityHelper.GetIconSpriteName(ablityMaster);

        // アビリティマスター解放.
        AppDataUtil.DisposeData(ablityMaster);
    }

    /// <summary>
    /// 切り上げした戦闘時間取得.
    /// </summary>
    public static System.TimeSpan GetRoundBattleTime(System.TimeSpan span)
    {
        // The span is returned unchanged when roundSpan stays zero: under one minute, or already a
        // whole number of its largest unit.
        TimeSpan roundSpan = new TimeSpan(0);
        // loss starts as one minute in milliseconds; each branch scales it to its unit and
        // subtracts the finer components, leaving the remainder up to the next whole unit.
        int loss = 60 * 1000;

        if (span.TotalDays >= 1)
        {
            // 1日より前.
            if(span.TotalDays > 1.0)
            {
                // 丸めた時間取得.
                if (span.Hours != 0 || span.Minutes != 0 || span.Seconds != 0 || span.Milliseconds != 0)
                {
                    // For example, with 1 day 5 hours, 86,400,000 ms minus 18,000,000 ms leaves 19
                    // hours, and adding that gives exactly 2 days.
                    loss *= 60;
                    loss *= 24;
                    loss -= (span.Hours * 60 * 60 * 1000);
                    loss -= (span.Minutes * 60 * 1000);
                    loss -= (span.Seconds * 1000);
                    loss -= span.Milliseconds;
                    roundSpan = new TimeSpan(0, 0, 0, 0, loss);
                }
            }
        }
        else if( span.TotalHours >= 1 )
        {
            // 1時間より前.
            if (span.TotalHours > 1.0)
            {
                if (span.Minutes != 0 || span.Seconds != 0 || span.Milliseconds != 0)
                {
                    // For example, with 2 hours 30 minutes, 3,600,000 ms minus 1,800,000 ms leaves
                    // 30 minutes, giving 3 hours.
                    loss *= 60;
                    loss -= (span.Minutes * 60 * 1000);
                    loss -= (span.Seconds * 1000);
                    loss -= span.Milliseconds;
                    roundSpan = new TimeSpan(0, 0, 0, 0, loss);
                }
            }
        }
        else if (span.TotalMinutes >= 1)
        {
            // 1分より前.
            if (span.TotalMinutes > 1.0)
            {
                if (span.Seconds != 0 || span.Milliseconds != 0)
                {
                    // For example, with 90 seconds, 60,000 ms minus 30,000 ms leaves 30 seconds,
                    // giving 2 minutes.
                    loss -= (span.Seconds * 1000);
                    loss -= span.Milliseconds;
                    roundSpan = new TimeSpan(0, 0, 0, 0, loss);
                }
            }
        }
        return span.Add(roundSpan);
    }

    /// <summary>
    /// サイズ取得.
    /// </summary>
    public Vector2 GetSize()
    {
        if (m_bgObj == null)
        {
            return Vector2.zero;
        }
        // The size comes from the background BoxCollider's x and y; without a background or
        // collider it is zero.
        BoxCollider colliderCom = m_bgObj.GetComponent<BoxCollider>();
        if(colliderCom == null)
        {
            return Vector3.zero;
        }
        Vector3 size = colliderCom.size;
        return new Vector2(size.x,colliderCom.size.y);
    }

    /// <summary>
    /// 保持情報の取得
    /// </summary>
    public sSettingInfo GetSettingInfo()
    {
        return m_settingInfo;
    }

    /// <summary>
    /// ボタンを登録
    /// </summary>
    /// <param name="gpPri"></param>
    /// <param name="pri"></param>
    public void RegistButton(int gpPri, int pri)
    {
        // The icon takes priority pri and the background pri plus one, the two IDs counted by
        // GetButtonMax.
        AppButtonEventManager.Instance().RegistButton(gpPri, pri, m_iconObj);
        AppButtonEventManager.Instance().RegistButton(gpPri, pri + (int)eButtonID.Panel, m_bgObj);
    }
    /// <summary>
    /// ボタンを削除
    /// </summary>
    /// <param name="gpPri"></param>
    public void DeleteButton(int gpPri)
    {
        // Removal needs only the group and the object, not the priorities used at registration.
        AppButtonEventManager.Instance().DeleteButton(gpPri, m_iconObj);
        AppButtonEventManager.Instance().DeleteButton(gpPri, m_bgObj);
    }
    /// <summary>
    /// ボタンの最大数を取得
    /// </summary>
    /// <returns></returns>
    public int GetButtonMax()
    {
        // Returns 2, the number of priorities RegistButton uses, from pri through pri plus one.
        return (int)eButtonID.Max;
    }

    /// <summary>
    /// 設定情報
    /// </summary>
    public struct sSettingInfo
    {
        public AppRobbedPieceListRequest.ResultPieceBattle data;        // ピース戦結果データ.
        public System.TimeSpan timeSpan;                                // 経過時間.
        public AppMenuAssets.sAssetsLoadInfo assetInfo;                 // アセットデータ.
        public void Set(sSettingInfo info)
        {
            // data and timeSpan are assigned directly, while the asset info is copied through its
            // own Set.
            data = info.data;
            timeSpan = info.timeSpan;
            // アセット情報.
            assetInfo.Set(info.assetInfo);
        }
    }
};
