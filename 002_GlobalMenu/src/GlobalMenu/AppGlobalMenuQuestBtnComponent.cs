/*
 * Runs the quest menu button's event badge and its tutorial navigation arrow. UpdateEventIcon
 * shows the badge when IsNowEvent finds a constant event running at the presumed server time. It
 * then calls CheckNavi, which creates the arrow on first need, toggles its parent, and deletes it
 * once the guided quest is found cleared. Update plays the arrow's animator each frame and loops
 * its idle animation; Release deletes the arrow.
 */
using UnityEngine;
using System;

namespace GlobalMenu
{
//--------------------------------------------------
// Class
//--------------------------------------------------

// クエストボタンのコンポーネント
public class AppGlobalMenuQuestBtnComponent : AppGlobalMenuBtnBaseComponent
{
    [SerializeField]
    private GameObject m_naviParent;

    [SerializeField]
    private GameObject m_eventIcon;

    private GameObject m_naviIcon;
    private aeAnimationEngine.ae2DAnimatorComponent m_naviAnimatorCom;

    private bool m_isQuestEvent = false;
    /// <summary>
    /// Master timestamp of the last evaluated event list; IsNowEvent returns the cached
    /// m_isQuestEvent until this timestamp changes.
    /// </summary>
    private long m_refEventMstUpdateTime = 0;

    public override void Release()
    {
        // The arrow object is deleted after the base release; the animator reference is only
        // dropped because it is a component of that object.
        base.Release();
        if(m_naviIcon != null) {
            aeGameObject.Delete(m_naviIcon);
            m_naviIcon = null;
        }
        if(m_naviAnimatorCom != null) {
            m_naviAnimatorCom = null;
        }
    }

    protected void Awake()
    {
        m_isQuestEvent = false;
        // Seeded with a fixed past time so the first IsNowEvent call normally sees a different
        // master timestamp and evaluates the list.
        m_refEventMstUpdateTime = AppModuleDateTimeHelper.GetUnixTimeUtc(new DateTime(1960, 1, 1, 0, 0, 0, DateTimeKind.Utc));
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
        if(m_naviAnimatorCom != null && m_naviIcon != null) {
            m_naviAnimatorCom.Execution();
            // When the animation ends while the arrow is visible, it restarts "Idling" from time
            // 0, so the arrow keeps looping.
            if(m_naviIcon.activeInHierarchy == true && m_naviAnimatorCom.IsPlayEnd() == true) {
                m_naviAnimatorCom.RePlay("Idling");
                m_naviAnimatorCom.Sampling(0f);
            }
        }
    }

    public override bool Initialize(AppGlobalMenuBtnBaseComponent.sSettingInfo info)
    {
        return base.Initialize(info);
    }

    public void UpdateEventIcon()
    {
        if(m_eventIcon != null) {
            m_eventIcon.SetActive(IsNowEvent());
        }
        CheckNavi();        
    }

    private bool IsNowEvent()
    {
        // マスタ更新チェック
        bool isUpdated = false;
        long latestUpdate = AppApplicationManager.GetMasterTimestamp("constant_event", out isUpdated);
        // The cache key is updated before evaluation, so a missing or empty list is also
        // remembered as no event until the next master change.
        if(latestUpdate != m_refEventMstUpdateTime) {
            m_refEventMstUpdateTime = latestUpdate;
        } else {
            return m_isQuestEvent;
        }
        
        // イベント情報の取得
        var evtList = AppDataUtil.QueryConstantEventMasterDataList();
        if(evtList == null || evtList.Count <= 0) {
            m_isQuestEvent = false;
            return false;
        }

        DateTime serverDateTime = AppNetDataContainer.GetInstance().GetPresumedServerTime();
        bool isActiveEvent = false;
        // An event counts when start <= server time <= end. An entry with an empty start or end
        // string is skipped, and the first match ends the search. Afterwards every entry is
        // disposed.
        for(int i=0; i < evtList.Count; i++) {
            string dateTimeStrStart = evtList[i].GetValidDateStart();
            if(string.IsNullOrEmpty(dateTimeStrStart) == true) {
                continue;
            }
            DateTime validStart = AppModuleDateTimeHelper.GetDateTime(dateTimeStrStart);
            if(validStart > serverDateTime) {
                // 開始時刻前
                continue;
            }

            string dateTimeStrEnd = evtList[i].GetValidDateEnd();
            if(string.IsNullOrEmpty(dateTimeStrEnd) == true) {
                continue;
            }
            DateTime validEnd = AppModuleDateTimeHelper.GetDateTime(dateTimeStrEnd);
            if(validEnd < serverDateTime) {
                // 終了時刻後
                continue;
            }

            isActiveEvent = true;
            break;
        }

        for(int i=0; i < evtList.Count; i++) {
            AppDataUtil.DisposeData(evtList[i]);
        }

        m_isQuestEvent = isActiveEvent;
        return isActiveEvent;
    }

