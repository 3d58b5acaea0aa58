/*
 * Shows a unit's main skill: Initialize stores the skill data, has the child skill panel display
 * it as a Main skill with skill adding hidden, and then activates this object. OnShow and OnHide
 * only toggle the object's active state.
 */
using UnityEngine;

public class AppMenuCharacterDetailMainSkillPanelComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	//*************************************************************
	//	インスペクタで設定.
	//*************************************************************
	[SerializeField]
	private AppMenuCharacterDetailSkillPanelComponent	MAIN_SKILL_DETAIL_PANEL	= null;

	//*************************************************************
	//	変数.
	//*************************************************************
	//シークレットスキル情報.
	private sSettingInfo								m_setting_info;

	//*************************************************************
	//	Core.
	//*************************************************************
	//解放.
	public void Release()
	{
	}
	// Update is called once per frame
	private void Update ()
	{
	
	}

	/// <summary>
	/// Returns false and leaves the object's visibility unchanged when the child panel is not
	/// assigned.
	/// </summary>
	public bool Initialize( sSettingInfo info )
	{
		if( MAIN_SKILL_DETAIL_PANEL == null )
		{
			return false;
		}

		m_setting_info.Set( info );

		//初回初期化処理.
		if( InitSkill() == false )
		{
			return false;
		}

		//オブジェクトを表示させる.
		gameObject.SetActive( true );

		return true;
	}

	//! メインスキルの初期化.
	private bool InitSkill()
	{
		if( MAIN_SKILL_DETAIL_PANEL == null )
		{
			return false;
		}

		AppMenuCharacterDetailSkillPanelComponent.sSettingInfo set_skill_info;
		set_skill_info = new AppMenuCharacterDetailSkillPanelComponent.sSettingInfo();
		set_skill_info.type					= AppMenuCharacterDetailSkillPanelComponent.eSkillType.Main;
		set_skill_info.data					= m_setting_info.mainSkillData;
		// With this flag set to true, the child panel's add-skill element is requested hidden for
		// this view.
		set_skill_info.isInvisibleSkillAdd	= true;

		MAIN_SKILL_DETAIL_PANEL.InitItem( set_skill_info );

		return true;
	}

	public override void OnShow()
	{
		gameObject.SetActive( true );
	}
	public override void OnHide()
	{
		gameObject.SetActive( false );
	}

	/// 設定情報
	public struct sSettingInfo
	{
		public AppSkillUserData mainSkillData;

		public void Set( sSettingInfo info )
		{
			// Copies the single skill reference; the skill data itself is shared.
			mainSkillData = info.mainSkillData;
		}
	}
}
