/*
 * Shows the results of a multi-item gasha pull. InitFirst registers the OK button in the
 * GashaResult button group. Initialize copies the item info, clones one icon per item under
 * ITEM_LIST at a layout row chosen by the item count, fills the name label and NEW markers, and
 * shows BASE. Pressing OK runs the caller's callback and then SetDefault hides the screen and
 * destroys the icons. Release resets the screen and deletes the button group.
 */
using System;
using UnityEngine;

namespace AppMenuGasha
{
	public class AppMenuGashaResultComponent : aeMonoBehaviourBaseExtend
	{
		public delegate void OnSelectEnd(System.Object obj = null);
		[Serializable]
		private struct stItemPos
		{
			public Vector3[] pos;
		}

		[SerializeField]	private GameObject			BASE;
		/// <summary>
		/// Layout rows indexed by item count minus one; each row lists one local position per icon.
		/// </summary>
		[SerializeField]	private stItemPos[]			ITEM_POSITION;
		[SerializeField]	private GameObject			ABILITY_COPY;
		[SerializeField]	private GameObject			UNIT_COPY;

		[SerializeField]	private GameObject			ITEM_LIST;
		[SerializeField]	private aeNGUILabelExtend	NAME_TEXT;
		[SerializeField]	private aeNGUISpriteExtend	NAME_BG;
		[SerializeField]	private aeNGUISpriteExtend	NAME_FRONT_BG;
		[SerializeField]	private GameObject			OK_BUTTON;

		[SerializeField]	private GameObject[]		NEW_LIST;

		private OnSelectEnd			m_callback;
		private sGashaItemInfo		m_gashaItemInfo;
		private GameObject[]		m_item_object;