    private void CheckNavi()
    {
        bool isActiveNavi = false;
        bool isDoneTutorial = false;
        // The navi applies only after the renewal tutorial has ended, before the quest navi is
        // marked done, and while the quest room is not active.
        if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st") == true // チュートリアル完了後
                && AppModuleTutorialHelper.IsEnd("tutorial.navi.storyQuest1_1") == false // クエスト起動ナビ完了前
                && aeRoomManager.GetInstance().IsActiveRoom(AppRoomManager.ROOM_ID_QUEST) == false // キャラ設定から戻ってきたとき
        ) {
            bool isExistQuest = false;
            // If the listed quest has a clear rank of 0 or less, the arrow is shown. Once the
            // quest is cleared, the navi is marked done and the arrow is deleted below. A user
            // with no entry for that quest also gets the arrow.
            foreach(var questUserData in AppApplicationManager.GetUserDataInstance().GetQuestList()) {
                if(questUserData.GetQuestId() == 10010001) {
                    isExistQuest = true;
                    isActiveNavi = (questUserData.GetClearRank() <= 0);
                    if(isActiveNavi == false) {
                        // クリアしているなら完了フラグ
                        AppModuleTutorialHelper.SetEndStatusDone("tutorial.navi.storyQuest1_1");
                        isDoneTutorial = true;
                    }
                    break;
                }
            }
            // フラグに保持していないなら表示
            if(isExistQuest == false) {
                isActiveNavi = true;
            }
        }

        if(isActiveNavi == true) {
            // カーソル生成
            if(m_naviIcon == null) {
                // The parent is hidden while the arrow is loaded, parented, scaled, rotated to -90
                // degrees and raised 100 units; the parent is shown again just below.
                m_naviParent.SetActive(false);
                m_naviIcon = aeResource.Load<GameObject>("Prefabs/UI/Arrow", true);
                m_naviAnimatorCom = m_naviIcon.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
                aeGameObject.AddChild(m_naviParent, m_naviIcon);
                aeGameObject.SetLocalScale(m_naviIcon, new Vector3(1f, 1f, 1f));
                aeGameObject.SetLocalEulerAngles(m_naviIcon, new Vector3(0f, 0f, -90f));
                aeGameObject.SetLocalPosition(m_naviIcon, new Vector3(0f, 100f, 0f));
                aeGameObject.SetActive(m_naviIcon, true);
                m_naviIcon.GetComponent<aeAnimationEngine.ae2DAnimationComponent>().SetDirect(-90f);
            }
            m_naviParent.SetActive(true);
        } else {
            // Without completion the arrow is only hidden under its parent and reused next time;
            // it is deleted only when this call marked the tutorial done.
            if(m_naviIcon == null) {
                return;
            }
            if(isDoneTutorial == true) {
                aeGameObject.Delete(m_naviIcon);
                m_naviIcon = null;
                m_naviAnimatorCom = null;
            }
            m_naviParent.SetActive(false);
        }
    }
}   

}
