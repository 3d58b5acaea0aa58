/*
 * Shows one dish entry of the picture book: its number, name and sprite, and the ingredients that
 * make it. It is written for a menu host such as AppMenuEtcComponent, whose ChangeMenu calls
 * InitFirst once after creating a screen and Initialize every time it shows it. InitFirst
 * registers the close button, and Initialize takes its AppMenuEtcBookItem from the request queue
 * rather than from its argument. A tap release, the close button or the back key asks the host to
 * switch back to the book list, and the host then hides this screen.
 */
using UnityEngine;

/// ====================================================================================================
public class AppMenuEtcBookItem : aeBase
{
    /// <summary>
    /// Initialize reads dish for the number, the name, the sprite and the ingredient list, and
    /// atlas for the dish sprite.
    /// </summary>
    public AppDishMasterData dish;
    public bool cooked;
    public long handle_id;
    public bool is_new;

    public UIAtlas atlas;

    public override void Dispose()
    {
        base.Dispose();
    }
}

/// <summary>
/// 図鑑詳細画面
/// </summary>
public class AppMenuEtcBookDetailComponent : AppMonoBehaviourBaseMenuExtend
{
    /// <summary> メニューのリクエスト名 </summary>
    public const string REQUEST_NAME = "AppMenuEtcBookDetailComponent";

    /// <summary> ボタンID </summary>
    private enum eButtonID
    {
        BtnClose, //!< 閉じるボタン
    }

    /// <summary> リクエストID </summary>
    public enum eRequestID
    {
        InitFirst, //!<初期化要求
        Initialize, //!<初期化要求
        BackMenu, //!<バックメニュー
    }

    /// <summary>
    /// ステータスID
    /// </summary>
    private enum eStatusID
    {
        Invalid, //!< 無効
        Standby,
        WaitInitialize,
        ActionBase, //!<動作メイン
        MenuEnd, //!<メニュー終了
    }

    //! 設定情報
    public struct stSettingInfo
    {
        /// <summary>
        /// The request data is cast straight back to this struct, so the Initialize request must
        /// carry a boxed stSettingInfo.
        /// </summary>
        public AppMenuEtcBookItem item;
    }

    [SerializeField]
    private aeNGUISpriteExtend DISH;
    /// <summary>
    /// Ingredient icon slots are filled in order. NAMES must have at least as many entries as
    /// FOODS, because each slot index is also used to index NAMES.
    /// </summary>
    [SerializeField]
    private aeNGUISpriteExtend[] FOODS;
    [SerializeField]
    private aeNGUILabelExtend[] NAMES;
    [SerializeField]
    private aeNGUILabelExtend NO;
    [SerializeField]
    private aeNGUILabelExtend NAME; 

    [SerializeField]
    private GameObject BTN_CLOSE;


    /// <summary>
    /// アップデート
    /// </summary>
    private void Update()
    {
        switch ((eStatusID)m_rno0)
        {
            case eStatusID.Invalid:
                {
                    break;
                }
            case eStatusID.Standby:
                {
                    break;
                }
            case eStatusID.WaitInitialize:
                {
                    break;
                }
            case eStatusID.ActionBase:
                {
                    break;
                }
            case eStatusID.MenuEnd:
                {
                    break;
                }
        }

        // Any tap release closes the screen, whatever the status above and independent of the
        // close button.
        if (AppInputHelper.IsTapUp(true))
        {
            OnClose();
        }
    }