		void Update()
		{							  
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public void Release()
		{
			SetDefault();
			DeleteButtonEvent();
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public void InitFirst()
		{
			InitButtonEvent();
		}
		/// <summary>
		/// ボタンイベント関連の初期化
		/// </summary>
		public void InitButtonEvent()
		{
			// The group is created only when none exists for this priority, so a repeat call
			// reuses it; a 0.6 second value is passed to CreateGroup.
			if(!AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.GashaResult))
			{ AppButtonEventManager.Instance().CreateGroup((int)AppBtnEventGpPri.ePri.GashaResult, (AppButtonEvent.OnSelect)this.OnSelectButton, null, 0.6f); }
			if(OK_BUTTON != null)
			{ AppButtonEventManager.Instance().RegistButton((int)AppBtnEventGpPri.ePri.GashaResult, 100, OK_BUTTON); }
		}
		public void DeleteButtonEvent()
		{
			// ボタンイベント削除
			if(AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.GashaResult))
			{ AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.GashaResult); }
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(sGashaItemInfo gasha_info, OnSelectEnd callback)
		{
			// Pulls of one item or fewer skip this screen: the callback runs at once and nothing
			// is shown; with no callback nothing happens at all.
			if((gasha_info.itemCount <= 1)
			|| (callback == null))
			{
				if(callback != null)
				{ callback.Invoke(); }
				return;
			}

			m_callback = callback;
			m_gashaItemInfo.Set(gasha_info);

			SetItemObject();
			SetName();

			BASE.SetActive(true);
		}
		/// <summary>
		/// アイテムオブジェクトの設定
		/// </summary>
		private void SetItemObject()
		{
			// Icons from an earlier Initialize are destroyed first so they do not pile up under
			// ITEM_LIST.
			if(m_item_object != null)
			{ DeleteItem(); }

			m_item_object = new GameObject[m_gashaItemInfo.itemCount];
			for(int ii = 0 ; ii < m_item_object.Length ; ii++)
			{
				// The category decides which template is cloned and which array, unitInfo or
				// abilityInfo, is read at index ii.
				switch((AppDataConst.eGashaCatGainitem)m_gashaItemInfo.catItem)
				{
				case AppDataConst.eGashaCatGainitem.Unit:
					m_item_object[ii] = aeGameObject.Copy<GameObject>(UNIT_COPY);
					AppMenuUnitFaceIcon unit = m_item_object[ii].GetComponent<AppMenuUnitFaceIcon>();
					if(unit != null)
					{
						unit.m_iconType = AppMenuUnitFaceIcon.eIconType.GashaItem;
						AppMenuUnitFaceIcon.sSettingInfo info = new AppMenuUnitFaceIcon.sSettingInfo();
						info.unitInfo.playerData = AppApplicationManager.GetUserDataInstance();
						info.unitInfo.unitData = m_gashaItemInfo.unitInfo[ii];
						info.iconObj = m_gashaItemInfo.iconAssetInfo[ii].data as GameObject;
						// The item's isNew value is passed as the icon's isLock setting.
						info.isLock = m_gashaItemInfo.isNew[ii];

						unit.InitItem(info);
					}
					break;

				case AppDataConst.eGashaCatGainitem.Ability:
					m_item_object[ii] = aeGameObject.Copy<GameObject>(ABILITY_COPY);
					AppMenuAbilityIcon ability = m_item_object[ii].GetComponent<AppMenuAbilityIcon>();
					if(ability != null)
					{
						ability.m_type = AppMenuAbilityIcon.eType.GashaItem;
						AppMenuAbilityIcon.sSettingInfo info = new AppMenuAbilityIcon.sSettingInfo();
						info.iconObj = m_gashaItemInfo.iconAssetInfo[ii].data as GameObject;
						info.abilityData = m_gashaItemInfo.abilityInfo[ii];
						info.isLock = m_gashaItemInfo.isNew[ii];

						ability.InitItem(info);
					}
					break;
				}

				aeGameObject.AddChild(ITEM_LIST, m_item_object[ii]);
				// Uses row itemCount-1, so a 10-item pull places icon ii at
				// ITEM_POSITION[9].pos[ii]; when that row does not exist or has no entry for ii,
				// the icon goes to the origin.
				Vector3 pos = ITEM_POSITION.Length <= m_gashaItemInfo.itemCount - 1 ? Vector3.zero
							: ITEM_POSITION[m_gashaItemInfo.itemCount - 1].pos.Length <= ii ? Vector3.zero
							: ITEM_POSITION[m_gashaItemInfo.itemCount - 1].pos[ii];
				aeGameObject.SetLocalPosition(m_item_object[ii], pos);
				aeGameObject.SetLocalScale(m_item_object[ii], Vector3.one);
				aeGameObject.SetActive(m_item_object[ii], true);
			}
		}
		/// <summary>
		/// 名前を設定
		/// </summary>
		private void SetName()
		{
			// Names are joined in icon order with one per line, so a pull of A, B and C gives
			// "A\nB\nC".
			string name = string.Empty; 
			for(int ii = 0 ; ii < m_item_object.Length ; ii++)
			{
				if(ii > 0)
				{ name += "\n"; }
				switch((AppDataConst.eGashaCatGainitem)m_gashaItemInfo.catItem)
				{
				case AppDataConst.eGashaCatGainitem.Unit:
					name += m_gashaItemInfo.unitInfo[ii].GetMasterData().GetName();
					break;

				case AppDataConst.eGashaCatGainitem.Ability:
					name += m_gashaItemInfo.abilityInfo[ii].GetMasterData().GetName();
					break;
				}
			}

			NAME_TEXT.text = name;

			// Each marker follows isNew at the same index; markers beyond the end of isNew are
			// hidden.
			for(int ii = 0 ; ii < NEW_LIST.Length ; ii++)
			{ 
				if(m_gashaItemInfo.isNew.Length > ii)
				{ NEW_LIST[ii].SetActive(m_gashaItemInfo.isNew[ii]); }
				else
				{ NEW_LIST[ii].SetActive(false); }
			}
		}

		private void OnSelectButton(GameObject button)
		{
			// The callback runs before SetDefault, because SetDefault clears m_callback.
			if(button == OK_BUTTON)
			{
				if(m_callback != null)
				{ m_callback.Invoke();  }
				SetDefault();
			}
		}

		/// <summary>
		/// Can also be called when nothing is shown, since DeleteItem skips a null icon array.
		/// </summary>
		public void SetDefault()
		{
			BASE.SetActive(false);
			NAME_TEXT.text = string.Empty;
			DeleteItem();
			m_callback = null;
		}

		private void DeleteItem()
		{
			if(m_item_object != null)
			{
				for(int ii = 0 ; ii < m_item_object.Length ; ii++)
				{
					aeGameObject.Delete(m_item_object[ii]);
					m_item_object[ii] = null;
				}
				m_item_object = null;
			}
		}
	}
}
