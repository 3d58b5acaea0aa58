/*
 * Fills a panel with one user ability's name, description and icon, and switches it on or off.
 * Initialize copies the setting info and pulls the master and skill data from the ability. It then
 * runs the title, description and icon steps in that order and stops with false at the first
 * missing object or component. On success it leaves the panel hidden, so Show must be called to
 * display it.
 */
using UnityEngine;


public class AppMenuAbilitySetAbilityDetailPanelComponent : AppMonoBehaviourBaseMenuBaseExtend
{
	public struct sSettingInfo
	{
		public AppAbilityUserData abilityData;
		public GameObject iconObj;

		public void Set(sSettingInfo info) {
			abilityData = info.abilityData;
			iconObj = info.iconObj;
		}
	}

	[SerializeField]
	private GameObject m_rootPanelObj;

	[SerializeField]
	private GameObject m_abilityTitleTextObj;
	[SerializeField]
	private AppMenuOverTextScroll m_abilityDetailTextObj;
	[SerializeField]
	private GameObject m_abilityIconObj;

	/// <summary>
	/// Holds the info from the latest Initialize; the two cached fields below are both taken from
	/// its ability data.
	/// </summary>
	private sSettingInfo		m_settingInfo;
	private AppAbilityMasterData	m_masterData;
	private AppSkillUserData	m_skillUserData;


	public AppMenuAbilitySetAbilityDetailPanelComponent() : base()
	{
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	#region Base Member Functions
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	#endregion

	public void Release()
	{
		// Only clears the inherited initialized flag; the cached data and the panel's visibility
		// are left unchanged.
		m_isInitialized = false;
	}

	public bool Initialize(sSettingInfo info)
	{
		if(null == m_rootPanelObj) {
			return false;
		}

		m_settingInfo.Set(info);
		m_masterData = m_settingInfo.abilityData.GetMasterData();
		m_skillUserData = m_settingInfo.abilityData.GetSkillUserData();

		if(false == InitTitleText(m_masterData)) {
			return false;
		}
		if(false == InitAbilityDetailText(m_skillUserData)) {
			return false;
		}
		if(false == InitAbilityIcon(m_settingInfo.abilityData, m_settingInfo.iconObj)) {
			return false;
		}

		m_rootPanelObj.SetActive(false);
		
		return true;
	}

	public void Show()
	{
		if(null == m_rootPanelObj) {
			return;
		}
		
		m_rootPanelObj.SetActive(true);
	}
	
	public void Hide()
	{
		if(null == m_rootPanelObj) {
			return;
		}
		
		m_rootPanelObj.SetActive(false);
	}
	
	private bool InitTitleText(AppAbilityMasterData masterData)
	{
		if(null == m_abilityTitleTextObj) {
			return false;
		}

		aeNGUILabelExtend titleCom = m_abilityTitleTextObj.GetComponent<aeNGUILabelExtend>();
		if(null == titleCom) {
			return false;
		}

		// The title is the name from the skill master data that the ability master data points to.
		// SetDimensions runs after the text is set.
		titleCom.text = masterData.QuerySkillMasterData().GetName();
		titleCom.SetDimensions();

		return true;
	}
	
	private bool InitAbilityDetailText(AppSkillUserData userData)
	{
		if(null == m_abilityDetailTextObj) {
			return false;
		}

		// The description is built from the skill user data, not the master data, so it can differ
		// between users of the same ability.
		string strText = AppModuleSkillHelper.GetDescription(userData);

		m_abilityDetailTextObj.Show(strText);

		return true;
	}

	private bool InitAbilityIcon(AppAbilityUserData abiUserData, GameObject iconObj)
	{
		if(null == m_abilityIconObj) {
			return false;
		}

		AppMenuAbilityIcon	icon = m_abilityIconObj.GetComponent<AppMenuAbilityIcon>();
		if(null == icon) {
			return false;
		}

		AppMenuAbilityIcon.sSettingInfo	info = new AppMenuAbilityIcon.sSettingInfo();
		info.abilityData = abiUserData;
		info.iconObj = iconObj;
		info.depth = 1;

		// The icon component's own result becomes the final result of Initialize.
		return icon.InitItem(info);
	}
}
