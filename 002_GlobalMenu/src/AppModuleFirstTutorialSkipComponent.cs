/*
 * Shows a skip button and, when a touch ends over it, sends a fixed chain of HTTP requests one
 * after another. The chain fetches the gasha list and executes one entry once, sets up the custom
 * decks, sets the current deck to index 0, and starts a quest whose result is stored as battle
 * resume data. Setup must run first, because it creates the sprite and stores the camera that
 * IsSkip uses. m_send_state records the current step, and each success callback advances it and
 * calls SendTransmission. m_rno1 holds the handle that each callback uses to read its own result,
 * and a front filter covers the screen until End is reached.
 */
using UnityEngine;

public class AppModuleFirstTutorialSkipComponent : aeMonoBehaviourBase
{
    /// <summary>
    /// Chooses whether the skip button gets a 2D or a 3D collider and which physics query IsSkip
    /// runs; None means Setup has not yet run, and Setup is ignored once the mode is set.
    /// </summary>
    public enum eMode
    {
        None,
        Camera2D,
        Camera3D,
    }

    private eMode m_mode;
    private aeNGUISprite m_skip_sprite;
    private Camera m_camera;

    private eState m_state;
    /// <summary>
    /// Holds an eSendState value as an int so the callbacks can step it with ++, and
    /// StartTransmission resumes from it instead of restarting.
    /// </summary>
    private int m_send_state;

    /// <summary>
    /// Handle returned by the sequencer for the latest request; every Request call overwrites it,
    /// and the matching callback passes it to GetRequestInfo to read its own result.
    /// </summary>
    private int m_rno1;
    private AppGashaListRequest m_gasha_list_req;
    private AppQuestStartRequest m_quest_start_req;

    /// <summary>
    /// Member order is the request order, because each successful callback increments m_send_state
    /// by one; adding a member here adds a step at that place in the chain.
    /// </summary>
    public enum eSendState
    {
        None,
        Gasha,
        DeckEdit,
        CurrentDeck,
        StartQuest,
        End
    }

    public enum eState
    {
        None,
        Start,
        Wait,
        Error,
        End
    }

    public override void OnDestroy()
    {
    }

    /// <summary>
    /// Disposes the sprite and the two reused request objects; m_mode and m_send_state keep their
    /// values, so a later Setup call still returns early.
    /// </summary>
    public void Release()
    {
        if (m_skip_sprite != null)
        {
            m_skip_sprite.Dispose();
            m_skip_sprite = null;
        }
        if (m_camera != null)
        {
            m_camera = null;
        }

        if(m_gasha_list_req != null)
        {
            m_gasha_list_req.Dispose();
            m_gasha_list_req = null;
        }
        if(m_quest_start_req != null)
        {
            m_quest_start_req.Dispose();
            m_quest_start_req = null;
        }

        m_state = eState.None;

        m_state = eState.None;
    }

    /// <summary>
    /// Polls every frame: a tap on the skip button hides the sprite and starts or resumes the
    /// chain, and an Error state triggers a resend of the current step.
    /// </summary>
    private void Update()
    {
        if (IsSkip() == true)
        {
            m_skip_sprite.SetActive(false);
            StartTransmission();
        }

        switch (m_state)
        {
            // While in Error, the current step is resent once and the state waits until its
            // callback succeeds or moves the state on.
            case eState.Error:
                m_state = eState.Wait;
                SendTransmission();
                break;
        }
    }

    public void Setup(GameObject parent, eMode mode, Camera camera)
    {
        // Any mode other than None means setup already happened, so a second call does not create
        // a second sprite.
        if (m_mode != eMode.None) { return; }

        m_mode = mode;
        m_camera = camera;

        m_state = eState.None;
        m_send_state = (int)eSendState.None;

        m_skip_sprite = new aeNGUISprite();
        m_skip_sprite.Create("skip", "NGUI/UI/Common/ComButton1", "ubt_desk", parent);
        m_skip_sprite.SetDimensions(1.5f);
        m_skip_sprite.SetAspectCorrectionUp();
        m_skip_sprite.SetAspectCorrectionLeft();
        m_skip_sprite.SetLocalPosition(new Vector3(-413.0f, 845.0f));
        m_skip_sprite.SetLocalScale(Vector3.one);
        m_skip_sprite.SetDepth(30);

        // The collider type must match the query used in IsSkip: OverlapPointAll only finds 2D
        // colliders and OverlapSphere only finds 3D ones.
        if (m_mode == eMode.Camera2D)
        {
            // The collider is centred on the sprite and sized to its width and height, so the
            // whole button image is tappable.
            m_skip_sprite.SetBoxCollider2D(Vector3.zero, new Vector3(m_skip_sprite.GetSprite().width, m_skip_sprite.GetSprite().height, 0.0f));
        }
        else
        {
            m_skip_sprite.SetBoxCollider(Vector3.zero, new Vector3(m_skip_sprite.GetSprite().width, m_skip_sprite.GetSprite().height, 0.0f));
        }
    }

