/*
 * Shows one piece icon. InitItem copies the piece info, hides the obtained icon, the not-obtained
 * icon and the filter, and then shows the not-obtained icon only when no piece was given. In the
 * shown code the obtained icon stays hidden in every case.
 */
using UnityEngine;

public class AppMenuPieceIcon : aeMonoBehaviourBase
{
    public struct sIconInfo
    {
    	public AppPieceUserData piece;
    	public GameObject pieceAtlasObj;

    	public void Set( AppMenuPieceIcon.sIconInfo info )
    	{
    		this.piece = info.piece;
    		this.pieceAtlasObj = info.pieceAtlasObj;
    	}

    	public void Clear()
    	{
    		this.piece = null;
    		this.pieceAtlasObj = null;
    	}
    }
	
	[SerializeField]	GameObject	GET_ICON_OBJ;		// 取得アイコン
	[SerializeField]	GameObject	NOT_GET_ICON_OBJ;	// 未取得アイコン
	[SerializeField]	GameObject	FILTER;				// フィルタ
	
	AppMenuPieceIcon.sIconInfo m_icon_info;
	
	public void InitItem( AppMenuPieceIcon.sIconInfo data )
	{
		this.m_icon_info.Clear();
		this.m_icon_info.Set(data);
		
		this.SetDefault();
		this.InitFilter();
		this.InitGetIcon();
		this.InitIconObj();
		this.InitPieceLife();
	}
	
	private void SetDefault()
	{
		if( this.GET_ICON_OBJ != null )
		{
			this.GET_ICON_OBJ.SetActive(false);
		}
		
		if( this.NOT_GET_ICON_OBJ != null )
		{
			this.NOT_GET_ICON_OBJ.SetActive(false);
		}
	}
	
	private bool InitFilter()
	{
		if( this.FILTER == null )
			return false;
		
		this.FILTER.SetActive( false );
		return true;
	}
	
	private bool InitGetIcon()
	{
		if( this.GET_ICON_OBJ == null )
			return false;
		
		this.GET_ICON_OBJ.SetActive( false );
		return true;
	}
	
	/// <summary>
	/// If either icon object is missing, both stay hidden from SetDefault and the method returns
	/// false.
	/// </summary>
	private bool InitIconObj()
	{
		if( this.GET_ICON_OBJ == null )
			return false;
		if( this.NOT_GET_ICON_OBJ == null )
			return false;
		
		if(this.m_icon_info.piece != null )
		{
			//取得時
			this.NOT_GET_ICON_OBJ.SetActive( false );
		}
		else
		{
			//未取得時
			this.NOT_GET_ICON_OBJ.SetActive( true );
		}
		return true;
	}
	
	private bool InitPieceLife()
	{
		return true;
	}
}
