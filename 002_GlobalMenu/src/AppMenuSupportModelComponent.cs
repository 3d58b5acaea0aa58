/*
 * Shows a localized message inside a scroll area of the Etc menu. Initialize sets the label text,
 * sizes a BoxCollider to the label and resets the scroll view so its limits fit the new content.
 * Update runs the date-line check each frame while the object is active, and back returns to the
 * Etc menu list.
 */
using UnityEngine;

public class AppMenuSupportModelComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    public const string REQUEST_NAME = "AppMenuSupportModelComponent";

    private enum eStatusID : int
    {
        Invalid = 0,
        Standby,
        ActionBase,
        WaitRequest,
        MenuEnd,
    }

    #region Serialize
    [SerializeField]
    private GameObject MESSAGE_AREA;
    [SerializeField]
    private aeNGUILabelExtend MESSAGE;
    #endregion

    //-----------------------------------------------
    // 生成時呼び出し.
    //-----------------------------------------------
    void Awake()
    {
    }

    //-----------------------------------------------
    // 初期化.
    //-----------------------------------------------
    public override void Initialize(object data = null, cCallbackInfo callback = null)
    {
        InitializeItemList();
    }

    //-----------------------------------------------
    // 更新.
    //-----------------------------------------------
    private void Update()
    {
        // 日付変更チェック
        if(gameObject.activeSelf) { AppMenuCheckDateLine.Check(false); }
    }

    //-----------------------------------------------
    // バックメニュー時
    //-----------------------------------------------
    public override void OnBackMenu()
    {
        // Back goes to the List page of the Etc menu.
        AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.List, false, "AppMenuEtcComponent");
    }

    //-----------------------------------------------
    // アイテムリストを初期化.
    //-----------------------------------------------
    private void InitializeItemList()
    {
        // MESSAGE and MESSAGE_AREA are used without null checks and must be assigned.
        MESSAGE.text = AppLocalize.GetInstance().GetMsg(1341);

        // 情報取得
        BoxCollider collider = aeGameObject.GetComponent<BoxCollider>(MESSAGE.gameObject);

        // 調整
        collider.center = new Vector3(MESSAGE.localSize.x / 2f, 0, 0);
        // With the center at half the width, the box spans x from 0 to the label width: a 300 by
        // 40 label gives center (150, 0, 0) and size (300, 40, 1).
        collider.size = new Vector3(MESSAGE.localSize.x, MESSAGE.localSize.y, 1);

        // パネル範囲を調整.
        InitializePanelArea();
    }

    //-----------------------------------------------
    // アイテムリストエリアを初期化.
    //-----------------------------------------------
    private void InitializePanelArea()
    {
        // スクロール範囲制限を再設定.
        MESSAGE_AREA.GetComponent<UIScrollView>().ResetPosition();
    }



}
