/*
 * Shows the player id and the value of GetTransitUserPassword from AppUserData, and wires two
 * buttons. One copies both values, each under a localized heading, to the clipboard and confirms
 * with a message box; the other opens the inquiry URL in the browser. Initialize fills the labels
 * before registering the EtcChangeModel button group, and OnDestroy removes that group. Back
 * navigation returns to the Etc ChangeModelTop menu.
 */
using UnityEngine;

public class AppMenuIssuePasswordComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    public enum eButtonID
	{
		Copy,
		SendMail,
	}

	#region variable

	public const string REQUEST_NAME = "AppMenuIssuePasswordComponent";

	[SerializeField] private GameObject COPY_BTN_OBJ  = null;
	[SerializeField] private GameObject SEND_BTN_OBJ  = null;
	[SerializeField] private GameObject PASSWORD_ID_OBJ = null;
	[SerializeField] private GameObject USER_ID_OBJ     = null;

	#endregion

	#region main

	public override void Initialize( object data = null, cCallbackInfo callback = null )
	{
		GlobalMenu.AppGlobalMenu.Instance().ShowHelp(AppLocalize.GetInstance().GetMsg( 2011 ));
		GlobalMenu.AppGlobalMenu.Instance().ShowPhoneInfo();

		InitializeUserID();
		InitializePassword();
		InitializeButtonEvent();
	}

	public override void OnDestroy()
	{
		DeleteButtonEvent();
	}

	public override void OnBackMenu()
	{
		AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.ChangeModelTop, false);
	}

	#endregion

	#region static method

	public void InitializeButtonEvent()
	{
		int groupID;

		groupID = (int)AppBtnEventGpPri.ePri.EtcChangeModel;

		// An existing group is deleted first, so repeated Initialize calls leave a single group
		// whose callback is OnSelButton.
		if (AppButtonEventManager.Instance().IsRegistGroupPri(groupID))
		{
			AppButtonEventManager.Instance().DeleteGroup(groupID);
		}

		AppButtonEventManager.Instance().CreateGroup(groupID, OnSelButton);

		// A button left unassigned in the inspector is not registered and never reaches
		// OnSelButton.
		if (COPY_BTN_OBJ != null)
		{
			AppButtonEventManager.Instance().RegistButton(groupID, (int)eButtonID.Copy, COPY_BTN_OBJ);
		}

		if (SEND_BTN_OBJ != null)
		{
			AppButtonEventManager.Instance().RegistButton(groupID, (int)eButtonID.SendMail, SEND_BTN_OBJ);
		}
	}

	public void DeleteButtonEvent()
	{
		AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.EtcChangeModel);
	}

	private void InitializeUserID()
	{
		if (USER_ID_OBJ == null)
		{
			return;
		}

		// A missing object, user data or label leaves the label as it is, without error;
		// InitializePassword follows the same pattern.
		AppUserData userData;

		userData = AppApplicationManager.GetUserDataInstance();
		if (userData == null)
		{
			return;
		}

		aeNGUILabelExtend label;

		label = USER_ID_OBJ.GetComponent<aeNGUILabelExtend>();
		if (label == null)
		{
			return;
		}

		label.text = userData.GetPlayerId().ToString();
	}

	private void InitializePassword()
	{
		if (PASSWORD_ID_OBJ == null)
		{
			return;
		}

		AppUserData userData;

		userData = AppApplicationManager.GetUserDataInstance();
		if (userData == null)
		{
			return;
		}

		aeNGUILabelExtend label;

		label = PASSWORD_ID_OBJ.GetComponent<aeNGUILabelExtend>();
		if (label == null)
		{
			return;
		}

        label.text = userData.GetTransitUserPassword();
    }

	private void OnSelButton( GameObject obj )
	{
		// The copy uses the label texts, not fresh user data. The result has four lines, each
		// ending in a newline: heading 1309, the id, heading 1306, the password.
		if (COPY_BTN_OBJ.Equals(obj))
		{
			aeNGUILabelExtend userIdLabel;
			aeNGUILabelExtend passwordLabel;

			userIdLabel = USER_ID_OBJ.GetComponent<aeNGUILabelExtend>();
			if (userIdLabel == null)
			{
				return;
			}

			passwordLabel = PASSWORD_ID_OBJ.GetComponent<aeNGUILabelExtend>();
			if (passwordLabel == null)
			{
				return;
			}

			string head;
			string passwordHead;

			head = AppLocalize.GetInstance().GetMsg(1309);
			passwordHead = AppLocalize.GetInstance().GetMsg(1306);

			AppClipboardHelper.SetClipBoard(head + "\n" + userIdLabel.text + "\n" + passwordHead + "\n" + passwordLabel.text + "\n");

			// Confirms the copy with message 1343 and an empty title.
			AppMessageBox.ShowOK(
					string.Empty,
					AppLocalize.GetInstance().GetMsg( 1343 ),
					new AppMessageBox.stButton(OnEndCopyMes),
					new AppMessageBox.stBoxState("ScaleStart", true)
					);
		}
		else if (SEND_BTN_OBJ.Equals(obj))
		{

			Application.OpenURL(AppModuleConstHelper.GetInquiryURL());

		}

	}

	//コピー完了メッセージ
	private void OnEndCopyMes()
	{

	}

	#endregion
}
