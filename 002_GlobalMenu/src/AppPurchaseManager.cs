/// <summary>
/// A singleton state machine that runs in-app billing through OpenIAB. Open and PurchaseProduct
/// start work at once when m_state is None and are queued otherwise. Each call to Execution
/// advances m_state by one step. OpenIAB event handlers and RequestDone move the state out of the
/// Loop states. Purchases pass through two lists in AppNetDataContainer, each saved with
/// SaveDbNetData: the first holds purchases still to be sent to the server, and the second holds
/// purchases the server answered that still await consumption. Opening queries inventory, consumes
/// leftovers in the second list, sends leftovers in the first, then calls OpenDone.
/// </summary>
public class AppPurchaseManager : aeBase, AppHttpSequencerCallback
{
  //コンストラクタ
  public AppPurchaseManager()
	{
    m_request_queue = new System.Collections.Generic.List<AppPurchaseManager.stInnerQueueElem>();
    // None means idle; only in this state do Open and PurchaseProduct start at once instead of
    // queueing.
    m_state = AppPurchaseManager.eInnerState.None;
    m_is_opend = false;
    m_event_handler_added = false;
    m_sku_map = new System.Collections.Generic.Dictionary<string,OnePF.SkuDetails>();
    m_latest_purchased_map = new System.Collections.Generic.Dictionary<string,OnePF.Purchase>();
    m_cur_purchase_idx = 0;
    m_cur_consume_purchase_idx = 0;
	}

  /// <summary>
  /// Values are grouped by thousands per phase. Range checks such as Start &lt;= state &lt;= Loop
  /// rely on Start and Loop being consecutive values.
  /// </summary>
  private enum eInnerState
  {
    None = 0,
    OpenStart = 1001,
    OpenLoop,
    OpenEnd101 = 1101,
    OpenEnd102,
    OpenEnd201 = 1201,
    OpenEnd202,
    OpenEndNotify = 1901,
    PurchaseProductStart = 2001,
    PurchaseProductLoop,
    PurchaseProductEnd,
    PurchaseProductEndNotify,
    SendPurchaseStart = 3001,
    SendPurchaseLoop,
    SendPurchaseEnd,
    ConsumePurchaseStart = 4001,
    ConsumePurchaseLoop,
    ConsumePurchaseEnd,
    RecoveryConsumePurchaseStart = 5001,
    RecoveryConsumePurchaseLoop,
    RecoveryConsumePurchaseEnd,
  }
  
  /// <summary>
  /// Holds the arguments of a deferred Open or PurchaseProduct; inner_state selects which callback
  /// field RequestQueuedRequest uses.
  /// </summary>
  private struct stInnerQueueElem
  {
    public AppPurchaseManager.eInnerState inner_state;
    public AppPurchaseOpenCallback open_callback;
    public AppPurchasePurchaseProductCallback purchase_product_callback;
    public string product_key;
    public bool with_send_purchase;
  }
  
  private System.Collections.Generic.List<AppPurchaseManager.stInnerQueueElem> m_request_queue = null;
  private AppPurchaseManager.eInnerState m_state = AppPurchaseManager.eInnerState.None;
  /// <summary>
  /// Records which public request began the current run, so ConsumePurchaseEnd knows whether to
  /// finish in OpenEndNotify or PurchaseProductEndNotify.
  /// </summary>
  private AppPurchaseManager.eInnerState m_state_on_request = AppPurchaseManager.eInnerState.None;
  private AppPurchaseOpenCallback m_open_callback = null;
  private AppPurchasePurchaseProductCallback m_purchase_product_callback = null;
  private bool m_is_opend = false;
  /// <summary>
  /// eCode name handed to the callbacks; S0000 is the success code set on every successful path
  /// here.
  /// </summary>
  private string m_cur_error = null;
  private string m_cur_err_detail = null;
  private object m_response_data = null;
  private bool m_event_handler_added = false;
  private System.Collections.Generic.Dictionary<string,OnePF.SkuDetails> m_sku_map = null;
  /// <summary>
  /// Per SKU, the newest inventory purchase with PurchaseState 0; PurchaseFailedEvent re-records it
  /// when a new purchase of that SKU fails.
  /// </summary>
  private System.Collections.Generic.Dictionary<string,OnePF.Purchase> m_latest_purchased_map = null;
  private string m_cur_product_key = null;
  private bool m_with_send_purchase = false;
  /// <summary>
  /// Index into the first list. InnerPurchaseProduct sets -1 for "not yet known", and
  /// PurchaseSucceededEvent replaces it. Any out-of-range value means nothing is left to send.
  /// </summary>
  private int m_cur_purchase_idx = 0;
  /// <summary>
  /// Index into the second list for consumption; out of range means nothing is left to consume.
  /// </summary>
  private int m_cur_consume_purchase_idx = 0;
  /// <summary>
  /// Cleared by InnerOpen so the event manager prefab is loaded only once.
  /// </summary>
  private bool m_at_first = true;
  
