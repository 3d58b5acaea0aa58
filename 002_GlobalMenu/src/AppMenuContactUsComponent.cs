/*
 * Shows the player's id and a localized message on a contact screen. It wires two buttons through
 * AppButtonEventManager: one copies the displayed id to the clipboard and confirms with a message
 * box, and the other opens the inquiry URL in the browser. Initialize fills the labels before it
 * registers the button group, OnDestroy removes that group, and back navigation returns to the Etc
 * list menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppMenuContactUsComponent : AppMonoBehaviourBaseMenuBaseExtend
{
    public enum eButtonID
	{
		Copy,
		SendMail,
	}

	#region variable

	public const string REQUEST_NAME = "AppMenuContactUsComponent";

	public const string INQUIRY_E_ADDRESS = "-----";
	public const string INQUIRY_E_SUBJECT = "Inquiry Title";
	public const string INQUIRY_E_BODY = "Body";
	[SerializeField] private GameObject COPY_BTN_OBJ  = null;
	[SerializeField] private GameObject SEND_BTN_OBJ  = null;
	[SerializeField] private GameObject USER_ID_OBJ     = null;
		[SerializeField] private aeNGUILabelExtend MESSAGE_COM = null;

		#endregion

		#region main

		public override void Initialize( object data = null, cCallbackInfo callback = null )
	{
			if (MESSAGE_COM != null)
			{
				MESSAGE_COM.text = AppLocalize.GetInstance().GetMsg( 2018 );
			}

			InitializeUserID();
		InitializeButtonEvent();
	}

	public override void OnDestroy()
	{
		DeleteButtonEvent();
	}


	void Update()
	{
		if(this.gameObject.activeSelf){
            AppMenuCheckDateLine.Check(false);
        }
	}

	public override void OnBackMenu()
	{
		AppMenuEtcComponent.RequestChangeMenu(AppMenuEtcComponent.eMenuID.List);
	}

	#endregion

	#region static method

	/// <summary>
	/// ボタンイベントを登録する.
	/// </summary>
	public void InitializeButtonEvent()
	{
		int groupID;

		groupID = 176;

		// Deleting an existing group first lets Initialize run again without registering group 176
		// twice. The group's callback is OnSelButton, which tells the buttons apart by comparing
		// the clicked object.
		if (AppButtonEventManager.Instance().IsRegistGroupPri(groupID))
		{
			AppButtonEventManager.Instance().DeleteGroup(groupID);
		}

		AppButtonEventManager.Instance().CreateGroup(groupID, OnSelButton);

		// A button left unassigned in the inspector is not registered, so it never reaches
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
		AppButtonEventManager.Instance().DeleteGroup(176);
	}

	private void InitializeUserID()
	{
		if (USER_ID_OBJ == null)
		{
			return;
		}

		aeNGUILabelExtend label;

		label = USER_ID_OBJ.GetComponent<aeNGUILabelExtend>();
		// A missing object or label leaves the id unset without any error.
		if (label == null)
		{
			return;
		}

		label.text = AppNetDataContainer.GetInstance().GetPlayerId();
	}

	private void OnSelButton( GameObject obj )
	{

		// Copies the text shown in the id label, the value InitializeUserID put there, instead of
		// reading the player id again.
		if (COPY_BTN_OBJ.Equals(obj))
		{
			aeNGUILabelExtend label;

			label = USER_ID_OBJ.GetComponent<aeNGUILabelExtend>();
			if (label == null)
			{
				return;
			}
			AppClipboardHelper.SetClipBoard(label.text);


			// Confirms the copy with an OK box that shows localized message 1343 and has an empty
			// title.
			AppMessageBox.ShowOK(
					string.Empty,
					AppLocalize.GetInstance().GetMsg( 1343 ),
					new AppMessageBox.stButton(OnEndCopyMes),
					new AppMessageBox.stBoxState("ScaleStart", true)
					);
		}
		else if (SEND_BTN_OBJ.Equals(obj))
		{

			OpenWeb();

		}

	}

	//コピー完了メッセージ
	private void OnEndCopyMes()
	{

	}

	public void OpenWeb()
	{
		Application.OpenURL(AppModuleConstHelper.GetInquiryURL());
	}

	#endregion
}
