/*
 * Runs a shared loading overlay made of two loading prefab instances and a set of text labels, all
 * under one root panel. Initialize loads and parents the prefabs and builds per-animation and
 * per-text bookkeeping. After that, Show/Hide and ShowText/HideText act as reference-counted
 * requests that set or clear bits in m_showAnimType, m_showTextType and m_showType.
 * LoadingObjInfoList maps each animation ID to a prefab object and a layer type, and IDs on one
 * object share it, with the lower index winning. The root panel appears on the first request and
 * is hidden, with status Hide, once every bit clears; Update works only while status is Show.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AppGlobalMenu：Loading.
/// </summary>
public class AppGlobalMenuLoading : BehaviourAppBase
{
	/// <summary>
	/// Loadingオブジェクトタイプ.
	/// </summary>
	private enum eLoadingObjType
	{
		LoadingObj = 0,		//!< Loading.
		DownLoadObj,		//!< DownLoad.

		MaxType,
	}

	/// <summary>
	/// Loadingオブジェクトレイヤータイプ.
	/// </summary>
	private enum eLoadingObjLayerType
	{
		Priority = 0,
		Blend,

		MaxType,
	}

	/// <summary>
	/// Loadingステータスタイプ.
	/// </summary>
	private enum eStatusID
	{
		Invalid = 0,
		Hide,
		Show,
	}

	/// <summary>
	/// 表示タイプ.
	/// </summary>
	private enum eTypeID
	{
		Loading = 0,
		Text,
	}

	/// <summary>
	/// 設定情報.
	/// </summary>
	public struct sSettingInfo
	{
		/// <summary>
		/// 描画カメラ.
		/// </summary>
		public Camera cam;
		/// <summary>
		/// 親ページAppObj.
		/// </summary>
		public GameObject rootPanel;
		/// <summary>
		/// テキストオブジェクトリスト.
		/// </summary>
		public GameObject[] textObj;
		/// <summary>
		/// テキストアニメーションしきい.
		/// </summary>
		public float textAnmTime;

		public void Set( sSettingInfo info )
		{
			cam			= info.cam;
			rootPanel	= info.rootPanel;
			textObj		= info.textObj;
			textAnmTime = info.textAnmTime;
		}

		public void Clear()
		{
			cam			= null;
			rootPanel	= null;
			textObj		= null;
			textAnmTime = 0;
		}
	}

	/// <summary>
	/// オブジェクトパラメータ.
	/// </summary>
	private struct sLoadingObjParam
	{
		public eLoadingObjType objType;
		public eLoadingObjLayerType layerType;

		public sLoadingObjParam( eLoadingObjType type, eLoadingObjLayerType lType )
		{
			objType		= type;
			layerType	= lType;
		}

		public void Set( sLoadingObjParam info )
		{
			objType		= info.objType;
			layerType	= info.layerType;
		}
	}

	/// <summary>
	/// Loadingオブジェクト情報.
	/// </summary>
	private struct sLoadingObjInfo
	{
		public sLoadingObjParam param;
		public int				actCounter;

		public void Set( sLoadingObjInfo info )
		{
			param.Set( info.param );
			actCounter = info.actCounter;
		}
	}

	/// <summary>
	/// Indexed by eAnimID. All three IDs map to LoadingObj with Priority, so GetShareObjList for
	/// any ID returns the other two and GetLayerObjList returns an empty array.
	/// </summary>
	private sLoadingObjParam[] LoadingObjInfoList = new sLoadingObjParam[(int)AppGlobalMenuLoadingComponent.eAnimID.MaxType]
	{
		new sLoadingObjParam( eLoadingObjType.LoadingObj, eLoadingObjLayerType.Priority ),
		new sLoadingObjParam( eLoadingObjType.LoadingObj, eLoadingObjLayerType.Priority ),
		new sLoadingObjParam( eLoadingObjType.LoadingObj, eLoadingObjLayerType.Priority ),
	};

	/// <summary>
	/// テキスト情報.
	/// </summary>
	private struct sTextAnimInfo
	{
		/// <summary>
		/// テキストデータ.
		/// </summary>
		public string text;
		/// <summary>
		/// テキスト開始デコレーター.
		/// </summary>
		public string topColorText;
		/// <summary>
		/// テキストアニメーションカウンター.
		/// </summary>
		public int textCounter;
		/// <summary>
		/// テキストタイマー.
		/// </summary>
		public float animTimer;
		/// <summary>
		/// アクティブカウンター
		/// </summary>
		public int actCounter;

		public void Set( sTextAnimInfo info )
		{
			text			= info.text;
			topColorText	= info.topColorText;
			textCounter		= info.textCounter;
			animTimer		= info.animTimer;
			actCounter		= info.actCounter;
		}
	}

	// メンバ変数.
	private sSettingInfo				m_setting;          //!< 設定情報.
	private bool						m_isInitialized;    //!< 初期化フラグ.
	private GameObject[]				m_loadingObj = null;		//!< ローディングオブジェクト.
	private AppGlobalMenuLoadingComponent[]	m_loadingCom = null;		//!< ローディングコンポーネント.
	/// <summary>
	/// Per-ID counts of outstanding Show calls, built from LoadingObjInfoList.
	/// </summary>
	private sLoadingObjInfo[]			m_loadingObjInfoList = null;//!< ローディングオブジェクト情報.
	/// <summary>
	/// Per-label text and fade state, parallel to m_setting.textObj.
	/// </summary>
	private sTextAnimInfo[]				m_textAnimInfoList = null;	//!< テキスト情報.

	/// <summary>
	/// Bit per eTypeID: bit 0 while any animation ID is shown, bit 1 while any text label is shown.
	/// </summary>
	private int	m_showType;
	/// <summary>
	/// Bit per eAnimID currently shown, e.g. Loading and DownLoad shown gives 0b101.
	/// </summary>
	private int	m_showAnimType;
	/// <summary>
	/// Bit per text index currently shown.
	/// </summary>
	private int	m_showTextType;

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="info">インスペクタから設定される初期情報.</param>
	public bool Initialize( sSettingInfo info )
	{
		// Settings are copied before validation, so a failed check can clear them through Release.
		m_setting.Set( info );

		// 必須チェック.
		if( m_setting.rootPanel == null || m_setting.textObj == null )
		{
			Release();
			return false;
		}

		// Kept hidden until Show or ShowText turns it on.
		m_setting.rootPanel.SetActive( false );

		// Prefabs load only while m_loadingObj is null; Release nulls it, so Initialize after
		// Release loads them again.
		if( m_loadingObj == null )
		{
			int objCnt = (int)eLoadingObjType.MaxType;

			m_loadingObj	= new GameObject[objCnt];
			m_loadingCom	= new AppGlobalMenuLoadingComponent[objCnt];

			// Loading初期化
			for( int i = 0;i < objCnt;i++ )
			{
				switch( (eLoadingObjType)i )
				{
				case eLoadingObjType.LoadingObj:
				{
					m_loadingObj[i] = aeResource.Load<GameObject>( "Prefabs/Menu/Loading/Loading", true );
					if( m_loadingObj[i] == null )
					{
						Release();
						return false;
					}
				}
					break;
				case eLoadingObjType.DownLoadObj:
				{
					m_loadingObj[i] = aeResource.Load<GameObject>( "Prefabs/Menu/Loading/Loading", true );
					if( m_loadingObj[i] == null )
					{
						Release();
						return false;
					}
				}
					break;
				default:
				{
					Release();
					return false;
				}
				}
				
				// Any failure releases everything, including objects already loaded in earlier
				// iterations.
				m_loadingCom[i] = m_loadingObj[i].GetComponent<AppGlobalMenuLoadingComponent>();
				if( m_loadingCom[i] == null )
				{
					Release();
					return false;
				}

				// インスタンスペアレント.
				m_loadingObj[i].transform.parent	= m_setting.rootPanel.transform;
				m_loadingObj[i].transform.localPosition	= Vector3.zero;
				m_loadingObj[i].transform.localScale	= Vector3.one;
				
				// ロードオブジェクト初期化
				m_loadingCom[i].Initialize();
			}
		}

		// Release does not null m_loadingObjInfoList, so an existing list and its counts are kept
		// across a later Initialize.
		if( InitLoadingObjInfoList() == false )
		{
			Release();
			return false;
		}

		// Unlike the object info list, the text list is rebuilt on every Initialize, resetting all
		// text state.
		if( InitTextAnimInfoList() == false )
		{
			Release();
			return false;
		}

		m_showType		= 0;
		m_showAnimType	= 0;
		m_showTextType	= 0;

		m_isInitialized = true;

		return true;
	}

	/// <summary>
	/// Loadingオブジェクト情報の初期化.
	/// </summary>
	public bool InitLoadingObjInfoList()
	{
		// An existing list is kept unchanged.
		if( m_loadingObjInfoList != null )
		{
			return true;
		}

		m_loadingObjInfoList = new sLoadingObjInfo[LoadingObjInfoList.Length];

		for( int i = 0;i < LoadingObjInfoList.Length;i++ )
		{
			m_loadingObjInfoList[i].param.Set( LoadingObjInfoList[i] );
			m_loadingObjInfoList[i].actCounter = 0;
		}

		return true;
	}


	/// <summary>
	/// Loadingテキストの初期化.
	/// </summary>
	public bool InitTextAnimInfoList()
	{
		// With no text objects, m_textAnimInfoList is left as it was (null on first use), and the
		// text methods then return early.
		if( m_setting.textObj == null || m_setting.textObj.Length <= 0 )
		{
			return true;
		}

		m_textAnimInfoList = new sTextAnimInfo[m_setting.textObj.Length];

		for( int i = 0;i < m_setting.textObj.Length;i++ )
		{
			// Every label starts hidden until ShowText activates it.
			m_setting.textObj[i].SetActive( false );
		}

		return true;
	}

	/// <summary>
	/// リリース.
	/// </summary>
	public void Release()
	{
		m_isInitialized = false;

		m_setting.Clear();

		if( m_loadingObj != null )
		{
			for( int i = 0;i < m_loadingObj.Length;i++ )
			{
				if( m_loadingObj[i] == null )
				{
					continue;
				}
				GameObject.Destroy( m_loadingObj[i] );
			}
			m_loadingObj = null;
		}

		// m_textAnimInfoList and m_loadingObjInfoList are left in place.
		m_loadingCom = null;

		// ステータス更新.
		SetRno( (int)eStatusID.Invalid );
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void Update()
	{
		// 初期化フラグ確認.
		if( m_isInitialized == false )
		{
			return;
		}

		// m_rno0 holds the status written by Show, ShowText and SetRno.
		eStatusID rno = (eStatusID)m_rno0;

		switch( rno )
		{
		case eStatusID.Show :
		{
			// 表示更新.
			UpdateShow();
		} break;
		}
	}

	/// <summary>
	/// 表示更新.
	/// </summary>
	private void UpdateShow()
	{
		float alpha = 1.0f;
		
		// While AppMessageBox reports its tips shown, the animation panels drop to alpha 0.01.
		if( AppMessageBox.IsShownPurposeTips() == true )
		{
			alpha = 0.01f;
		}
		
		// Animation.
		for( int i = 0;i < m_loadingCom.Length;i++ )
		{
			if( m_loadingCom[i] == null )
			{
				continue;
			}
			if( m_loadingCom[i].IsActive() == false )
			{
				continue;
			}
			
			m_loadingCom[i].SetAnimPanelAlpha( alpha );
		}

		// Text
		if( ( m_showType & (1 << (int)eTypeID.Text) ) != 0 )
		{
			UpdateShowText();
		}
	}

	/// <summary>
	/// 表示更新(Textアニメ).
	/// </summary>
	private void UpdateShowText()
	{
		if( m_setting.textObj == null )
		{
			return;
		}

		// Loop stops at the shorter of the two lists and skips indices whose m_showTextType bit is
		// clear.
		for( int i = 0;i < m_textAnimInfoList.Length;i++ )
		{
			if( m_setting.textObj.Length <= i )
			{
				break;
			}
			if( ( m_showTextType & (1 << i) ) == 0 )
			{
				continue;
			}

			aeNGUILabelExtend textCom = m_setting.textObj[i].GetComponent<aeNGUILabelExtend>();
			if( textCom == null )
			{
				continue;
			}

			// テキストアニメーション更新
			switch( m_textAnimInfoList[i].textCounter )
			{
			case 0:
			case 2:
			{
				float baseNum = 0;
				
				if( m_textAnimInfoList[i].textCounter == 2 )
				{
					baseNum = 90;
				}

				m_textAnimInfoList[i].animTimer += 90.0f * Time.deltaTime;

				// Worked: with animTimer 80 and deltaTime 0.2, the timer reaches 98, is clamped to
				// phase 90, resets to 0 and moves to the next state.
				float alpha = m_textAnimInfoList[i].animTimer;
				if( alpha > 90 )
				{
					alpha = 90;
					m_textAnimInfoList[i].animTimer = 0;
					m_textAnimInfoList[i].textCounter++;
				}

				textCom.color = new Color( textCom.color.r, textCom.color.g, textCom.color.b, aeMath.Sin( baseNum + alpha ) );
			} break;
			case 1:
			case 3:
			{
				// 待ち時間.
				m_textAnimInfoList[i].animTimer += Time.deltaTime;
				// Each wait state holds for one second of accumulated deltaTime.
				if( m_textAnimInfoList[i].animTimer >= 1 )
				{
					m_textAnimInfoList[i].animTimer = 0;
					m_textAnimInfoList[i].textCounter++;
					// Only state 3 reaches 4 here and wraps to 0; state 1 steps to 2.
					if( m_textAnimInfoList[i].textCounter >= 3 )
					{
						m_textAnimInfoList[i].textCounter = 0;
					}
				}
			} break;
			}
			
			// The label is rewritten every frame with the stored text, without topColorText.
			textCom.text = m_textAnimInfoList[i].text;
		}
	}


	/// <summary>
	/// ロード表示.
	/// </summary>
	/// <param name="id">タイプ</param>
	public void Show( AppGlobalMenuLoadingComponent.eAnimID id )
	{
		// 初期化フラグ確認.
		if( m_isInitialized == false )
		{
			return;
		}
		// MaxType is the count sentinel and is rejected.
		if( id == AppGlobalMenuLoadingComponent.eAnimID.MaxType )
		{
			return;
		}

		int index = (int)id;

		// A repeat Show only increments the count, so each Show needs a matching Hide (or a forced
		// Hide).
		if( ( m_showAnimType & (1 << index) ) != 0 )
		{
			m_loadingObjInfoList[index].actCounter++;
			return;
		}

		if( m_loadingCom != null )
		{
			sLoadingObjInfo loadingInfo = m_loadingObjInfoList[index];
			// Priority IDs go through PlayAnimation's arbitration; Blend IDs play directly on
			// their object.
			switch( loadingInfo.param.layerType )
			{
			case eLoadingObjLayerType.Priority:
			{
				PlayAnimation( id );
			} break;
			case eLoadingObjLayerType.Blend:
			{
				m_loadingCom[(int)loadingInfo.param.objType].PlayLoading( id );
				m_loadingCom[(int)loadingInfo.param.objType].Show();
			} break;
			}
			
			// When m_loadingCom is null none of this bookkeeping happens, and the ID stays
			// unshown.
			m_loadingObjInfoList[index].actCounter = 1;
			m_rno0 = (int)eStatusID.Show;
			
			m_showType |= (1 << (int)eTypeID.Loading);
			
			// Masking with 31 keeps the shift in 0..31.
			m_showAnimType |= (1 << ( index & 31 ));
			
			m_setting.rootPanel.SetActive( true );
			
			// Each fresh Show resets the root panel to full alpha.
			SetRootPanelAlpha( 1.0f );
		}
	}

	/// <summary>
	/// ロードテキスト表示.
	/// </summary>
	/// <param name="index">テキストインデックス</param>
	/// <param name="text">表示テキスト</param>
	public void ShowText( int index, string text )
	{
		// インデックスが有効かどうかチェック
		if( index < 0 )
		{
			return;
		}

		if( string.IsNullOrEmpty( text ) == true )
		{
			return;
		}

		// 設定可能なインデックスが設定されているか
		if( m_setting.textObj == null || m_setting.textObj.Length <= index )
		{
			return;
		}

		if( m_textAnimInfoList == null )
		{
			return;
		}

		if( m_textAnimInfoList.Length <= index )
		{
			return;
		}

		// A repeat request for a shown index only increments its count; the new text is ignored.
		if( ( m_showTextType & (1 << index) ) != 0 )
		{
			m_textAnimInfoList[index].actCounter++;
			return;
		}

		aeNGUILabelExtend textObj = m_setting.textObj[index].GetComponent<aeNGUILabelExtend>();
		if( textObj == null )
		{
			return;
		}
		
		// Cleared now; UpdateShowText writes the stored text later.
		textObj.text = "";

		// テキストに色付があるかないか.
		if( text[0] == '[' )
		{
			m_textAnimInfoList[index].topColorText	= text.Substring( 0, 8 );
			m_textAnimInfoList[index].text			= text.Remove( 0, 8 );			
		}
		else
		{
			m_textAnimInfoList[index].topColorText	= "";
			m_textAnimInfoList[index].text			= text;
		}
		
		// Seeding the timer from textAnmTime starts the first fade part-way. Example: 45 starts it
		// at phase 45.
		m_textAnimInfoList[index].animTimer = m_setting.textAnmTime;
		m_textAnimInfoList[index].textCounter = 0;
		m_textAnimInfoList[index].actCounter = 1;

		// ステータス更新.
		m_rno0 = (int)eStatusID.Show;

		m_showType |= (1 << (int)eTypeID.Text);

		m_showTextType |= (1 << ( index & 31 ));

		m_setting.rootPanel.SetActive( true );
		m_setting.textObj[index].SetActive( true );
	}

	/// <summary>
	/// ロード非表示.
	/// </summary>
	/// <param name="id">タイプ</param>
	public void Hide( AppGlobalMenuLoadingComponent.eAnimID id, bool isForce = false )
	{
		// 初期化フラグ確認.
		if( m_isInitialized == false )
		{
			return;
		}
		if( id == AppGlobalMenuLoadingComponent.eAnimID.MaxType )
		{
			return;
		}

		int index = (int)id;

		// Hiding an ID that is not shown does nothing, so counts never go negative here.
		if( ( m_showAnimType & (1 << index) ) == 0 )
		{
			return;
		}

		// Unless isForce is set, other callers holding the ID keep it shown; isForce drops the
		// count to zero and hides anyway.
		m_loadingObjInfoList[index].actCounter--;

		if( m_loadingObjInfoList[index].actCounter > 0 )
		{
			if( isForce == false )
			{
				return;
			}
			m_loadingObjInfoList[index].actCounter = 0;
		}

		// The bit is cleared first so the share and layer checks below see only the IDs that
		// remain.
		m_showAnimType &= ~( 1 << ( index & 31 ) );

		int	oType = (int)LoadingObjInfoList[index].objType;
		
		eLoadingObjLayerType lType = LoadingObjInfoList[index].layerType;

		if( m_loadingCom != null )
		{
			if( m_showAnimType != 0 )
			{
				// If another shown ID shares this object, the first one in index order takes the
				// object over instead of hiding it. Example: Loading and Http shown, object
				// playing Loading; Hide(Loading) finds Http shown and plays Http.
				int[] shareObj	= GetShareObjList( id );
				bool isShare	= false;
				
				if( shareObj != null && shareObj.Length > 0 )
				{
					for( int i = 0;i < shareObj.Length;i++ )
					{
						if( ( m_showAnimType & (1 << shareObj[i]) ) == 0 )
						{
							continue;
						}
						
						int animIndex = shareObj[i];
						
						if( (int)m_loadingCom[oType].GetNowPlayID() != animIndex )
						{
							m_loadingCom[oType].PlayLoading( (AppGlobalMenuLoadingComponent.eAnimID)animIndex );
							isShare = true;
							break;
						}

						isShare = true;
						break;
					}
				}

				// 同じレイヤーがいないので非表示.
				if( isShare == false )
				{
					m_loadingCom[oType].StopAnim();
					m_loadingCom[oType].Hide();

					// レイヤーアニメーションの更新.
					if( lType == eLoadingObjLayerType.Priority )
					{
						int[] layerObj = GetLayerObjList( id );
						
						if( layerObj != null && layerObj.Length > 0 )
						{
							for( int i = 0;i < layerObj.Length;i++ )
							{
								// 表示していない.
								if( ( m_showAnimType & (1 << layerObj[i]) ) == 0 )
								{
									continue;
								}
								
								sLoadingObjInfo info = m_loadingObjInfoList[layerObj[i]];

								// 重なるものではない.
								if( info.param.layerType != eLoadingObjLayerType.Priority )
								{
									continue;
								}

								// Animation.
								if( m_loadingCom[(int)info.param.objType].IsAnimation() == false )
								{
									m_loadingCom[(int)info.param.objType].PlayLoading( (AppGlobalMenuLoadingComponent.eAnimID)layerObj[i] );
									break;
								}
							}
						}
					}
				}
			}
			else
			{
				// No IDs remain, so every object is stopped and hidden.
				for( int i = 0;i < m_loadingCom.Length;i++ )
				{
					m_loadingCom[i].StopAnim();
					m_loadingCom[i].Hide();
				}
			}
		}

		// The root panel stays until both the loading and text bits of m_showType are clear.
		if( m_showAnimType != 0 )
		{
			return;
		}

		m_showType &= ~(1 << (int)eTypeID.Loading);

		if( m_showType != 0 )
		{
			return;
		}

		m_setting.rootPanel.SetActive( false );

		// ステータス更新.
		SetRno( (int)eStatusID.Hide );
	}

	/// <summary>
	/// ロードテキスト非表示
	/// </summary>
	public void HideText( int index, bool isForce = false )
	{
		// インデックスが有効かどうかチェック
		if( index < 0 )
		{
			return;
		}

		// 初期化フラグ確認.
		if( m_isInitialized == false )
		{
			return;
		}

		if( m_textAnimInfoList == null )
		{
			return;
		}

		if( m_textAnimInfoList.Length <= index )
		{
			return;
		}

		// 設定可能なインデックスが設定されているか
		if( m_setting.textObj == null || m_setting.textObj.Length <= index )
		{
			return;
		}

		// Same counting rule as Hide: unforced calls only close the panel when the last holder
		// releases.
		m_textAnimInfoList[index].actCounter--;

		if( m_textAnimInfoList[index].actCounter > 0 )
		{
			if( isForce == false )
			{
				return;
			}
			m_textAnimInfoList[index].actCounter = 0;
		}

		// Cleared so GetNowShowText returns an empty string for this index.
		m_textAnimInfoList[index].text = "";
		m_setting.textObj[index].SetActive( false );

		m_showTextType &= ~(1 << ( index & 31 ));

		if( m_showTextType != 0 )
		{
			return;
		}

		m_showType &= ~(1 << (int)eTypeID.Text);

		if( m_showType != 0 )
		{
			return;
		}

		m_setting.rootPanel.SetActive( false );

		// ステータス更新.
		SetRno( (int)eStatusID.Hide );
	}

	/// <summary>
	/// 全てのロード非表示.
	/// </summary>
	public void HideAll()
	{
		if( m_loadingCom != null )
		{
			// Every ID is forced, so counts are ignored; Hide itself returns early when not
			// initialized.
			for( int id = 0;id < (int)AppGlobalMenuLoadingComponent.eAnimID.MaxType;id++ )
			{
				Hide( (AppGlobalMenuLoadingComponent.eAnimID)id, true );
			}
		}

		if( m_textAnimInfoList != null )
		{
			for( int i = 0;i < m_textAnimInfoList.Length;i++ )
			{
				// The last forced call that clears all bits hides the root panel and sets status
				// Hide.
				HideText( i, true );
			}
		}
	}

	/// <summary>
	/// 再生するアニメーションを決める.
	/// </summary>
	/// <param name="id">タイプ</param>
	private bool PlayAnimation( AppGlobalMenuLoadingComponent.eAnimID id )
	{
		bool isPlay = false;

		int index = (int)id;

		sLoadingObjInfo info = m_loadingObjInfoList[(int)id];
		
		// Blend entries play without checking other objects.
		if( info.param.layerType == eLoadingObjLayerType.Blend )
		{
			// Animation.
			m_loadingCom[(int)info.param.objType].PlayLoading( id );
			m_loadingCom[(int)info.param.objType].Show();
			isPlay = true;
		}
		else
		{
			// IDs on other objects; with the current table this is empty, so control goes to
			// PlayShareAnimation directly.
			int[] layerObj = GetLayerObjList( id );
			
			if( layerObj != null && layerObj.Length > 0 )
			{
				bool isPlayLayer = true;
				
				for( int i = 0;i < layerObj.Length;i++ )
				{
					sLoadingObjInfo lInfo = m_loadingObjInfoList[layerObj[i]];

					// 重なるものではない.
					if( lInfo.param.layerType == eLoadingObjLayerType.Blend )
					{
						continue;
					}
					
					if( m_loadingCom[(int)lInfo.param.objType] == null )
					{
						continue;
					}

					// 再生していない.
					if( m_loadingCom[(int)lInfo.param.objType].IsAnimation() == false )
					{
						continue;
					}

					// Another object already animating a lower index wins, so this ID is not
					// played and false is returned.
					if( index > layerObj[i] )
					{
						isPlayLayer = false;
						break;
					}
				}
				
				if( isPlayLayer == true )
				{
					// アニメーション再生.
					isPlay = PlayShareAnimation( id );

					// より高い優先順位のアニメーションを止める.
					for( int i = 0;i < layerObj.Length;i++ )
					{
						sLoadingObjInfo lInfo = m_loadingObjInfoList[layerObj[i]];
						
						if( m_loadingCom[(int)lInfo.param.objType] == null )
						{
							continue;
						}
						
						// 再生していない.
						if( m_loadingCom[(int)lInfo.param.objType].IsAnimation() == false )
						{
							continue;
						}

						m_loadingCom[layerObj[i]].StopAnim();
					}
				}
			}
			else
			{
				isPlay = PlayShareAnimation( id );
			}
		}

		return isPlay;
	}

	/// <summary>
	/// 再生するアニメーションを決める(共有オブジェクト).
	/// </summary>
	/// <param name="id">タイプ</param>
	private bool PlayShareAnimation( AppGlobalMenuLoadingComponent.eAnimID id )
	{
		// Returns true on every path. The first shown sharing ID in index order decides the
		// outcome.
		int[] shareObj = GetShareObjList( id );

		int index = (int)id;

		int	oType = (int)LoadingObjInfoList[index].objType;

		// 参照するものがある.
		if( shareObj != null && shareObj.Length > 0 )
		{
			// 参照するオブジェクトで表示中をふるいにかける.
			for( int i = 0;i < shareObj.Length;i++ )
			{
				// 表示中ではない.
				if( ( m_showAnimType & (1 << shareObj[i]) ) == 0 )
				{
					continue;
				}

				int animIndex = shareObj[i];

				// 優先順位が低い場合.
				if( index > animIndex )
				{
					// 再生中のアニメーションより優先順位が低いために、再生しない.
					return true;
				}

				
				// Animation.
				m_loadingCom[oType].PlayLoading( id );
				m_loadingCom[oType].Show();
				
				return true;
			}

			// 参照できるものが表示中ではない.
			if( m_loadingCom[oType].IsAnimation() == false )
			{
				// Animation.
				m_loadingCom[oType].PlayLoading( id );
				m_loadingCom[oType].Show();
			}
			
			return true;
		}
		
		// Animation.
		m_loadingCom[oType].PlayLoading( id );
		m_loadingCom[oType].Show();
		
		return true;
	}

	/// <summary>
	/// 描画中のタイプか?.
	/// </summary>
	public bool IsNowLoading()
	{
		// Stays true until all loading and text bits clear, because only then is status set to
		// Hide.
		return ( m_rno0 == (int)eStatusID.Show );
	}

	/// <summary>
	/// 描画中のタイプか?.
	/// </summary>
	public bool IsNowLoading( AppGlobalMenuLoadingComponent.eAnimID id )
	{
		// True only while this ID's bit is set, regardless of which ID its object is playing.
		return ( ( m_showAnimType & (1 << (int)id) ) != 0 );
	}

	/// <summary>
	/// 表示中のテキストを取得.
	/// </summary>
	public string GetNowShowText( int index )
	{
		if( m_textAnimInfoList == null )
		{
			// An empty string, not null, when there is no text list.
			return "";
		}

		return m_textAnimInfoList[index].text;
	}
	
	/// <summary>
	/// 共有するオブジェクト一覧を取得.
	/// </summary>
	/// <param name="id">ロードタイプ</param>
	private int[] GetShareObjList( AppGlobalMenuLoadingComponent.eAnimID id )
	{
		// Other IDs on the same object, in ascending index order. Example for Http: [0, 2].
		List<int>	list	= new List<int>();

		int index = (int)id;
		eLoadingObjType		type = m_loadingObjInfoList[(int)id].param.objType;

		for( int i = 0;i < m_loadingObjInfoList.Length;i++ )
		{
			if( i == index )
			{
				continue;
			}

			if( m_loadingObjInfoList[i].param.objType != type )
			{
				continue;
			}

			list.Add( i );
		}

		return list.ToArray();
	}
	
	/// <summary>
	/// レイヤーしているオブジェクト一覧を取得.
	/// </summary>
	/// <param name="id">ロードタイプ</param>
	private int[] GetLayerObjList( AppGlobalMenuLoadingComponent.eAnimID id )
	{
		// IDs mapped to a different object than id.
		List<int> list = new List<int>();

		sLoadingObjInfo info	= m_loadingObjInfoList[(int)id];
		int index	= (int)id;

		for( int i = 0;i < m_loadingObjInfoList.Length;i++ )
		{
			if( i == index )
			{
				continue;
			}
			
			if( m_loadingObjInfoList[i].param.objType == info.param.objType )
			{
				continue;
			}
			
			list.Add( i );
		}
		
		return list.ToArray();
	}

	/// <summary>
	/// RootPanelのカラーを設定.
	/// </summary>
	public bool SetRootPanelAlpha( float value )
	{
		// Returns false when there is no root panel or it has no UIPanel.
		if( m_setting.rootPanel == null )
		{
			return false;
		}

		UIPanel panel = m_setting.rootPanel.GetComponent<UIPanel>();
		if( panel == null )
		{
			return false;
		}

		panel.alpha = value;

		return true;
	}
}