  //デストラクタ
  public override void Dispose()
  {
    this.m_request_queue.Clear();
    this.m_request_queue = null;
    this.m_sku_map.Clear();
    this.m_sku_map = null;
    this.m_latest_purchased_map.Clear();
    this.m_latest_purchased_map = null;
    this.m_cur_product_key = null;
    this.m_cur_purchase_idx = 0;
    this.m_cur_consume_purchase_idx = 0;
    base.Dispose();
  }
  

	/**
   * シングルトン
   */
	private static AppPurchaseManager s_instance = new AppPurchaseManager();
	/// <summary>
	/// Returns the one instance created when the class is initialized.
	/// </summary>
	public static AppPurchaseManager GetInstance()
	{
		return s_instance;
	}

  /// <summary>
  /// RequestDone resets the detail to empty; the open and purchase failure handlers fill it with
  /// the store's error text.
  /// </summary>
  public string GetErrorDetail()
  {
    return this.m_cur_err_detail;
  }
  
  /**
   * http通信シーケンスのキューに通信シーケンスを格納
   */
  private bool StoreRequestQueue(AppPurchaseManager.eInnerState inner_state, AppPurchaseOpenCallback open_callback, AppPurchasePurchaseProductCallback purchase_product_callback, string product_key, bool with_send_purchase)
  {
    // Queueing cannot fail here, so Open and PurchaseProduct always report true for a deferred
    // request.
    bool result = true;
    
    AppPurchaseManager.stInnerQueueElem elem = new AppPurchaseManager.stInnerQueueElem();
    elem.inner_state = inner_state;
    elem.open_callback = open_callback;
    elem.purchase_product_callback = purchase_product_callback;
    elem.product_key = product_key;
    elem.with_send_purchase = with_send_purchase;
    this.m_request_queue.Add(elem);
    
    return result;
  }
  
  /// <summary>
  /// Dequeues the oldest request (FIFO). Callers first set m_state to None and check that the queue
  /// is non-empty; the started request sets m_state again.
  /// </summary>
  private void RequestQueuedRequest()
  {
    AppPurchaseManager.stInnerQueueElem elem = this.m_request_queue[0];
    this.m_request_queue.RemoveAt(0);
    
    if (elem.inner_state == AppPurchaseManager.eInnerState.OpenStart) {
      this.InnerOpen(elem.open_callback);
    }else if (elem.inner_state == AppPurchaseManager.eInnerState.PurchaseProductStart) {
      this.InnerPurchaseProduct(elem.purchase_product_callback, elem.product_key, elem.with_send_purchase);
    }
  }
  
  /// <summary>
  /// Marks billing opened. OpenEnd101 makes the next Execution call query the inventory.
  /// </summary>
  private void BillingSupportedEvent()
  {
    this.m_is_opend = true;
    this.m_cur_error = aeHttpResult.eCode.S0000.ToString();
    this.m_response_data = null;
    this.m_state = AppPurchaseManager.eInnerState.OpenEnd101;
  }
  
  /// <summary>
  /// Skips the inventory step and goes straight to OpenEndNotify, so OpenDone gets the open-failed
  /// code. m_is_opend stays false, so the next Open calls init again.
  /// </summary>
  private void BillingNotSupportedEvent(string error)
  {
    this.m_cur_error = aeHttpResult.eCode.INNER_RES_PURCHASE_OPEN_FAILED.ToString();
    this.m_cur_err_detail = error;
    this.m_response_data = null;
    this.m_state = AppPurchaseManager.eInnerState.OpenEndNotify;
  }
  
  /// <summary>
  /// Merges SKU details into m_sku_map, with a later entry for the same SKU overwriting an earlier
  /// one. It then keeps, per SKU, the purchase with the greatest PurchaseTime.
  /// </summary>
  private void QueryInventorySucceededEvent(OnePF.Inventory inventory)
  {
    System.Collections.Generic.List<OnePF.SkuDetails> sku_detail_list = inventory.GetAllAvailableSkus();
    foreach (OnePF.SkuDetails sku_detail in sku_detail_list) {
      this.m_sku_map[sku_detail.Sku] = sku_detail;
    }
    
    System.Collections.Generic.List<OnePF.Purchase> purchase_list = inventory.GetAllPurchases();
    foreach (OnePF.Purchase purchase in purchase_list) {
      // Only purchases whose PurchaseState is 0 are considered.
      if (purchase.PurchaseState != 0) {
        continue;
      }
      
      if (this.m_latest_purchased_map.ContainsKey(purchase.Sku)) {
        OnePF.Purchase purchase2 = this.m_latest_purchased_map[purchase.Sku];
        ulong time = (ulong)purchase2.PurchaseTime;
        ulong time2 = (ulong)purchase.PurchaseTime;
        // The unsigned subtraction cast back to long yields the signed difference. For example,
        // stored 1000 and new 1500 give 500, so the new one replaces it. A new value of 900 wraps
        // and casts to -100, so the stored one stays. Equal times keep the first seen.
        long diff = (long)(time2 - time);
        if (diff > 0) {
          this.m_latest_purchased_map[purchase.Sku] = purchase;
        }
      }else{
        this.m_latest_purchased_map[purchase.Sku] = purchase;
      }
    }
    
    // OpenEnd201 next checks the second list for consumption left from an earlier run.
    this.m_state = AppPurchaseManager.eInnerState.OpenEnd201;
  }
  