    /// <summary>
    /// 破棄処理
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        Release();
    }

    /// <summary>
    /// メニューを閉じる
    /// </summary>
    public void Release()
    {
        this.SetRno((int)eStatusID.Invalid);
        this.SetMenuStatusID(eMenuStatusID.Invalid);
        this.DeleteButtonEventGroup();
    }

	/// <summary>
	/// リクエストIDを指定して最初のデータを取得
	/// </summary>
	private object GetRequest( eRequestID request_id )
	{
        AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
		// Reads queued entries for REQUEST_NAME until one carries request_id and returns that
		// entry's data. Entries with other IDs that come before it are read past and are not
		// returned, and if nothing matches the result is null.
		while (AppRequestInfo.Instance().Get(REQUEST_NAME, ref info))
		{
            AppMenuEtcBookDetailComponent.eRequestID req_id = (AppMenuEtcBookDetailComponent.eRequestID)info.detail.req_id;
			if( req_id == request_id )
			{
				return info.detail.data;
			}
		}

		return null;
	}
	
    /// <summary>
    /// 初期化
    /// </summary>
    public override void InitFirst(object data = null)
    {
        // Removes any group left from an earlier run, so that InitButtonEvent starts from an empty
        // group and registers BTN_CLOSE only once.
        this.DeleteButtonEventGroup();

        AppBGComponent.SetInActiveBg(AppBGComponent.eBgId.Etc);
        AppBGComponent.ChangeActiveBg();
        this.InitFirstRootMenu(data);
        this.SetRno((int)eStatusID.Standby);
        this.SetMenuStatusID(eMenuStatusID.Standby);
    }

    /// <summary>
    /// ルートメニューの初期化
    /// </summary>
    private bool InitFirstRootMenu(object data)
    {
        this.InitButtonEvent();
        return true;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
    {
        // The settings come from the request queue, not from data, so the request must be posted
        // under REQUEST_NAME with eRequestID.Initialize before this call.
        AppMenuEtcBookDetailComponent.stSettingInfo setting_info = (AppMenuEtcBookDetailComponent.stSettingInfo)GetRequest(AppMenuEtcBookDetailComponent.eRequestID.Initialize);

        this.SetRno((int)eStatusID.ActionBase);
        this.SetMenuStatusID(eMenuStatusID.Active);
		
        // The number shown is one above GetDishSeq, clamped at zero. A sequence of 4 shows 5, and
        // a sequence of -3 gives -2, which is shown as 0.
        int seq = setting_info.item.dish.GetDishSeq() + 1;
        if (seq < 0)
        {
            seq = 0;
        }

        this.NO.text = string.Format(AppLocalize.GetInstance().GetMsg(1310), seq);
        this.NO.SetDimensions();
        this.NAME.text = setting_info.item.dish.GetName();
        this.NAME.SetDimensions();

        this.DISH.atlas = setting_info.item.atlas;
        this.DISH.spriteName = AppModuleDishHelper.GetSpriteName(setting_info.item.dish);

        // foodIndex counts only the ingredients found in master data, so the slots stay packed.
        // With ids a, b and c where b has no record, a fills slot 0, c fills slot 1, and the loop
        // below hides the remaining slots.
        int foodIndex = 0;
        for( int i = 0; i < setting_info.item.dish.GetFoodIds().Count; i++ )
        {
            AppFoodMasterData foodMasterData = AppDataUtil.QueryFoodMasterData(setting_info.item.dish.GetFoodIds()[i]);
            if (foodMasterData != null)
            {
                this.FOODS[foodIndex].atlas = aeResource.Load<UIAtlas>(
                          13
                        , "NGUI/SpecialtyIcon/FoodstuffIcon"
                        );
                this.FOODS[foodIndex].spriteName = AppModuleUnitHelper.GetFoodIconName(foodMasterData);
                this.NAMES[foodIndex].text = foodMasterData.GetName();
                this.NAMES[foodIndex].SetDimensions();

                aeGameObject.SetActive(this.FOODS[foodIndex].gameObject, true);
                aeGameObject.SetActive(this.NAMES[foodIndex].gameObject, true);

                foodIndex += 1;
            }

            // Each queried record is passed to DisposeData after use, including when the lookup
            // returned null.
            AppDataUtil.DisposeData(foodMasterData);
        }
        // Hides the slots this dish does not use, so icons and names left over from a longer dish
        // shown earlier do not stay visible.
        for( ; foodIndex < FOODS.Length; foodIndex++ )
        {
            aeGameObject.SetActive(this.FOODS[foodIndex].gameObject, false);
            aeGameObject.SetActive(this.NAMES[foodIndex].gameObject, false);
        }

        aeSoundManager.GetSE().Play(aeSoundFileName.eList.SePwinShow);

        this.OnInitializeEnd();
    }

    /// <summary>
    /// ボタンイベントの初期化
    /// </summary>
    private void InitButtonEvent()
    {
        // The group is created only if its priority is not registered yet. Every press inside the
        // group is delivered to OnSelectButton.
        if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.EtcBookDetail) == false)
        {
            AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.EtcBookDetail, new AppButtonEvent.OnSelect(this.OnSelectButton), null, 0.6f);
        }
        if (this.BTN_CLOSE != null)
        {
            AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.EtcBookDetail, (int)eButtonID.BtnClose, this.BTN_CLOSE);
        }
    }

    /// <summary>
    /// ボタンイベントの削除
    /// </summary>
    private void DeleteButtonEventGroup()
    {
        AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.EtcBookDetail);
    }

    /// <summary> 初期化終了 </summary>
    public void OnInitializeEnd( object obj = null )
    {
        this.SetRno((int)eStatusID.ActionBase);
    }

    /// <summary>
    /// 前の画面に戻ったとき（スマホのバックキーが押された場合に呼ばれる）
    /// </summary>
    public override void OnBackMenu()
    {
        this.OnClose();
    }

    /// <summary>
    /// ボタン選択時のコールバック
    /// </summary>
    private void OnSelectButton(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        if (this.BTN_CLOSE.Equals(obj))
        {
            this.OnClose();
        }
    }

    /// <summary>
    /// 戻るボタンを押下したときの処理
    /// </summary>
    private void OnClose()
    {
        // Asks the host to show PictureBookList with retain set to false. When the host handles
        // this request, it deactivates this screen and calls its OnHide.
        AppMenuEtcComponent.RequestChangeMenu(
            AppMenuEtcComponent.eMenuID.PictureBookList,
            false, AppMenuEtcComponent.REQUEST_NAME
            );

        // The screen returns to Standby until the host calls Initialize again for the next entry.
        this.SetRno((int)eStatusID.Standby);
        this.SetMenuStatusID(eMenuStatusID.Standby);
    }
}
