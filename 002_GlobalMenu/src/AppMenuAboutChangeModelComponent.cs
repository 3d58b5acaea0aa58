/*
 * Shows the model-change notice screen. Initialize puts a help message (ID 2009) and the
 * phone-info button into the global menu, fills the message label with text ID 1321, fits the
 * label's BoxCollider to it and resets the scroll view. OnBackMenu asks the etc menu to switch
 * back to ChangeModelTop.
 */
using UnityEngine;

/// <summary>
/// 機種変更時のお願い画面.
/// </summary>
public class AppMenuAboutChangeModelComponent : AppMonoBehaviourBaseMenuBaseExtend 
{
	// ------------------------------------------------------------
	// Serialize項目
	// ------------------------------------------------------------
	/// <summary>
	/// 説明欄.
	/// </summary>
	[SerializeField]
	private GameObject MESSAGE_AREA;

	[SerializeField]
	private aeNGUILabelExtend MESSAGE;

	// ------------------------------------------------------------
	// UnityのMonoBehaviourメソッド.
	// ------------------------------------------------------------
	/// <summary>
	/// 起動時に呼ばれます.
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// お願い画面.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="callback">Callback.</param>
	public override void Initialize( object data = null, cCallbackInfo callback = null)
	{
		//ヘルプボタンを表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp( AppLocalize.GetInstance().GetMsg( 2009 ) );
		
		//電話帳ボタンを表示.
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		this.InitializeItemList();
	}

	/// <summary>
	/// 終了SE後に戻る処理.
	/// </summary>
	public override void OnBackMenu()
	{
		//カテゴリへ遷移.
		AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.ChangeModelTop, false, AppMenuEtcComponent.REQUEST_NAME);
	}

	/// <summary>
	/// メニュー表示.
	/// </summary>
	private void InitializeItemList()
	{
		this.MESSAGE.text = AppLocalize.GetInstance().GetMsg(1321);

		// The collider is centered at half the label width on x and 0 on y, so a 600×400 label
		// gets center (300, 0, 0) and size (600, 400, 1); it is fitted after the text is set so
		// localSize reflects the new text.
		BoxCollider col = this.MESSAGE.gameObject.GetComponent<BoxCollider>();
		col.center = new Vector3( this.MESSAGE.localSize.x / 2, 0, 0 );
		col.size = new Vector3( this.MESSAGE.localSize.x, this.MESSAGE.localSize.y, 1 );

		// スクロールパネル設定
		this.InitializePanelArea();
	}

	/// <summary>
	/// スクロールパネルの初期化.
	/// </summary>
	private void InitializePanelArea()
	{
		this.MESSAGE_AREA.GetComponent<UIScrollView>().ResetPosition();
	}
}