  /// <summary>
  /// Clears the SKU details so no partial data is used for prices, then ends the open as failed.
  /// </summary>
  private void QueryInventoryFailedEvent(string error)
  {
    this.m_sku_map.Clear();
    this.m_cur_error = aeHttpResult.eCode.INNER_RES_PURCHASE_OPEN_FAILED.ToString();
    this.m_cur_err_detail = error;
    this.m_response_data = null;
    this.m_state = AppPurchaseManager.eInnerState.OpenEndNotify;
  }
  
  /// <summary>
  /// Records and saves the purchase before any state change, so it is kept even when no purchase is
  /// in progress.
  /// </summary>
  private void PurchaseSucceededEvent(OnePF.Purchase purchase)
  {
    AppNetDataContainer.GetInstance().AddTmpPurchaseList(purchase);
    AppNetDataContainer.GetInstance().SaveDbNetData();
    
    // Still -1 only for the first success after InnerPurchaseProduct; the index is set to the
    // list's last position, which SendPurchaseStart then sends.
    if (this.m_cur_purchase_idx == -1) {
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase_list = AppNetDataContainer.GetInstance().GetTmpPurchaseList();
      this.m_cur_purchase_idx = tmp_purchase_list.Count - 1;
    }
    
    // The state moves only while a purchase is waiting; otherwise the purchase is just recorded
    // for a later send.
    if ((AppPurchaseManager.eInnerState.PurchaseProductStart <= this.m_state) &&
        (this.m_state <= AppPurchaseManager.eInnerState.PurchaseProductLoop)) {
      this.m_cur_error = aeHttpResult.eCode.S0000.ToString();
      this.m_response_data = null;
      this.m_state = AppPurchaseManager.eInnerState.PurchaseProductEnd;
    }
  }
  
  private void PurchaseFailedEvent(int blur, string error)
  {
    // Cancellation is recognized only by this text in the error message; any other message counts
    // as a failure.
    if (error.Contains("User canceled.")) {
      this.m_cur_error = aeHttpResult.eCode.INNER_RES_PURCHASE_PURCHASE_PRODUCT_CANCELLED.ToString();
    }else{
      this.m_cur_error = aeHttpResult.eCode.INNER_RES_PURCHASE_PURCHASE_PRODUCT_FAILED.ToString();
    }
    this.m_cur_err_detail = error;
    this.m_response_data = null;
    
    // If a non-cancel failure arrives before any success for this purchase (index still -1), an
    // earlier purchase of the same SKU seen in inventory is queued for sending. The index stays
    // -1, so this purchase does not send it; the next Open sends it through OpenEnd202.
    if ((this.m_cur_purchase_idx == -1) &&
        (aeHttpResult.eCode.INNER_RES_PURCHASE_PURCHASE_PRODUCT_FAILED.ToString().Equals(this.m_cur_error))) {
      if (this.m_latest_purchased_map.ContainsKey(this.m_cur_product_key)) {
        AppNetDataContainer.GetInstance().AddTmpPurchaseList(this.m_latest_purchased_map[this.m_cur_product_key]);
        AppNetDataContainer.GetInstance().SaveDbNetData();
      }
    }
    
    this.m_state = AppPurchaseManager.eInnerState.PurchaseProductEndNotify;
  }
  
  /// <summary>
  /// Removes the consumed item at the consume index and saves. If that index is no longer valid, it
  /// advances the index so the End state stops looping. It then enters the End state of whichever
  /// consume flow is active.
  /// </summary>
  private void ConsumePurchaseSucceededEvent(OnePF.Purchase purchase)
  {
    OnePF.Purchase purchase_item = null;
    System.Collections.Generic.List<OnePF.Purchase> tmp_purchase2_list = AppNetDataContainer.GetInstance().GetTmpPurchase2List();
    if ((0 <= this.m_cur_consume_purchase_idx) && (this.m_cur_consume_purchase_idx < tmp_purchase2_list.Count)) {
      purchase_item = tmp_purchase2_list[this.m_cur_consume_purchase_idx];
    }
    
    if (purchase_item != null) {
      tmp_purchase2_list.Remove(purchase_item);
      AppNetDataContainer.GetInstance().SetTmpPurchase2ListModified();
      AppNetDataContainer.GetInstance().SaveDbNetData();
    }else{
      ++this.m_cur_consume_purchase_idx;
    }
    
    if ((AppPurchaseManager.eInnerState.RecoveryConsumePurchaseStart <= this.m_state) &&
        (this.m_state <= AppPurchaseManager.eInnerState.RecoveryConsumePurchaseLoop)) {
      this.m_state = AppPurchaseManager.eInnerState.RecoveryConsumePurchaseEnd;
    }else{
      this.m_state = AppPurchaseManager.eInnerState.ConsumePurchaseEnd;
    }
  }
  
