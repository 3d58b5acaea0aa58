/*
 * Shows one chapter cell in the quest list: its name, a remaining-time label for limited chapters,
 * its state display and any bargain currently in effect. SetQuestChapterData fills the cell and
 * computes the starting remaining time. After that, the chapter list's Update calls
 * UpdateLimitTime every frame, which counts the time down or, after a resume, recomputes it from
 * the presumed server time.
 */
using System;
using aeNGUI;
using UnityEngine;
using aeUnityEngine;

//! チャプター選択アイテムコンポーネントクラス.
public class AppMenuQuestChapterItemComponent : aeMonoBehaviourBase {
    [SerializeField]
    public  aeNGUISpriteExtend  BG;
    [SerializeField]
    public aeNGUILabelExtend MESSAGE_BOTTOM;

    [SerializeField]
    public aeNGUILabelExtend NAME_LABEL;    //!< チャプター名.

    [SerializeField]
    public AppQuestBargainComponent BARGAIN;    //!< バーゲン中のチャプターの場合の表示物.
    [SerializeField]
    public AppMenuQuestListItemStateComponent STATE;    //期間限定,バーゲン等の状態のコンポーネント

    /// <summary>
    /// Copied in by SetQuestChapterData and returned unchanged by GetQuestChapterInfo.
    /// </summary>
    AppMenuQuestComponent.stChapterInfo     m_chapter_info; //!< クエスト情報.
    /// <summary>
    /// float.MinValue marks a chapter without a time limit; otherwise the value counts down toward
    /// 0 by frame delta time.
    /// </summary>
    float   m_limit_time;   //!< 期間.

    //! 破棄.
	public override void OnDestroy()
    {
        base.OnDestroy();
    }

    //! クエスト情報設定.
    public void     SetQuestChapterData(AppMenuQuestComponent.stChapterInfo info)
    {
        m_chapter_info  = info;
        // The master's name is read directly, so info needs a non-null chapter master.
        NAME_LABEL.text = m_chapter_info.userInfo.quest_chapter_master.GetName();

        // 最初はとにかく消しておきます.
        if (MESSAGE_BOTTOM != null) MESSAGE_BOTTOM.gameObject.SetActive(false);

        // 残り時間を求める.
        RenewLimitTime();

        // The state display gets the chapter's progress record before the bargain is set up.
        STATE.SetState(info.userInfo);

        InitBargain();
    }

    //! 背景を初期化.
    void    InitBgPanel()
    {
        if (BG == null)
        {
            return;
        }

        if (m_chapter_info.assetsInfo.data == null)
        {
            return;
        }
        // The background changes only when the chapter asset is a GameObject holding a UIAtlas
        // with a sprite named ch; otherwise BG keeps its current sprite.
        UIAtlas	atlas	= aeGameObject.GetComponent<UIAtlas>(m_chapter_info.assetsInfo.data as GameObject);
        if(atlas == null)
        {
            return;
        }

        // セルに使用する場合は、"ch"でなければダメ
        if (!AppUIHelper.IsExistAtlasSprite(atlas, "ch"))
        {
            return;
        }

        BG.atlas        = atlas;
        BG.spriteName   = "ch";
    }

    //! 残り時間を初期化する.
    private void RenewLimitTime()
    {
        //! 限定クエストかを確認する
        if (AppMenuQuestComponent.IsLimitTimeQuest(m_chapter_info.userInfo.quest_chapter_master))
        {
            //! プラットフォームごとDateTime処理を吸収する
            System.DateTime DateValue = AppNetDataContainer.GetInstance().GetPresumedServerTime();
            // Computed from the chapter master, the stored quest data time and the presumed server
            // time.
            m_limit_time = AppMenuQuestComponent.GetQuestLimitTime(m_chapter_info.userInfo.quest_chapter_master, AppStateInfo.Instance().m_questInfo.dataTime, DateValue);
        }
        // 期間限定ではない.
        else
        {
            m_limit_time    = float.MinValue;
        }
    }

    //! 残り時間を更新するだけ.
    public void UpdateLimitTime(bool isRenew)
    {
        // Chapters without a limit keep their label hidden on every call.
        if(m_limit_time == float.MinValue)
        {
            // フラグがたっていないので、制限時間ラベルを非表示として終了
            MESSAGE_BOTTOM.gameObject.SetActive(false);
            return;
        }

        // On a resume the time is recomputed, and the label keeps its previous text until the next
        // call.
        if (isRenew)
        {
            RenewLimitTime();
        }
        else
        {
		    // ゼロ以上の時は単純にタイマーを減らしていく.
		    if (m_limit_time > 0.0f)
		    {
			    // Example: 1.5 left with a 2.0 frame delta drops to -0.5 and is clamped to 0,
			    // after which it no longer decreases.
			    m_limit_time -= aeTime.GetDeltaTime();

			    // マイナスの時は調整.
			    if (m_limit_time < 0.0f)
			    {
				    m_limit_time = 0.0f;
			    }
            }

		    // 期間ラベル設置.
            MESSAGE_BOTTOM.text    = AppMenuQuestComponent.GetLimitTimeString(m_limit_time);
            MESSAGE_BOTTOM.gameObject.SetActive(true);
        }
    }

    //! クエスト情報取得.
    public AppMenuQuestComponent.stChapterInfo     GetQuestChapterInfo()
    {
        return m_chapter_info;
    }
    //! パネルサイズ（≒コライダーサイズ取得）.
    public Vector2 GetPanelSize()
    {
        // Reads the BoxCollider on BG, so BG needs one.
        return BG.GetComponent<BoxCollider>().size;
    }

    //チャプター初期化時にバーゲンに適さないと判定されたら空の状態にする。
    private void InitBargain()
    {
        AppQuestChMasterBargainData p_bargainData = null;

        // 開始時間、終了時間を調べて再生する期間内だったらバーゲンデータを与える.
        for (int i = 0; i < 5; i++)
        {
            if (m_chapter_info.userInfo.quest_chapter_master.GetQuestChMasterBargainData(i) == null) continue;
            // A slot among 0 to 4 is taken, first match wins, when its start date gives no
            // positive difference from CalcDiffDateTime and its end date gives a positive one.
            if (!CheckPlayDate(m_chapter_info.userInfo.quest_chapter_master.GetQuestChMasterBargainData(i).GetBargainDateStart())
                 && CheckPlayDate(m_chapter_info.userInfo.quest_chapter_master.GetQuestChMasterBargainData(i).GetBargainDateEnd()))
            {
                p_bargainData = m_chapter_info.userInfo.quest_chapter_master.GetQuestChMasterBargainData(i);
                break;
            }
        }

        // Null is passed when no slot qualifies, which leaves the bargain display in its empty
        // state.
        BARGAIN.InitBargainData(p_bargainData);
    }

    private bool CheckPlayDate(string date)
    {
        // True only for a strictly positive difference; a difference of exactly zero gives false.
        if (AppModuleDateTimeHelper.CalcDiffDateTime(date, false).TotalMilliseconds > 0)
        {
            return true;
        }
        return false;
    }

}
