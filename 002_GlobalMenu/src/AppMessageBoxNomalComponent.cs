/*
 * Shows a modal message box with a title, a message copied into a clipped scroll area, an optional
 * item list or centre object, a sub-message, up to BUTTONS.Length buttons and an optional business
 * button, then animates it in and handles closing. CreateInstance must run before Show or
 * ShowWide: it stores the root, camera and animator and registers the buttons in the MessageBox
 * button group. Show and ShowWide run the Init steps in a fixed order, each adding its height to
 * last_line. Update drives the animator and moves m_state from Wait to Show once the animation
 * ends. ButtonEvent, the back key and the single-button tap end in Close, which resets the scroll
 * views, deletes spawned children and then runs the chosen button's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using aeAnimationEngine;
/// <summary>
/// Message-box body that lays out its parts top to bottom, accumulating a running depth
/// (last_line) that finally sizes WINDOW_MIDDLE.
/// </summary>
public class AppMessageBoxNomalComponent : AppModuleTextAdjustHelper
{
	/// <summary>
	/// Holds button x positions per layout: entry n-1 is used when n buttons are shown, and
	/// SetButton reads its slots from the end, so for two buttons index 0 takes x[1] and index 1
	/// takes x[0].
	/// </summary>
	[System.Serializable]
	public class ButtonPosition
	{
		public float[] x;
	}
	//上の空白サイズ.
	private const float TOP_SPACE = 120.0f;
	//下の空白サイズ.
	private const float BOTTOM_SPACE_FOR_MESSAGE = 120.0f;
	/// <summary>
	/// Used instead of BOTTOM_SPACE_FOR_MESSAGE when the business button is shown or more than one
	/// button is active, because those rows already add their own height to the window.
	/// </summary>
	private const float BOTTOM_SPACE_FOR_BUTTON_AND_BUSINESS = 60.0f;
	//タイトルとメッセージの間の空白サイズ.
	private const float MESSAGE_SPACE = 40.0f;
	//オブジェクトとその上にあるものとの間の空白のサイズ.
	private const float OBJECT_SPACE = 20.0f;
	//中心に配置するオブジェクトとその一つ上にあるものとの間のの空白サイズ.
	private const float CENTER_OBJECT_SPACE = 30.0f;
	//メッセージとサブメッセージの間の空白サイズ.
	private const float SUB_MESSAGE_SPACE = 20.0f;
	//ボタンとその上にあるものとの間の空白のサイズ.
	private const float BUTTON_SPACE = 40.0f;
	//Business以外のボタンとの間の空白のサイズ.
	private const float BUSINESS_SPACE = 40.0f;
	//メッセージエリアの最大の高さ.
	private const float MESSAGE_AREA_MAX_HEIGHT = 400.0f;
	//メッセージエリアの最大の高さ(横長).
	private const float WIDE_MESSAGE_AREA_MAX_HEIGHT = 600.0f;
	//メッセージエリアの最小の高さ.
	private const float MESSAGE_AREA_MIN_HEIGHT = 100.0f;
	//中心オブジェクトのサイズ.
	private const float CENTER_OBJECT_SIZE = 210.0f;
	/// <summary>
	/// Max is not a label; it only sizes m_text_size in Awake.
	/// </summary>
	public enum eLabel
	{
		Title = 0,
		Message,
		SubMessage,
		Max
	}
	/// <summary>
	/// Show and ShowWide start only from None or Close and set Wait; Update sets Show when the
	/// animation ends; the business button toggles between Show and ShowBusiness; Close sets Close.
	/// </summary>
	public enum eState
	{
		None = 0,
		Wait,
		Show,
		ShowBusiness,
		Close,
	}
	private GameObject m_root_object;
	private Camera m_camera;
	public aeNGUILabelExtend TITLE;
	public aeNGUILabelExtend MESSAGE;
	public aeNGUILabelExtend MESSAGE_SUB;
	public BoxCollider COLLIDER;
	public GameObject CENTER_OBJECT;
	public GameObject WINDOW_MIDDLE;
	public GameObject OBJECT_FRAME;
	public GameObject[] BUTTONS;
	public AppMessageBoxNomalComponent.ButtonPosition[] BUTTON_POSITIONS;
	public GameObject LIST;
	public GameObject MESSAGE_AREA;
	public GameObject BASE;
	public GameObject BUSINESS_BUTTON;
	public GameObject BUSINESS_PANEL;
	private AppMessageBox.stButton[] m_buttons;
	private aeAnimationEngine.ae2DAnimatorComponent m_animator;
	/// <summary>
	/// Despite the name, this holds the BUTTONS indices of every non-None button from the last
	/// SetButton call; a count of 1 enables tap-to-close and a count above 1 re-activates the
	/// buttons after the animation.
	/// </summary>
	private aeList<int> m_reserve_active_button_count;
	private AppMessageBoxItemListInterface m_itemlist_interface;
	/// <summary>
	/// The copy of MESSAGE that lives inside MESSAGE_AREA; it is null when the last show had no
	/// message and is deleted in DeleteContents.
	/// </summary>
	private GameObject m_message_text;
	private AppMessageBoxNomalComponent.eState m_state = AppMessageBoxNomalComponent.eState.None;
	//TITLE, MESSAGE, SUB_MESSAGEの横のサイズ配列
	private Vector2[] m_text_size;
	/// <summary>
	/// Captures each label's size as laid out in the prefab before any text is set, so every Init
	/// step can restore the original width before TextAdjust runs again.
	/// </summary>
	public void Awake()
	{
		m_text_size = new Vector2 [(int)eLabel.Max];
		m_text_size [(int)eLabel.Title] = TITLE.localSize;
		m_text_size [(int)eLabel.Message] = MESSAGE.localSize;
		m_text_size [(int)eLabel.SubMessage] = MESSAGE_SUB.localSize;

	}
	/// <summary>
	/// Releases the animator before dropping the size table; the animator is only present once
	/// CreateInstance has run.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		if (m_animator != null) {
			m_animator.OnDestroy();
			m_animator = null;
		}
		//破棄.
		m_text_size = null;
	}
	private void Update()
	{
		// The animator is advanced here by hand each frame, and IsPlayEnd below decides when input
		// is accepted.
		m_animator.Execution();
		if(m_animator.IsPlayEnd()){
			// With two or more buttons, every reserved button is set active on each frame after
			// the animation has ended.
			if(m_reserve_active_button_count.GetCount() > 1){
				for(int i=0; i<m_reserve_active_button_count.GetCount(); i++){
					aeGameObject.SetActive(BUTTONS[m_reserve_active_button_count[i]], true);
				}
			}
			if(m_state == eState.Wait){
				//スクロールのリセットを行う.
				m_state = eState.Show;
				// Turning the message copy and BASE off and on runs their disable and enable
				// handling before the scroll view is reset to its top, once, when the state leaves
				// Wait.
				if(m_message_text != null){
					aeGameObject.SetActive(m_message_text, false);
					aeGameObject.SetActive(m_message_text, true);
					aeGameObject.SetActive(BASE, false);
					aeGameObject.SetActive(BASE, true);
					MESSAGE_AREA.GetComponent<aeUIScrollViewComponent>().ResetPosition();
				}
				if(LIST.IsActive()){
					aeGameObject.SetActive(LIST, false);
					aeGameObject.SetActive(LIST, true);
				}
			}
		} 
		else{
			// While the show animation is still playing, BASE is toggled every frame as long as a
			// message copy exists.
			if(m_state == eState.Wait){
				if(m_message_text != null) {
					aeGameObject.SetActive(BASE, false);
					aeGameObject.SetActive(BASE, true);
				}
			}
		}
		//ボタンが一つの場合はタップで閉じる.
		if(m_reserve_active_button_count.GetCount() == 1){
			// Tap-to-close only fires for a short tap that didn't drag (see CheckTouch) and acts as
			// the one shown button.
			if(AppInputHelper.IsTapUp(true) && CheckTouch()){
				// Acts as a press of the single reserved button; ButtonEvent ignores it until
				// m_state is Show, so taps during the animation do nothing.
				ButtonEvent(BUTTONS[m_reserve_active_button_count[0]]);
			}
		}
	}
	private GameObject GetRootObject()
	{
		// Walks up the parents to the first aeUIRootComponent and returns its GameObject.
		return aeGameObject.GetParentComponent<aeUIRootComponent>(GetGameObject()).gameObject;
	}
	/// <summary>
	/// Registration runs only on the first call, keyed on m_root_object being null; later calls
	/// only reactivate the root and this object and enable the button group. Buttons get ids 0 to
	/// BUTTONS.Length-1 and the business button 100, but ButtonEvent compares the objects
	/// themselves.
	/// </summary>
	public void CreateInstance(GameObject obj, Camera camera)
	{
		if(m_root_object == null){
			m_root_object = obj;
			m_animator = aeGameObject.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>(GetGameObject());
			m_camera = camera;

			// SetButton writes m_buttons at the caller's indices, so a stButton array longer than
			// BUTTONS would overrun it.
			m_buttons = new AppMessageBox.stButton[BUTTONS.Length];
			AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.MessageBox,ButtonEvent,null,0.6f);
			for(int i=0; i<BUTTONS.Length; i++){
				AppButtonEventManager.Instance ().RegistButton ((int)AppBtnEventGpPri.ePri.MessageBox, i, BUTTONS [i]);
			}
			AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.MessageBox,100,BUSINESS_BUTTON);
			AppButtonEventManager.Instance().SetEnableGroup((int)AppBtnEventGpPri.ePri.MessageBox,false);
		}
		aeGameObject.SetActive(m_root_object, true);
		SetActive(true);
		AppButtonEventManager.Instance().SetEnableGroup((int)AppBtnEventGpPri.ePri.MessageBox, true);
	}
	/// <summary>
	/// Handles presses only in the Show state; a business press switches to ShowBusiness, so other
	/// buttons are ignored until the panel's close callback returns the state to Show.
	/// </summary>
	private void ButtonEvent(GameObject obj)
	{
		if (m_state != eState.Show) {
			return;
		}

		//ビジネスボタンが押された.
		if(obj.Equals(BUSINESS_BUTTON)){
			// If BUSINESS_PANEL has no AppTextPanelComponent, the press does nothing and the state
			// stays Show.
			AppTextPanelComponent panel_comp = aeGameObject.GetComponent<AppTextPanelComponent>(BUSINESS_PANEL);
			if(panel_comp != null){
				string text = AppLocalize.GetInstance().GetMsg(1236);
				m_state = eState.ShowBusiness;
				panel_comp.Show(text, OnCloseBusiness);
			}
			return;
		}

		for(int i=0; i<BUTTONS.Length; i++){
			if(obj == BUTTONS[i]){
				//Backキーコールバックを解除.
				AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.MessageBox );

				Close(i);
			}
		}
	}
	/// <summary>
	/// m_state is set to Close first so any further events are ignored by ButtonEvent. The callback
	/// runs last, after everything is hidden and reset; because Show accepts the Close state, the
	/// callback may open a new box.
	/// </summary>
	private void Close(int index)
	{
		m_state = eState.Close;

		//ボタン.
		for(int i=0; i<BUTTONS.Length; i++){
			aeGameObject.SetActive(BUTTONS[i], false);
		}
		DeleteContents();
		AppMessageBox.HideFilter(AppMessageBox.eFilterFlag.MessageBox);
		SpringPanel m_spring_panel = aeGameObject.GetComponent<SpringPanel>(MESSAGE_AREA);
		if(m_spring_panel != null){
			m_spring_panel.enabled = false;
			m_spring_panel.target = Vector3.zero;
		}
		// Clip offsets and momentum are cleared so the next show starts both scroll views at their
		// top.
		aeGameObject.GetComponent<UIPanel>(MESSAGE_AREA).clipOffset = Vector2.zero;
		aeGameObject.GetComponent<aeUIScrollViewComponent>(MESSAGE_AREA).currentMomentum = Vector3.zero;
		aeGameObject.GetComponent<aeUITableViewComponent>(LIST).Reset(true);
		if(m_itemlist_interface != null){
			m_itemlist_interface.Reset();
		}
		m_spring_panel = aeGameObject.GetComponent<SpringPanel>(LIST);
		if(m_spring_panel != null){
			m_spring_panel.enabled = false;
			m_spring_panel.target = Vector3.zero;
		}
		aeGameObject.GetComponent<UIPanel>(LIST).clipOffset = Vector2.zero;
		aeGameObject.GetComponent<aeUITableViewComponent>(LIST).currentMomentum = Vector3.zero;

		aeGameObject.SetActive(LIST, false);
		aeGameObject.SetActive(MESSAGE_AREA, false);

		SetActive(false);
		// The shared root stays active while an indicator or tips box is still showing.
		if(AppMessageBox.IsShownIndicator() == false && AppMessageBox.IsShownTips() == false && AppMessageBox.IsShownPurposeTips() == false){
			aeGameObject.SetActive(m_root_object, false);
		}
		AppButtonEventManager.Instance().SetEnableGroup((int)AppBtnEventGpPri.ePri.MessageBox, false);
		//Backキーコールバックを解除.
		AppApplicationManager.ReleaseBackKeyCallback( AppBackKey.eProcessPriId.MessageBox );

		// index comes from the pressed button's position in BUTTONS, or 0 from the back key; a
		// button with no callback just closes.
		if(m_buttons != null && m_buttons.Length > index){
			if(m_buttons[index].GetCallBack() != null){
				m_buttons[index].GetCallBack()();
			}
		}
	}
	/// <summary>
	/// Inserts a line break after every 15 counted characters, restarting the count at each
	/// existing LF. Control characters below 32 are copied but not counted, and with NGUI encoding
	/// on, markup symbols are copied whole without counting. For 30 plain characters a break is
	/// added after the 15th but not after the 30th, since that is the last character.
	/// </summary>
	private string GetHardLineText(string text)
	{
		if(string.IsNullOrEmpty(text)) return null;
		int max = text.Length;
		int character;
		int count = 0;
		int symbol_start = 0;
		
		string result_text = string.Empty;
		
		for (int i = 0; i < max; ++i)
		{
			character = (int)text[i];
			result_text += text[i].ToString();
			//LF.
			if(character == '\n')
			{
				count = 0;
			}
			else if (character >= 32){					
				symbol_start = i;
				
				// ParseSymbol moves i past the symbol; the loop copies the rest of the symbol
				// after its first character, already added above, and --i lets the for step land
				// on the first character after it.
				if (NGUIText.encoding && NGUIText.ParseSymbol(text, ref i))
				{
					for(int ii = symbol_start+1; ii < i; ii++){
						result_text += text[ii];
					}
					--i;
				}
				else{
					count++;
					if(count >= 15){
						count = 0;
						// No break is added at the end of the text or when a line break already
						// follows.
						if(i < max-1 && text[i+1] != '\n'){
							result_text += '\n'.ToString();
						}
					}
				}
			}
		}
		return result_text;
	}

	/// <summary>
	/// Each Init step places its part at -last_line and then adds its own height, so the order of
	/// these calls is the top-to-bottom order of the box. With no title, the space above the
	/// message is skipped.
	/// </summary>
	public void Show(string title, string message, string sub_message, AppMessageBox.stButton[] buttons, AppMessageBox.stBoxState box_state, GameObject[] objs, bool use_business)
	{
		if(m_state != eState.None && m_state != eState.Close){
			return;
		}

		m_state = eState.Wait;

		float last_line = 0.0f;
		last_line += TOP_SPACE;
		InitTitle(title, ref last_line);
		InitCenterObject(null, ref last_line, title == string.Empty);
		InitMessage(box_state, message, MESSAGE_AREA_MAX_HEIGHT, MESSAGE_AREA_MIN_HEIGHT, ref last_line, title == string.Empty);
		InitObject(objs, ref last_line);
		InitSubMessage(sub_message, ref last_line);
		InitButtons(buttons, ref last_line);
		InitBusiness(use_business, ref last_line);
		InitWindow(ref last_line, use_business);
		// Content is placed from 0 downwards; for last_line 600, BASE goes to y 300 and the
		// business panel to y -300, half the total depth up or down.
		BUSINESS_PANEL.SetLocalPosition(new Vector3(0.0f, -(last_line/2), 0.0f));
		BASE.SetLocalPosition(new Vector3(0.0f, (last_line/2), 0.0f));

		if(box_state.GetUseFilter()){
			AppMessageBox.ShowFilter(AppMessageBox.eFilterFlag.MessageBox);
		}

		SetAnimator(box_state);
		//再生.
		aeSoundManager.GetSE ().Play (aeSoundFileName.eList.SePwinShow);
	}
	/// <summary>
	/// Same flow as Show, but with a centre object, the taller 600 message limit and no item list,
	/// sub-message or business button; the message spacing is skipped only when there is neither a
	/// title nor an object.
	/// </summary>
	public void ShowWide(string title, string message, AppMessageBox.stButton[] buttons, AppMessageBox.stBoxState box_state, GameObject obj)
	{
		if(m_state != eState.None && m_state != eState.Close){
			return;
		}
		
		m_state = eState.Wait;
		
		float last_line = 0.0f;
		last_line += TOP_SPACE;
		InitTitle(title, ref last_line);
		InitCenterObject(obj, ref last_line, title == string.Empty);
		InitMessage(box_state, message, WIDE_MESSAGE_AREA_MAX_HEIGHT, MESSAGE_AREA_MIN_HEIGHT, ref last_line, title == string.Empty && obj == null);
		InitObject(null, ref last_line);
		InitSubMessage(string.Empty, ref last_line);
		InitButtons(buttons, ref last_line);
		InitBusiness(false, ref last_line);
		InitWindow(ref last_line, false);
		BASE.SetLocalPosition(new Vector3(0.0f, (last_line/2), 0.0f));

		if(box_state.GetUseFilter()){
			AppMessageBox.ShowFilter(AppMessageBox.eFilterFlag.MessageBox);
		}
		
		SetAnimator(box_state);
		//再生.
		aeSoundManager.GetSE ().Play (aeSoundFileName.eList.SePwinShow);
	}

	/// <summary>
	/// Restoring the captured width first keeps a long earlier title from affecting this one; the
	/// label is top-aligned at -last_line and adds its height.
	/// </summary>
	private void InitTitle(string title, ref float last_line)
	{
		if(title != string.Empty){
			TITLE.width = (int)m_text_size[(int)eLabel.Title].x;
			TITLE.text = TextAdjust(TITLE, title);
			TITLE.gameObject.SetLocalPosition(new Vector3(TITLE.gameObject.GetLocalPosition().x, -last_line, 0.0f));
			last_line += TITLE.height;
		}
		aeGameObject.SetActive(TITLE.gameObject, title != string.Empty);
	}
	/// <summary>
	/// The scroll area height is the text height plus the scroll view's top offset and twice the
	/// clip softness, clamped to the given limits. With limits 100 and 400, 250 stays 250 and the
	/// area centre sits at -(last_line+125); 80 becomes 100; 500 becomes 400 and the text scrolls.
	/// The panel clip, the collider and last_line all use the clamped height. An empty message adds
	/// no space.
	/// </summary>
	private void InitMessage(AppMessageBox.stBoxState box_state, string message, float message_max_limit_y, float message_min_limit_y, ref float last_line, bool is_ignore_space)
	{
		if(message != string.Empty){
			MESSAGE.width = (int)m_text_size[(int)eLabel.Message].x;
			MESSAGE.text = TextAdjust(MESSAGE, message);
			//MessageをScrollView内に入れる.
			m_message_text = aeGameObject.Copy<GameObject> (MESSAGE.gameObject);
			aeNGUILabelExtend message_temp_component = aeGameObject.GetComponent<aeNGUILabelExtend>(m_message_text);
			UIPanel message_area_panel_component = aeGameObject.GetComponent<UIPanel>(MESSAGE_AREA);
			aeUIScrollViewComponent message_area_scrollview_component = aeGameObject.GetComponent<aeUIScrollViewComponent>(MESSAGE_AREA);
			UIScrollBar message_area_scroll_bar_component = aeGameObject.GetComponent<UIScrollBar>(message_area_scrollview_component.verticalScrollBar.gameObject);
			float ignore_space = is_ignore_space == false ? MESSAGE_SPACE : 0.0f;
			//TOP_DIFFERENCEはScrollView上下のズレ修正＋上部の見えないエリアの数値.
			float scrollview_size_y = message_temp_component.height + message_area_scrollview_component.TOP_DIFFERENCE + message_area_panel_component.clipSoftness.y * 2.0f;
			last_line += ignore_space;
			//エリアを設定して、コリジョン変更.
			MESSAGE_AREA.SetLocalPosition(new Vector3(0.0f, scrollview_size_y >= message_max_limit_y ? -(last_line + message_max_limit_y/2) : (scrollview_size_y <= message_min_limit_y ? -(last_line + message_min_limit_y/2) : -(last_line + scrollview_size_y/2)), 0.0f));
			message_area_panel_component.baseClipRegion = new Vector4(0.0f, 0.0f, message_area_panel_component.baseClipRegion.z, (scrollview_size_y >= message_max_limit_y ? message_max_limit_y : (scrollview_size_y <= message_min_limit_y ? message_min_limit_y : scrollview_size_y)));
			COLLIDER.gameObject.SetLocalPosition(MESSAGE_AREA.GetLocalPosition());
			COLLIDER.size = new Vector3(message_area_panel_component.baseClipRegion.z, (scrollview_size_y >= message_max_limit_y ? message_max_limit_y : (scrollview_size_y <= message_min_limit_y ? message_min_limit_y : scrollview_size_y)), 0.0f);
			m_message_text.transform.parent = MESSAGE_AREA.transform;
			m_message_text.transform.localPosition = Vector3.zero;
			m_message_text.transform.localScale = Vector3.one;

			last_line += message_area_panel_component.baseClipRegion.w;
			message_temp_component.pivot = box_state.GetPivot();
			message_temp_component.GetComponent<BoxCollider>().size = new Vector3(message_temp_component.width, message_temp_component.height, 0.0f);
			// The label's collider covers the text so drags over it reach the scroll view; with a
			// TopLeft pivot its centre moves right by half the width, and in every case it moves
			// down by half the height.
			message_temp_component.GetComponent<BoxCollider>().center = new Vector3(message_temp_component.pivot != UIWidget.Pivot.TopLeft ? 0.0f : message_temp_component.width/2.0f, -message_temp_component.height/2.0f, 0.0f);
			// The scroll bar matches the clipped height, sits on the area's right edge at the
			// area's y, and starts with alpha 0.
			if(message_area_scroll_bar_component != null){
				message_area_scroll_bar_component.foregroundWidget.width = 10;
				message_area_scroll_bar_component.foregroundWidget.height = (int)message_area_scrollview_component.panel.baseClipRegion.w;
				message_area_scroll_bar_component.backgroundWidget.width = 16;
				message_area_scroll_bar_component.backgroundWidget.height = (int)message_area_scrollview_component.panel.baseClipRegion.w;
				message_area_scroll_bar_component.gameObject.SetLocalPosition(new Vector3(message_area_scrollview_component.panel.baseClipRegion.z/2.0f, MESSAGE_AREA.GetLocalPosition().y, 0.0f));
				message_area_scroll_bar_component.alpha = 0.0f;
			}
			aeGameObject.SetActive(MESSAGE_AREA, true);
			aeGameObject.SetActive(m_message_text, true);
			MESSAGE_AREA.GetComponent<aeUIScrollViewComponent>().ResetPosition();
		}
	}
	/// <summary>
	/// A non-null array, even an empty one, shows OBJECT_FRAME and adds its full sprite height plus
	/// spacing; the list is filled only when the table has at least one column, but the frame space
	/// is added either way.
	/// </summary>
	private void InitObject(GameObject[] objs, ref float last_line)
	{
		if(objs != null){
			float ignore_space = OBJECT_SPACE;
			last_line += ignore_space;
			OBJECT_FRAME.SetLocalPosition(new Vector3(0.0f, -(last_line + OBJECT_FRAME.GetComponent<aeNGUISpriteExtend>().height/2.0f), 0.0f));
			LIST.SetLocalPosition(OBJECT_FRAME.GetLocalPosition());
			aeGameObject.GetComponent<UIPanel>(LIST).clipOffset = Vector2.zero;
			if(aeGameObject.GetComponent<SpringPanel>(LIST) != null){
				aeGameObject.GetComponent<SpringPanel>(LIST).enabled = false;
				aeGameObject.GetComponent<SpringPanel>(LIST).target = Vector3.zero;
			}
			if(aeGameObject.GetComponent<aeUITableViewComponent>(LIST).COLUMN_COUNT > 0){
				CreateContents(objs);
			}
			last_line += OBJECT_FRAME.GetComponent<aeNGUISpriteExtend>().height;
		}
		aeGameObject.SetActive(OBJECT_FRAME, objs != null);
	}
	/// <summary>
	/// The object is moved under CENTER_OBJECT and its own local position and scale are applied
	/// again after AddChild, so it keeps its offset inside a fixed 210-high slot whatever its real
	/// size.
	/// </summary>
	private void InitCenterObject(GameObject obj, ref float last_line, bool is_ignore_space)
	{
		if(obj != null){
			float ignore_space = is_ignore_space == false ? CENTER_OBJECT_SPACE : 0.0f;
			Vector3 obj_pos = obj.GetLocalPosition();
			Vector3 obj_scale = obj.GetLocalScale();

			last_line += ignore_space;
			CENTER_OBJECT.SetLocalPosition(new Vector3(0.0f, -(last_line + CENTER_OBJECT_SIZE/2), 0.0f));
			CENTER_OBJECT.AddChild(obj);
			obj.SetLocalPosition(obj_pos);
			obj.SetLocalScale(obj_scale);
			last_line += CENTER_OBJECT_SIZE;
		}
		aeGameObject.SetActive(CENTER_OBJECT, obj != null);
	}

	/// <summary>
	/// Unlike the title and message, this always adds its spacing when present; the label is
	/// top-aligned after the gap.
	/// </summary>
	private void InitSubMessage(string sub_message, ref float last_line)
	{
		if(sub_message != string.Empty){
			float ignore_space = SUB_MESSAGE_SPACE;
			last_line += ignore_space;
			MESSAGE_SUB.width = (int)m_text_size[(int)eLabel.SubMessage].x;
			MESSAGE_SUB.text = TextAdjust(MESSAGE_SUB, sub_message);
			MESSAGE_SUB.gameObject.SetLocalPosition(new Vector3(MESSAGE_SUB.gameObject.GetLocalPosition().x, -last_line, 0.0f));
			last_line += MESSAGE_SUB.height;
		}
		aeGameObject.SetActive(MESSAGE_SUB.gameObject, sub_message != string.Empty);
	}

	//ボタンを下づめかセンターにするかを指定.
	private void InitButtons(AppMessageBox.stButton[] buttons, ref float last_line)
	{
		if(buttons != null && buttons.Length > 1){
			float ignore_space = BUTTON_SPACE;
			last_line += ignore_space;
			SetButton(buttons, -(last_line + BUTTONS[0].GetComponent<BoxCollider>().size.y/2));
			last_line += BUTTONS[0].GetComponent<BoxCollider>().size.y;
		}else{
			SetButton(buttons, -last_line);
		}
	}
	
	/// <summary>
	/// The reserved list is rebuilt on every show; a null array leaves it empty, which turns off
	/// both tap-to-close and the delayed activation in Update. A None entry is skipped but still
	/// counts in buttons.Length, so the others keep the slots for the full count.
	/// </summary>
	private void SetButton(AppMessageBox.stButton[] buttons, float y)
	{
		if(m_reserve_active_button_count != null) {
			m_reserve_active_button_count.Clear();
		}else {
			m_reserve_active_button_count = new aeList<int>(32);
		}
		if (buttons == null){
			return;
		}
		for (int i = 0; i < BUTTONS.Length; ++i)
		{
			aeGameObject.SetActive(BUTTONS[i], false);
		}
		for (int i = 0; i < buttons.Length; ++i)
		{
			if(buttons[i].GetButtonType() == AppMessageBox.stButton.eType.None){
				continue;
			}
			// For three buttons, indices 0, 1 and 2 read BUTTON_POSITIONS[2].x[2], x[1] and x[0].
			BUTTONS[i].SetLocalPosition(new Vector3(BUTTON_POSITIONS[buttons.Length-1].x[buttons.Length-i-1], y, 0.0f));
			AppMessageBox.GetInstance().SetButtonSettingData(ref BUTTONS[i], buttons[i].GetButtonType(), buttons[i].GetButtonFilter());
			m_buttons[i] = buttons[i];
			AppModuleSpriteHelper.SetButtonActive(BUTTONS[i], !buttons[i].GetButtonFilter());
			switch(buttons[i].GetButtonType()){
				case AppMessageBox.stButton.eType.No:
				case AppMessageBox.stButton.eType.Close:
					// No and Close buttons are bound to the back key only after the named tutorial
					// step is done.
					if( AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == true )
					{
						AppApplicationManager.RegistBackKeyCallbackButton( AppBackKey.eProcessPriId.MessageBox, false, (int)AppBtnEventGpPri.ePri.MessageBox, BUTTONS[i] );
					}
					break;
			}
			m_reserve_active_button_count.Add(i);
		}
		// A lone non-None button also gets the back-key callback, which closes with index 0.
		if(buttons.Length == 1 && buttons[0].GetButtonType() != AppMessageBox.stButton.eType.None){
			if( AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg") == true )
				AppApplicationManager.RegistBackKeyCallback( AppBackKey.eProcessPriId.MessageBox, OnSelBackKey );
		}
	}

	/// <summary>
	/// The business button is placed one row below, with its x at BUTTONS[1]'s x minus half of
	/// BUTTONS[0]'s collider width, so BUTTONS needs at least two entries when use_business is
	/// true. The business panel is hidden on every show.
	/// </summary>
	private void InitBusiness(bool use_business, ref float last_line)
	{
		if(use_business){
			float ignore_space = BUSINESS_SPACE;
			last_line += ignore_space;
			Vector3 rightmost_button_local_pos = BUTTONS[1].GetLocalPosition();
			Vector2 button_size = BUTTONS[0].GetComponent<BoxCollider>().size;
			BUSINESS_BUTTON.SetLocalPosition(new Vector3(rightmost_button_local_pos.x - button_size.x/2, -last_line, 0.0f));
			BUSINESS_BUTTON.SetActive(true);
			last_line += BUSINESS_BUTTON.GetComponent<BoxCollider>().size.y;
		}else{
			BUSINESS_BUTTON.SetActive(false);
		}
		BUSINESS_PANEL.SetActive(false);
	}

	/// <summary>
	/// The final depth includes the bottom space and is written back through the ref; WINDOW_MIDDLE
	/// gets that height as an int and is centred at half of it below the origin, e.g. 600 gives y
	/// -300.
	/// </summary>
	public void InitWindow(ref float last_line, bool use_business)
	{
		float bottom_space = BOTTOM_SPACE_FOR_MESSAGE;
		//ビジネス情報ボタン表示時は、ビジネス情報を、ボタン上につける.
		//ビジネス情報なしでボタン2つ以上の表示時は、ボタン下に空白を補う.
		if(use_business || m_reserve_active_button_count.GetCount() > 1){
			bottom_space = BOTTOM_SPACE_FOR_BUTTON_AND_BUSINESS;
		}
		last_line += bottom_space;
		aeNGUISpriteExtend middle_sprite = WINDOW_MIDDLE.GetComponent<aeNGUISpriteExtend>();
		middle_sprite.SetDimensions(middle_sprite.width, (int)last_line);
		WINDOW_MIDDLE.SetLocalPosition(new Vector3(0.0f, -(last_line/2.0f), 0.0f));
	}
	/// <summary>
	/// The named animation restarts from the beginning and is sampled at time 0; with no name the
	/// animator is not restarted and IsPlayEnd reports its previous state.
	/// </summary>
	public void SetAnimator(AppMessageBox.stBoxState box_state)
	{
		if(box_state.GetAnimatrorNane() != string.Empty && box_state.GetAnimatrorNane() != null){
			m_animator.RePlay(box_state.GetAnimatrorNane(), false);
			m_animator.Sampling(0.0f);
		}
	}
	
	/// <summary>
	/// The item-list interface is created once and reused; Close resets it. Each item gets a
	/// BoxCollider sized to its sprite and a UIDragScrollView so that drags on items scroll the
	/// list, and the table is initialized after every item is prepared.
	/// </summary>
	private void CreateContents(GameObject[] obj)
	{
		if(m_itemlist_interface == null){
			m_itemlist_interface = new AppMessageBoxItemListInterface ();
		}
		aeList<GameObject> items = new aeList<GameObject> (32);
		for (int i = 0; i < obj.Length; ++i) {
			items.Add (obj[i]);
		}
		if(items != null){
			LIST.SetActive(true);
			m_itemlist_interface.SetItemsInfo(items);
			aeUITableViewComponent.stSetting table_setting = new aeUITableViewComponent.stSetting();
			table_setting.target = m_itemlist_interface;
			table_setting.on_tween_end = null;
			
			aeUITableViewComponent table = aeGameObject.GetComponent<aeUITableViewComponent>(LIST);
			if(table != null){
				for (int i = 0; i < items.GetCount(); ++i){
					// AppointSize tables force each item to the table's cell size before its collider
					// is fitted.
					if(table.ITEM_RECT_TYPE == aeUITableViewComponent.eItemRectType.AppointSize){
						aeGameObject.GetComponent<aeNGUISpriteExtend>(obj[i]).SetDimensions((int)table.RECT_SIZE.x, (int)table.RECT_SIZE.y);
					}
					BoxCollider box_collider = obj[i].AddComponent<BoxCollider>();
					box_collider.size = aeGameObject.GetComponent<aeNGUISpriteExtend>(obj[i]).localSize;
					obj[i].AddComponent<UIDragScrollView>();
				}
				table.Initialize(table_setting, true);
			}
		}
	}
	
	/// <summary>
	/// Deletes the message copy, every LIST child, every CENTER_OBJECT child (including the object
	/// given to ShowWide) and anything else left under MESSAGE_AREA.
	/// </summary>
	private void DeleteContents()
	{
		List<GameObject> objs = LIST.GetAllChildObjects();
		//メッセージの削除.
		if(m_message_text != null){
			aeGameObject.Delete(m_message_text);
			m_message_text = null;
		}
		//オブジェクトの削除.
		if(objs != null){
			for(int i=0; i<objs.Count; i++){
				aeGameObject.Delete(objs[i]);
			}
			objs.Clear();
			objs = null;
		}
		//センターオブジェクトの削除.
		List<GameObject> center_objs = CENTER_OBJECT.GetAllChildObjects();
		if(center_objs != null){
			for(int i=0; i<center_objs.Count; i++){
				aeGameObject.Delete(center_objs[i]);
			}
			center_objs.Clear();
			center_objs = null;
		}
		//メッセージエリアのチェック.
		List<GameObject> message_area_objs = MESSAGE_AREA.GetAllChildObjects();
		if(message_area_objs != null){
			for(int i=0; i<message_area_objs.Count; i++){
				aeGameObject.Delete(message_area_objs[i]);
			}
			message_area_objs.Clear();
			message_area_objs = null;
		}
	}
	
	/// <summary>
	/// Returns true only for the first ended or canceled touch if it was held no longer than 0.5 s
	/// and moved no more than 50; without a camera it always returns false.
	/// </summary>
	public bool CheckTouch()
	{
		if(m_camera == null){
			return false;
		}
		//タップしている指の数分繰り返し.
		int up_index = -1;
		for(int i=0; i<aeInput.aeTouch.GetCount() && up_index == -1;i++){
			switch(aeInput.aeTouch.GetTouches()[i].phase){
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				up_index = i;
				break;
			}
		}
		if(up_index == -1){
			return false;
		}
		//画面タップ時の硬直時間が設定以上なら無視.
		if(AppMenuInput.Instance().GetCurrentTapTime(up_index) > 0.5f){
			return false;
		}
		//画面タップ時の移動量が設定以上なら無視.
		if(AppMenuInput.Instance().GetCurrentMaxMagnitude(up_index) > 50.0f){
			return false;
		}
		return true;
	}

	/// <summary>
	/// Called by the business panel when it closes; it returns to Show only if the box is still in
	/// ShowBusiness, so a box already closing keeps its Close state.
	/// </summary>
	private void OnCloseBusiness()
	{
		if(m_state != eState.ShowBusiness){
			return;
		}
		m_state = eState.Show;
	}
	
	/// <summary>
	/// Registered only for single-button boxes whose button 0 is not None, so index 0 is the shown
	/// button.
	/// </summary>
	private void OnSelBackKey()
	{
		Close( 0 );
	}
}
