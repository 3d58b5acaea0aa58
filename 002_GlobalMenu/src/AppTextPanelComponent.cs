/*
 * Shows a scrollable text message with a close button. Show activates the panel and stores the
 * close callback, then sets the label and fits its BoxCollider to the label's size. It then resets
 * the scroll view and registers the close button with the button-event manager and the back-key
 * handler. Pressing close runs Close, which hides the panel, unregisters those events, stops any
 * scroll motion and calls the stored callback once.
 */
using UnityEngine;

/**
 * @class	AppTextPanelComponent
 * @example
 * AppTextPanelComponent panel = obj.GetComponent<AppTextPanelComponent>();
 * 
 * panel.Show( "test", PanelClose );
 */
public class AppTextPanelComponent : AppMonoBehaviourBaseMenuBaseExtend {

	public delegate void OnClose();

	//==========================================================================
	// メンバ
	[SerializeField]
	private GameObject CLOSE_BUTTON = null;			// 閉じるボタン

	[SerializeField]
	private GameObject MESSAGE_AREA = null;			// メッセージ領域

	[SerializeField]
	private aeNGUILabelExtend MESSAGE = null;		// メッセージ

	/// <summary>
	/// Set by Show and cleared by Close after it runs, so each Show fires it at most once.
	/// </summary>
	private OnClose m_callback = null;

	void Awake() { }

	/// <summary>
	/// デストラクタ.
	/// </summary>
	public override void OnDestroy() {

		// The panel is deactivated after the base teardown.
		base.OnDestroy();
		this.SetActive( false );
	}

	/// <summary>
	/// ボタンのイベント登録.
	/// </summary>
	private void RegistButtonEvent() {

		// The group and button are registered only when missing, so repeated Show calls do not
		// duplicate them, while the back-key callback is registered every time.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.TextArea ) == false ) {
			AppButtonEventManager.Instance().CreateGroup( (int)AppBtnEventGpPri.ePri.TextArea, this.OnSelButton, null, 0.6f );	
		}
		if( AppButtonEventManager.Instance().IsRegistButton( (int)AppBtnEventGpPri.ePri.TextArea, this.CLOSE_BUTTON ) == false ) {
			AppButtonEventManager.Instance().RegistButton( (int)AppBtnEventGpPri.ePri.TextArea, 0, this.CLOSE_BUTTON );
		}

		AppApplicationManager.RegistBackKeyCallbackButton( AppBackKey.eProcessPriId.TextPanel, false, (int)AppBtnEventGpPri.ePri.TextArea, this.CLOSE_BUTTON );
	}

	/// <summary>
	/// ボタンのイベント削除.
	/// </summary>
	private void DeleteButtonEvent() {

		// The group is deleted only if present; the back-key release runs unconditionally.
		if( AppButtonEventManager.Instance().IsRegistGroupPri( (int)AppBtnEventGpPri.ePri.TextArea ) ) {
			AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.TextArea );
		}

		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.TextPanel );
	}

	/// <summary>
	/// 表示する.
	/// </summary>
	public void Show( string text, OnClose close_callback ) {
		this.SetActive( true );

		this.m_callback = close_callback;

		// The text is set and the scroll view reset before the buttons are registered.
		this.InitializeItemList( text );
		this.RegistButtonEvent();
	}

	/// <summary>
	/// メッセージを初期化する.
	/// </summary>
	private void InitializeItemList( string text ) {

		this.MESSAGE.text = text;

		BoxCollider c	= aeGameObject.GetComponent<BoxCollider>( this.MESSAGE.gameObject );
		// The collider matches the label's local size, offset right and down: a 200 by 100 label
		// gives center (100, -50, 0) and size (200, 100, 1).
		c.center		= new Vector3( this.MESSAGE.localSize.x / 2.0f, -this.MESSAGE.localSize.y / 2.0f, 0.0f );
		c.size			= new Vector3( this.MESSAGE.localSize.x, this.MESSAGE.localSize.y, 1.0f );

		this.InitializePanelArea();
	}

	/// <summary>
	/// 表示領域の初期化.
	/// </summary>
	private void InitializePanelArea() {


		this.MESSAGE_AREA.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// ボタン選択
	/// </summary>
	private void OnSelButton( GameObject button ) {

		// Null and any button other than close are ignored.
		if( button == null ) {
			return;
		}

		if( button.Equals( this.CLOSE_BUTTON ) ) {
			this.Close();
		}
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	private void Close() {
		this.SetActive( false );
		this.DeleteButtonEvent();

		// スクロール処理を止めるように位置を戻す.
		SpringPanel springPanel = aeGameObject.GetComponent<SpringPanel>( this.MESSAGE_AREA );
		// Disabling the spring and zeroing the momentum stops a scroll still in motion from
		// carrying on after the panel closes.
		if( springPanel != null ) {
			springPanel.enabled = false;
			springPanel.target = new Vector3( 0.0f, 0.0f, 0.0f );
		}
		aeGameObject.GetComponent<UIScrollView>( this.MESSAGE_AREA ).currentMomentum = new Vector3( 0.0f, 0.0f, 0.0f );

		// The callback runs after the panel is hidden and its events removed.
		if( this.m_callback != null ) {
			this.m_callback();
		}
		this.m_callback = null;
	}
}
