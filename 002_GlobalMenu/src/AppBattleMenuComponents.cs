/*
 * Inspector-wired holders for the battle menu. AppBattleMenuComponent hands out its list and
 * setting panels and their GameObjects; the list panel exposes its two name labels, condition view
 * and buttons, and the setting panel exposes its buttons. The getters return the serialized
 * references as they are, so each must be assigned in the inspector.
 */
using UnityEngine;

public class AppBattleMenuComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private AppBattleMenuListComponent		LIST;
	[SerializeField]
	private AppBattleMenuSettingComponent		SETTING;

	public AppBattleMenuListComponent GetList()
	{
		return this.LIST;
	}

	public GameObject GetListObject()
	{
		return this.LIST.gameObject;
	}

	public AppBattleMenuSettingComponent GetSetting()
	{
		return this.SETTING;
	}

	public GameObject GetSettingObject()
	{
		return this.SETTING.gameObject;
	}
}

public class AppBattleMenuListComponent : aeMonoBehaviourBase
{
	[SerializeField]
	private aeNGUILabelExtend						CH_NAME_LABEL;
	[SerializeField]
	private aeNGUILabelExtend						SQ_NAME_LABEL;
	[SerializeField]
	private AppMenuQuestSectionItemConditionViewComponent		Cond;
	[SerializeField]
	private GameObject[]							BUTTONS;

	public aeNGUILabelExtend GetChName()
	{
		return this.CH_NAME_LABEL;
	}

	public aeNGUILabelExtend GetSqName()
	{
		return this.SQ_NAME_LABEL;
	}

	public AppMenuQuestSectionItemConditionViewComponent GetCond()
	{
		return this.Cond;
	}

	public GameObject[] GetButtonObjects()
	{
		return this.BUTTONS;
	}

	public void SetEnableButtonColor( int button, bool bEnable )
	{
		// An index outside BUTTONS is ignored; with three buttons, index 3 or -1 changes nothing.
		if ( button >= 0 && button < BUTTONS.Length )
		{
			AppButtonStyleComponent style = aeGameObject.GetComponent<AppButtonStyleComponent>(this.BUTTONS[ button ]);
			if ( style != null )
			{
				// Disabled maps to the Negative colour mode and enabled to Normal; a button
				// without AppButtonStyleComponent is left as it is.
				style.SetButtonModeColor( !bEnable ? AppButtonStyleComponent.eButtonMode.Negative : AppButtonStyleComponent.eButtonMode.Normal );
			}
		}
	}
}

public class AppBattleMenuSettingComponent : aeMonoBehaviourBase
{
	[SerializeField]
	protected GameObject[]		BUTTONS;

	public GameObject[] GetButtonObjects()
	{
		return this.BUTTONS;
	}
}
