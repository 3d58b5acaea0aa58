/*
 * Runs the deck area of My Page as a state machine kept in m_rno0 through SetRno. Initialize
 * registers an asset counter group, a button group and a flick callback. UpdateInfo then requests
 * each deck unit's assets, counting one Add per request, and when the counts settle
 * OnEndAssetsLoad builds the deck animation and calls onEndInfoUpdate. UpdateMenu shows the panel
 * and enters Action, where a horizontal flick plays a change clip and OnEndDeckAnim moves the
 * selection and returns to Action. Taps and long presses hand a unit to the owner's callbacks. The
 * unit list is shared with the animation component, and Release undoes the registrations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AppMenuMyPageDeckMenuComponent : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// Serves both as the counter group name and as the request queue key read in UpdateRequest.
	/// </summary>
	public const string REQUEST_NAME = "AppMenuMyPageDeckMenuComponent";

	private const float FLICK_ICON_ANIM_WAIT = 4.0f;
	private const int FLICK_ICON_ANIM_LOOP_MAX = 3;

	[SerializeField]
	private GameObject m_rootPanelObj = null;
	[SerializeField]
	private UIPanel m_unitInfoPanelCom = null;

	[SerializeField]
	private GameObject m_unitPanelObj = null;
	[SerializeField]
	private GameObject m_unitDetailInfoPanelObj = null;
	[SerializeField]
	private GameObject m_nameObj = null;
	[SerializeField]
	private GameObject m_attrObj = null;
	[SerializeField]
	private GameObject m_speechObj = null;
	[SerializeField]
	private BoxCollider m_notFlickAreaObj = null;

	[SerializeField]
	private GameObject m_flickAnimIconPanelObj = null;

	public delegate void OnEndInfoUpdate();
	public delegate void OnTransCharacterDetail( AppUnitUserData data );
	public delegate void OnTransPopup( sUnitInfo info );

	public enum eRequestID
	{
		ActiveInput,
	}

	private enum eStatusID
	{
		Invalid,
		Initialized,
		WaitAssetsLoad,
		Action,
		ActionPopup,
		WaitDeckLeftAnim,
		WaitDeckRightAnim,
		EndMenu,
	}

	private enum eButtonID
	{
		Unit1,
		Unit2,
		Unit3,
	}

	public struct sSettingInfo
	{
		public Camera cam;
		public OnEndInfoUpdate onEndInfoUpdate;
		public OnTransCharacterDetail onTransChrDetail;
		public OnTransPopup onTransPopup;

		public void Set( sSettingInfo info )
		{
			cam = info.cam;
			onEndInfoUpdate = info.onEndInfoUpdate;
			onTransChrDetail = info.onTransChrDetail;
			onTransPopup = info.onTransPopup;
		}
	}

	public struct sUnitInfo
	{
		public AppUnitUserData					userData;
		public AppMenuAssets.sAssetsLoadInfo	assetsInfo;
		public AppMenuAssets.sAssetsLoadInfo	iconAssetsInfo;
		public bool								isLeader;

		/// <summary>
		/// Copies the user data, the body asset info and the leader flag; iconAssetsInfo is left as
		/// it was.
		/// </summary>
		public void Set( sUnitInfo info )
		{
			userData = info.userData;
			assetsInfo.Set( info.assetsInfo );
			isLeader = info.isLeader;
		}
	}

	private sSettingInfo			m_settingInfo = new sSettingInfo();
	private AppDeckUserData			m_deckUserData = null;
	/// <summary>
	/// The same instance is handed to the deck animation component, which reads asset data from it,
	/// so a reload clears and refills it rather than replacing it.
	/// </summary>
	private aeList<sUnitInfo>		m_unitList = null;
	private GameObject				m_deckAnimObj = null;
	private AppMenuMyPageDeckAnimComponent	m_deckAnimCom = null;
	/// <summary>
	/// Position in m_unitList of the unit on show; it wraps around in OnEndDeckAnim.
	/// </summary>
	private int						m_selUnitIndex = 0;
	private GameObject[]			m_unitObjList = null;
	private bool					m_isFlickInput = false;
	private AppMenuFlickIconAnimComponent		m_flickIconAnimCom = null;
	private float					m_flickIconAnimTimer = 0;

	public override void OnDestroy()
	{
	}

	public void Release()
	{
		if(m_deckAnimObj != null)
		{
			if(m_deckAnimCom != null)
			{
				m_deckAnimCom.Release();
				m_deckAnimCom = null;
			}
			GameObject.Destroy( m_deckAnimObj );
			m_deckAnimObj = null;
		}

		ReleaseInput();
		if(AppCounterReport.Instance().IsExistGroup(REQUEST_NAME))
		{
			AppCounterReport.Instance().DeleteGroup( REQUEST_NAME );
		}

		AppButtonEventManager.Instance().DeleteGroup( (int)AppBtnEventGpPri.ePri.MyPageDeck );
	}

	private void Start()
	{
	}

	private void Update()
	{
		UpdateRequest();
	}

	private void UpdateRequest()
	{
		AppRequestInfoFactory.stRequestInfo info = new AppRequestInfoFactory.stRequestInfo();
		// Drains every queued request for this menu each frame. ActiveInput returns the state to
		// Action, for example after a popup left it in ActionPopup.
		while( AppRequestInfo.Instance().Get( REQUEST_NAME, ref info ) == true )
		{
			eRequestID id = (eRequestID)info.detail.req_id;
			switch( id )
			{
			case eRequestID.ActiveInput:
				SetRno( (int)eStatusID.Action );
				break;
			}
		}
	}

	public bool Initialize( sSettingInfo info )
	{
		if(m_rootPanelObj == null) return false;

		m_settingInfo.Set( info );

		// The group is created once and kept across calls; OnEndAssetsLoad is its completion
		// handler.
		if(AppCounterReport.Instance().IsExistGroup(REQUEST_NAME) == false)
		{
			AppCounterReport.Instance().CreateGroup(
										REQUEST_NAME,
										OnEndAssetsLoad
										);
		}

		// Any earlier group at this priority is removed first, so the new select and long-press
		// handlers replace it; 0.6f is passed as the long-press setting.
		if (AppButtonEventManager.Instance().IsRegistGroupPri((int)AppBtnEventGpPri.ePri.MyPageDeck))
		{
			AppButtonEventManager.Instance().DeleteGroup((int)AppBtnEventGpPri.ePri.MyPageDeck);
		}

		AppButtonEventManager.Instance().CreateGroup(
			(int)AppBtnEventGpPri.ePri.MyPageDeck,
			OnSelButton,
			OnLongPressButton,
			0.6f);

		if(	InitInput() == false ) return false;

		if(	InitDeckInfo() == false ) return false;

		m_isFlickInput = true;

		// インフォメーションパネル非表示
		m_rootPanelObj.SetActive(false);

		// In Initialized, flicks and button presses are ignored until UpdateMenu or an ActiveInput
		// request moves the state to Action.
		SetRno((int)eStatusID.Initialized);

		return true;
	}

	/// <summary>
	/// Refreshes user data in place without reloading assets. It fails when the deck's units have
	/// changed, after which UpdateInfo is needed to reload.
	/// </summary>
	public bool UpdateDeckInfo()
	{
		if(	InitDeckInfo() == false ) return false;

		if(UpdateDeckUnitInfo() == false) return false;

		if(InitUnitParam(m_selUnitIndex) == false) return false;

		return true;
	}

	public bool UpdateInfo()
	{
		// The state is set before the checks, so a failure here still leaves the menu in
		// WaitAssetsLoad.
		SetRno((int)eStatusID.WaitAssetsLoad);

		if(	InitDeckInfo() == false ) return false;

		if(RequestDeckAssets() == false) return false;

		return true;
	}

	public bool UpdateMenu()
	{
		// Shows the root panel hidden in Initialize and opens input by entering Action.
		m_rootPanelObj.SetActive(true);

		if(m_flickIconAnimCom != null)
		{
			m_flickIconAnimCom.PlayStart( FLICK_ICON_ANIM_WAIT, FLICK_ICON_ANIM_LOOP_MAX );
		}

		SetRno((int)eStatusID.Action);

		return true;
	}

	public sSettingInfo GetSettingInfo()
	{
		return m_settingInfo;
	}

	private bool UpdateDeckUnitInfo()
	{
		List<AppSetUnitUserData> setUnitList = m_deckUserData.GetSetUnitList();
		if(setUnitList == null) throw new ApplicationException();
		// Example: a list of three units against a deck of four returns false at once. The ids are
		// then compared slot by slot, and only the user data reference is swapped, so the loaded
		// assets are kept.
		if(m_unitList.GetCount() != setUnitList.Count) return false;

		for(int ii=0; ii<setUnitList.Count; ii++)
		{
			if(m_unitList[ii].userData.GetUserUnitId() != setUnitList[ii].GetUserUnitId()) return false;
			sUnitInfo info = m_unitList[ii];
			info.userData = setUnitList[ii].GetRefUnit();
			m_unitList[ii] = info;
		}

		return true;
	}

	private bool InitDeckInfo()
	{
		AppUserData userData = AppApplicationManager.GetUserDataInstance();
		if(userData == null) return false;
		// The current deck is read again on each call, so later methods see the current deck.
		m_deckUserData = userData.GetCurDeck();
		if(m_deckUserData == null) return false;

		if(m_unitList == null)
		{
			m_unitList = new aeList<sUnitInfo>(32);
		}

		return true;
	}

	private bool InitDeckAnim()
	{
		// The prefab is loaded and placed under the unit panel only once. Later calls reuse it and
		// only run Initialize again with the current list.
		if(m_deckAnimObj == null)
		{
			m_deckAnimObj = aeResource.Load<GameObject>( (int)aeResource.eTag.None, "Prefabs/Menu/MyPage/MyPage" );
			if(m_deckAnimObj == null) return false;
			m_deckAnimCom = m_deckAnimObj.GetComponent<AppMenuMyPageDeckAnimComponent>();
			if(m_deckAnimCom == null) return false;
			m_deckAnimObj.transform.parent = m_unitPanelObj.transform;
			m_deckAnimObj.transform.localPosition = Vector3.zero;
			m_deckAnimObj.transform.localScale = Vector3.one;
		}
		if(m_unitList == null) return false;
		if( m_deckAnimCom.Initialize(
					m_unitList,
					new AppMenuMyPageDeckAnimComponent.OnEndAnim(
						this.OnEndDeckAnim)
						) == false )
		{
			return false;
		}

		m_unitObjList = m_deckAnimCom.GetUnitObjectList();
		// Slot ii is registered as button Unit1+ii, so OnSelButton and OnLongPressButton can match
		// a pressed object back to its slot.
		for(int ii=0; ii<m_unitObjList.Length; ii++)
		{
			if(m_unitObjList[ii] == null) continue;
			AppButtonEventManager.Instance().RegistButton(
						(int)AppBtnEventGpPri.ePri.MyPageDeck,
						(int)eButtonID.Unit1+ii, m_unitObjList[ii]);
		}

		// ResetAnim below also ends through OnEndDeckAnim, which raises this alpha back to 1 once
		// the reset clip has played.
		if(m_unitInfoPanelCom != null)
		{
			// キャラクター名・ヘルメットマーク・吹き出しは非表示に
			m_unitInfoPanelCom.alpha = 0.02f;
		}

		// アニメを初期状態に戻す
		m_deckAnimCom.ResetAnim();

		// デッキ情報を全て登録できているので選択キャラ情報を表示する
		m_selUnitIndex = 0;
		InitUnitParam(m_selUnitIndex);

		return true;
	}

	private bool InitInput()
	{
		AppMenuInput.Instance().RegistFlickCallback(
						new AppInput.FlickHandler( OnFlick ) );

		return true;
	}

	private bool InitUnitParam( int index )
	{
		if(m_unitList == null) return false;
		// Rejects an index past the end of the list. The three panel steps run in order and the
		// first false stops the rest, leaving the detail panel active.
		if(m_unitList.GetCount() <= index) return false;
		if(m_unitDetailInfoPanelObj == null) return false;
		m_unitDetailInfoPanelObj.SetActive(true);

		if( InitNamePanel(index) == false ) return false;
		if( InitAttrTypePanel(index) == false ) return false;
		if( InitSpeechPanel(index) == false ) return false;

		return true;
	}

	private bool InitNamePanel( int index )
	{
		if(m_nameObj == null) return false;
		aeGameObject.SetActive(m_nameObj, false);

		return true;
	}

	private bool InitAttrTypePanel( int index )
	{
		if(m_attrObj == null) return false;
		aeGameObject.SetActive(m_attrObj, false);

		return true;
	}

	private bool InitSpeechPanel( int index )
	{
		if(m_speechObj == null) return false;
		// 吹き出し
		aeNGUILabelExtend label = m_speechObj.GetComponent<aeNGUILabelExtend>();
		if(label == null) return false;
		List<string> regMsgList = m_unitList[index].userData.GetMasterData().QueryWavemsgMasterData().GetBadMsgs();
		if(regMsgList == null || regMsgList.Count <= 0)
		{
			return false;
		}
		// Picks a message from elapsed time. With Time.time 7.3 and three messages, 7.3 % 3 = 1.3,
		// so index 1 is used; an empty pick falls back to the first non-empty entry.
		int msgIndex = (int)(Time.time % regMsgList.Count);
		string msg = regMsgList[msgIndex];
		if (msg == null || msg == string.Empty)
		{
			int pMsgIndex;
			for (pMsgIndex = 0; pMsgIndex < regMsgList.Count; pMsgIndex++)
			{
				if (regMsgList[pMsgIndex] == null || regMsgList[pMsgIndex] == string.Empty)
				{
					continue;
				}

				msg = regMsgList[pMsgIndex];
				break;
			}

			// When every entry is empty, the label still gets that empty value and the method
			// returns false, which also makes InitUnitParam fail.
			if (msg == null || msg == string.Empty)
			{
				label.text = msg;
				return false;
			}
		}

		label.text = msg;

		return true;
	}

	private bool InitFlickIconAnim()
	{
		if(m_flickAnimIconPanelObj == null) return false;

		GameObject iObj = aeResource.Load<GameObject>( "Prefabs/Menu/MyPage/FlickAnime" );
		if(iObj == null) return false;
		m_flickIconAnimCom = iObj.GetComponent<AppMenuFlickIconAnimComponent>();
		if(m_flickIconAnimCom == null) return false;
		iObj.transform.parent = m_flickAnimIconPanelObj.transform;
		iObj.transform.localPosition = Vector3.zero;
		iObj.transform.localScale = Vector3.one;

		return true;
	}

	// 現在選択中のキャラクター情報のインデックスリストのインデックス
	public int GetNowSelUnitIndex()
	{
		return m_selUnitIndex;
	}

	public sUnitInfo GetNowSelUnitInfo()
	{
		return m_unitList[m_selUnitIndex];
	}

	public void SetActiveFlickInput( bool state )
	{
		m_isFlickInput = state;
	}

	private void ReleaseInput()
	{
		AppMenuInput.Instance().ReleaseFlickCallback();
	}

	private bool RequestDeckAssets()
	{
		List<AppSetUnitUserData> setUnitList = m_deckUserData.GetSetUnitList();
		if(setUnitList == null) return false;
		// Clearing the shared list drops earlier handles and asset data, so the animation
		// component sees only data from this load.
		m_unitList.Clear();

		// Reporting stays off while the Adds are made, so completion is not reported before every
		// request of the deck has been counted.
		AppCounterReport.Instance().SetNotReport( REQUEST_NAME, true );

		for( int ii=0; ii<setUnitList.Count; ii++ )
		{
			sUnitInfo info = new sUnitInfo();
			info.userData = setUnitList[ii].GetRefUnit();
			// The first unit in the deck's set list is marked as leader.
			if(ii == 0)
			{
				info.isLeader = true;
			}

			// One Add per request; each load callback performs the matching Sub.
			AppCounterReport.Instance().Add(REQUEST_NAME);
			// The returned handle is kept so that OnEndUnitAssetsLoad can find this entry when the
			// load ends.
			info.assetsInfo.handle
				= AppAssetBundleManager.RequestUnit<GameObject>(
											info.userData.GetMasterData(),
											this.OnEndUnitAssetsLoad<GameObject>,
											false,
											false );

			// 進化前後のアイコン画像の違いによるアセット取得処理制御
			if (AppModuleConstHelper.IsChangeDownLoadCIconUrl())
			{
				AppCounterReport.Instance().Add(REQUEST_NAME);
				info.iconAssetsInfo.handle
					= AppAssetBundleManager.RequestUnitIcon<GameObject>(
											info.userData.GetMasterData(),
											this.OnEndUnitAssetsLoad<GameObject>,
											false,
											false);
			}

			m_unitList.Add(info);
		}

		// Commitする
		AppAssetBundleManager.GetInstance().RunningLocalCache();
		
		AppCounterReport.Instance().SetNotReport( REQUEST_NAME, false );

		return true;
	}

	private void OnEndUnitAssetsLoad<T>(
					T data,
					long handle_id,
					aeAssetBundleManager.eDownLoadState state,
					string error )
	{
		// A failed load is subtracted too, so OnEndAssetsLoad still runs; that unit keeps no data.
		if(state != aeAssetBundleManager.eDownLoadState.Success)
		{
			AppCounterReport.Instance().Sub(REQUEST_NAME);
			return;
		}

		// Each list entry whose body or icon handle matches gets the data and one Sub; the body
		// handle is checked first.
		for( int ii=0; ii<m_unitList.GetCount(); ii++ )
		{
			if(m_unitList[ii].assetsInfo.handle == handle_id)
			{
				sUnitInfo info = m_unitList[ii];
				info.assetsInfo.data = data as GameObject;
				m_unitList[ii] = info;
				AppCounterReport.Instance().Sub(REQUEST_NAME);
			}else if(m_unitList[ii].iconAssetsInfo.handle == handle_id)
			{
				sUnitInfo info = m_unitList[ii];
				info.iconAssetsInfo.data = data as GameObject;
				m_unitList[ii] = info;
				AppCounterReport.Instance().Sub(REQUEST_NAME);
			}
		}
	}

	/// <summary>
	/// Runs as the counter group's completion handler. It builds or reinitializes the deck
	/// animation, then tells the owner through onEndInfoUpdate.
	/// </summary>
	private void OnEndAssetsLoad()
	{
		// デッキアニメーションの生成
		InitDeckAnim();

		if(m_settingInfo.onEndInfoUpdate != null)
		{
			m_settingInfo.onEndInfoUpdate();
		}
	}

	private void OnFlick(
						int touch_id,
						float flick_time,
						Vector2 position,
						Vector2 dir, float length )
	{
		// Flicks count only while enabled and in Action, which also blocks new flicks while a
		// change animation is playing.
		if(m_isFlickInput == false) return;
		if(m_rno0 != (int)eStatusID.Action) return;

		//横移動以外は反応しない
		if(Mathf.Abs(dir.x) < 0.5f) { return; }
		if(m_deckAnimCom == null) return;

		if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
		{
			return;
		}

		if (GlobalMenu.AppGlobalMenu.Instance().IsShowCharacterPopupWin())
		{
			return;
		}

		//除外エリアをタッチしていたらはじく
		{
			// A hit on the excluded area anywhere along the ray through the touch point cancels
			// the flick.
			Ray ray = m_settingInfo.cam.ScreenPointToRay(position);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			for(int ii=0; ii<hits.Length; ii++)
			{
				if(hits[ii].collider.Equals(m_notFlickAreaObj) == true)
				{
					return;
				}
			}
		}

		//シフトレバー音鳴らす
		aeSoundManager.GetSE().Play(aeSoundFileName.eList.SeScreenChg);

		//右・左何れかの状態にしてアニメさせる
		if( dir.x > 0.0f )
		{
			// A rightward flick plays the right clip for the current slot; OnEndDeckAnim then
			// moves the selection back by one.
			m_deckAnimCom.RightChangeAnim( m_selUnitIndex );
			SetRno((int)eStatusID.WaitDeckRightAnim);
		}else
		{
			m_deckAnimCom.LeftChangeAnim( m_selUnitIndex );
			SetRno((int)eStatusID.WaitDeckLeftAnim);
		}

		// キャラクター情報を非表示に
		if( m_unitDetailInfoPanelObj != null )
		{
			// The panel stays hidden until OnEndDeckAnim calls InitUnitParam, which activates it
			// again.
			m_unitDetailInfoPanelObj.SetActive(false);
		}
	}

	private void OnSelButton( GameObject button )
	{
		if(m_rno0 != (int)eStatusID.Action) return;

		if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
		{
			return;
		}

		// ボタンが押された時の処理
		if(m_unitObjList != null)
		{
			for(int ii=0; ii<m_unitObjList.Length; ii++)
			{
				// Any unit slot opens the popup for the currently selected unit, not for the
				// pressed slot. The menu then waits in ActionPopup for an ActiveInput request.
				if(m_unitObjList[ii] != null && m_unitObjList[ii].Equals(button) == true)
				{
					if(m_settingInfo.onTransPopup == null) return;
					m_settingInfo.onTransPopup( m_unitList[m_selUnitIndex] );
					SetRno((int)eStatusID.ActionPopup);
				}
			}
		}
	}

	private void OnLongPressButton( GameObject button )
	{
		if (m_rno0 != (int)eStatusID.Action) return;

		if (!AppModuleTutorialHelper.IsEnd_Tutorial("tutorial.renewal_st.afterIg"))
		{
			return;
		}

		if (m_unitObjList != null)
		{
			for (int i = 0; i < m_unitObjList.Length; i++)
			{
				// Unlike a tap, a long press passes the user data at the pressed slot's own index.
				if (m_unitObjList[i] != null && m_unitObjList[i].Equals(button) == true)
				{
					if (m_settingInfo.onTransChrDetail != null)
					{
						m_settingInfo.onTransChrDetail(m_unitList[i].userData);
					}
				}
			}
		}
	}

	private void OnEndDeckAnim()
	{
		// Also runs after ResetAnim. The info panel dimmed to 0.02 in InitDeckAnim is raised to 1,
		// then the state check returns because no change was pending.
		if( m_unitInfoPanelCom != null && m_unitInfoPanelCom.alpha < 1.0f)
		{
			// 初回起動時のキャラクター情報を表示時に使用する
			m_unitInfoPanelCom.alpha = 1.0f;
		}
		if(m_rno0 != (int)eStatusID.WaitDeckLeftAnim &&
			m_rno0 != (int)eStatusID.WaitDeckRightAnim) return;

		// 移動完了なので次の情報を取る
		if(m_rno0 == (int)eStatusID.WaitDeckLeftAnim )
		{
			// Example with three units: a left flick from index 2 gives 3, which wraps to 0; a
			// right flick from 0 gives -1, which wraps to 2.
			m_selUnitIndex += 1;
			if( m_selUnitIndex >= m_unitList.GetCount() )
			{
				m_selUnitIndex = 0;
			}
		}else
		{
			m_selUnitIndex -= 1;
			if(m_selUnitIndex < 0)
			{
				m_selUnitIndex = m_unitList.GetCount()-1;
			}
		}

		// キャラクター情報書き換え
		InitUnitParam(m_selUnitIndex);

		SetRno((int)eStatusID.Action);
	}
}
