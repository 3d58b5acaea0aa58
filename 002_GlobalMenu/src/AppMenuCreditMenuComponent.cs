/*
 * Shows one localized message in a scrollable panel, and Back goes to the user-policy Top menu.
 * Initialize hides the global help, fills the label, sizes its BoxCollider to it and resets the
 * scroll view's position.
 */
using UnityEngine;

public class AppMenuCreditMenuComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public const string REQUEST_NAME = "AppMenuCreditMenuComponent";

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
		this.MESSAGE.text = AppLocalize.GetInstance().GetMsg(1319);
		BoxCollider component = aeGameObject.GetComponent<BoxCollider>(this.MESSAGE.gameObject);
		// A 400 by 900 label gives center (200, 0, 0) and size (400, 900, 1), so the box covers x
		// = 0 to 400.
		component.center = new Vector3(this.MESSAGE.localSize.x / 2f, 0f, 0f);
		component.size = new Vector3(this.MESSAGE.localSize.x, this.MESSAGE.localSize.y, 1f);
		this.InitializePanelArea();
	}

	private void InitializePanelArea()
	{
		this.MESSAGE_AREA.GetComponent<UIScrollView>().ResetPosition();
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