  private void ConsumePurchaseFailedEvent(string error)
  {
    // During recovery, a failed consume drops the item from the second list just as a success
    // does, so recovery cannot loop on it.
    if ((AppPurchaseManager.eInnerState.RecoveryConsumePurchaseStart <= this.m_state) &&
        (this.m_state <= AppPurchaseManager.eInnerState.RecoveryConsumePurchaseLoop)) {
      OnePF.Purchase purchase_item = null;
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase2_list = AppNetDataContainer.GetInstance().GetTmpPurchase2List();
      if ((0 <= this.m_cur_consume_purchase_idx) && (this.m_cur_consume_purchase_idx < tmp_purchase2_list.Count)) {
        purchase_item = tmp_purchase2_list[this.m_cur_consume_purchase_idx];
      }
      
      if (purchase_item != null) {
        tmp_purchase2_list.Remove(purchase_item);
        AppNetDataContainer.GetInstance().SetTmpPurchase2ListModified();
        AppNetDataContainer.GetInstance().SaveDbNetData();
      }else{
        ++this.m_cur_consume_purchase_idx;
      }
      
      this.m_state = AppPurchaseManager.eInnerState.RecoveryConsumePurchaseEnd;
    }else{
      // In the normal flow the item stays in the second list. Moving the index past it, for
      // example from 2 to 3 in a three-item list, ends consumption, and the next Open retries it
      // in recovery.
      ++this.m_cur_consume_purchase_idx;
      
      this.m_state = AppPurchaseManager.eInnerState.ConsumePurchaseEnd;
    }
  }
  
  /**
   * コールバック（例えばLOGIN通信シーケンスであれば、サーバとのID交換が完了したタイミング）
   */
  public void RequestCallback(AppHttpSequencer.eCallbackType cb_type, string error, object data)
  {
  }
  
  /**
   * すべてのシーケンスが終了した際に呼ばれるコールバック関数（このフレームが終わるタイミングで呼ばれる）
   */
  public void RequestDone(string error, object data)
  {
    // Takes the item that SendPurchaseStart sent, using the same index.
    OnePF.Purchase purchase_item = null;
    System.Collections.Generic.List<OnePF.Purchase> tmp_purchase_list = AppNetDataContainer.GetInstance().GetTmpPurchaseList();
    if ((0 <= this.m_cur_purchase_idx) && (this.m_cur_purchase_idx < tmp_purchase_list.Count)) {
      purchase_item = tmp_purchase_list[this.m_cur_purchase_idx];
    }
    
    // Success and E0914 to E0916 are handled alike: the item moves from the first list to the
    // second for consumption, with a save after each step. Removal shifts later items down, so the
    // unchanged index then points at the next unsent item.
    if (aeHttpResult.eCode.S0000.ToString().Equals(error)) {
      //購入済みのためプロダクトを消費します
      if (purchase_item != null) {
        tmp_purchase_list.Remove(purchase_item);
        AppNetDataContainer.GetInstance().SetTmpPurchaseListModified();
        AppNetDataContainer.GetInstance().SaveDbNetData();
        AppNetDataContainer.GetInstance().AddTmpPurchase2List(purchase_item);
        AppNetDataContainer.GetInstance().SaveDbNetData();
      }else{
        // Without an item at the index, only the index advances so the send loop ends.
        ++this.m_cur_purchase_idx;
      }
    } else if (
      aeHttpResult.eCode.E0914.ToString().Equals(error) ||
      aeHttpResult.eCode.E0915.ToString().Equals(error) ||
      aeHttpResult.eCode.E0916.ToString().Equals(error)) {
      if (purchase_item != null) {
        tmp_purchase_list.Remove(purchase_item);
        AppNetDataContainer.GetInstance().SetTmpPurchaseListModified();
        AppNetDataContainer.GetInstance().SaveDbNetData();
        AppNetDataContainer.GetInstance().AddTmpPurchase2List(purchase_item);
        AppNetDataContainer.GetInstance().SaveDbNetData();
      }else{
        ++this.m_cur_purchase_idx;
      }
    }else{
      // For any other error the item stays for a later Open, and the index skips past it to the
      // next one.
      ++this.m_cur_purchase_idx;
    }
    
    this.m_cur_error = error;
    this.m_cur_err_detail = string.Empty;
    this.m_response_data = data;
    // SendPurchaseEnd makes Execution begin consuming from the end of the second list.
    this.m_state = AppPurchaseManager.eInnerState.SendPurchaseEnd;
  }
  
