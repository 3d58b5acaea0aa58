/*
 * Tab group that pairs each tab button with an optional panel and forwards the base group's
 * select, change and error callbacks to the handlers in an sSettingInfo. Initialize stores the
 * settings, picks the first tab, registers the tab buttons with AppButtonEventManager, then hands
 * its own handlers and the first index to the base group. On each change the old panel gets OnHide
 * and the new one OnShow before the caller's onChange runs.
 */
using UnityEngine;

public class AppMenuTabComponent: AppModuleTabGroup
{
	public struct sPanelInfo
	{
		public GameObject						obj;
		public AppMonoBehaviourBaseMenuBaseExtend	com;
	}

    public struct sSettingInfo
    {
		public int									tabGpPri;
		public int									tabBtnPriTop;
		public sPanelInfo[]							panelList;
		public OnSelect 							onSelect;
		public OnChange								onChange;
		public OnError								onError;
		public int									firstSelTabIndex;
	};

    private sSettingInfo		m_settingInfo;

	/// <summary>
	/// -1 means no tab has been selected yet.
	/// </summary>
	int							m_beforeSelTabIndex = -1;
    int							m_nowSelTabIndex    = -1;



	public void Release()
	{
	}

	protected override void Update ()
	{
		base.Update();
	}
	
	public bool Initialize( sSettingInfo info )
	{
		m_settingInfo	= info;
		// A first index of -1 reuses the tab shown before this re-initialisation, or tab 0 if none
		// was shown.
		if ( -1 == m_settingInfo.firstSelTabIndex )
    	{
			if ( -1 != m_nowSelTabIndex )
				m_settingInfo.firstSelTabIndex = m_nowSelTabIndex;
			else
				m_settingInfo.firstSelTabIndex = 0;
			}
        if ( 0 == TAB_GROUP.Length || m_settingInfo.firstSelTabIndex >= TAB_GROUP.Length )		return	false;
        // Clearing the current index means the first change after re-initialising hides no panel,
        // since the previous index becomes -1.
        m_nowSelTabIndex    = -1;

        //	ボタンイベント初期化.
        InitButtonEvent();
        
        //	タブ初期化.
        if ( false == InitTab() )	return	false;

		return	true;
	}

	private bool InitTab()
	{
		AppModuleTabGroup.stSettingInfo		setting_info	= new AppModuleTabGroup.stSettingInfo();
		setting_info.call_back_select		= OnSelTabButton;
		setting_info.call_back_change		= OnSelTabChange;
		setting_info.call_back_error		= OnSelTabError;
		setting_info.first_select_index		= m_settingInfo.firstSelTabIndex;

		// Calls the base class overload taking stSettingInfo, not this class's Initialize, so
		// InitTab always returns true.
		Initialize( setting_info );

		return	true;
	}

	private void InitButtonEvent()
	{
		// The group and buttons are registered only when absent, so repeated Initialize calls add
		// no duplicates; button i gets priority tabBtnPriTop+i.
		if ( false == AppButtonEventManager.Instance().IsRegistGroupPri( m_settingInfo.tabGpPri ) )
		{
			AppButtonEventManager.Instance().CreateGroup( m_settingInfo.tabGpPri, TabButtonEvent, null, 0.6f );
		}

		int tabCnt	= TAB_GROUP.Length;
		for ( int i=0; i<tabCnt; ++i )
		{
			if ( false == AppButtonEventManager.Instance().IsRegistButton( m_settingInfo.tabGpPri, TAB_GROUP[i].gameObject ) )
			{
				AppButtonEventManager.Instance().RegistButton( m_settingInfo.tabGpPri, m_settingInfo.tabBtnPriTop+i, TAB_GROUP[i].gameObject );
			}
		}
	}

    /// <summary>
    /// Panels may be fewer than tabs: an index past panelList or a null component is skipped, so
    /// with three tabs and two panels, selecting tab 2 shows no panel.
    /// </summary>
    private void OnSelTabChange( int index )
    {
		//	以前のインデックスを保持.
		m_beforeSelTabIndex	= m_nowSelTabIndex;

		//	現在のインデックスを保持.
		m_nowSelTabIndex	= index;

		//	タブ変化イベント.
		//	選択解除(以前の選択インデックスで保持するオブジェクトのOnHide()を呼ぶ)
		if ( -1 != m_beforeSelTabIndex					&& 
			 m_beforeSelTabIndex < m_settingInfo.panelList.Length && 
			 null != m_settingInfo.panelList[m_beforeSelTabIndex].com )
		{
			m_settingInfo.panelList[m_beforeSelTabIndex].com.OnHide();
		}

		//	選択(選択されたタブを管理しているオブジェクトのOnShow()呼ぶ)
		if ( m_nowSelTabIndex < m_settingInfo.panelList.Length && 
			 null != m_settingInfo.panelList[m_nowSelTabIndex].com )
		{
			m_settingInfo.panelList[m_nowSelTabIndex].com.OnShow();
		}

		if ( null != m_settingInfo.onChange )
			m_settingInfo.onChange( index );
    }

    private void OnSelTabButton( int index )
    {
        if ( null != m_settingInfo.onSelect )
			m_settingInfo.onSelect( index );
    }

    private void OnSelTabError( int index )
    {
        if ( null != m_settingInfo.onError )
			m_settingInfo.onError( index );
	}

	public GameObject GetTabObj( int index )
	{
		// index must lie within TAB_GROUP.
		return TAB_GROUP[index].GetGameObject();
	}

	public int GetBeforeSelectedIndex()
	{
		return	m_beforeSelTabIndex;
	}
}
