/*
 * Shows a list of support users for a quest, each paired with the first unit of their current deck
 * and a loaded icon asset, along with update and sort buttons. Initialize stores the owner's
 * callbacks and reads the saved sort type. Request records which stages to run in
 * m_support_req_info. RequestSupport can fetch the list through AppMenuReqQuestSupportFlow, then
 * rebuild m_list and load one asset per entry under REQUEST_NAME. OnEndAssetsLoad attaches the
 * loaded assets and fires onEnd or onBackAssetsEnd. Setup hands m_list to the item interface,
 * rebuilds the table, restores the buttons, configures the sort menu and finally calls
 * func_standby.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMenuQuestSupportSelectComponent : aeMonoBehaviourBase {
    public const string REQUEST_NAME = "AppMenuQuestSupportSelectComponent";

    /// <summary>
    /// Priorities for the fixed buttons in the QUEST_SUPPORT_SELECT group; BtnUpdate and BtnSort
    /// are used in InitializeButtonEvent.
    /// </summary>
    private enum eButtonPrio : int {
        BtnUpdate = 0,
        BtnSort,
        Item
    }

    private enum eSort : int {
        Atk,
        PersonAttr,
        Level,
        Rank,
        Rarity
    }

    /// <summary>
    /// Passed to AppSortMenu in Setup. The index the user picks comes back through OnSelSortButton
    /// and is later cast to AppSort.eUserSort, so the order of this array decides which sort each
    /// index means.
    /// </summary>
    private AppSortMenu.eType[] m_sort_types = new AppSortMenu.eType[]{
		AppSortMenu.eType.CookingPow,
		AppSortMenu.eType.PersonAttr,
		AppSortMenu.eType.Level,
		AppSortMenu.eType.Rank,
		AppSortMenu.eType.Rarity
    };

    [SerializeField] private GameObject		BTN_UPDATE;
    [SerializeField] private aeUITableViewComponent LIST;
    [SerializeField] private AppButtonStyleComponent SORT;
    [SerializeField] private GameObject SORT_TITLE;
    [SerializeField] private GameObject SORT_POSITION;

    /// <summary>
    /// One entry per displayed support user. Setup hands this same list object to the item
    /// interface, so in-place changes are what the table rows read.
    /// </summary>
    private aeList<stSupportInfo>	m_list	= null;
    private AppMenuQuestSupportSelectItemInterface m_interface;

    private stSettingInfo m_setting_info;
    private AppSortMenu.sSettingInfo m_sort_setting_info = default(AppSortMenu.sSettingInfo);
    /// <summary>
    /// -1 means not yet read; InitNewSupportList reloads the saved value when it finds -1.
    /// </summary>
    private int m_sort_type = -1;

    private AppMenuReqQuestSupportFlow m_req_quest_support_flow = null;
    /// <summary>
    /// Describes the request in progress: which stages run and which end callback fires. Request
    /// overwrites it, and Show can redirect its callbacks.
    /// </summary>
    private stSupportReqInfo m_support_req_info;

    public delegate void OnStandby();
    public delegate void OnListTap(GameObject obj);
    public delegate void OnListLongTap(GameObject obj);
    public delegate void OnListRenew(GameObject obj);


    /// <summary>
    /// Callbacks supplied by the owner. Setup calls func_standby with no null check, so it must be
    /// set before any list is shown.
    /// </summary>
    public struct stSettingInfo{
        public OnStandby func_standby;
        public OnListTap func_tap;
        public OnListLongTap func_long_tap;

        public void Set(stSettingInfo info){
            func_standby	= info.func_standby;
            func_tap		= info.func_tap;
            func_long_tap	= info.func_long_tap;
        }
        public void Clear(){
            func_standby	= null;
            func_tap		= null;
            func_long_tap	= null;
        }
    }


    /// <summary>
    /// handle is the asset request handle that OnEndAssetsLoad matches against loaded assets, and
    /// atlas is the loaded object. Clear leaves handle as it was.
    /// </summary>
    public struct stSupportInfo{
        public long handle;
        public AppUserData user_data;
        public AppUnitUserData unit_data;
        public GameObject atlas;

        public void Set(stSupportInfo info){
            handle = info.handle;
            user_data = info.user_data;
            unit_data = info.unit_data;
            atlas = info.atlas;
        }

        public void Clear(){
            user_data = null;
            unit_data = null;
            atlas = null;
        }
    }

    /// <summary>
    /// isReqSupport fetches the list from the server and isReqAssets rebuilds m_list and loads
    /// icons. With isAssetsBack set, onEnd fires as soon as the asset requests are issued and
    /// onBackAssetsEnd fires when loading finishes; otherwise onEnd fires at load end.
    /// </summary>
    public struct stSupportReqInfo{
        public bool isReqSupport;
        public bool isReqAssets;
        public bool isAssetsBack;

        public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onBackAssetsEnd;
        public AppMonoBehaviourBaseMenuBaseExtend.OnSelectEnd onEnd;

        public void Set(stSupportReqInfo info){
            isReqSupport = info.isReqSupport;
            isReqAssets = info.isReqAssets;
            isAssetsBack = info.isAssetsBack;
            onBackAssetsEnd = info.onBackAssetsEnd;
            onEnd = info.onEnd;
        }

        public void Clear(){
            isReqSupport = false;
            isReqAssets = false;
            isAssetsBack = false;
            onBackAssetsEnd = null;
            onEnd = null;
        }
    }

    /// <summary>
    /// Disposes the row interface, drops the pending asset request and clears every entry's
    /// references.
    /// </summary>
    override public void OnDestroy(){
        base.OnDestroy();

        if(m_interface != null){
            m_interface.Dispose();
            m_interface = null;
        }

        AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);

        if(m_list != null){
            for(int i = 0;i < m_list.GetCount();++i){
                 m_list[i].Clear();
            }
            m_list = null;
        }

        m_setting_info.Clear();
    }

    /// <summary>
    /// Resets the table and sets the sort type to -1 so the next list build rereads the saved sort.
    /// Also drops the request flow and the asset request.
    /// </summary>
    public void Release(){
        if(LIST != null){
            LIST.Reset(true);
        }
        m_sort_type = -1;
        m_req_quest_support_flow.Release();
        m_req_quest_support_flow = null;
        AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
    }

    /// <summary>
    /// Must run before Setup, since Setup calls func_standby. Reuses an existing request flow.
    /// </summary>
    public void Initialize(stSettingInfo info){
        m_setting_info.Set(info);

        if(m_req_quest_support_flow == null){
            m_req_quest_support_flow = new AppMenuReqQuestSupportFlow();
        }
        m_sort_type = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.QuestSupport);
    }

    public void InitializeButtonEvent(){
        // Taps in this group go to OnButtonEvent and long taps go to OnLongButtonEvent. List rows
        // register into the same group from the item interface.
        AppButtonEventManager.Instance().CreateGroup(
            (int)AppButtonEventID.QUEST_SUPPORT_SELECT,
            OnButtonEvent,
            OnLongButtonEvent,
            0.6f
        );
        AppButtonEventManager.Instance().RegistButton(
            (int)AppButtonEventID.QUEST_SUPPORT_SELECT,
            (int)eButtonPrio.BtnUpdate,
            BTN_UPDATE 
        );
        AppButtonEventManager.Instance().RegistButton(
            (int)AppButtonEventID.QUEST_SUPPORT_SELECT,
            (int)eButtonPrio.BtnSort,
            SORT.gameObject
        );
    }

    public void DeleteButtonEvent(){
        AppButtonEventManager.Instance().DeleteGroup(
            (int)AppButtonEventID.QUEST_SUPPORT_SELECT
        );
    }

    /// <summary>
    /// Picking the current sort only re-enables the sort button. Otherwise the choice is saved and
    /// the list is rebuilt in the new order. Handles and atlases carry over by unit id, so no icons
    /// are reloaded.
    /// </summary>
    private void OnSelSortButton(int index) {
        if(m_sort_type == index) {
            SORT.SetActive(true);
            return;
        }
        m_sort_type = index;
        AppLocalDataContainer.GetInstance().SetSortType(AppLocalDataContainer.eSortType.QuestSupport, index);
        AppLocalDataContainer.GetInstance().SaveData();
        {
            // A copy is needed because InitNewSupportList clears and disposes the entries of
            // m_list.
            aeList<stSupportInfo> old_info_list = new aeList<stSupportInfo>(32);
            for(int i=0; i < m_list.GetCount(); i++) {
                stSupportInfo refInfo = new stSupportInfo();
                refInfo.Set(m_list[i]);
                old_info_list.Add(refInfo);

            }

            List<AppUserData> users = new List<AppUserData>();
            if(m_list != null){
                for(int i=0; i < m_list.GetCount(); i++){
                    users.Add(m_list[i].user_data);
                }
            }
            // Re-sorts the same users using the m_sort_type that was just stored.
            InitNewSupportList(users);

            // Matches rebuilt entries to old ones by unit id. Each matched old entry is removed,
            // so two users with the same unit take separate old entries. Example: old [A,B]
            // re-sorted to [B,A] gives new[0] B's atlas from old index 1, and new[1] then finds A
            // at old index 0.
            for(int i=0; i < m_list.GetCount(); i++) {
                for(int j=0; j < old_info_list.GetCount(); j++) {
                    stSupportInfo oldInfo = old_info_list[j];
                    if(oldInfo.unit_data.GetUnitId()
                     != m_list[i].unit_data.GetUnitId()) {
                        continue;
                    }

                    stSupportInfo newInfo = m_list[i];
                    stSupportInfo oldInfoJ = old_info_list[j];
                    {
                        newInfo.handle = oldInfoJ.handle;
                        newInfo.atlas = old_info_list[j].atlas;
                        m_list[i] = newInfo;
                        old_info_list.RemoveAt(j);
                    }

                    break;
                }
            }

            old_info_list.Clear();

            Setup();
        }
    }

    /// <summary>
    /// The sort button opens the sort menu and the update button refreshes. Any other button in the
    /// group, meaning a list row, is forwarded to func_tap when that delegate is active.
    /// </summary>
    private void OnButtonEvent(GameObject obj){
        if(SORT.gameObject == obj) {
            AppSortMenu.Instance().Show();
            return;
        }

        else if(obj == BTN_UPDATE){
            RequestUpdate();
        }
        else if(AppUIHelper.IsActiveDelegate(m_setting_info.func_tap)){

            // 強制時のボタン表示を弾く
            if(AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest()) {
                AppModuleNavi.HideStayNavi();
            }
            m_setting_info.func_tap(obj);
        }
    }


    private void OnLongButtonEvent(GameObject obj){
        // 強制時のボタン表示を弾く
        if(AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest()) {
            return;
        }
        if(AppUIHelper.IsActiveDelegate(m_setting_info.func_long_tap)){
            m_setting_info.func_long_tap(obj);
        }
    }

    /// <summary>
    /// Also enables or disables the whole button group, so hidden rows cannot be tapped.
    /// </summary>
    public void SetActiveObect(bool active){
        base.SetActive(active);

        AppButtonEventManager.Instance().SetEnableGroup(
            (int)AppButtonEventID.QUEST_SUPPORT_SELECT,
            active
        );
    }

    // 助っ人リスト更新
    private bool InitNewSupportList(List<AppUserData> supports){
        // An empty input only warns and returns false, leaving m_list as it was.
        // RequestSupportAssets then stops and no end callback fires.
        if(supports.Count <= 0){
            aeDebug.Warning("助っ人がいない");
            return false;
        }

        // An existing list is cleared, disposed and refilled below; otherwise a new list is
        // created.
        if(m_list != null){
            for(int i = 0;i < m_list.GetCount();++i){
                m_list[i].Clear();
            }
            m_list.Dispose();
        }
        else{
            m_list = new aeList<stSupportInfo>(32);
        }

        if(m_sort_type == -1) {
            m_sort_type = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.QuestSupport);
        }

        // Sorts by the current sort type before building the entries, so the list order is the
        // display order.
        supports = AppSort.User(supports,(AppSort.eUserSort)m_sort_type);

        int size = supports.Count;

        // During the forced first story quest only the first sorted support is shown. At least one
        // exists, because the empty case returned earlier.
        if(AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest()) {
            size = 1;
        }
        for(int i = 0;i < size;++i){
            // Friends are marked with support type 1 before they are displayed.
            if(AppApplicationManager.IsFriend(supports[i]))
            {
                supports[i].SetSupportType(1);
            }
            stSupportInfo info = new stSupportInfo();
            info.user_data = supports[i];
            // 助っ人デッキの1番目
            info.unit_data = supports[i].GetCurDeck().GetSetUnitList()[0].GetRefUnit();
            // Stamps the unit with its owner's user id so the unit can be tied back to that user.
            info.unit_data.SetUserId(info.user_data.GetUserId());
            m_list.Add(info);
        }

        return true;
    }

    public void Show(){
        // While the asset request is still running, shows the filter and indicator and routes both
        // end callbacks to OnEndReqShowList, so Setup runs once loading ends. Otherwise the list
        // is built at once.
        if(AppMenuAssetBundleRequest.Instance().IsEnd(REQUEST_NAME) == false){
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
            AppAssetBundleManager.GetInstance().ShowIndicator();

            m_support_req_info.onBackAssetsEnd = m_support_req_info.onEnd = OnEndReqShowList;
        }
        else{
            Setup();
        }
    }
		
	// リクエスト終了
	private void OnEndReqShowList(System.Object obj = null){
        Setup();
    }
	
    // アップデート
    private void RequestUpdate(){
        // Does a full refresh: fetches from the server, then loads assets. OnEndUpdate rebuilds
        // the list and hides the loading overlay after the assets arrive.
        GlobalMenu.AppGlobalMenu.Instance().ShowLoading(GlobalMenu.eFilterType.Alpha, AppGlobalMenuLoadingComponent.eAnimID.Loading);

        stSupportReqInfo info = new stSupportReqInfo();
        info.isReqSupport = true;
        info.isReqAssets = true;
        info.isAssetsBack = false;
        info.onEnd = OnEndUpdate;
        info.onBackAssetsEnd = null;

        Request(info);
    }

    // アップデート終了
    private void OnEndUpdate(System.Object obj = null){
        Setup();
        GlobalMenu.AppGlobalMenu.Instance().HideLoading(AppGlobalMenuLoadingComponent.eAnimID.Loading);
    }

    public void Request(stSupportReqInfo info){
        // Cancels an unfinished asset request, then replaces the stored request info, so the
        // previous request's callbacks no longer fire.
        if(AppMenuAssetBundleRequest.Instance().IsEnd(REQUEST_NAME) == false){
            AppMenuAssetBundleRequest.Instance().CancelRequest(REQUEST_NAME);
        }

        m_support_req_info.Set(info);
                
        RequestSupport();
    }

    // 助っ人リクエスト
    private void RequestSupport(){
		
		// Hides the list and buttons while any stage runs; Setup shows them again.
		if(m_support_req_info.isReqSupport || m_support_req_info.isReqAssets){
            // コンポーネント画面ないリストを一時的に非表示
            LIST.Reset(false);

            // 更新ボタンを非表示に
            aeGameObject.SetActive(BTN_UPDATE, false);
            aeGameObject.SetActive(SORT.gameObject, false);
            aeGameObject.SetActive(SORT_TITLE, false);
        }

        if(m_support_req_info.isReqSupport){
            if(m_req_quest_support_flow == null){
                m_req_quest_support_flow = new AppMenuReqQuestSupportFlow();
            }
            m_req_quest_support_flow.Request(OnEndReqSupportSuccess, OnEndReqSupportError);
        }
        else if(m_support_req_info.isReqAssets){
			RequestSupportAssets(AppApplicationManager.GetSupportUserDataListInstance());
        }
		// リストを入れ替える必要もないのでここで終了
		else if(AppUIHelper.IsActiveDelegate(m_support_req_info.onEnd)){
			m_support_req_info.onEnd(this);
		}
    }

    // 助っ人データ受け取り
    private void OnEndReqSupportSuccess(System.Object obj = null){
        // After the fetch, reads supports from the application-wide list held by
        // AppApplicationManager.
        if(m_support_req_info.isReqAssets){
            RequestSupportAssets(AppApplicationManager.GetSupportUserDataListInstance());
        }
        else if(AppUIHelper.IsActiveDelegate(m_support_req_info.onEnd)){
            m_support_req_info.onEnd(this);
        }
    }

    // 助っ人データ受け取りエラー
    private void OnEndReqSupportError(System.Object obj = null){
        // Shows the front filter and adds request info naming AppMenuQuestComponent's Initialize.
        // No end callback of this component fires.
        AppMenuReqHttpSeqFlowBase.eErrTypeID err_type = m_req_quest_support_flow.GetErrorType();

        GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
        AppRequestInfo.Instance().Add(REQUEST_NAME, "AppMenuQuestComponent", (int)AppMenuQuestComponent.eRequestID.Initialize, null);
    }

    // 新助っ人アセット取得
    private void RequestSupportAssets(List<AppUserData> supports){
        // With isAssetsBack false, the front filter stays up until OnEndAssetsLoad hides it. With
        // it true, onEnd runs right after the requests are issued, before the assets load.
        if(InitNewSupportList(supports) == false){
            return;
        }

        if(!m_support_req_info.isAssetsBack){
            GlobalMenu.AppGlobalMenu.Instance().ShowFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);
        }
        RequestSupportAssetsNowList();

        if(m_support_req_info.isAssetsBack && AppUIHelper.IsActiveDelegate(m_support_req_info.onEnd)){
            m_support_req_info.onEnd(this);
        }
    }

    // 助っ人アセットリクエスト
    private void RequestSupportAssetsNowList(){
        // Opens a batch under REQUEST_NAME and requests either the unit icon or the full unit
        // asset, depending on the download setting. Each handle is written back into m_list
        // because entries are structs.
        AppMenuAssetBundleRequest.Instance().BeginRequest(REQUEST_NAME, OnEndAssetsLoad



                                                          );
        for(int i = 0;i < m_list.GetCount();++i){
            stSupportInfo info = m_list[i];
            if(AppModuleConstHelper.IsChangeDownLoadCIconUrl()){ 
                info.handle = AppMenuAssetBundleRequest.Instance().RequestUnitIcon(REQUEST_NAME, info.unit_data.GetMasterData(),false); 
            }else{
                info.handle = AppMenuAssetBundleRequest.Instance().RequestUnit(REQUEST_NAME, info.unit_data.GetMasterData(),false);
            }
            m_list[i] = info;
        }

        AppMenuAssetBundleRequest.Instance().EndRequest(REQUEST_NAME);
    }

    // リクエスト終了
    private void OnEndAssetsLoad(){
        List<AppMenuAssets.sAssetsLoadInfo> loadlist_data = new List<AppMenuAssets.sAssetsLoadInfo>();
        // If the loaded list cannot be read, returns with the filter still shown and no callback
        // fired.
        if(!AppMenuAssetBundleRequest.Instance().GetLoadAssetsList(REQUEST_NAME,ref loadlist_data)) {
            return;
        }
        // Matches loaded assets to entries by handle, removing each match so it is assigned once.
        // Example: entries with handles 7 and 9 and loaded assets [9,7] give entry 0 the second
        // asset and entry 1 the first.
        for(int i = 0;i < m_list.GetCount();++i){
            for(int j = 0;j < loadlist_data.Count;++j){
                if(m_list[i].handle != loadlist_data[j].handle){
                    continue;
                }

                stSupportInfo info = m_list[i];
                info.atlas = loadlist_data[j].data as GameObject;
                m_list[i] = info;

                loadlist_data.RemoveAt(j);
                break;
            }
        }

        // The request is deleted only after every atlas reference has been copied into m_list.
        AppMenuAssetBundleRequest.Instance().DeleteRequest(REQUEST_NAME);
        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

        if(m_support_req_info.isAssetsBack){
            if(AppUIHelper.IsActiveDelegate(m_support_req_info.onBackAssetsEnd)){
                m_support_req_info.onBackAssetsEnd(this);
            }
        }
        else{
            if(AppUIHelper.IsActiveDelegate(m_support_req_info.onEnd)){
                m_support_req_info.onEnd(this);
            }
        }
    }

    /// <summary>
    /// Binds m_list to the row interface with PRIORITY__QUEST_SUPPORT_LIST as the base priority,
    /// then rebuilds the table from it.
    /// </summary>
    private void Setup(){
        if(m_interface == null){
            m_interface = new AppMenuQuestSupportSelectItemInterface();
        }

        // ユニットリストの初期化
        m_interface.SetSupportInfo((int)AppButtonEventID.PRIORITY__QUEST_SUPPORT_LIST, m_list);
        aeUITableViewComponent.stSetting setting = new aeUITableViewComponent.stSetting();
        setting.target = m_interface;
        LIST.Initialize(setting, true);

        // 強制時のナビ対処
        if(AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest()) {
            ShowSupportSelectNavi();
        }


        GlobalMenu.AppGlobalMenu.Instance().HideFrontFilter(GlobalMenu.eFrontFilterFlgID.Normal);

        // 更新ボタンを表示に
        aeGameObject.SetActive(BTN_UPDATE, true);
        aeGameObject.SetActive(SORT.gameObject, true);
        aeGameObject.SetActive(SORT_TITLE, true);

        // During the forced first story quest the update button is greyed out and disabled.
        AppButtonStyleComponent upBtn = this.BTN_UPDATE.GetComponent<AppButtonStyleComponent>();
        if(upBtn != null){
            if(AppMenuMyPageControlComponent.IsActiveForceFirstStoryQuest()) {
                upBtn.SetSpriteColor(AppButtonStyleComponent.eButtonMode.Negative, false);
                upBtn.SetEnableButton(false);
            }else{
                upBtn.SetSpriteColor(AppButtonStyleComponent.eButtonMode.Normal, false);
                upBtn.SetEnableButton(true);
            }
        }

        // Rereads the saved sort type so the menu highlights the stored choice.
        m_sort_type = AppLocalDataContainer.GetInstance().GetSortType(AppLocalDataContainer.eSortType.QuestSupport);

        m_sort_setting_info.rootPos = SORT_POSITION.transform.localPosition;
        m_sort_setting_info.typeList = m_sort_types;
        m_sort_setting_info.selIndex = m_sort_type;
        m_sort_setting_info.space = 10f;
        // Width is the icon width; height is built from the icon height times the number of sort
        // types plus a spacing term.
        m_sort_setting_info.clipSize = new Vector2(m_sort_setting_info.iconSize.x,(m_sort_setting_info.iconSize.y * m_sort_types.Length)+(m_sort_setting_info.space * m_sort_types.Length - 1));

        AppSortMenu.OnSelSort objSort = new AppSortMenu.OnSelSort(OnSelSortButton);
        m_sort_setting_info.prg = objSort;

        AppSortMenu.Instance().Initialize(m_sort_setting_info);
        // The sort button's label shows the text of the currently selected sort.
        SORT.SetButtonModeColorAndText(AppButtonStyleComponent.eButtonMode.Positive, AppSortMenu.Instance().GetNowSelBtnText(), 0, false);

        // Called without a null check, so Initialize must have supplied func_standby.
        m_setting_info.func_standby();
    }

    public void ShowSupportSelectNavi() {
        // ナビ
        aeList<string> msgs = new aeList<string>(32);
        msgs.Add(AppLocalize.GetInstance().GetMsg((int)eLocalizeID.QUEST_STARTER_NAVI_2));
        AppModuleNavi.stNaviInfo naviInfo = new AppModuleNavi.stNaviInfo(
												AppModuleNavi.eNaviIconType.CharacterA,
                                                AppModuleNavi.eNaviMessageType.Right,
                                                msgs.ToArray(),
                                                new Vector3(-330, 80, 0)
        );
        AppModuleNavi.stArrowInfo arrowInfo = new AppModuleNavi.stArrowInfo(true,AppModuleNavi.eArrowIconType.Default,new Vector3(0, 240, 0),new Vector3(0, 0, 90));
        AppModuleNavi.ShowStayNavi(
            naviInfo,
            new AppModuleNavi.stFilterInfo(false),
            arrowInfo
        );
    }
}