  /**
   * 通信
   */
  public bool Open(AppPurchaseOpenCallback callback)
  {
    // While busy, the request is queued; it starts when the running request reaches a notify state
    // and returns to None.
    if (this.m_state != AppPurchaseManager.eInnerState.None) {
      bool result = this.StoreRequestQueue(AppPurchaseManager.eInnerState.OpenStart, callback, null, null, true);
      return result;
    }
    return this.InnerOpen(callback);
  }
  
  private bool InnerOpen(AppPurchaseOpenCallback callback)
  {
    // Maps each shop product key to the Google store under the same name, skipping keys whose SKU
    // details are already known.
    System.Collections.Generic.List<AppShopMasterData> shop_master_list = AppDataUtil.QueryShopMasterDataList(-1, null, true);
    string store_name = OnePF.OpenIAB_Android.STORE_GOOGLE;
    foreach (AppShopMasterData shop_master in shop_master_list) {
      if (!this.m_sku_map.ContainsKey(shop_master.GetProductKey())) {
        OnePF.OpenIAB.mapSku(shop_master.GetProductKey(), store_name, shop_master.GetProductKey());
      }
    }
    
    if (this.m_at_first) {
      aeResource.Load<UnityEngine.GameObject>("Prefabs/OpenIAB/OpenIABEventManager", true);
    }
    
    // Handlers are attached once and stay attached until Close clears this flag.
    if (!this.m_event_handler_added) {
      this.m_event_handler_added = true;
      
      OpenIABEventManager.billingSupportedEvent += new System.Action(BillingSupportedEvent);
      OpenIABEventManager.billingNotSupportedEvent += new System.Action<string>(BillingNotSupportedEvent);
      OpenIABEventManager.queryInventorySucceededEvent += new System.Action<OnePF.Inventory>(QueryInventorySucceededEvent);
      OpenIABEventManager.queryInventoryFailedEvent += new System.Action<string>(QueryInventoryFailedEvent);
      OpenIABEventManager.purchaseSucceededEvent += new System.Action<OnePF.Purchase>(PurchaseSucceededEvent);
      OpenIABEventManager.purchaseFailedEvent += new System.Action<int,string>(PurchaseFailedEvent);
      
      OpenIABEventManager.consumePurchaseSucceededEvent += new System.Action<OnePF.Purchase>(ConsumePurchaseSucceededEvent);
      OpenIABEventManager.consumePurchaseFailedEvent += new System.Action<string>(ConsumePurchaseFailedEvent);
    }
    
    // Inventory is not checked during init; OpenEnd101 queries it separately. Timeouts are in
    // milliseconds.
    OnePF.Options options = new OnePF.Options();
    options.checkInventoryTimeoutMs = 20000;
    options.discoveryTimeoutMs = 10000;
    options.checkInventory = false;
    options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_SKIP; // Changes if receipt verification is on
    try {
      // DecryptStr may throw FormatException, which the catch below turns into a failed open.
      options.storeKeys = new System.Collections.Generic.Dictionary<string, string> {   // 以下、課金認証
        { OnePF.OpenIAB_Android.STORE_GOOGLE, AppDataUtil.DecryptStr("ENCRYPTED_STORE_PUBLIC_KEY_PLACEHOLDER") },
      };
    } catch (System.FormatException e) {
      // When the hidden store key cannot be had, billing is not started: the open ends as the open
      // failure, which OpenEndNotify calls back with.
      this.BillingNotSupportedEvent(e.Message);
      // m_state is already OpenEndNotify from BillingNotSupportedEvent; storing the callback lets
      // that state report the failure.
      this.m_at_first = false;
      this.m_open_callback = callback;
      return true;
    }
    options.availableStoreNames = new string[] {
      OnePF.OpenIAB_Android.STORE_GOOGLE,
    };
    options.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;
    
    this.m_at_first = false;
    
    // If already opened, init is skipped and the flow jumps to OpenEnd101, so inventory and
    // leftover lists are processed again.
    if (!this.m_is_opend) {
      this.m_state = AppPurchaseManager.eInnerState.OpenStart;
      OnePF.OpenIAB.init(options);
    }else{
      this.m_cur_error = aeHttpResult.eCode.S0000.ToString();
      this.m_response_data = null;
      this.m_state = AppPurchaseManager.eInnerState.OpenEnd101;
    }
    
    this.m_state_on_request = AppPurchaseManager.eInnerState.OpenStart;
    this.m_open_callback = callback;
    
    return true;
  }
  
  public bool IsOpened()
  {
    return this.m_is_opend;
  }
  
