/*
 * Shows one localized message in a scrollable panel, and Back returns to the user-policy Top menu.
 * Initialize hides the global help, fills the label and fits its BoxCollider to the label's size.
 * It then resets the scroll view's position after the text has changed.
 */
using UnityEngine;

public class AppMenuCopyrightMenuComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public const string REQUEST_NAME = "AppMenuCopyrightMenuComponent";

	[SerializeField]
	private GameObject MESSAGE_AREA;

	[SerializeField]
	private aeNGUILabelExtend MESSAGE;

	private void Awake()
	{
	}

	public override void Initialize(object data = null, AppMonoBehaviourBaseMenuBaseExtend.cCallbackInfo callback = null)
	{
		GlobalMenu.AppGlobalMenu.Instance().HideHelp();
		this.InitializeItemList();
	}

	public override void OnBackMenu()
	{
		AppMenuUserPolicyComponent.RequestChangeMenu(AppMenuUserPolicyComponent.eMenuID.Top, "AppMenuUserPolicyComponent", null);
	}

	private void InitializeItemList()
	{
		this.MESSAGE.text = AppLocalize.GetInstance().GetMsg(1318);
		BoxCollider component = aeGameObject.GetComponent<BoxCollider>(this.MESSAGE.gameObject);
		// The box is centered at half the width and sized to the full width, so it spans x = 0 to
		// the width. A 600-wide label gives center 300 and size 600.
		component.center = new Vector3(this.MESSAGE.localSize.x / 2f, 0f, 0f);
		component.size = new Vector3(this.MESSAGE.localSize.x, this.MESSAGE.localSize.y, 1f);
		this.InitializePanelArea();
	}

	private void InitializePanelArea()
	{
		this.MESSAGE_AREA.GetComponent<UIScrollView>().ResetPosition();
	}

	public enum eButtonID
	{
		Takeover
	}

	private enum eStatusID
	{
		Invalid,
		Standby,
		ActionBase,
		WaitRequest,
		MenuEnd
	}
}
