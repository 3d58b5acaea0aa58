/*
 * Fills a skill panel's sprites and labels from an sSettingInfo. InitItem copies the info into
 * m_settingInfo and then runs either InitNormal, which needs the title, point and detail objects,
 * or InitSimple, which needs only title and point and hides the detail ones. When data is set,
 * both show the name, a '+'-prefixed GetAddNum and the description; otherwise they show dash
 * placeholders. Both pick sprite names by ePanelInfoNameID, enable the title's collider, and
 * return true only if every SetSprite and SetText returned 1.
 */
using System;
using UnityEngine;

public class AppMenuSkillPanel : aeMonoBehaviourBaseExtend
{
	public enum ePanelType
	{
		Normal,
		Simple,
	}
	public enum ePanelInfoNameID
	{
		Normal = 0,		// 通常
		NoSkill,		// スキルなし
		MaxType
	}

	public ePanelType m_type;
	public GameObject m_titlePanelObj;
	public GameObject m_titleTextObj;
	public GameObject m_pointTextObj;
	public GameObject m_detailPanelObj;
	public GameObject m_detailTextObj;
	public GameObject m_detailFilterPanelObj;
	public GameObject m_detailFilterTextObj;

	private sSettingInfo m_settingInfo;

	// Use this for initialization
	private void Start () 
	{
	
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	public bool InitItem(sSettingInfo info)
	{
		bool result = false;
		// The setting is copied before the switch so GetSkillData and the helpers read it; an
		// unlisted m_type returns false.
		m_settingInfo.Set(info);

		switch (this.m_type)
		{
		case ePanelType.Normal:
			result = this.InitNormal();
			break;
				
		case ePanelType.Simple:
			result = this.InitSimple();
			break;
		}

		return result;
	}

	private bool InitNormal()
	{
		if(null == m_titlePanelObj)
		{
			return false;
		}
		if(null == m_titleTextObj)
		{
			return false;
		}
		if(null == m_pointTextObj)
		{
			return false;
		}
		if(null == m_detailPanelObj)
		{
			return false;
		}
		if(null == m_detailTextObj)
		{
			return false;
		}

		// status starts at 1 and is ANDed with each helper's 0 or 1, so one failing helper makes
		// the method return false.
		int status = 1;
		status &= this.SetSprite(m_titlePanelObj.GetComponent<aeNGUISpriteExtend>(), m_settingInfo.skillPanelInfo.titleSpName);
		status &= this.SetSprite(m_detailPanelObj.GetComponent<aeNGUISpriteExtend>(), m_settingInfo.skillPanelInfo.detailSpName);

		if (null != m_settingInfo.data)
		{
			status &= this.SetText(m_titleTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				m_settingInfo.data.GetName(),
				m_settingInfo.skillPanelInfo.titleSpName);
			status &= this.SetText(m_pointTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				"+"+m_settingInfo.data.GetAddNum(),
				m_settingInfo.skillPanelInfo.titleSpName);
			status &= this.SetText(m_detailTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				m_settingInfo.data.GetDescription(),
				m_settingInfo.skillPanelInfo.detailSpName);
		}
		else
		{
			status &= this.SetText(m_titleTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				"------",
				m_settingInfo.skillPanelInfo.titleSpName);
			status &= this.SetText(m_pointTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				"---",
				m_settingInfo.skillPanelInfo.titleSpName);
			status &= this.SetText(m_detailTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				"------",
				m_settingInfo.skillPanelInfo.detailSpName);
		}

		InitDetailFilterPanel();

		// A 3D BoxCollider is preferred; the 2D collider is enabled only when the 3D one is
		// missing.
		BoxCollider c = m_titlePanelObj.GetComponent<BoxCollider>();
		if(null != c)
		{
			c.enabled = true;
		}
		else
		{
			BoxCollider2D c2 = m_titlePanelObj.GetComponent<BoxCollider2D>();
			if(null != c2)
			{
				c2.enabled = true;
			}
		}
		return (status == 1);
	}
	
	private bool InitSimple()
	{
		if(null == m_titlePanelObj)
		{
			return false;
		}
		if(null == m_titleTextObj)
		{
			return false;
		}
		if(null == m_pointTextObj)
		{
			return false;
		}

		int status = 1;
		status &= this.SetSprite(m_titlePanelObj.GetComponent<aeNGUISpriteExtend>(), m_settingInfo.skillPanelInfo.titleSpName);

		if (null != m_settingInfo.data)
		{
			status &= this.SetText(m_titleTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				m_settingInfo.data.GetName(),
				m_settingInfo.skillPanelInfo.titleSpName);
			status &= this.SetText(m_pointTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				"+"+m_settingInfo.data.GetAddNum(),
				m_settingInfo.skillPanelInfo.titleSpName);
		}
		else
		{
			status &= this.SetText(m_titleTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				"------",
				m_settingInfo.skillPanelInfo.titleSpName);
			status &= this.SetText(m_pointTextObj.GetComponent<aeNGUILabelExtend>(),
				m_settingInfo.data,
				"---",
				m_settingInfo.skillPanelInfo.titleSpName);
		}

		// Simple panels hide the detail objects if present rather than requiring them.
		if(null != m_detailPanelObj)
		{
			m_detailPanelObj.SetActive(false);
		}
		if(null != m_detailTextObj)
		{
			m_detailTextObj.SetActive(false);
		}

		BoxCollider c = m_titlePanelObj.GetComponent<BoxCollider>();
		if(null != c)
		{
			c.enabled = true;
		}
		else
		{
			BoxCollider2D c2 = m_titlePanelObj.GetComponent<BoxCollider2D>();
			if(null != c2)
			{
				c2.enabled = true;
			}
		}

		return (status == 1);
	}

	private void InitDetailFilterPanel()
	{
		// Needs both filter objects; without them the filter is left as it is.
		if((null == m_detailFilterPanelObj) || 
		   (null == m_detailFilterTextObj))
		{
			return;
		}

		if(true == m_settingInfo.isDetailFilter)
		{
			// Depth is set and the panel shown only if it has a UIPanel. The text replaces the
			// label's only when detailFilterText is non-empty.
			UIPanel detailFilterPanel = m_detailFilterPanelObj.GetComponent<UIPanel>();
			if(null != detailFilterPanel)
			{
				detailFilterPanel.depth = m_settingInfo.detailFilterDepth;
				m_detailFilterPanelObj.SetActive(true);
			}

			m_detailFilterTextObj.SetActive(true);
			if(false == string.IsNullOrEmpty(m_settingInfo.detailFilterText))
			{
				aeNGUILabelExtend text = m_detailFilterTextObj.GetComponent<aeNGUILabelExtend>();
				if(null != text)
				{
					text.text = m_settingInfo.detailFilterText;
				}
			}
			m_detailFilterTextObj.SetActive(true);
		}
		else
		{
			m_detailFilterPanelObj.SetActive(false);
			m_detailFilterTextObj.SetActive(false);
		}
	}

	private int SetSprite(aeNGUISpriteExtend sp, string[] strList)
	{
		if( null == sp )
		{
			return 0;
		}

		if(null == strList)
		{
			return 0;
		}

		char[] delimiterChars = { '/' };
		string[] splitAtlasPath = m_settingInfo.atlasPath.Split(delimiterChars);

		sp.gameObject.SetActive(true);
		// The atlas is reloaded only when the sprite has none or its name differs from the path's
		// last segment. For example, a path ending "/SkillAtlas" matches an atlas named
		// SkillAtlas.
		if((null == sp.atlas) || (false == sp.atlas.name.Equals(splitAtlasPath[splitAtlasPath.Length-1])))
		{
			sp.atlas = aeResource.Load<UIAtlas>((int)aeResource.eTag.UIAtlas, m_settingInfo.atlasPath);
		}

		// With data, index Normal (0) of strList names the sprite; without data, index NoSkill (1)
		// does. A missing or empty name hides the sprite but still returns 1.
		if(null != m_settingInfo.data)
		{
			if(1 <= strList.Length &&
			   false == string.IsNullOrEmpty(strList[0]))
			{
				sp.spriteName = strList[0];
			}
			else
			{
				sp.gameObject.SetActive(false);
			}
		}
		else
		{
			if(2 <= strList.Length &&
			   false == string.IsNullOrEmpty(strList[1]))
			{
				sp.spriteName = strList[1];
			}
			else
			{
				sp.gameObject.SetActive(false);
			}
		}

		return 1;
	}

	private int SetText(aeNGUILabelExtend label, AppSkillUserData data, string str, string[] spList)
	{
		if( null == label )
		{
			return 0;
		}

		label.gameObject.SetActive(true);
		// A label is shown with data and a non-empty str. Otherwise str is shown only if spList
		// has a non-empty NoSkill (index 1) name, and the label is hidden if not. Only a missing
		// label returns 0.
		if(null != data &&
		   false == string.IsNullOrEmpty(str))
		{
			label.text = str;
		}
		else if(null != spList &&
		        2 <= spList.Length &&
		        false == string.IsNullOrEmpty(spList[1]))
		{
			label.text = str;
		}
		else
		{
			label.gameObject.SetActive(false);
		}

		return 1;
	}

	public AppSkillUserData GetSkillData()
	{
		// Returns the data from the last InitItem, and null before any call.
		return m_settingInfo.data;
	}
	
	public struct sPanelInfo
	{
		public string[] titleSpName;
		public string[] detailSpName;

		/// <summary>
		/// The arrays are indexed by ePanelInfoNameID, so the default length is 2. Writing new
		/// sPanelInfo() without an argument gives the struct's default value with null arrays, not
		/// this constructor.
		/// </summary>
		public sPanelInfo(int length = (int)AppMenuSkillPanel.ePanelInfoNameID.MaxType)
		{
			this.titleSpName = new string[length];
			this.detailSpName = new string[length];
		}
		public void Set(AppMenuSkillPanel.sPanelInfo info)
		{
			// Copies the array references, so this panel shares the caller's arrays and later
			// edits to them show here.
			this.titleSpName = info.titleSpName;
			this.detailSpName = info.detailSpName;
		}
	}
	public struct sSettingInfo
	{
		public AppSkillUserData data;

		public string atlasPath;
		public AppMenuSkillPanel.sPanelInfo skillPanelInfo;

		public bool isDetailFilter;
		public int detailFilterDepth;
		public string detailFilterText;
		

		public sSettingInfo(int length = (int)AppMenuSkillPanel.ePanelInfoNameID.MaxType)
		{
			this.data = null;
			this.atlasPath = null;
			this.skillPanelInfo = new sPanelInfo(length);
			this.isDetailFilter = false;
			this.detailFilterDepth = 0;
			this.detailFilterText = null;
		}
		/// <summary>
		/// Copies field by field into this struct in place; skillPanelInfo shares arrays as in
		/// sPanelInfo.Set.
		/// </summary>
		public void Set(AppMenuSkillPanel.sSettingInfo info)
		{
			this.data = info.data;
			this.atlasPath = info.atlasPath;
			this.skillPanelInfo.Set(info.skillPanelInfo);
			this.isDetailFilter = info.isDetailFilter;
			this.detailFilterDepth = info.detailFilterDepth;
			this.detailFilterText = info.detailFilterText;
		}
	}
}