    /// <summary>
    /// Returns true only when a touch has just ended or been cancelled over the skip sprite's
    /// collider; a touch that is merely held does not count.
    /// </summary>
    private bool IsSkip()
    {
        int touch = -1;
        for (int i = 0; i < aeInput.aeTouch.GetCount(); i++)
        {
            // Keeps the first ended or cancelled touch found; later touches in the same frame are
            // ignored.
            if (touch != -1) { break; }

            switch (aeInput.aeTouch.GetTouches()[i].phase)
            {
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    touch = i;
                    break;
            }
        }
        if (touch == -1) { return false; }

        // The screen position is converted through the stored camera, and only x and y are kept
        // for the point tests below.
        Vector2 pos = m_camera.ScreenToWorldPoint(aeInput.aeTouch.GetTouches()[touch].position);
        if (m_mode == eMode.Camera2D)
        {
            // In 2D mode the hit must also be the skip sprite's own GameObject.
            Collider2D[] _cols2d = Physics2D.OverlapPointAll(pos);
            for (int i = 0; i < _cols2d.Length; i++)
            {
                if (_cols2d[i].gameObject == m_skip_sprite.GetGameObject())
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            // A sphere of radius zero tests the point itself, which gives the 3D counterpart of
            // the 2D point query above.
            Collider[] _cols = Physics.OverlapSphere(pos, 0.0f);
            if (_cols != null)
            {
                for(int i=0; i<_cols.Length; i++)
                {
                    if(_cols[i].gameObject == m_skip_sprite.GetGameObject())
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Starts the chain at Gasha on the first tap; if m_send_state has already advanced, the same
    /// step is sent again instead of restarting from the beginning.
    /// </summary>
    private void StartTransmission()
    {
        m_state = eState.Start;
        // The Http front filter stays up until SendTransmission reaches End and hides it.
        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
        
        if (m_send_state == (int)eSendState.None)
        {
            m_send_state = (int)eSendState.Gasha;
        }

        if(AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.beforeIg") == true)
        {
            int _status = AppModuleTutorialHelper.GetProgress("tutorial.renewal_st.Ig");
        }

        SendTransmission();
    }

    /// <summary>
    /// Dispatches on m_send_state; reaching End is the only place where m_state becomes End and the
    /// filter is hidden.
    /// </summary>
    private void SendTransmission()
    {
        switch ((eSendState)m_send_state)
        {
            case eSendState.Gasha:
                RequestGetGashaList();
                break;

            case eSendState.DeckEdit:
                RequestDeckEdit();
                break;

            case eSendState.CurrentDeck:
                RequestCurrentDeck();
                break;
                
            case eSendState.StartQuest:
                RequestReceiveQuest();
                break;

            case eSendState.End:
                m_state = eState.End;
                GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Http);
                break;
        }
    }

    private void RequestGetGashaList()
    {
        // The list request object is kept in a field so OnGetGashaListComp can read its result
        // after the sequencer calls back.
        if(m_gasha_list_req == null)
        {
            m_gasha_list_req = new AppGashaListRequest();
        }

        m_rno1 = AppMenuReqHttpSequencer.Instance().Request(
            m_gasha_list_req, AppHttpSequencer.eSequenceType.Default,
            OnGetGashaListComp);
    }
    /// <summary>
    /// Shared callback pattern: a common error code is handled by CheckCommonErrorCode, which
    /// changes the room; any other error sets Error so Update resends this step; on success the
    /// chain moves on.
    /// </summary>
    private void OnGetGashaListComp()
    {
        AppMenuReqHttpSequencer.sReqInfo _req;
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out _req);

        if (_req.httpInfo.httpSeq.IsError() == true)
        {
            if (CheckCommonErrorCode(_req) == true) { return; }

            m_state = eState.Error;
            return;
        }

        // Executes only the first list entry whose master id is 105 and does not advance
        // m_send_state here; OnGetGashaItemComp advances it. If no entry matches, no further
        // request is sent.
        foreach (var _gasha in m_gasha_list_req.GetResult())
        {
            if(_gasha.GetMasterData().GetId() == 105)
            {
                RequestGetGashaItem(_gasha);
                break;
            }
        }
    }

    private void RequestGetGashaItem(AppGashaListResultData gasha)
    {
        // A new execute request is built on each call, set to run once on the chosen entry.
        AppGashaExecuteRequest _req = new AppGashaExecuteRequest();
        _req.SetExecuteTimes(1);
        _req.SetGashaData(gasha);

        m_rno1 = AppMenuReqHttpSequencer.Instance().Request(
            _req, AppHttpSequencer.eSequenceType.Default,
            OnGetGashaItemComp);
    }
    private void OnGetGashaItemComp()
    {
        AppMenuReqHttpSequencer.sReqInfo _req;
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out _req);

        if (_req.httpInfo.httpSeq.IsError() == true)
        {
            if (CheckCommonErrorCode(_req) == true) { return; }

            m_state = eState.Error;
            return;
        }

        m_send_state++;
        SendTransmission();
    }

    /// <summary>
    /// Fills every deck index up to GetDeckNumMax with the same three user units and sends them in
    /// one request.
    /// </summary>
    private void RequestDeckEdit()
    {
        AppCustomDeckRequest _req = new AppCustomDeckRequest();
        int _favmem_id = 0;
        // Maps the favourite type to a unit id; any type not listed leaves the id at 0.
        switch (AppApplicationManager.GetUserDataInstance().GetFavmem())
        {
            case AppDataConst.eFavmemType.Favmem1:
                _favmem_id = 5006;
                break;

            case AppDataConst.eFavmemType.Favmem2:
                _favmem_id = 5032;
                break;

            case AppDataConst.eFavmemType.Favmem3:
                _favmem_id = 5043;
                break;
        }

        int _deck_max = AppApplicationManager.GetUserDataInstance().GetDeckNumMax();
        for (int i = 0; i < _deck_max; i++)
        {
            _req.SetDeckIdx(i);

            // Slot 0 takes the user unit whose unit id is the favourite. Slots 1 and 2 take the
            // first unit that is neither the favourite unit id nor the unit in the previous slot.
            // Example: for units A (5006), B, C with Favmem1, the slots become A, B, C.
            long[] _unites = new long[3];
            // A slot stays 0 when no unit in the list meets its condition.
            for (int j = 0; j < _unites.Length; j++)
            {
                foreach (AppUnitUserData _data in AppApplicationManager.GetUserDataInstance().GetUnitList())
                {
                    if (j == 0)
                    {
                        if (_data.GetUnitId() == _favmem_id)
                        {
                            _unites[j] = _data.GetUserUnitId();
                            break;
                        }
                    }
                    else
                    {
                        if (_data.GetUnitId() == _favmem_id) { continue; }
                        if (_data.GetUserUnitId() == _unites[j - 1]) { continue; }
                        
                        _unites[j] = _data.GetUserUnitId();
                        break;
                    }
                }
            }
            _req.SetUserUnitId(_unites);
        }

        m_rno1 = AppMenuReqHttpSequencer.Instance().Request(
            _req, AppHttpSequencer.eSequenceType.Default,
            OnRequestDeckEditEnd);
    }
    private void OnRequestDeckEditEnd()
    {
        AppMenuReqHttpSequencer.sReqInfo _req;
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out _req);

        if (_req.httpInfo.httpSeq.IsError() == true)
        {
            if (CheckCommonErrorCode(_req) == true) { return; }

            m_state = eState.Error;
            return;
        }

        m_send_state++;
        SendTransmission();
    }

    private void RequestCurrentDeck()
    {
        AppSetCurrentDeckIdxRequest _req = new AppSetCurrentDeckIdxRequest();
        // Index 0 here matches current_deck_index 0 in the resume data built after the quest
        // starts.
        _req.SetCurDeckIdx(0);
        m_rno1  = AppMenuReqHttpSequencer.Instance().Request(
            _req, AppHttpSequencer.eSequenceType.Default,
            OnRequestCurrentDeckEnd);
    }
    private void OnRequestCurrentDeckEnd()
    {
        AppMenuReqHttpSequencer.sReqInfo _req;
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out _req);

        // Like the other callbacks, this one checks the common error codes first.
        if (_req.httpInfo.httpSeq.IsError() == true)
        {
            if (CheckCommonErrorCode(_req) == true) { return; }

            m_state = eState.Error;
            return;
        }

        m_send_state++;
        SendTransmission();
    }

    private void RequestReceiveQuest()
    {
        if(m_quest_start_req == null)
        {
            m_quest_start_req = new AppQuestStartRequest();
        }

        // The first support user and that user's first unit become the selected helper, so both
        // lists must be non-empty when this step runs.
        AppStateInfo.Instance().m_selHelperInfo.unitInfo.playerData = AppApplicationManager.GetSupportUserDataListInstance()[0];
        AppStateInfo.Instance().m_selHelperInfo.unitInfo.unitData   = AppApplicationManager.GetSupportUserDataListInstance()[0].GetUnitList()[0];
        // The same quest id is written into the resume data in OnRequestEndReceiveQuest.
        m_quest_start_req.SetQuestId(1111111);
        m_quest_start_req.SetSupportUserData(AppStateInfo.Instance().m_selHelperInfo.unitInfo.playerData);

        m_rno1  = AppMenuReqHttpSequencer.Instance().Request(
            m_quest_start_req, AppHttpSequencer.eSequenceType.Default,
            OnRequestEndReceiveQuest);
    }
    private void OnRequestEndReceiveQuest()
    {
        AppMenuReqHttpSequencer.sReqInfo _req;
        AppMenuReqHttpSequencer.Instance().GetRequestInfo(m_rno1, out _req);

        if (_req.httpInfo.httpSeq.IsError() == true)
        {
            if (CheckCommonErrorCode(_req) == true) { return; }

            m_state = eState.Error;
            return;
        }

        // Resume data is built from the quest start result, together with the helper unit chosen
        // in RequestReceiveQuest and the fixed deck index and quest id.
        AppBattleData.CreateResumeData(new AppBattleData.stQuestReponse()
        {
            version = "2.0.0",
            user_quest_id = m_quest_start_req.GetResult().GetUserQuestId(),
            user_battle_management_id = m_quest_start_req.GetResult().GetUserBattleManagementId(),
            drop_result = m_quest_start_req.GetResult().GetDropResult(),
            piece_prob_list = m_quest_start_req.GetResult().GetPieceProbList(),
            gold = m_quest_start_req.GetResult().GetGold(),
            user_exp = m_quest_start_req.GetResult().GetUserExp(),
            unit_exp = m_quest_start_req.GetResult().GetUnitExp(),
            quest_id = 1111111,
            current_deck_index = 0,
            support_unit_data = AppStateInfo.Instance().m_selHelperInfo.unitInfo.unitData,
            support_unit_type = m_quest_start_req.GetResult().GetSupportUserData().GetSupportType(),
            npc_flag = m_quest_start_req.GetResult().GetSupportUserData().GetNpcFlg(),
        });

        // The tutorial step is marked done only after the quest request succeeds.
        AppModuleTutorialHelper.SetEndStatusDone("tutorial.renewal_st.beforeIg");

        // Advancing from StartQuest reaches End, so SendTransmission hides the Http filter and
        // sets m_state to End.
        m_send_state++;
        SendTransmission();

        // バトル入る時は playing_tutorial が false になるため
        AppMessageBox.ShowTips(true);
        AppAssetBundleManager.GetInstance().ShowIndicator();
    }

    /// <summary>
    /// Compares the error code string with the name of INNER_RES_TO_TITLE; on a match it changes
    /// the room and returns true, and the caller then returns without setting Error.
    /// </summary>
    private bool CheckCommonErrorCode(AppMenuReqHttpSequencer.sReqInfo data)
    {
        if(data.httpInfo.httpSeq.GetErrCode() == aeHttpResult.eCode.INNER_RES_TO_TITLE.ToString())
        {
            aeRoomManager.GetInstance().ChangeRoom(AppRoomManager.CONNECTOR_ID_TO_TRANS_CAUTION);
            return true;
        }
        return false;
    }
}
