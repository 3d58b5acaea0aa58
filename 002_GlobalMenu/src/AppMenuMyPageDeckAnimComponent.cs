/*
 * Plays the deck strip animations for up to three unit slots and an idling arrow. Initialize takes
 * the shared unit list and an end callback, fills the slot sprites from loaded asset data and
 * starts the arrow clip. ResetAnim, LeftChangeAnim and RightChangeAnim restart the panel animator
 * with a chosen clip. Update advances the panel animator each frame while a clip plays and calls
 * the callback when it ends. It also advances the arrow animator every frame once Initialize has
 * set its clip. Initialize must run first, because the play methods do nothing while the panel
 * animator is unset.
 */
using UnityEngine;

public class AppMenuMyPageDeckAnimComponent : aeMonoBehaviourBaseExtend
{
	[SerializeField]
	private GameObject	m_animPanelObj = null;

	[SerializeField]
	private GameObject	m_unit1Obj = null;
	[SerializeField]
	private GameObject	m_unit2Obj = null;
	[SerializeField]
	private GameObject	m_unit3Obj = null;
	[SerializeField]
	private GameObject	m_arrowObj = null;

	public delegate void OnEndAnim();

	private bool								m_isAnimation	= false;
	private aeList<AppMenuMyPageDeckMenuComponent.sUnitInfo>	m_unitList	= null;
	private aeAnimationEngine.ae2DAnimatorComponent m_animatorCom = null;
	private string								m_playAnimName	= null;
	private OnEndAnim							m_onEndAnim		= null;
	private aeAnimationEngine.ae2DAnimatorComponent m_arrowCom = null;
	private string								m_playArrowAnimName = null;

	/// <summary>
	/// Entries line up one-to-one with eAnimID below, so an enum value cast to int picks its clip
	/// name; Initialize reads index 7 directly for the arrow's idle clip.
	/// </summary>
	private string[] animList = {
		"UnitReset",
		"UnitChange1L",
		"UnitChange2L",
		"UnitChange3L",
		"UnitChange1R",
		"UnitChange2R",
		"UnitChange3R",
		"Idling",
	};

	public override void OnDestroy()
	{
	}

	public void Release()
	{
	}

	private void Start()
	{
	}

	/// <summary>
	/// Fails early if the list, the arrow object or the panel animator is missing. The list is kept
	/// by reference, so later changes the menu makes to it are seen here. The arrow animator is
	/// fetched once and reused on later calls, while the panel animator is fetched again each time.
	/// </summary>
	public bool Initialize( aeList<AppMenuMyPageDeckMenuComponent.sUnitInfo> list, OnEndAnim prg = null )
	{
		if(list == null) return false;
		if(m_arrowObj == null) return false;
		m_unitList = list;
		m_onEndAnim = prg;

		if(m_animPanelObj == null) return false;
		m_animatorCom = m_animPanelObj.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
		if(m_animatorCom == null) return false;

		if(m_arrowCom == null) {
			m_arrowCom = m_arrowObj.GetComponent<aeAnimationEngine.ae2DAnimatorComponent>();
			if(m_arrowCom == null) return false;
		}
		m_playArrowAnimName = animList[7];
		m_arrowCom.RePlay( m_playArrowAnimName );

		InitDeckPanel();

		return true;
	}

	private bool InitDeckPanel()
	{
		if(m_unitList == null) return false;
		if(m_unit1Obj == null) return false;
		if(m_unit2Obj == null) return false;
		if(m_unit3Obj == null) return false;

		// Only the first three entries have a slot. An entry whose asset data has not arrived is
		// skipped and keeps its old sprite, while a slot lacking a sprite component ends the loop
		// with false.
		for( int ii=0; ii<m_unitList.GetCount(); ii++ )
		{
			if(ii >= 3) break;

			aeNGUISpriteExtend exSprite = null;

			switch(ii)
			{
				case 0: exSprite = m_unit1Obj.GetComponent<aeNGUISpriteExtend>(); break;
				case 1: exSprite = m_unit2Obj.GetComponent<aeNGUISpriteExtend>(); break;
				case 2: exSprite = m_unit3Obj.GetComponent<aeNGUISpriteExtend>(); break;
			}
			if(exSprite == null) return false;

			AppMenuMyPageDeckMenuComponent.sUnitInfo info = m_unitList[ii];
			if(info.assetsInfo.data == null) continue;

			exSprite.atlas = aeGameObject.GetComponent<UIAtlas>
						(m_unitList[ii].assetsInfo.data as GameObject );

			exSprite.spriteName = AppModuleUnitHelper.GetDetailSpriteName(m_unitList[ii].userData.GetMasterData());
		}

		return true;
	}

	private void Update()
	{
		// m_isAnimation becomes true only after m_animatorCom has been checked, so the animator is
		// non-null here; the flag is cleared before the callback, so each play ends with one call.
		if(m_isAnimation == true)
		{
			m_animatorCom.Execution();
			if(m_animatorCom.IsPlayEnd() == true )
			{
				m_isAnimation = false;
				if(m_onEndAnim != null)
				{
					m_onEndAnim();
				}
			}
		}

		UpdateArrowAnim();
	}

	private void UpdateArrowAnim()
	{
		if(string.IsNullOrEmpty( m_playArrowAnimName ))
		{
			return;
		}
		m_arrowCom.Execution();
	}

	public bool IsAnimation()
	{
		return m_isAnimation;
	}

	public void ResetAnim()
	{
		if(m_animatorCom == null) return;
		m_playAnimName = animList[(int)eAnimID.Reset];
		m_animatorCom.RePlay( m_playAnimName );
		m_isAnimation = true;
	}

	public void LeftChangeAnim( int nowIndex )
	{
		if(m_animatorCom == null) return;
		if(nowIndex >= 3) return;
		// Example: nowIndex 1 gives Change1L (1) + 1 = 2, which is "UnitChange2L"; an index of 3
		// or more is refused so the offset stays within the left-hand clips.
		m_playAnimName = animList[(int)eAnimID.Change1L + nowIndex];
		m_animatorCom.RePlay( m_playAnimName );
		m_isAnimation = true;
	}

	public void RightChangeAnim( int nowIndex )
	{
		if(m_animatorCom == null) return;
		if(nowIndex >= 3) return;
		m_playAnimName = animList[(int)eAnimID.Change1R + nowIndex];
		m_animatorCom.RePlay( m_playAnimName );
		m_isAnimation = true;
	}

	public GameObject[] GetUnitObjectList()
	{
		// A new array is built on each call, in slot order, so index ii matches button id Unit1+ii
		// in the menu.
		GameObject[] list = new GameObject[3];
		list[0] = m_unit1Obj;
		list[1] = m_unit2Obj;
		list[2] = m_unit3Obj;

		return list;
	}

	private enum eAnimID
	{
		Reset,
		Change1L,
		Change2L,
		Change3L,
		Change1R,
		Change2R,
		Change3R,
		ArrowIdole,
	}
}