  /// <summary>
  /// Detaches event handlers and unbinds the service. Clearing m_is_opend makes the next Open call
  /// init again.
  /// </summary>
  public bool Close()
  {
    if (this.m_event_handler_added) {
      this.m_event_handler_added = false;
      
      OpenIABEventManager.billingSupportedEvent -= new System.Action(BillingSupportedEvent);
      OpenIABEventManager.billingNotSupportedEvent -= new System.Action<string>(BillingNotSupportedEvent);
      OpenIABEventManager.purchaseSucceededEvent -= new System.Action<OnePF.Purchase>(PurchaseSucceededEvent);
      OpenIABEventManager.purchaseFailedEvent -= new System.Action<int,string>(PurchaseFailedEvent);
      
      OpenIABEventManager.consumePurchaseSucceededEvent -= new System.Action<OnePF.Purchase>(ConsumePurchaseSucceededEvent);
      OpenIABEventManager.consumePurchaseFailedEvent -= new System.Action<string>(ConsumePurchaseFailedEvent);
    }
    
    if (this.m_is_opend) {
      this.m_is_opend = false;
      OnePF.OpenIAB.unbindService();
    }
    
    return true;
  }
  
  public bool PurchaseProduct(AppPurchasePurchaseProductCallback callback, string product_key, bool with_send_purchase = true)
  {
    if (this.m_state != AppPurchaseManager.eInnerState.None) {
      bool result = this.StoreRequestQueue(AppPurchaseManager.eInnerState.PurchaseProductStart, null, callback, product_key, with_send_purchase);
      return result;
    }
    return this.InnerPurchaseProduct(callback, product_key, with_send_purchase);
  }
  
  private bool InnerPurchaseProduct(AppPurchasePurchaseProductCallback callback, string product_key, bool with_send_purchase = true)
  {
    // The purchasing flag and key are saved before the store is called; PurchaseProductEndNotify
    // clears them on every outcome.
    AppNetDataContainer.GetInstance().SetPurchasingState((int)AppNetDataContainer.Purchasing.ePurchasing);
    AppNetDataContainer.GetInstance().AddPurchasingProductKey(product_key);
    AppNetDataContainer.GetInstance().SaveDbNetData();
    
    this.m_cur_product_key = product_key;
    this.m_with_send_purchase = with_send_purchase;
    // -1 tells PurchaseSucceededEvent to point the index at the newly recorded purchase.
    this.m_cur_purchase_idx = -1;
    this.m_state = AppPurchaseManager.eInnerState.PurchaseProductStart;
    this.m_state_on_request = AppPurchaseManager.eInnerState.PurchaseProductStart;
    this.m_purchase_product_callback = callback;
    return true;
  }
  
  /// <summary>
  /// Returns null for unknown keys or after Dispose; details exist only for SKUs returned by an
  /// inventory query.
  /// </summary>
  public OnePF.SkuDetails GetSkuDetails(string product_key)
  {
    if ((this.m_sku_map == null) ||
         !this.m_sku_map.ContainsKey(product_key)) {
      return null;
    }
    return this.m_sku_map[product_key];
  }
  
