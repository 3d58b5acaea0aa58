/*
 * Shows one banner image and acts on a tap. InitItem copies the settings, enables the panel
 * collider and image sprite through Show, then takes the atlas from the loaded asset object and
 * the sprite name from the master data. OnSelectButton asks GetTransType for the master data's
 * link type and sends the tap to a room change, the external browser or the in-app web view, each
 * of which reads the link text. Both the end and the cancel of the web view return through
 * OnEndWebView to the caller's close callback.
 */
using UnityEngine;

public class AppMenuBannerItemComponent : aeMonoBehaviourBaseExtend
{
	/// <summary>
	/// Sender name under which quest requests are queued before the room change.
	/// </summary>
	public const string REQUEST_NAME	= "AppMenuMyPageBannerItemComponent";

	public delegate void OnWebViewClose();
	public enum eTransType
	{
		ChangeRoom = 0,
		Browser,
		WebView,
		MaxType
	};
	
	/// <summary>
	/// Set copies every field, copying the asset info through its own Set.
	/// </summary>
	public struct sSettingInfo
	{
		public	AppBannerMasterData				masterData;
		public	AppMenuAssets.sAssetsLoadInfo	assetsInfo;
		public	int								index;
		public	bool							isNotAddWebViewURL;
		public	OnWebViewClose					onWebViewClose;

		public void	Set( AppMenuBannerItemComponent.sSettingInfo info )
		{
			masterData						= info.masterData;
			assetsInfo.Set( info.assetsInfo );
			index							= info.index;
			isNotAddWebViewURL				= info.isNotAddWebViewURL;
			onWebViewClose					= info.onWebViewClose;
		}
	};
	[SerializeField]
	private GameObject						m_imageObj;						//!< バナーイメージオブジェクト
	[SerializeField]
	private GameObject						m_panelObj;						//!< バナーパネルオブジェクト

	private	sSettingInfo					m_settingInfo;					//!< 初期化情報
	
	void Start() {
	}
	
	void Update() {
	}
	
	/// <summary>
	/// A missing master data, panel or image returns false before Show runs. A missing asset or
	/// sprite component returns false after Show, leaving the banner enabled but without its atlas
	/// set. The atlas is the UIAtlas on the loaded object, which must be a GameObject for the cast
	/// to give a non-null value.
	/// </summary>
	public bool InitItem( AppMenuBannerItemComponent.sSettingInfo info )
	{
		m_settingInfo.Set( info );
		
		if( m_settingInfo.masterData == null )		{ return false; }
		if( m_panelObj == null )					{ return false; }
		if( m_imageObj == null )					{ return false; }

		Show();
		
		if( m_settingInfo.assetsInfo.data == null )	{ return false; }
		
		aeNGUISpriteExtend	spriteExtend = m_imageObj.GetComponent<aeNGUISpriteExtend>();
		if( spriteExtend == null )					{ return false; }
		
		spriteExtend.atlas = aeGameObject.GetComponent<UIAtlas>( m_settingInfo.assetsInfo.data as GameObject );
		spriteExtend.spriteName = m_settingInfo.masterData.GetDlrIdstr();

		return true;
	}
	
	/// <summary>
	/// Returns the panel's BoxCollider size with the depth dropped, or zero if the panel or
	/// collider is missing. Disabling the collider through Hide does not change its size.
	/// </summary>
	public Vector2 GetSize()
	{
		if( m_panelObj == null )		{ return Vector2.zero; }
		
		BoxCollider		boxCollider = m_panelObj.GetComponent<BoxCollider>();
		if( boxCollider == null )		{ return Vector2.zero; }
		
		return boxCollider.size;
	}
	
	public GameObject GetPanelObject()
	{
		return m_panelObj;
	}
	
	/// <summary>
	/// Hide and Show toggle only the collider and sprite components, not the GameObjects, so the
	/// banner keeps its place and size. A missing panel skips both steps; a missing image skips
	/// only the sprite.
	/// </summary>
	public void Hide()
	{
		if( m_panelObj == null )		{ return; }
		
		BoxCollider		boxCollider = m_panelObj.GetComponent<BoxCollider>();
		if( boxCollider != null )		{ boxCollider.enabled = false; }
		
		if( m_imageObj == null )		{ return; }
		
		aeNGUISpriteExtend	sprite = m_imageObj.GetComponent<aeNGUISpriteExtend>();
		if( sprite != null )			{ sprite.enabled = false; }
	}
	
	public void Show()
	{
		if( m_panelObj == null )		{ return; }
		
		BoxCollider		boxCollider = m_panelObj.GetComponent<BoxCollider>();
		if( boxCollider != null )		{ boxCollider.enabled = true; }
		
		if( m_imageObj == null )		{ return; }
		
		aeNGUISpriteExtend	sprite = m_imageObj.GetComponent<aeNGUISpriteExtend>();
		if( sprite != null )			{ sprite.enabled = true; }
	}
	