  /// <summary>
  /// Performs at most one transition per call. Loop states do nothing here and wait for an OpenIAB
  /// event or RequestDone to move them on.
  /// </summary>
  public virtual void Execution()
  {
    AppPurchaseManager.eInnerState __switch__ = m_state;
    if (__switch__ == AppPurchaseManager.eInnerState.PurchaseProductStart) {
      this.m_state = AppPurchaseManager.eInnerState.PurchaseProductLoop;
      OnePF.OpenIAB.purchaseProduct(this.m_cur_product_key, string.Empty);
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.PurchaseProductEnd) {
      // Reports the payment with the first matching shop entry's name and price, quantity 1, in
      // JPY; no report is made if the key has no entry.
      System.Collections.Generic.List<AppShopMasterData> shop_master_list = AppDataUtil.QueryShopMasterDataList(-1, this.m_cur_product_key, true);
      if (0 < shop_master_list.Count) {
        AppShopMasterData shop_master = shop_master_list[0];
        Partytrack.sendPayment(shop_master.GetName(), 1, "JPY", (double)shop_master.GetPrice());
      }
      
      // Without sending, the purchase stays in the first list until a later Open sends it through
      // OpenEnd202.
      if (this.m_with_send_purchase) {
        this.m_state = AppPurchaseManager.eInnerState.SendPurchaseStart;
      }else{
        this.m_state = AppPurchaseManager.eInnerState.PurchaseProductEndNotify;
      }
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.PurchaseProductEndNotify) {
      AppNetDataContainer.GetInstance().SetPurchasingState((int)AppNetDataContainer.Purchasing.eNotPurchasing);
      AppNetDataContainer.GetInstance().RemovePurchasingProductKey(this.m_cur_product_key);
      AppNetDataContainer.GetInstance().SaveDbNetData();
     
      if (this.m_purchase_product_callback != null) {
        this.m_purchase_product_callback.PurchaseProductDone(this.m_cur_error, this.m_response_data);
      }
      // Reset to None before dequeuing, so the queued request starts rather than being queued
      // again.
      this.m_state = AppPurchaseManager.eInnerState.None;
      
      if (0 < this.m_request_queue.Count) {
        this.RequestQueuedRequest();
      }
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.SendPurchaseStart) {
      OnePF.Purchase purchase_item = null;
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase_list = AppNetDataContainer.GetInstance().GetTmpPurchaseList();
      if ((0 <= this.m_cur_purchase_idx) && (this.m_cur_purchase_idx < tmp_purchase_list.Count)) {
        purchase_item = tmp_purchase_list[this.m_cur_purchase_idx];
      }
      
      // With nothing to send, ConsumePurchaseEnd decides the next step from both lists.
      if (purchase_item == null) {
        this.m_state = AppPurchaseManager.eInnerState.ConsumePurchaseEnd;
        return;
      }
      
      AppProductBuyRequest request = new AppProductBuyRequest();
      request.SetProductKey(purchase_item.Sku);
      request.SetPurchaseInfo(purchase_item.OriginalJson);
      request.SetSignature(purchase_item.Signature);
      
      // Currency and price come from inventory SKU details; without them, empty strings are sent.
      if (this.m_sku_map.ContainsKey(purchase_item.Sku)) {
        OnePF.SkuDetails sku_detail = this.m_sku_map[purchase_item.Sku];
        request.SetCurrencyCode(sku_detail.CurrencyCode);
        request.SetPrice(sku_detail.PriceValue);
      }else{
        request.SetCurrencyCode(string.Empty);
        request.SetPrice(string.Empty);
      }
      
      // RequestDone receives the result and sets SendPurchaseEnd.
      AppHttpSequencer.GetInstance().RequestStart(this, request, AppHttpSequencer.eSequenceType.Default);
      
      this.m_state = AppPurchaseManager.eInnerState.SendPurchaseLoop;
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.SendPurchaseEnd) {
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase2_list = AppNetDataContainer.GetInstance().GetTmpPurchase2List();
      // Consumption starts at the last index; with 3 items it starts at 2. An empty list gives -1,
      // which ConsumePurchaseStart treats as nothing to consume.
      this.m_cur_consume_purchase_idx = tmp_purchase2_list.Count - 1;
      this.m_state = AppPurchaseManager.eInnerState.ConsumePurchaseStart;
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.ConsumePurchaseStart) {
      OnePF.Purchase purchase_item = null;
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase2_list = AppNetDataContainer.GetInstance().GetTmpPurchase2List();
      if ((0 <= this.m_cur_consume_purchase_idx) && (this.m_cur_consume_purchase_idx < tmp_purchase2_list.Count)) {
        purchase_item = tmp_purchase2_list[this.m_cur_consume_purchase_idx];
      }
      
      if (purchase_item == null) {
        this.m_state = AppPurchaseManager.eInnerState.ConsumePurchaseEnd;
      }else{
        this.m_state = AppPurchaseManager.eInnerState.ConsumePurchaseLoop;
        OnePF.OpenIAB.consumeProduct(purchase_item);
      }
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.ConsumePurchaseEnd) {
      // Loop controller: it consumes again while an item exists at the consume index, then sends
      // the next item while the send index is valid, and only then finishes. For example, an Open
      // with two unsent items starts at index 0, and after the first is moved to the second list,
      // index 0 holds the second.
      OnePF.Purchase purchase_item = null;
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase2_list = AppNetDataContainer.GetInstance().GetTmpPurchase2List();
      if ((0 <= this.m_cur_consume_purchase_idx) && (this.m_cur_consume_purchase_idx < tmp_purchase2_list.Count)) {
        purchase_item = tmp_purchase2_list[this.m_cur_consume_purchase_idx];
      }
      
      if (purchase_item != null) {
        this.m_state = AppPurchaseManager.eInnerState.ConsumePurchaseStart;
      }else{
        System.Collections.Generic.List<OnePF.Purchase> tmp_purchase_list = AppNetDataContainer.GetInstance().GetTmpPurchaseList();
        if ((0 <= this.m_cur_purchase_idx) && (this.m_cur_purchase_idx < tmp_purchase_list.Count)) {
          this.m_state = AppPurchaseManager.eInnerState.SendPurchaseStart;
        }else{
          // The finishing state follows the request that started this run; any other value goes
          // back to idle.
          if (this.m_state_on_request == AppPurchaseManager.eInnerState.OpenStart) {
            this.m_state = AppPurchaseManager.eInnerState.OpenEndNotify;
          }else if (this.m_state_on_request == AppPurchaseManager.eInnerState.PurchaseProductStart) {
            this.m_state = AppPurchaseManager.eInnerState.PurchaseProductEndNotify;
          }else{
            this.m_state = AppPurchaseManager.eInnerState.None;
            
            if (0 < this.m_request_queue.Count) {
              this.RequestQueuedRequest();
            }
          }
        }
      }
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.RecoveryConsumePurchaseStart) {
      // Recovery starts at index 0. Success and failure both remove the item, so index 0 holds the
      // next one until the list is empty.
      OnePF.Purchase purchase_item = null;
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase2_list = AppNetDataContainer.GetInstance().GetTmpPurchase2List();
      if ((0 <= this.m_cur_consume_purchase_idx) && (this.m_cur_consume_purchase_idx < tmp_purchase2_list.Count)) {
        purchase_item = tmp_purchase2_list[this.m_cur_consume_purchase_idx];
      }
      
      if (purchase_item == null) {
        this.m_state = AppPurchaseManager.eInnerState.RecoveryConsumePurchaseEnd;
        return;
      }
      this.m_state = AppPurchaseManager.eInnerState.RecoveryConsumePurchaseLoop;
      OnePF.OpenIAB.consumeProduct(purchase_item);
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.RecoveryConsumePurchaseEnd) {
      OnePF.Purchase purchase_item = null;
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase2_list = AppNetDataContainer.GetInstance().GetTmpPurchase2List();
      if ((0 <= this.m_cur_consume_purchase_idx) && (this.m_cur_consume_purchase_idx < tmp_purchase2_list.Count)) {
        purchase_item = tmp_purchase2_list[this.m_cur_consume_purchase_idx];
      }
      
      if (purchase_item != null) {
        this.m_state = AppPurchaseManager.eInnerState.RecoveryConsumePurchaseStart;
      }else{
        // After recovery, the flow continues with sending leftover unsent purchases.
        this.m_state = AppPurchaseManager.eInnerState.OpenEnd202;
      }
    }else if (__switch__ == AppPurchaseManager.eInnerState.OpenStart) {
      // OpenLoop waits for the billing supported or not supported event.
      this.m_state = AppPurchaseManager.eInnerState.OpenLoop;
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.OpenEnd101) {
      // Queries inventory for shop items with device type 2 and enable flag 1 that have no SKU
      // details yet; each entry is disposed after use. With no such items, inventory is queried
      // without a SKU list.
      this.m_state = AppPurchaseManager.eInnerState.OpenEnd102;
      
      System.Collections.Generic.List<AppShopMasterData> shop_master_list_tmp = AppDataUtil.QueryShopMasterDataList(-1, null, true);
      System.Predicate<AppShopMasterData> is_enabled_android_item = shop_master => {
                if (shop_master.GetDeviceType() != 2) {
                    return false;
                  }
                if (shop_master.GetEnableFlg() != 1) {
                    return false;
                  }
                return true;
            };
      System.Collections.Generic.List<AppShopMasterData> shop_master_list = shop_master_list_tmp.FindAll(is_enabled_android_item);
      if ((null != shop_master_list) &&
          (0 < shop_master_list.Count)) {
        System.Collections.Generic.List<string> sku_list = new System.Collections.Generic.List<string>();
        foreach (AppShopMasterData shop_master in shop_master_list) {
          if (!this.m_sku_map.ContainsKey(shop_master.GetProductKey())) {
            sku_list.Add(shop_master.GetProductKey());
          }
          shop_master.Dispose();
        }
        OnePF.OpenIAB.queryInventory(sku_list.ToArray());
      }else{
        OnePF.OpenIAB.queryInventory();
      }
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.OpenEnd201) {
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase2_list = AppNetDataContainer.GetInstance().GetTmpPurchase2List();
      // Leftover items from an earlier run are consumed before anything is sent.
      if (0 < tmp_purchase2_list.Count) {
        //消費処理
        this.m_cur_consume_purchase_idx = 0;
        this.m_state = AppPurchaseManager.eInnerState.RecoveryConsumePurchaseStart;
      }else{
        this.m_state = AppPurchaseManager.eInnerState.OpenEnd202;
      }
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.OpenEnd202) {
      System.Collections.Generic.List<OnePF.Purchase> tmp_purchase_list = AppNetDataContainer.GetInstance().GetTmpPurchaseList();
      // Leftover unsent purchases are sent from index 0; with none, the open finishes.
      if (0 < tmp_purchase_list.Count) {
        //通信処理
        this.m_cur_purchase_idx = 0;
        this.m_state = AppPurchaseManager.eInnerState.SendPurchaseStart;
      }else{
        this.m_state = AppPurchaseManager.eInnerState.OpenEndNotify;
      }
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.None) {
    }
    else if (__switch__ == AppPurchaseManager.eInnerState.OpenEndNotify) {
      if (this.m_open_callback != null) {
        // Reports the result of this open, either S0000 or the open-failed code, then starts the
        // next queued request, if any.
        this.m_open_callback.OpenDone(this.m_cur_error, this.m_response_data);
      }
      this.m_state = AppPurchaseManager.eInnerState.None;
      
      if (0 < this.m_request_queue.Count) {
        this.RequestQueuedRequest();
      }
    }
  }
}