	/// <summary>
	/// Returns false without acting when the link type is unknown. It returns true once a
	/// transition is attempted, even if empty link text makes that transition do nothing.
	/// </summary>
	public bool OnSelectButton()
	{
		switch( GetTransType() )
		{
			case AppMenuBannerItemComponent.eTransType.ChangeRoom:
				TransChangeRoom();
			break;
			case AppMenuBannerItemComponent.eTransType.Browser:
				TransBrowser();
			break;
			case AppMenuBannerItemComponent.eTransType.WebView:
				TransWebView();
			break;
			default:
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Link types 0, 1 and 2 map to room change, browser and web view. Any other value, or no
	/// master data, gives MaxType.
	/// </summary>
	public AppMenuBannerItemComponent.eTransType GetTransType()
	{
		if( m_settingInfo.masterData == null )		{ return eTransType.MaxType; }

		switch( m_settingInfo.masterData.GetLinkType() )
		{
			case 0:
				return AppMenuBannerItemComponent.eTransType.ChangeRoom;
			case 1:
				return AppMenuBannerItemComponent.eTransType.Browser;
			case 2:
				return AppMenuBannerItemComponent.eTransType.WebView;
		}
		
		return AppMenuBannerItemComponent.eTransType.MaxType;
	}
	
	public sSettingInfo GetSettingInfo()
	{
		return m_settingInfo;
	}

	/// <summary>
	/// The link text must be an integer string, since int.Parse throws otherwise. Codes 1 to 3
	/// queue an InitQuestType request with rno1 set to 2, 1 and 3 respectively before changing
	/// room. Codes 0 and 4 change room directly, and any other code does nothing.
	/// </summary>
	private void TransChangeRoom()
	{
		if( m_settingInfo.masterData == null )		{ return; }

		string	str = m_settingInfo.masterData.GetLinkText();
		if( string.IsNullOrEmpty(str) == true )		{ return; }
		
		switch( int.Parse(str) )
		{
			case 0:	
			{
				//ガシャページへ
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_GASHA );
			}
			break;

			case 1:	
			{
				//カジノページへ
				AppRoomQuest.stQuestInfo questRequestInfo = new AppRoomQuest.stQuestInfo();
				questRequestInfo.rno1 = 2;
				AppRequestInfo.Instance().Add( REQUEST_NAME , "AppRoomQuest" , (int)AppRoomQuest.eRequestID.InitQuestType , questRequestInfo );
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_QUEST );
			}
			break;
			
			case 2:	
			{
				//クエストページへ
				AppRoomQuest.stQuestInfo	questRequestInfo = new AppRoomQuest.stQuestInfo();
				questRequestInfo.rno1 = 1;
				AppRequestInfo.Instance().Add( REQUEST_NAME , "AppRoomQuest" , (int)AppRoomQuest.eRequestID.InitQuestType , questRequestInfo );
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_QUEST );
			}
			break;
			
			case 3:	
			{
				//冒険メニューへ
				AppRoomQuest.stQuestInfo	questRequestInfo = new AppRoomQuest.stQuestInfo();
				questRequestInfo.rno1 = 3;
				AppRequestInfo.Instance().Add( REQUEST_NAME , "AppRoomQuest" , (int)AppRoomQuest.eRequestID.InitQuestType , questRequestInfo );
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_QUEST );
			}
			break;
			
			case 4:
			{
				//ショップページへ
				GlobalMenu.AppGlobalMenu.Instance().ChangeRoom( AppRoomManager.CONNECTOR_ID_TO_SHOP );
			}
			break;
		}
	}
	
	private void TransBrowser()
	{
		if( m_settingInfo.masterData == null )		{ return; }

		string	str = m_settingInfo.masterData.GetLinkText();
		if( string.IsNullOrEmpty(str) == true )		{ return; }

		Application.OpenURL(str);
	}
	
	private void TransWebView()
	{
		if( m_settingInfo.masterData == null )		{ return; }
		
		string	str = m_settingInfo.masterData.GetLinkText();
		if( string.IsNullOrEmpty(str) == true )		{ return; }
		
		// Unless isNotAddWebViewURL is set, the link text is appended to the web-view domain. When
		// it is set, url starts as null, and null plus the text gives the text alone.
		AppMenuWebViewWindowComponent.stSettingInfo		settingInfo;
		settingInfo = new AppMenuWebViewWindowComponent.stSettingInfo();
		
		if( m_settingInfo.isNotAddWebViewURL == false )	{ settingInfo.url = AppModuleConstHelper.GetWebViewDomain(); }
		settingInfo.url = settingInfo.url + str;
		settingInfo.end_prg			= OnEndWebView;
		settingInfo.cancel_prg		= OnEndWebView;		//!< バナーはキャンセルしても同様の処理を行う
		
		AppMenuWebViewWindowComponent.GetInstance().Show( settingInfo );
	}
	

	
	//WEBVIEW終了時のコールバック
	public void OnEndWebView()
	{
		if( m_settingInfo.onWebViewClose != null )
		{
			m_settingInfo.onWebViewClose();
		}
	}
}
